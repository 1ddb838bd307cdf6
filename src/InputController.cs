/*
 * Turns logical input indexes into Unity Input Manager axis names and reads them, choosing the
 * name table by platform and controller type from WindowsInputs, MacInputs and LinuxInputs.
 * Initialize detects the platform, records whether a pad is plugged in, restores the saved
 * controller or detects one, and then builds the active table. The table and the per-index press
 * flags are shared static state that GetPlatformInputs rebuilds together. The press-style readers
 * report a press once and stay quiet until they see the input released.
 */
using System;
using UnityEngine;
public static class InputController
{
    /// <summary>
    /// Logical indexes into the name tables; each platform table lists its names in this same
    /// order, so A_BUTTON (4) reads the fifth entry.
    /// </summary>
    public const int HORIZONTAL_AXIS = 0;
    public const int VERTICAL_AXIS = 1;
    public const int SECOND_HORIZONTAL_AXIS = 2;
    public const int SECOND_VERTICAL_AXIS = 3;
    public const int A_BUTTON = 4;
    public const int B_BUTTON = 5;
    public const int BACK_BUTTON = 6;
    public const int START_BUTTON = 7;
    public const int LT_BUTTON = 8;
    public const int RT_BUTTON = 9;
    public const int LB_BUTTON = 10;
    public const int RB_BUTTON = 11;
    public const int X_BUTTON = 12;
    public const int Y_BUTTON = 13;
    public const int RIGHT_STICK_CLICK = 14;
    public const int D_PAD_X = 15;
    public const int D_PAD_Y = 16;

    /// <summary>
    /// Controller ids used by every GetInputs switch and stored through SaveLoadManager.
    /// </summary>
    public const int XONE_CONTROLLER = 0;
    public const int PS4_CONTROLLER = 1;
    public const int KEYBOARD_CONTROLLER = 2;

    public const int MAC_PLATFORM = 0;
    public const int WINDOWS_PLATFORM = 1;
    public const int LINUX_PLATFORM = 2;
    /// <summary>
    /// One flag per entry of the active table, true after a press was reported and until a call
    /// sees the input released.
    /// </summary>
    public static bool[] inputsDown;

    /// <summary>
    /// Slot 0 tracks the negative direction and slot 1 the positive one.
    /// </summary>
    public static bool[] dPadHorizontalDown;
    public static bool[] dPadVerticalDown;

    /// <summary>
    /// Left at 0, which is MAC_PLATFORM, when the running platform matches none of the checks in
    /// Initialize.
    /// </summary>
    public static int platform;
    public static int inputController;
    static bool isControllerConnected = false;
    static bool initialized = false;

    public static string[] inputs = null;

    public static void Initialize()
    {
        if(initialized){
            return;
        }
        initialized = true;

        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            platform = WINDOWS_PLATFORM;
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            platform = MAC_PLATFORM;
        }
        else if(Application.platform == RuntimePlatform.LinuxPlayer){
            platform = LINUX_PLATFORM;
        }


        // Because the flag is set here first, the UpdateControllerConnection call below raises no
        // plug-in event for a pad present at start.
        if(Input.GetJoystickNames().Length > 0)
        {
            isControllerConnected = true;
        }

        // A negative value means no saved choice, so the pad type is detected from joystick names
        // instead.
        int prevConfig = SaveLoadManager.LoadController();

        if(prevConfig < 0)
        {
            DetectControllerType();
        }
        else{
            inputController = prevConfig;
        }

        UpdateControllerConnection();
        GetPlatformInputs();
    }
    /// <summary>
    /// Strips every character except ASCII letters, the digit 2 and whitespace from each non-empty
    /// joystick name. An exact match with Wireless Controller selects PS4; otherwise any word equal
    /// to xbox, ignoring case, selects Xbox, so Xbox 360 Controller becomes Xbox  Controller and
    /// matches on its first word. Any other named pad falls back to Xbox, and with no named pad the
    /// current value is kept.
    /// </summary>
    public static void DetectControllerType()
    {
        string[] joystickNames = Input.GetJoystickNames();
        bool joystickDetected = false;

        for (int i = 0; i < joystickNames.Length; i++)
        {
            if (joystickNames[i] != string.Empty)
            {
                joystickDetected = true;
                string regex = System.Text.RegularExpressions.Regex.Replace(joystickNames[i], "[^a-zA-Z2\\s]", string.Empty);
                if (regex == "Wireless Controller")
                {
                    InputController.inputController = InputController.PS4_CONTROLLER;
                    return;
                }

                string[] words = regex.Split(' ');

                for (int j = 0; j < words.Length; j++)
                {
                    int length = words[j].Length;
                    if (length == 4)
                    {
                        if (words[j].ToLower() == "xbox")
                        {
                            InputController.inputController = XONE_CONTROLLER;

                            return;
                        }
                    }
                }

            }
        }

        if (joystickDetected)
        {
            InputController.inputController = XONE_CONTROLLER;
        }
    }
    public static void PrintJoystickNames()
    {
        string[] joystickNames = Input.GetJoystickNames();

        for (int i = 0; i < joystickNames.Length; i++)
        {
            Debug.Log("Joystick " + i + " name " + joystickNames[i]);
        }
    }

    public static bool HasJoystick()
    {
        return isControllerConnected;
    }

    /// <summary>
    /// Reports plugging as transitions: the first non-empty joystick name marks a pad as connected
    /// and raises the plug-in event only if none was connected before.
    /// </summary>
    public static void UpdateControllerConnection()
    {
        string[] joystickNames = Input.GetJoystickNames();
        bool debug = false;

        for (int i = 0; i < joystickNames.Length; i++)
        {
            if (joystickNames[i] != string.Empty)
            {
                if (!isControllerConnected)
                {
                    GameEvents.PlugJoystick(true);
                }

                isControllerConnected = true;
                return;
            }
            else
            {
                debug = false;
            }
        }

        // debug is always false here, so this test passes exactly when a pad was connected,
        // raising the unplug event once per removal.
        if (debug == !isControllerConnected)
        {
            GameEvents.PlugJoystick(false);
            
        }
        isControllerConnected = false;
    }

    /// <summary>
    /// Unknown platform values fall back to the Windows table. New flag arrays are made on every
    /// call, so switching controller forgets any press in progress.
    /// </summary>
    public static void GetPlatformInputs()
    {
        switch (platform)
        {
            case WINDOWS_PLATFORM: inputs = WindowsInputs.GetInputs(inputController); break;
            case MAC_PLATFORM: inputs = MacInputs.GetInputs(inputController); break;
            case LINUX_PLATFORM: inputs = LinuxInputs.GetInputs(inputController); break;
            default: inputs = WindowsInputs.GetInputs(inputController); break;
        }
        // Sized from the table, which differs by platform and controller, for example 17 names for
        // an Xbox pad on Windows and 16 for the keyboard.
        inputsDown = new bool[inputs.Length];
        dPadHorizontalDown = new bool[2];
        dPadVerticalDown = new bool[2];

        for (int i = 0; i < inputsDown.Length; i++)
        {
            inputsDown[i] = false;
        }
    }

    public static string GetInput(int index)
    {
        // Builds the table lazily here only; the other readers index inputs directly and need
        // Initialize or SetController to have run first.
        if (inputs == null)
        {
            GetPlatformInputs();
        }

        return inputs[index];
    }

    /// <summary>
    /// Reads the axis from the platform table directly rather than from inputs. If that reads
    /// exactly 0, it tries the same index in the Windows keyboard table, so a resting stick lets
    /// keyboard axes such as Horizontal take over on every platform.
    /// </summary>
    public static float GetAxis(int index)
    {
        float axis = 0;

        switch (platform)
        {
            case WINDOWS_PLATFORM: axis = Input.GetAxis(WindowsInputs.GetInputs(inputController)[index]); break;
            case MAC_PLATFORM: axis = Input.GetAxis(MacInputs.GetInputs(inputController)[index]); break;
            case LINUX_PLATFORM: axis = Input.GetAxis(LinuxInputs.GetInputs(inputController)[index]); break;
        }


        if (axis == 0)
        {
            axis = Input.GetAxis(WindowsInputs.GetInputs(2)[index]);
        }
        return axis;

    }

    public static bool GetKey(int indexButton)
    {
        // Only positive values count as held; an axis pushed negative reads as not pressed.
        if (Input.GetAxis(inputs[indexButton]) > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True on the first call that sees a nonzero raw value, then false until a call sees the value
    /// back at 0. The call itself consumes the press, so a second caller in the same frame gets
    /// false.
    /// </summary>
    public static bool GetKeyDown(int indexButton)
    {
        if (Input.GetAxisRaw(inputs[indexButton]) != 0)
        {
            if (!inputsDown[indexButton])
            {
                inputsDown[indexButton] = true;
                return true;
            }
        }
        else
        {
            inputsDown[indexButton] = false;
        }

        return false;
    }

    /// <summary>
    /// Shares the indexButton slot of inputsDown with the axis overload, so a press taken by either
    /// one blocks the other until a call sees the key not pressed this frame.
    /// </summary>
    public static bool GetKeyDown(KeyCode key, int indexButton)
    {
        if (Input.GetKeyDown(key))
        {
            if (!inputsDown[indexButton])
            {
                inputsDown[indexButton] = true;
                return true;
            }
        }
        else
        {
            inputsDown[indexButton] = false;
        }

        return false;
    }

    public static bool GetDPadHorizontalNegative()
    {
        // Same edge logic as GetKeyDown but kept per direction, so holding left reports once while
        // right can still be reported separately.
        if (Input.GetAxisRaw(inputs[D_PAD_X]) < 0)
        {
            if (!dPadHorizontalDown[0])
            {
                dPadHorizontalDown[0] = true;
                return true;
            }
        }
        else
        {
            dPadHorizontalDown[0] = false;
        }

        return false;
    }

    public static bool GetDPadHorizontalPositive()
    {
        if (Input.GetAxisRaw(inputs[D_PAD_X]) > 0)
        {
            if (!dPadHorizontalDown[1])
            {
                dPadHorizontalDown[1] = true;
                return true;
            }
        }
        else
        {
            dPadHorizontalDown[1] = false;
        }

        return false;
    }

    public static bool GetDPadVerticalNegative()
    {
        if (Input.GetAxisRaw(inputs[D_PAD_Y]) < 0)
        {
            if (!dPadVerticalDown[0])
            {
                dPadVerticalDown[0] = true;
                return true;
            }
        }
        else
        {
            dPadVerticalDown[0] = false;
        }

        return false;
    }

    public static bool GetDPadVerticalPositive()
    {
        if (Input.GetAxisRaw(inputs[D_PAD_Y]) > 0)
        {
            if (!dPadVerticalDown[1])
            {
                dPadVerticalDown[1] = true;
                return true;
            }
        }
        else
        {
            dPadVerticalDown[1] = false;
        }

        return false;
    }

    /// <summary>
    /// Lets the next GetKeyDown report again while the input is still held.
    /// </summary>
    public static void ClearKey(int indexButton)
    {
        inputsDown[indexButton] = false;
    }

    /// <summary>
    /// Hides the next press from GetKeyDown until a release is seen.
    /// </summary>
    public static void SetKey(int indexButton)
    {
        inputsDown[indexButton] = true;
    }

    public static void SetController(int index)
    {
        // Rebuilds the table and resets all press flags for the new controller.
        inputController = index;
        GetPlatformInputs();
    }

    public static int GetControllerType()
    {
        return inputController;
    }

    // Names of the input table indexes used by the menus and controls.
    public static class Keys
    {
        public const int Action = A_BUTTON, BottomButton = B_BUTTON, Interface = A_BUTTON;
    }

    public static class KeyName
    {
        public const int Enter = A_BUTTON, MouseSelect = A_BUTTON, Pause = START_BUTTON;
    }

    public static class InputName
    {
        public const int HORIZONTAL2 = SECOND_HORIZONTAL_AXIS, SUBMIT = A_BUTTON, CANCEL = B_BUTTON, TAB = Y_BUTTON;
    }

    public static class InputIndexes
    {
        public const int HORIZONTAL = HORIZONTAL_AXIS, JUMP = A_BUTTON, DASH = B_BUTTON, RESET = X_BUTTON;
        public const int ROTATION_L1 = LB_BUTTON, ROTATION_R1 = RB_BUTTON;
    }

    /// <summary>
    /// The enum values equal the axis indexes, so casting a member to int gives the table index.
    /// </summary>
    public enum AxisControl
    {
        RightStickJoystick_Horizontal = SECOND_HORIZONTAL_AXIS,
        RightStickJoystick_Vertical = SECOND_VERTICAL_AXIS
    }

    public static class InputType
    {
        public const int YAxis = VERTICAL_AXIS;
    }

    public static class GamepadButtonIcon
    {
        public const int A = A_BUTTON;
    }

    public enum FeaturedDevices
    {
        LeftStickX = HORIZONTAL_AXIS,
        LeftStickY = VERTICAL_AXIS
    }

    public static class Button
    {
        public const int BUTTON_B = B_BUTTON;
    }
}
