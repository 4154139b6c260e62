/*
 * Drives the car forward in its own frame. After each tap or Space press it yaws the car by just
 * over 10 degrees, while the base swings toward 90 degrees and the chassis leans; otherwise
 * Straight eases both back to 0.
 */
using UnityEngine;

public class NewPlayerScript3 : MonoBehaviour
{
    public float speed = 8f;
    private Vector3 direction;
    private Vector3 rotatingVector;

    public bool isRotating;
    public GameObject baseOfCar;
    public GameObject chasis;
    public GameObject leftWheel;
    public GameObject rightWheel;

    // Use this for initialization
    void Start()
    {
        direction = Vector3.forward;

    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(direction * speed * Time.deltaTime, Space.Self);

        if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Space))
        {
            // Records the yaw at the press; the turn ends once the signed difference from it
            // exceeds 10 degrees.
            rotatingVector = transform.localEulerAngles;
            isRotating = true;

        }

        if (isRotating)
        {

            Rotate();
        }
        else
        {
            Straight();
        }
        Debug.Log(transform.eulerAngles.y);


        // Mathf.DeltaAngle returns the shortest signed difference, so wrapping past 360 still
        // works: from 355 to 6 it returns 11 and ends the turn.
        if (Mathf.DeltaAngle(rotatingVector.y, transform.localEulerAngles.y) > 10f)
        {
            isRotating = false;

        }
    }

    void Rotate()
    {
        // The yaw rate reuses speed as degrees per second, so at 8 the 10 degree turn takes about
        // 1.25 seconds.
        transform.localEulerAngles += Vector3.up * speed * Time.deltaTime;

        // Mathf.Sin of Time.time * 50 adds a quick wobble of up to 1 degree around 90.
        baseOfCar.transform.localEulerAngles = new Vector3(0, Mathf.LerpAngle(baseOfCar.transform.localEulerAngles.y, 90 + Mathf.Sin(Time.time * 50), 2f * Time.deltaTime), 0);

        chasis.transform.localEulerAngles = Vector3.forward * Mathf.LerpAngle(chasis.transform.localEulerAngles.z, 10, 2f * Time.deltaTime);

    }

    void Straight()
    {
        baseOfCar.transform.localEulerAngles = Vector3.up * Mathf.LerpAngle(baseOfCar.transform.localEulerAngles.y, 0, 5f * Time.deltaTime);

        chasis.transform.localEulerAngles = Vector3.forward * Mathf.LerpAngle(chasis.transform.localEulerAngles.z, 0, 5f * Time.deltaTime);

    }
}
