/*
 * Sets the player's footstep sound type from the tag of each trigger collider this object enters.
 */
using UnityEngine;

public class StepsCollision : MonoBehaviour
{
    public const string GROUND = "ground";
    public const string GRASS = "grass";
    public const string CLAY = "clay";

    private void OnTriggerEnter(Collider other)
    {
        // Tags other than these three leave the current step sound unchanged; the match is exact
        // and case-sensitive.
        switch (other.tag)
        {
            case GROUND:
                PlayerControls.instance.SetStepSound(PlayerControls.StepType.Ground);
                break;
            case GRASS:
                PlayerControls.instance.SetStepSound(PlayerControls.StepType.Grass);
                break;
            case CLAY:
                PlayerControls.instance.SetStepSound(PlayerControls.StepType.Clay);
                break;
        }
        
    }
}
