// The action an interactable offers; the values are InteractableITEM's action indexes.
public static class InteractableActions
{
    public enum Action
    {
        COLLECT, TALK, OBSERVE, MILK, FILL, COOK, DIG, ENTER_PLACE, OPEN_CHEST, FILL_COCHO, CUT, GRIND, MOVE
    }
}
