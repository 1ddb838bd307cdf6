/*
 * Static lookup of button icons. The first Get call loads four sprite sets from Resources,
 * joystick and keyboard each in full and trimmed form; every call then picks the joystick or
 * keyboard set by InputController.HasJoystick and indexes it by the ButtonsIndex value. Each set
 * must therefore hold a sprite for every enum value, in enum order.
 */
using UnityEngine;

using DG.Tweening;

public class InputSprites
{
    /// <summary>
    /// Values double as array indices into each sprite set, so they must stay 0 to 6 in the same
    /// order as the loaded sprites.
    /// </summary>
    public enum ButtonsIndex
    {
        A_BUTTON = 0,
        B_BUTTON = 1,
        X_BUTTON = 2,
        Y_BUTTON = 3,
        START_BUTTON = 4,
        NAVIGATION_BUTTON = 5,
        RBLB_BUTTON = 6
    }

    private static string joystickSpritesPath = "InputSprites/joystick";
    private static string keyboardSpritesPath = "InputSprites/keyboard";

    private static string joystickTrimmedspritesPath = "InputSprites/joystickTrimmed";
    private static string keyboardTrimmedSpritesPath = "InputSprites/keyboardTrimmed";

    public static Sprite[] joystickButtonsSprites;
    public static Sprite[] keyboardButtonsSprites;

    public static Sprite[] joystickButtonsTrimmedSprites;
    public static Sprite[] keyboardButtonsTrimmedSprites;

    static bool initialized;

    /// <summary>
    /// Loads or reloads all four sets; calling it again replaces the arrays. Resources.LoadAll
    /// returns an empty array when nothing is found at a path, which the Get methods report as
    /// uninitialized.
    /// </summary>
    public static void Init()
    {
        Debug.Log("Init");
        joystickButtonsSprites = Resources.LoadAll<Sprite>(joystickSpritesPath);
        keyboardButtonsSprites = Resources.LoadAll<Sprite>(keyboardSpritesPath);

        joystickButtonsTrimmedSprites = Resources.LoadAll<Sprite>(joystickTrimmedspritesPath);
        keyboardButtonsTrimmedSprites = Resources.LoadAll<Sprite>(keyboardTrimmedSpritesPath);

        initialized = true;
    }

    /// <summary>
    /// Logs the sprite names in array order, separated by spaces.
    /// </summary>
    static void PrintSpritesNames(Sprite[] array)
    {
        string text = string.Empty;

        for (int i = 0; i < array.Length; i++)
        {
            text += array[i].name + " ";    
        }

        Debug.Log(text);
    }

    public static Sprite GetButtonSprite(ButtonsIndex button)
    {
        if (!initialized) Init();

        if (InputController.HasJoystick())
        {
            // Non-empty is the only check; the set must still reach index (int)button.
            if (joystickButtonsSprites.Length > 0)
                return joystickButtonsSprites[(int)button];
            else
            {
                Debug.Log("Joystick buttons sprites must be initialized.");
                return null;
            }
        }
        else
        {
            if (keyboardButtonsSprites.Length > 0)
                return keyboardButtonsSprites[(int)button];
            else
            {
                Debug.Log("Keyboard buttons sprites must be initialized.");
                return null;
            }
        }
    }

    /// <summary>
    /// Same selection as GetButtonSprite, over the trimmed sets.
    /// </summary>
    public static Sprite GetButtonSpriteTrimmed(ButtonsIndex button)
    {
        if (!initialized) Init();

        if (InputController.HasJoystick())
        {
            if (joystickButtonsTrimmedSprites.Length > 0)
                return joystickButtonsTrimmedSprites[(int)button];
            else
            {
                Debug.Log("Joystick buttons trimmed sprites must be initialized.");
                return null;
            }
        }
        else
        {
            if (keyboardButtonsTrimmedSprites.Length > 0)
                return keyboardButtonsTrimmedSprites[(int)button];
            else
            {
                Debug.Log("Keyboard buttons trimmed sprites must be initialized.");
                return null;
            }
        }
    }
}
