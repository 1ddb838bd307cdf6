/*
 * Holds per-emitter state that SoundEmittersManager reads and drives: whether a collider is inside
 * this trigger, a timer and a randomly chosen interval. The emitter registers itself with the
 * manager through an event in Start. The manager calls PlaySFX, which loads a random clip for
 * m_SfxIndex into the CustomAudioSource and plays it, or StopSFX once the trigger is left.
 */
using UnityEngine;

public class SoundEmitterImproved : MonoBehaviour
{
    [SerializeField]
    private CustomAudioSource m_customAudioSource;

    [SerializeField]
    private SoundManager.RandomFxIndexes m_SfxIndex;

    private bool m_isAbleToPlaySound = false;

    /// <summary>
    /// A value of exactly 0 tells the manager to draw a new interval before counting.
    /// </summary>
    private float m_timeCounter = 0f;

    private float m_randomInterval;

    [SerializeField]
    private float m_minInterval = 50f;

    [SerializeField]
    private float m_maxInterval = 100f;
    private void Start()
    {
        GameEvents.AddSoundEmitterToManagerList(this);
    }

    public bool IsPlayingSound()
    {
        return m_customAudioSource.GetAudioSource().isPlaying;
    }

    public float GetCurrentTime()
    {
        return m_timeCounter;
    }


    public void SetRandomInterval(float interval)
    {
        m_randomInterval = interval;
    }
    
    public void SetCurrentTime(float t)
    {
        m_timeCounter = t;
    }

    public float GetRandomInterval()
    {
        return m_randomInterval;
    }

    public float GetMinInterval()
    {
        return m_minInterval;
    }
    public float GetMaxInterval()
    {
        return m_maxInterval;
    }

    /// <summary>
    /// Any collider sets the flag, with no tag check. One collider leaving clears it even if
    /// another is still inside.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("Will play");
        m_isAbleToPlaySound = true;
    }

    private void OnTriggerExit(Collider other)
    {
        Debug.Log("Will stop playing");
        m_isAbleToPlaySound = false;
    }

    public bool IsAbleToPlaySound()
    {
        return m_isAbleToPlaySound;
    }

    public void PlaySFX()
    {
        // A fresh random clip is assigned on every play.
        m_customAudioSource.GetAudioSource().clip = GetRandomClip();
        m_customAudioSource.GetAudioSource().Play();
    }

    public void StopSFX()
    {
        m_customAudioSource.GetAudioSource().Stop();
    }

    private AudioClip GetRandomClip()
    {
        return SoundManager.instance.GetRandomClip(m_SfxIndex);
    }
}
