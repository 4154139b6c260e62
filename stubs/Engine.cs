// Stand-in for the Unity engine's objects, scripts and player loop: no renderer, no audio, no editor.
// The host calls Engine.Frame() once a frame and sets Input.click or Input.space for the frame it presses them.
// Positions and rotations are world values: they are not composed through parents.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Acts at once and ignores anything but a GameObject, whereas Unity destroys at the end of
        /// the frame and also destroys components.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gone)
            {
                foreach (var g in GameObject.scene.Where(g => g.Under(gone)).ToList())
                {
                    g.destroyed = true;
                    GameObject.scene.Remove(g);
                }
            }
        }

        public static GameObject Instantiate(GameObject original)
        {
            var clones = new Dictionary<object, object>();
            var copy = Clone(original, null, clones);
            foreach (var c in clones.Values.OfType<Component>())
            {
                foreach (var field in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (field.GetValue(c) is Object value && clones.TryGetValue(value, out var clone))
                    {
                        field.SetValue(c, clone);
                    }
                }
            }
            // Awake runs on every cloned script, including those on inactive objects, whereas
            // Unity skips Awake for scripts on inactive objects; AddComponent does the same here.
            foreach (var b in clones.Values.OfType<MonoBehaviour>())
            {
                Engine.Call(b, "Awake");
            }
            return copy;
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<object, object> clones)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            clones[original] = copy;
            clones[original.transform] = copy.transform;
            foreach (var c in original.components.Where(c => !(c is Transform)))
            {
                var cloned = (Component)c.MemberwiseClone();
                cloned.gameObject = copy;
                if (cloned is MonoBehaviour b)
                {
                    b.startCalled = false;
                }
                copy.components.Add(cloned);
                clones[c] = cloned;
            }
            foreach (var child in GameObject.scene.Where(g => g.transform.parent == original.transform).ToList())
            {
                Clone(child, copy.transform, clones);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool destroyed;

        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal bool Under(GameObject root) => this == root || transform.parent != null && transform.parent.gameObject.Under(root);

        internal static List<T> Active<T>() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.Call(b, "Awake");
            }
            return c;
        }

        public T GetComponent<T>() where T : Component => (T)components.Find(c => c is T);

        public static GameObject FindGameObjectWithTag(string tag) => scene.Find(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? rotation * translation : translation;

        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            eulerAngles = new Vector3(-MathF.Asin(d.y / d.n.Length()), MathF.Atan2(d.x, d.z), 0) * Mathf.Rad2Deg;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool startCalled;

        public void StartCoroutine(string methodName) => Engine.Resume(this, (IEnumerator)GetType().GetMethod(methodName, Engine.Methods).Invoke(this, null));
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AudioSource : Behaviour
    {
        public bool mute;
    }

    public class Animator : Behaviour
    {
        public string state;

        public void Play(string stateName) => state = stateName;
    }

    public static class Engine
    {
        internal const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();

        public static bool stopped;

        // One frame: Start once, Update, physics, coroutines, then the clock moves on.
        public static void Frame()
        {
            // Only Start and Update are called: FixedUpdate and LateUpdate never run here, and
            // physics steps once a frame instead of on Unity's fixed clock.
            var scripts = GameObject.Active<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (var b in scripts.Where(b => !b.startCalled))
            {
                b.startCalled = true;
                Call(b, "Start");
            }
            foreach (var b in scripts)
            {
                Call(b, "Update");
            }
            Physics.Step();
            // A routine started in Start or Update that yields anything but WaitForSeconds resumes
            // again later in this same frame, where Unity waits for the next frame; routines also
            // go on after their object is deactivated, which stops them in Unity.
            foreach (var r in routines.Where(r => r.owner.gameObject.destroyed || Time.time >= r.at).ToList())
            {
                routines.Remove(r);
                if (!r.owner.gameObject.destroyed)
                {
                    Resume(r.owner, r.routine);
                }
            }
            Time.time += Time.deltaTime;
            Input.click = Input.space = false;
        }

        internal static void Call(MonoBehaviour b, string method, params object[] args)
        {
            try
            {
                b.GetType().GetMethod(method, Methods)?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"{b.GetType().Name}.{method}: {e.InnerException.Message}");
            }
        }

        internal static void Resume(MonoBehaviour b, IEnumerator routine)
        {
            try
            {
                if (routine.MoveNext())
                {
                    routines.Add((b, routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"{b.GetType().Name} coroutine: {e.Message}");
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s, unlike Unity's measured frame time.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time;
    }

    public enum KeyCode { Space }

    public static class Input
    {
        public static bool click, space;

        public static bool GetMouseButtonDown(int button) => button == 0 && click;
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Space && space;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit()
        {
            PlayerPrefs.Save();
            Engine.stopped = true;
        }
    }

    public static class PlayerPrefs
    {
        static string file = "playerprefs.txt";
        static Dictionary<string, int> prefs;

        // The prefs file: setting it reads the prefs anew from there.
        public static string path { get => file; set { file = value; prefs = null; } }

        static Dictionary<string, int> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static void DeleteAll() => Prefs.Clear();
        public static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
    }
}
