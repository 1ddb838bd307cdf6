/*
 * Plays a random sound from SoundManager after a random delay while the renderer is visible to a
 * camera, and schedules the next one when a sound ends. Becoming visible starts the timer and
 * becoming invisible cancels it. The end-of-sound event, filtered to this transform, chains the
 * next play.
 */
using UnityEngine;

public class SoundEmitter : MonoBehaviour
{
    public SoundManager.RandomFxIndexes sfxIndex;
    bool isVisible = false;

    [SerializeField]
    private Transform positionSound;

    public float minRandomValue = 1f;
    public float maxRandomValue = 60f;

    private void Awake()
    {
    }

    private void OnEnable()
    {
        GameEvents.OnSoundEndedPlaying += Stop;
    }

    private void OnDisable()
    {
        GameEvents.OnSoundEndedPlaying -= Stop;
    }

    void OnBecameVisible()
    {
        isVisible = true;
        // Re-enabling here restores the event subscription if the component had been disabled.
        this.enabled = true;
        CallInvoke();
    }

    void OnBecameInvisible()
    {
        isVisible = false;
        CancelInvoke();
    }

    private void Stop(Transform audioParent)
    {
        if (audioParent == transform && isVisible)
        {
            CallInvoke();
        }
    }

    private void CallInvoke()
    {
        // Cancelling first keeps at most one pending PlaySFX; the delay is uniform between the two
        // bounds, by default 1 to 60 seconds.
        CancelInvoke();
        float randomTime = Random.Range(minRandomValue, maxRandomValue);
        Invoke("PlaySFX", randomTime);
    }

    private void PlaySFX()
    {
        if(positionSound == null)
        {
            return;
        }

        SoundManager.instance.PlayRandom(sfxIndex, positionSound.position, transform);
    }
}
