// UI text ids of the crafting menu, read with LoadUITexts.instance.GetTranslatedText(UITexts).
public static class ExtensionMethods
{
    public enum UITexts
    {
        CRAFT_BUTTON = 200,
        RECIPE_REQUIRE_FIRE = 201,
        RECIPE_REQUIREMENTS = 202,
        RECIPE_UNLOCKED_RECIPES = 203,
        RECIPE_DESCRIPTION = 204,
        CRAFTED = 205,
        GRIND_DONE = 206,
        NO_EQUIP_GRINDING = 207
    }

    /// <summary>
    /// Lets callers pass a UITexts value instead of its number. The enum's values are the ids that
    /// the int overload looks up.
    /// </summary>
    public static string GetTranslatedText(this LoadUITexts loadUITexts, UITexts text)
    {
        return loadUITexts.GetTranslatedText((int)text);
    }
}
