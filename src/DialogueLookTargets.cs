/*
 * Turns a target index into a look-at event for a named head owner; any index at or past the
 * target count stops the look instead.
 */
using UnityEngine;

public class DialogueLookTargets : MonoBehaviour
{
    [SerializeField] private Transform[] m_targets;

    public void DispathLookAtTransform(string headOwner, int targetIndex)
    {
        if (targetIndex < m_targets.Length)
        {
            GameEvents.LookAtTargetOnDialogue(headOwner, m_targets[targetIndex]);
        }
        else
        {
            GameEvents.StopLookAtTargetOnDialogue(headOwner);
        }
    }
}
