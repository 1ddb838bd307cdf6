/*
 * Handles the final banner. Highlight plays its highlight effect, optionally prewarmed so it shows
 * as already running, and reports the banner to SteamArida. Interact runs the base interaction.
 * Once QuestFinalCinematicTrigger counts four or more opened standards, it switches to
 * finalObservationId, stops both ambient particles, deactivates the collider's object and disables
 * this component.
 */
using UnityEngine;

public class LastStandard : ObservableItem
{
    public ParticleSystem HighlightParticle;
    public ParticleSystem particleToStop;
    public ParticleSystem particleStandard;
    public GameObject colliderToDisable;

    public int finalObservationId = 10;

    public void Highlight(bool prewarm = false)
    {
        if (prewarm)
        {
            var main = HighlightParticle.main;
            main.prewarm = true;
        }
        HighlightParticle.Play();
        SteamArida.GotLastBanner();
    }

    public override void Interact(int action)
    {
	    base.Interact(action);
        if (QuestFinalCinematicTrigger.Instance.openedStandards >= 4)
        {
            print("Final standard collected");
            observationID = finalObservationId;
            particleToStop.Stop();
	        particleStandard.Stop();
            colliderToDisable.SetActive(false);
            enabled = false;
        }
    }
}
