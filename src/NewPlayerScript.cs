/*
 * Moves a car forward at speed and, on each tap or Space press, starts a coroutine that steers it
 * through a two-stage turn to face right or back to forward. The coroutines only set target
 * rotations and the travel direction. Each frame, Update turns the chassis and both tyres toward
 * those targets at turningSpeed degrees per second and translates the car. A trigger tagged "Wall"
 * hands the car over to the physics engine.
 */
using UnityEngine;
using System.Collections;

public class NewPlayerScript : MonoBehaviour
{
    public float speed = 5f;
    public GameObject rightTyre;
    public GameObject leftTyre;
    public GameObject chasis;
    public float turningSpeed = 30f;
    Quaternion _targetRotation = Quaternion.identity;
    Quaternion _tyretargetRotation = Quaternion.identity;
    Quaternion _chasistargetRotation = Quaternion.identity;

    private Vector3 direction;
    // Use this for initialization
    void Start()
    {
        direction = Vector3.forward;
    }

    // Update is called once per frame
    void Update()
    {


        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
        {
            // A chassis world yaw of exactly 0 means facing forward, so a right turn follows; any
            // other yaw turns back left. A second press within 0.6 seconds starts another
            // coroutine while the first still waits, and whichever finishes last sets the final
            // targets.
            if (chasis.transform.rotation.eulerAngles.y == 0)
            {
                StartCoroutine("RightTurnWheel");
            }

            else
            {
                StartCoroutine("LeftTurnWheel");
            }


        }

        // RotateTowards moves at most turningSpeed * deltaTime degrees; at 30 degrees per second a
        // 90 degree turn takes 3 seconds, well past the coroutine's 0.6 second wait.
        chasis.transform.rotation = Quaternion.RotateTowards(chasis.transform.rotation, _chasistargetRotation, turningSpeed * Time.deltaTime);
        rightTyre.transform.rotation = Quaternion.RotateTowards(rightTyre.transform.rotation, _tyretargetRotation, turningSpeed * Time.deltaTime);
        leftTyre.transform.rotation = Quaternion.RotateTowards(leftTyre.transform.rotation, _tyretargetRotation, turningSpeed * Time.deltaTime);
        var moveSpeed = speed * Time.deltaTime;
        transform.Translate(direction * moveSpeed);
    }



    // SET ROTATION
    public void SetBlendedEulerAngles(Vector3 angles)
    {
        _targetRotation = Quaternion.Euler(angles);
        

    }

    public void SetBlendedEulerAnglesTyres(Vector3 angles)
    {
        _tyretargetRotation = Quaternion.Euler(angles);
    }

    public void SetBlendedEulerAnglesChasis(Vector3 angles)
    {
        _chasistargetRotation = Quaternion.Euler(angles);
    }

    IEnumerator RightTurnWheel()
    {
        SetBlendedEulerAnglesChasis(new Vector3(0, 120, 0));
        SetBlendedEulerAnglesTyres(new Vector3(0, 30, 0));
        // The diagonal (0.3, 0, 1.5) has a length of about 1.53, so the car moves that much faster
        // during the first 0.6 seconds.
        direction = Vector3.forward + new Vector3(0.3f, 0, 0.5f);
        yield return new WaitForSeconds(0.6f);
        // After 0.6 seconds the targets settle at 90 degrees and travel switches to straight
        // right.
        SetBlendedEulerAnglesTyres(new Vector3(0, 90, 0));
        SetBlendedEulerAnglesChasis(new Vector3(0, 90, 0));
        direction = Vector3.right;
    }

    IEnumerator LeftTurnWheel()
    {
        SetBlendedEulerAnglesChasis(new Vector3(0, -30, 0));
        SetBlendedEulerAnglesTyres(new Vector3(0, -30, 0));
        // The drift phase uses the same diagonal as the right turn, with positive x.
        direction = Vector3.forward + new Vector3(0.3f, 0, 0.5f);
        yield return new WaitForSeconds(0.6f);
        SetBlendedEulerAnglesTyres(new Vector3(0, 0, 0));
        SetBlendedEulerAnglesChasis(new Vector3(0, 0, 0));
        direction = Vector3.forward;
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Wall")
        {
            Debug.Log("Wall");
            // Turning on gravity, turning off kinematic mode and making the collider solid let the
            // Rigidbody fall and collide under physics.
            gameObject.GetComponent<Rigidbody>().useGravity = true;
            gameObject.GetComponent<Rigidbody>().isKinematic = false;
            gameObject.GetComponent<BoxCollider>().isTrigger = false;

        }


    }
}
