// Indexes of the input table under the names of the actions they do.
public static class InputActions
{
    public const int VERTICAL = InputController.VERTICAL_AXIS;
    public const int ACTION_RIGHT = InputController.A_BUTTON;
}
