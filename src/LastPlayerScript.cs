/*
 * Drives the player car forward in its local frame while GameManager's started flag is set, and
 * each tap or Space press toggles a turn between 0 and about 90 degrees of yaw. Update first
 * raycasts 25 units down to set gameOver, which GameManager reads, and then moves the car. While a
 * turn is in progress it calls Rotate, and otherwise Straight, to animate the base, chassis lean,
 * front wheels and Animator state. GameManager stops the car by setting speed to 0.
 */
using UnityEngine;

public class LastPlayerScript : MonoBehaviour
{
   
    public float speed = 10f;
    public float turningSpeed = 200f;

    public float leanAngle = 10f;

    public GameObject carBase;
    public GameObject chasis;
    public GameObject frontLeftWheel;
    public GameObject frontRightWheel;

    public bool started;

    public bool rotate90;

    public bool gameOver;

    private Vector3 direction;
    /// <summary>
    /// Target yaw of the current turn, 95 after turning right and 0 after turning back; carBase
    /// eases toward it in both Rotate and Straight.
    /// </summary>
    public float turnAngle;
    private bool isRotating;
    /// <summary>
    /// Sign of the per-frame yaw change: 1 while heading toward 95, -1 while heading back toward 0.
    /// </summary>
    float directionRot;

    bool click;

    RaycastHit hit;

    Vector3 lastPosition;

    //SideSlip stuff
    public float _sideSlipAmount = 2f;

    public float SideSlipAmount() { return _sideSlipAmount; }
    // Use this for initialization
    void Start()
    {
        direction = Vector3.forward;
        gameOver = false;
    }

    // Update is called once per frame
    void Update()
    {
        started = GameObject.FindGameObjectWithTag("Game Manager").GetComponent<GameManager>().started;


        // A hit on ground clears gameOver and a hit on anything else sets it, both only while
        // started; with no hit within 25 units, gameOver keeps its last value.
        if (Physics.Raycast(transform.position, transform.TransformDirection(Vector3.down), out hit, 25))
        {

            if (hit.collider.gameObject.tag == "Ground" && started == true)
            {
                gameOver = false;
            }
            else if(started == true)
            {
                gameOver = true;
            }
        }
        if (started)
        {
            transform.Translate(direction * speed * Time.deltaTime);
            if (gameOver == true)
            {
                // Physics.gravity is global, so while gameOver holds, each frame lowers it by
                // 0.001 * deltaTime for every rigidbody in the scene, about 0.001 per second.
                Physics.gravity = new Vector3(0, Physics.gravity.y - Time.deltaTime * 0.001f, 0);
            }
            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
            {
                click = true;
                // Each press flips the turn: from 0 it heads right toward 95 with directionRot 1,
                // and otherwise back toward 0 with -1.
                if (turnAngle == 0)
                {
                    turnAngle = 95;
                    directionRot = 1;
                    isRotating = true;
                    rotate90 = true;
                    
                }
                else
                {

                    turnAngle = 0;
                    directionRot = -1;
                    isRotating = true;
                    rotate90 = false;
                }
            }
            else
            {
                click = false;
            }


            if (isRotating)
            {

                Rotate(turnAngle, directionRot);
                // Side slip is 100 while turning and 0 when straight; SideSlipAmount exposes it.
                _sideSlipAmount = 100;

            }
            else
            {
                Straight();
                _sideSlipAmount = 0;
            }


            // localEulerAngles.y stays in 0 to 360, so a right turn ends after passing 90 and a
            // return ends below 1; an overshoot below 0 wraps to near 359, which is above 90 and
            // also ends it.
            if (transform.localEulerAngles.y > 90f)
            {
                isRotating = false;

            }

            else if (transform.localEulerAngles.y < 1f)
            {
                isRotating = false;
            }

        }
    }
    public void Rotate(float angle, float directionR)
    {

        // The yaw step uses the directionRot field: at 200 degrees per second and 60 fps that is
        // about 3.3 degrees a frame, so a 90 degree turn takes about 0.45 seconds.
        transform.localEulerAngles += Vector3.up * directionRot * turningSpeed * Time.deltaTime;

        // carBase eases toward turnAngle at rate 3 while turning; Straight uses 5, so it settles
        // faster afterwards.
        carBase.transform.rotation = Quaternion.Euler(new Vector3(0, Mathf.LerpAngle(carBase.transform.eulerAngles.y, turnAngle, 3f * Time.deltaTime), 0));

        // Rolls the chassis toward plus or minus 20 degrees, by the sign passed in.
        chasis.transform.localEulerAngles = Vector3.forward * Mathf.LerpAngle(chasis.transform.localEulerAngles.z, directionR * 20, Time.deltaTime);

        GetComponent<Animator>().Play("Skid");


        // The wheels are set in world yaw and steer toward 40 degrees while turning.
        frontLeftWheel.transform.eulerAngles = new Vector3(0, Mathf.LerpAngle(frontLeftWheel.transform.eulerAngles.y, 40, 2f * Time.deltaTime), 0);
        frontRightWheel.transform.eulerAngles = new Vector3(0, Mathf.LerpAngle(frontRightWheel.transform.eulerAngles.y, 40, 2f * Time.deltaTime), 0);
    }
    public void Straight()
    {
        carBase.transform.rotation = Quaternion.Euler(new Vector3(0, Mathf.LerpAngle(carBase.transform.eulerAngles.y, turnAngle, 5f * Time.deltaTime), 0));

        chasis.transform.localEulerAngles = Vector3.forward * Mathf.LerpAngle(chasis.transform.localEulerAngles.z, 0, Time.deltaTime);

        GetComponent<Animator>().Play("Move");


        // Once the car runs straight, the wheels settle at 0 or 100 degrees of world yaw to match
        // its heading.
        if (turnAngle == 0)
        {
            frontLeftWheel.transform.eulerAngles = new Vector3(0, Mathf.LerpAngle(frontLeftWheel.transform.eulerAngles.y, 0, 6f * Time.deltaTime), 0);
            frontRightWheel.transform.eulerAngles = new Vector3(0, Mathf.LerpAngle(frontRightWheel.transform.eulerAngles.y, 0, 6f * Time.deltaTime), 0);
 
        }
        else
        {
            frontLeftWheel.transform.eulerAngles = new Vector3(0, Mathf.LerpAngle(frontLeftWheel.transform.eulerAngles.y, 100, 6f * Time.deltaTime), 0);
            frontRightWheel.transform.eulerAngles = new Vector3(0, Mathf.LerpAngle(frontRightWheel.transform.eulerAngles.y, 100, 6f * Time.deltaTime), 0);

        }
    }





}
