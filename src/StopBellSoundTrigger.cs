/*
 * Stops the assigned bell's sound whenever any collider enters this trigger.
 */
using UnityEngine;

public class StopBellSoundTrigger : MonoBehaviour
{
    [SerializeField] private Sino m_bell;

    private void OnTriggerEnter(Collider other)
    {
        m_bell.StopPlayingBellSound();
    }
}
