/*
 * On each tap or Space press, moves the car along a one-second curve from its position to a point
 * 5 right and 10 ahead, facing that point. Otherwise it drives forward in its local frame.
 */
using UnityEngine;

public class NewPlayerScript2 : MonoBehaviour
{
    Vector3 direction;
    public float speed = 8f;

    
    public Vector3 targetRotationSP;
    public Vector3 targetRotationMP;
    public Vector3 targetRotationFP;

    public bool startRotation;

    float count;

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
            startRotation = true;
            count = 0;

            // These are the start, middle and final points of a quadratic Bézier curve; pressing
            // again mid-curve restarts it from the current position.
            targetRotationSP = transform.position;
            targetRotationFP = targetRotationSP + new Vector3(5, 0, 10);
            targetRotationMP = targetRotationSP + new Vector3(2.5f, 0, 10);


        }
        if (startRotation == true)
        {
            // Vector3 equality allows a tiny tolerance; once count passes 1 the curve lands
            // exactly on the final point, so the next frame ends it.
            if (transform.position == targetRotationFP)
            {
                startRotation = false;
            }
        }
        if (startRotation)
        {
            if (count < 1)
            {
                count += Time.deltaTime;
                // Nested lerps trace the curve: at count 0.5, m1 = start + (1.25, 0, 5) and m2 =
                // start + (3.75, 0, 10), giving start + (2.5, 0, 7.5).
                Vector3 m1 = Vector3.Lerp(targetRotationSP, targetRotationMP, count);
                Vector3 m2 = Vector3.Lerp(targetRotationMP, targetRotationFP, count);

                transform.position = Vector3.Lerp(m1, m2, count);

                transform.LookAt(targetRotationFP);
            }


        }
        else
        {
            var moveSpeed = speed * Time.deltaTime;

            transform.Translate(direction * moveSpeed);

        }
    }

  

}
