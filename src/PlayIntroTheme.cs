/*
 * For a new game only, schedules a fade-out of the temporary music after delayBeforeFadeout
 * seconds, which resumes any music it interrupted.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Playables;

public class PlayIntroTheme : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip themeClip;
    public float fadeInDuration;
    public float delayBeforeFadeout = 18;

    void Awake()
    {
        if (SaveLoadManager.IsCurrentGameNew())
        {
            Invoke("CallThemeFadeout", delayBeforeFadeout);
        }
    }

    void CallThemeFadeout()
    {
        AudioController.StopTemporaryMusic(true);
    }
}
