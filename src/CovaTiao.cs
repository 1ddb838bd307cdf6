/*
 * Runs the normal observable interaction, then reports a grave interaction to SteamArida.
 */
using UnityEngine;

public class CovaTiao: ObservableItem
{
    public override void Interact(int action)
    {
        base.Interact(action);

        SteamArida.GraveInteraction();
    }
}
