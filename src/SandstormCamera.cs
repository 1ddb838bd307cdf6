/*
 * Places and tilts the camera every frame. Update first reads the camera axes and eases the
 * rotation toward a tilt built from them. It then puts the camera behind the player, along the
 * reverse of targetDirectionPoint's forward, and raises it by height, so the position ignores the
 * camera's own rotation.
 */
using UnityEngine;

public class SandstormCamera : MonoBehaviour
{
    public Transform targetDirectionPoint;
    public Transform player;
    private float vAxis = 0;
    private float hAxis = 0;
    private Vector3 inputRotation;
    public float distanceFromPlayer = 0.5f;
    public float height = 0.8f;
    public float yInclination = 5f;
    public float maxYRotationVariation = 15f;
    public float maxXRotationVariation = 15f;
    public float rotationSmooth = 10f;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        VerifyInputs();
        SetPosition();
    }

    public void SetPosition()
    {
        Vector3 moveRay = -targetDirectionPoint.forward;
        Vector3 endPoint = player.position + moveRay * distanceFromPlayer;
        transform.position = endPoint + Vector3.up * height;
    }

    public void VerifyInputs()
    {
        bool hasController = InputController.HasJoystick();
        if (hasController) {
            vAxis = InputController.GetAxis(3);
            hAxis = InputController.GetAxis(2);
        } else {
            vAxis = Input.GetAxis("VerticalCamera");
            hAxis = Input.GetAxis("HorizontalCamera");
        }
        
        // Pitch rests at yInclination and swings by up to maxYRotationVariation. With the
        // defaults, vAxis 1 and hAxis -0.5 give a target of (20, -7.5, 0).
        inputRotation = new Vector3(yInclination + (vAxis * maxYRotationVariation), hAxis * maxXRotationVariation, 0);
        
        // Each frame covers a fraction deltaTime*rotationSmooth of the remaining turn. At 60 fps
        // that is about 0.17, so the tilt settles over several frames.
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(inputRotation), Time.deltaTime * rotationSmooth);
    }
}
