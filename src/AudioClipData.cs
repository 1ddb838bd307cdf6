/*
 * When disabled, reports the parent transform it was given, if any, through
 * GameEvents.EndSoudPlaying.
 */
using UnityEngine;

public class AudioClipData : MonoBehaviour
{
    private Transform audioParent;


    public void SetAudioParent(Transform audioParent)
    {
        this.audioParent = audioParent;
    }

    private void OnDisable()
    {
        if(audioParent != null)
        {
            GameEvents.EndSoudPlaying(audioParent);
        }
    }
}
