/*
 * Counts opened standards and, at standardsToOpenBeforeCallingScript, releases the final area: it
 * optionally runs the cutscene script, removes the fog block, highlights the last standard and
 * gives it the post-poem observation ID. Awake makes the most recently awakened object the static
 * Instance and resets the count to zero.
 */
using Cinemachine;
using UnityEngine;

public class QuestFinalCinematicTrigger : MonoBehaviour
{
    public LastStandard LastStandard;
    public TriggerFogFinal TriggerFog;

    public static QuestFinalCinematicTrigger Instance;
    public int openedStandards;

    public int LastStandardObservationIndexAfterPoem = 100;
    public string CinematicScriptID = "triggerCutsceneEntrandoCanudos";
    public int standardsToOpenBeforeCallingScript = 4;
    private void Awake()
    {
        Instance = this;
        openedStandards = 0;
    }
    public void TriggerCinematic()
    {
        Debug.Log("QuestFinalCinematicTrigger TriggerCinematic");
        LoadScriptXML.instance.DoActions(CinematicScriptID);
    }

    public void AddOpenStandardCount(bool trigger)
    {
        print("Opened added.");
        // This uses pre-increment with >=, so with a threshold of 4 the fourth call and every
        // later call repeat these steps.
        if (++openedStandards >= standardsToOpenBeforeCallingScript)
        {
            print("Opened complete");
            if (trigger)
                TriggerCinematic();
            
            TriggerFog.DisaleBlock();
            // trigger also acts as prewarm, so a triggered opening shows the highlight already
            // running.
            LastStandard.Highlight(trigger);
            LastStandard.SetObservationID(LastStandardObservationIndexAfterPoem);
        }
    }
}
