// Icon indexes of the interaction prompt (NewInteractionUI.icons), cast to int by the interactables.
public static class GameHudInteractionCatalog
{
    public enum HudInteractionIndexes
    {
        CUT = 0,
        DIG = 1,
        GRIND = 2,
        SEARCH = 3,
        INTERACT = 4,
        OPEN = 5,
        FEED_COW = 6,
        PRAY = 7,
        CRAFT = 8,
        OBSERVE = 9,
        STANDARD = 10,
        COLLECT = 11
    }
}
