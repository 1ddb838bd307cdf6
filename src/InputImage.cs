/*
 * Shows exactly one object from buttons for the current input device: index 0 for joystick
 * controller type 0, index 1 for any other joystick type, and index 2 without a joystick. The
 * choice is made on enable and again whenever OnJoystickValueChanged reports a plug or unplug.
 */
using UnityEngine;

public class InputImage : MonoBehaviour
{
    [SerializeField]
    GameObject[] buttons;

    private void OnEnable()
    {
        Init();
        GameEvents.OnJoystickValueChanged += UpdateInputImage;
    }

    private void OnDisable()
    {
        GameEvents.OnJoystickValueChanged -= UpdateInputImage;
    }

    private void Init()
    {
        if(InputController.HasJoystick())
        {
            if(InputController.GetControllerType() == 0)
            {
                EnableButton(0);
            }
            else
            {
                EnableButton(1);
            }
        }
        else
        {
            EnableButton(2);

        }
    }

    private void UpdateInputImage(bool plugged)
    {
        if(plugged)
        {
            if (InputController.GetControllerType() == 0)
            {
                EnableButton(0);
            }
            else
            {
                EnableButton(1);
            }
        }
        else
        {
            EnableButton(2);
        }
    }

    public void EnableButton(int index)
    {
        // An index outside the array hides every entry.
        for(int i = 0; i < buttons.Length; i++)
        {
            if(i == index)
            {
                buttons[i].SetActive(true);
            }
            else
            {
                buttons[i].SetActive(false);
            }
        }
    }
}
