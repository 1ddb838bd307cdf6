// Buttons of the player's controls, as indexes of the input table (B runs, as LeftShift does on the keyboard).
public class ButtonMappingBase
{
    public static class Buttons
    {
        public const int Run = InputController.B_BUTTON;
    }
}
