/*
 * Holds the Linux Input Manager axis names for each logical input index and hands InputController
 * the array for a controller id. Xbox and PS4 pads both get the same pad array, and any other id,
 * including the keyboard one, gets the keyboard array.
 */
using UnityEngine;
using UnityEngine.UI;

public class LinuxInputs
{
    //Acces Axiss through .GetAxis("String").

    const string XONE_HORIZONTAL_AXIS = "LeftHorizontalJoystick";
    const string XONE_VERTICAL_AXIS = "LeftVerticalJoystick";

    /// <summary>
    /// The right stick and most face and shoulder names carry the _WinLin suffix, so they are the
    /// same axes the Windows Xbox table reads; the triggers and the stick click use Linux-specific
    /// names.
    /// </summary>
    const string XONE_SECOND_HORIZONTAL_AXIS = "RightHorizontalJoystick_WinLin";
    const string XONE_SECOND_VERTICAL_AXIS = "RightVerticalJoystick_WinLin";

    const string XONE_A_BUTTON = "AButton_WinLin";
    const string XONE_B_BUTTON = "BButton_WinLin";
    const string XONE_BACK_BUTTON = "BackButton_WinLin";
    const string XONE_START_BUTTON = "StartButton_WinLin";
    const string XONE_LT_BUTTON = "LTButton_Lin";
    const string XONE_RT_BUTTON = "RTButton_MacLin";
    const string XONE_LB_BUTTON = "LBButton_WinLin";
    const string XONE_RB_BUTTON = "RBButton_WinLin";
    const string XONE_X_BUTTON = "XButton_WinLin";
    const string XONE_Y_BUTTON = "YButton_WinLin";
    const string XONE_RIGHT_STICK_CLICK = "RightStickClick_Lin";

    const string PS4_HORIZONTAL_AXIS = "LeftHorizontalJoystick";
    const string PS4_VERTICAL_AXIS = "LeftVerticalJoystick";

    const string PS4_SECOND_HORIZONTAL_AXIS = "RightHorizontalJoystick_WinLin";
    const string PS4_SECOND_VERTICAL_AXIS = "RightVerticalJoystick_WinLin";

    const string PS4_A_BUTTON = "AButton_WinLin";
    const string PS4_B_BUTTON = "BButton_WinLin";
    const string PS4_BACK_BUTTON = "BackButton_WinLin";
    const string PS4_START_BUTTON = "StartButton_WinLin";
    const string PS4_LT_BUTTON = "LTButton_Lin";
    const string PS4_RT_BUTTON = "RTButton_MacLin";
    const string PS4_LB_BUTTON = "LBButton_WinLin";
    const string PS4_RB_BUTTON = "RBButton_WinLin";
    const string PS4_X_BUTTON = "XButton_WinLin";
    const string PS4_Y_BUTTON = "YButton_WinLin";
    const string PS4_RIGHT_STICK_CLICK = "RightStickClick_Lin";

    const string KEYBOARD_HORIZONTAL_AXIS = "Horizontal";
    const string KEYBOARD_VERTICAL_AXIS = "Vertical";

    const string KEYBOARD_SECOND_HORIZONTAL_AXIS = "Second_Horizontal";
    const string KEYBOARD_SECOND_VERTICAL_AXIS = "Second_Vertical";

    const string KEYBOARD_B_BUTTON = "LeftShift";
    const string KEYBOARD_CRAFT_BUTTON = "C_Key";
    const string KEYBOARD_QUEST_BUTTON = "Q_Key";


    /// <summary>
    /// Lists 15 names in InputController index order, covering indexes 0 to 14, with no D-pad
    /// entries.
    /// </summary>
    static string[] xOneInputs = { XONE_HORIZONTAL_AXIS, XONE_VERTICAL_AXIS, XONE_SECOND_HORIZONTAL_AXIS, XONE_SECOND_VERTICAL_AXIS,
    XONE_A_BUTTON, XONE_B_BUTTON, XONE_BACK_BUTTON, XONE_START_BUTTON,XONE_LT_BUTTON,XONE_RT_BUTTON,XONE_LB_BUTTON,XONE_RB_BUTTON,
    XONE_X_BUTTON,XONE_Y_BUTTON,XONE_RIGHT_STICK_CLICK};

    /// <summary>
    /// Lists 16 entries: indexes 0 to 3 are movement axes, 4 is empty, 5 holds LeftShift, 6 and 7
    /// hold the C and Q key axes in the Back and Start slots, and 8 to 15 are empty.
    /// </summary>
    static string[] keyboardInputs = { KEYBOARD_HORIZONTAL_AXIS, KEYBOARD_VERTICAL_AXIS, KEYBOARD_SECOND_HORIZONTAL_AXIS, KEYBOARD_SECOND_VERTICAL_AXIS,
    string.Empty, KEYBOARD_B_BUTTON, KEYBOARD_CRAFT_BUTTON, KEYBOARD_QUEST_BUTTON, string.Empty,string.Empty,string.Empty,string.Empty,string.Empty, string.Empty, string.Empty, string.Empty};

    public static string[] GetInputs(int controller)
    {
        string[] inputs;

        switch (controller)
        {
            // The returned array is the shared static instance, so writing into it changes the
            // table for every later caller.
            case InputController.XONE_CONTROLLER: inputs = xOneInputs; break;
            case InputController.PS4_CONTROLLER: inputs = xOneInputs; break;
            case InputController.KEYBOARD_CONTROLLER: inputs = keyboardInputs; break;
            default: inputs = keyboardInputs; break;
        }

        return inputs;
    }
}
