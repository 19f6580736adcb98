/*
 * Drives each car from its own controls once the start lights finish. In every physics step it
 * first moves the car forward at MoveSpeed. It then adjusts speed from the throttle and checks for
 * ground below. Finally it pins roll to zero and applies steering and drifting. Player 1 and
 * Player 2 take the same path but read different inputs, chosen by the object's tag. The engine
 * sound's pitch follows MoveSpeed.
 */
using UnityEngine;

public class PlayerCarMovement : MonoBehaviour
{
    /// <summary>
    /// Forward speed in units per second; it changes only by 0.5 steps in movement.
    /// </summary>
    public float MoveSpeed;
    public float maxSpeed;

    public float vel;
    public float drag;
    /// <summary>
    /// Scales stick input into degrees of yaw per second.
    /// </summary>
    public float turningspeed;
    bool grounded;
    /// <summary>
    /// Origin of the downward ground-check ray.
    /// </summary>
    public GameObject caster;
    bool jumpHit;
    private float startTime;
    float journeyLength;
    /// <summary>
    /// Left at its default of 0, so the car's z angle is pinned to 0 every step.
    /// </summary>
    float lockPos;
    AudioSource audio;
    /// <summary>
    /// Sets the size of Player 1's drift impulse and torque.
    /// </summary>
    public int drift;
    /// <summary>
    /// Stopped when Player 1 lets go of the drift button.
    /// </summary>
    public ParticleSystem par;

    // Use this for initialization
    void Awake()
    {
        MoveSpeed = 0f;
        Input.GetJoystickNames();
    }
    private void Start()
    {
        audio = GetComponent<AudioSource>();
        audio.Play();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Cars stay still until the object named "Lights" reports its StartLightSequence as
        // complete.
        if (GameObject.Find("Lights").GetComponent<StartLightSequence>().sequenceComplete)
        {
            // movement uses the grounded value from the previous step, because the check runs
            // after it.
            movement();
            grounded = checkGrounded();
            Debug.Log(grounded);


            // Keeps pitch and yaw but forces roll to lockPos so the car cannot tip sideways.
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, lockPos);
            rotation();
        }

    }
    private void Update()
    {
        // Pitch rises with speed, e.g. MoveSpeed 16 gives pitch 2.
        audio.pitch = MoveSpeed/8;
    }

    private void OnCollisionEnter(Collision collision)
    {
        

        if (collision.transform.CompareTag("slope"))

        {
            Debug.Log("Hit!");
            RaycastHit slopehit;
            // A radius-5 sphere cast downward finds the slope surface.
            if (Physics.SphereCast(transform.position, 5, Vector3.down, out slopehit))


            {

                var lastRot = transform.rotation;
                // newRot turns the car's up axis onto the slope normal. The Slerp factor 0.001
                // applies only a thousandth of that turn per collision entry.
                var newRot = Quaternion.FromToRotation(transform.up, slopehit.normal) * transform.rotation;

                transform.rotation = Quaternion.Slerp(lastRot, newRot, .001f);
            }
        }

    }
    /// <summary>
    /// Moves before changing speed, so an airborne car keeps its speed. A grounded car gains or
    /// loses 0.5 per physics step, and a drop below zero is reset to 0 in the same step. Adding 0.5
    /// to 29.8 against a maxSpeed of 30 gives 30.3, because the limit is checked before the step.
    /// </summary>
    void movement()
    {
        if (gameObject.CompareTag("Player 1"))
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            rb.MovePosition(transform.localPosition + transform.forward * MoveSpeed * Time.deltaTime);
            if (grounded)
            {
                if (Input.GetButton("Gas") && MoveSpeed < maxSpeed)
                {

                    MoveSpeed += 0.5f;
                }

                if (!Input.GetButton("Gas") && MoveSpeed > 0)
                {
                    MoveSpeed -= 0.5f;
                }
                if (!Input.GetButton("Gas") && MoveSpeed < 0)
                {
                    MoveSpeed = 0;
                }
            }
        }

        // Same as Player 1, but throttle is joystick 2's first button.
        if (gameObject.CompareTag("Player 2"))
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            rb.MovePosition(transform.localPosition + transform.forward * MoveSpeed * Time.deltaTime);
            if (grounded)
            {
                if (Input.GetKey(KeyCode.Joystick2Button0) && MoveSpeed < maxSpeed)
                {

                    MoveSpeed += 0.5f;
                }

                if (!Input.GetKey(KeyCode.Joystick2Button0) && MoveSpeed > 0)
                {
                    MoveSpeed -= 0.5f;
                }
                if (!Input.GetKey(KeyCode.Joystick2Button0) && MoveSpeed < 0)
                {
                    MoveSpeed = 0;
                }
            }
          }
    }

    /// <summary>
    /// Yaw per step is stick value times turningspeed times deltaTime. It applies only on the
    /// ground above speed 1. A drift needs the stick pushed, the drift button held and MoveSpeed
    /// above 25. It pushes the car outward with an impulse and adds yaw torque toward the stick.
    /// With drift 10, that is a sideways impulse of 5 and a torque of 50.
    /// </summary>
    void rotation()
    {
        if (gameObject.CompareTag("Player 1"))
        {
            

            Quaternion rotation = Quaternion.Euler(0, Input.GetAxis("p1stick") * turningspeed * Time.deltaTime, 0);
            Rigidbody rb = GetComponent<Rigidbody>();

            if (grounded)
            {
                if(MoveSpeed > 1)
                {
                    rb.MoveRotation(rb.rotation * rotation);
                }
                
                if (Input.GetAxis("p1stick") > 0 && MoveSpeed > 1 && Input.GetKey(KeyCode.Joystick1Button7) && MoveSpeed > 25)
                {
                    
                    rb.AddForce(-transform.right * drift / 2f, ForceMode.Impulse);
                    rb.AddRelativeForce(transform.forward * 35, ForceMode.Force);
                    rb.AddTorque(transform.up * drift * 5, ForceMode.Force);


                }
                if (Input.GetAxis("p1stick") < 0 && MoveSpeed > 1 && Input.GetKey(KeyCode.Joystick1Button7) && MoveSpeed > 25 )
                {

                    rb.AddForce(transform.right * drift / 2f, ForceMode.Impulse);
                    rb.AddRelativeForce(transform.forward * 35, ForceMode.Force);
                    rb.AddTorque(-transform.up * drift * 5, ForceMode.Force);
                    
                    

                }
                // Releasing the drift button restores normal drag and stops the particles.
                if (!Input.GetKey(KeyCode.Joystick1Button7))
                {
                    rb.angularDrag = (0.5f);
                    rb.drag =(0.8f);
                    par.Stop();
                }
            }


        }
        if (gameObject.CompareTag("Player 2"))
        {


            Quaternion rotation = Quaternion.Euler(0, Input.GetAxis("p2stick") * turningspeed * Time.deltaTime, 0); // rotatie naar links en rechts
            Rigidbody rb = GetComponent<Rigidbody>();

            if (grounded)
            {
                if (MoveSpeed > 1)
                {
                    rb.MoveRotation(rb.rotation * rotation);
                }

                // Player 2 drifts with Space and uses a fixed impulse of 35 and torque of 15
                // instead of drift.
                if (Input.GetAxis("p2stick") > 0 && MoveSpeed > 1 && Input.GetKey(KeyCode.Space) && MoveSpeed > 25)
                {

                    rb.AddForce(-transform.right *35, ForceMode.Impulse);
                    rb.AddRelativeForce(transform.forward * 35, ForceMode.Force);
                    rb.AddTorque(transform.up * 15, ForceMode.Force);

                }
                if (Input.GetAxis("p2stick") < 0 && MoveSpeed > 1 && Input.GetKey(KeyCode.Space) && MoveSpeed > 25)
                {

                    rb.AddForce(transform.right * 35, ForceMode.Impulse);
                    rb.AddRelativeForce(transform.forward * 35, ForceMode.Force);
                    rb.AddTorque(-transform.up * 15, ForceMode.Force);

                }
                if (!Input.GetKey(KeyCode.Space)) //drifting laten stoppen zodra spatiebalk wordt losgelaten
                {
                    rb.angularDrag = (0.8f);
                    rb.drag = (0.5f);
                }
            }
        }


    }
    /// <summary>
    /// The ray has no length limit, so any collider anywhere below counts as ground. With nothing
    /// below, the car gets a downward impulse of 0.5 and false is returned. Objects with neither
    /// player tag always return true.
    /// </summary>
    bool checkGrounded() //Kijkt of er iets onder zit of niet
    {
        
        if (gameObject.CompareTag("Player 1"))
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            

            RaycastHit hit;
            if (!Physics.Raycast(caster.transform.position, Vector3.down, out hit)) //checkt of de raycast de grond hit en boolean op false zet
            {
                rb.AddForce(Vector3.down * 0.5f, ForceMode.Impulse);
                // Also stores false in the field, which FixedUpdate then assigns again.
                return grounded = false;
            }

        }
        if (gameObject.CompareTag("Player 2"))
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            
            RaycastHit hit;
            if (!Physics.Raycast(caster.transform.position, Vector3.down, out hit)) //checkt of de raycast de grond hit en boolean op false zet
            {
                rb.AddForce(Vector3.down * 0.5f, ForceMode.Impulse);
                return grounded = false;
            }

        }

        {
            return true;
        }
    }
}
