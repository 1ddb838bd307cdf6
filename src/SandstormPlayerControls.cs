/*
 * Moves a Rigidbody each frame from joystick or keyboard axes, read relative to
 * referenceDirectionPoint, and turns the object toward the movement direction.
 */
using UnityEngine;

public class SandstormPlayerControls : MonoBehaviour
{
    public Transform referenceDirectionPoint;

    private float vAxis;
    private float hAxis;

    private Vector3 inputDirection;

    private Rigidbody myBody;

    public float rotationSmooth = 10f;
    // Start is called before the first frame update
    void Start()
    {
        myBody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        VerifyInputs();
    }

    public void VerifyInputs()
    {
        bool joystick = InputController.HasJoystick();

        if (joystick)
        {
            vAxis = InputController.GetAxis((int)InputController.FeaturedDevices.LeftStickY);
            hAxis = InputController.GetAxis((int)InputController.FeaturedDevices.LeftStickX);
        }
        else
        {
            vAxis = Input.GetAxis("Vertical");
            hAxis = Input.GetAxis("Horizontal");
        }

        // While there is sideways input, forward input is held between 0.25 and 1, so turning
        // always keeps some forward motion and never moves backward.
        if(hAxis != 0f)
        {
            vAxis = Mathf.Clamp(vAxis, 0.25f, 1f);
        }

        inputDirection = new Vector3(hAxis, 0f, vAxis);
        // TransformDirection keeps the input length, so a full stick deflection gives a speed of
        // up to 1 unit per second.
        Vector3 forwardMoveDirection = referenceDirectionPoint.TransformDirection(inputDirection);

        // World-space z is limited to 0 to 1, so the body never moves toward negative world z.
        forwardMoveDirection.z = Mathf.Clamp01(forwardMoveDirection.z);

        // Vertical velocity is kept so gravity and jumps still act.
        myBody.velocity = new Vector3(forwardMoveDirection.x, myBody.velocity.y, forwardMoveDirection.z);

        // Turns at most Time.deltaTime radians per frame, about 57 degrees per second.
        Vector3 desiredForward = Vector3.RotateTowards(transform.forward, forwardMoveDirection, Time.deltaTime, 0.0f);
        transform.rotation = Quaternion.LookRotation(desiredForward);
    }
}
