// Why an interaction is not available, for InteractableITEM.typeUnavailability. Values above 4 are
// interaction feedback ids (LoadInteractionsXML) that the player says.
public static class UnabilityReason
{
    public const int Unititled = 7;
    public const int ToolNotEquipped = 8;
    public const int CowDontHasAppetite = 44;
}
