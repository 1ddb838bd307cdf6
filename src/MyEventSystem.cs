// Axis names of the menus' event system, as indexes of the input table.
public static class MyEventSystem
{
    public enum InputName
    {
        HorizontalJoy = InputController.HORIZONTAL_AXIS
    }
}
