// Indexes of the input table under the names of the Xbox pad's buttons.
public static class XBoxControllers
{
    public const int Click_Left = InputController.A_BUTTON;
    public const int B = InputController.B_BUTTON;
    public const int Back = InputController.BACK_BUTTON;
    public const int Start = InputController.START_BUTTON;
    public const int RB = InputController.RB_BUTTON;
    public const int X = InputController.X_BUTTON;
    public const int Y = InputController.Y_BUTTON;
}
