/*
 * Moves a car forward and, on each tap or Space press, swaps its target yaw between
 * rotationAngleRight and rotationAngleLeft through Drift, easing the transform toward the target
 * every frame.
 */
using UnityEngine;

public class NewPlayerScript1 : MonoBehaviour
{
    public float speed = 8f;
    public float rotationSpeed = 200f;

    public float rotationAngleRight;
    public float rotationAngleLeft;




    private Vector3 direction;
    private Vector3 angle;


    Quaternion targetRotation = Quaternion.identity;

    // Use this for initialization
    void Start()
    {
        direction = Vector3.forward;

        angle = transform.rotation.eulerAngles;

        angle.y = 0;


    }

    // Update is called once per frame
    void Update()
    {


        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
        {
            Debug.Log("Rotating");


            // angle.y holds the last chosen target, and 0 picks the right angle; if
            // rotationAngleRight is 0, every press picks it again.
            if (angle.y == 0)
            {
                Drift(new Vector3(0, rotationAngleRight, 0));
                angle.y = rotationAngleRight;
                // The diagonal lasts one frame, because the next frame without a press resets
                // direction to forward.
                direction = direction + new Vector3(0.5f, 0, 0.5f);
            }

            else
            {
                Drift(new Vector3(0, rotationAngleLeft, 0));
                angle.y = rotationAngleLeft;
                direction = direction + new Vector3(0.5f, 0, 0.5f);
            }


        }
        else
        {
            Debug.Log("Moving");
            direction = Vector3.forward;
        }

        // Quaternion.Lerp clamps its factor; at 200 and 60 fps the factor is about 3.3, so the
        // rotation reaches the target in one frame.
        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);

        var moveSpeed = speed * Time.deltaTime;

        transform.Translate(direction * moveSpeed);
    }

    public void Drift(Vector3 rotAngle)
    {
        targetRotation = Quaternion.Euler(rotAngle);

      


    }
}
