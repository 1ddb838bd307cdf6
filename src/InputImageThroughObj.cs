/*
 * On each enable, shows the joystick image when a joystick is present and the keyboard image
 * otherwise; it does not update while it stays enabled.
 */
using UnityEngine;

public class InputImageThroughObj : MonoBehaviour
{
    public GameObject joystickImage;
    public GameObject keyboardImage;

    private void OnEnable()
    {
        if(InputController.HasJoystick())
        {
            joystickImage.SetActive(true);
            keyboardImage.SetActive(false);
        }
        else
        {
            joystickImage.SetActive(false);
            keyboardImage.SetActive(true);
        }
    }
}
