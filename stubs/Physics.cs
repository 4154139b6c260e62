// Stand-in for Unity's physics: axis-aligned box colliders (no rotation), rays, trigger enter events and gravity on rigidbodies.
// There is no collision response: bodies pass through each other.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3 min => transform.position - size * 0.5f;
        internal Vector3 max => transform.position + size * 0.5f;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public Vector3 velocity;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        // The nearest active box the ray enters within maxDistance; a box that holds the origin is passed over.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            foreach (var box in GameObject.Active<BoxCollider>())
            {
                float near = 0, far = maxDistance;
                bool inside = true;
                for (int k = 0; k < 3; k++)
                {
                    inside &= origin[k] > box.min[k] && origin[k] < box.max[k];
                    // Distances count in lengths of direction, which is not normalized here as it
                    // is in Unity, so a non-unit direction scales maxDistance.
                    float t1 = (box.min[k] - origin[k]) / direction[k], t2 = (box.max[k] - origin[k]) / direction[k];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!inside && near <= far)
                {
                    maxDistance = near;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }

        internal static void Step()
        {
            foreach (var body in GameObject.Active<Rigidbody>().Where(r => r.useGravity && !r.isKinematic))
            {
                body.velocity += gravity * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
            }
            var boxes = GameObject.Active<BoxCollider>();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            foreach (var a in boxes)
            {
                foreach (var b in boxes.Where(b => b != a && (a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null) && Overlap(a, b)))
                {
                    // Only OnTriggerEnter is sent here; Unity also sends OnTriggerStay and
                    // OnTriggerExit.
                    if (now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        foreach (var script in a.gameObject.components.OfType<MonoBehaviour>())
                        {
                            Engine.Call(script, "OnTriggerEnter", b);
                        }
                    }
                }
            }
            touching = now;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            for (int k = 0; k < 3; k++)
            {
                if (a.max[k] <= b.min[k] || b.max[k] <= a.min[k])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
