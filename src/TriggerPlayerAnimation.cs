/*
 * When any collider enters, optionally starts a player action at this transform and a cinematic by
 * id, then optionally destroys its own GameObject.
 */
using UnityEngine;

public class TriggerPlayerAnimation : MonoBehaviour
{
    public PlayerControls.ActionType animationIndex;
    public string cinematicId;
    public bool triggerAnimation = true;
    public bool triggerCinematic = true;
    public bool destoy = true;

    private void OnTriggerEnter(Collider other)
    {
        if (triggerAnimation)
        {
            GameEvents.DoAction(animationIndex, transform, GameManager.States.DoingAction);
        }
        if (triggerCinematic)
        {
            GameEvents.StartCinematic(cinematicId);
        }
        

        // With destoy set the trigger acts once; otherwise every entry repeats both calls.
        if (destoy)
        {
            Destroy(gameObject);
        }
    }


}
