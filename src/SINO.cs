/*
 * Rings a bell the first time something enters this trigger, then repeats it every minRandomValue
 * seconds until the repetition limit or a StopPlayingBellSound call ends it. Whether the bell has
 * played is saved under the PlayedBell key, so it rings once per save.
 */
using UnityEngine;

public class Sino : MonoBehaviour
{
    [SerializeField]
    private CustomAudioSource customAudioSource = null;
    private bool m_hasPlayedBellSound;

    public float minRandomValue = 50;
    public float maxRandomValue = 100;
    private bool m_isPlayingSound;
    private int m_amountAudioRepetitions;
    const int MAXIMUM_REPETITIONS = 5;



    private void Awake()
    {
        // A new game writes the false flag at once; a loaded game restores it.
        if (!SaveLoadManager.IsCurrentGameNew())
        {
            Load();
        }
        else 
        {
            SetThisForSave();
        }  
    }

    private void SetThisForSave() {
        SaveLoadManager.SetBool("PlayedBell", m_hasPlayedBellSound);
    }

    void Load() {
        m_hasPlayedBellSound = SaveLoadManager.GetBool("PlayedBell");
    }
    
    private void OnTriggerEnter(Collider other)
    {
        if(!m_hasPlayedBellSound)
        {
            m_isPlayingSound = true;

            PlayBellSound(true);

            m_hasPlayedBellSound = true;
            SetThisForSave();
        }
    }

    public void StopPlayingBellSound()
    {
        if(m_isPlayingSound)
        {
            // Cancelling the pending PlayAudio stops further repetitions.
            CancelInvoke("PlayAudio");
            customAudioSource.MuteVolume(true);
            m_isPlayingSound = false;
        }
    }

    /// <summary>
    /// Trace: the first call plays at once; each PlayAudio raises the count, schedules the next
    /// call minRandomValue seconds later and plays; the sixth call makes the count 6, above
    /// MAXIMUM_REPETITIONS, so nothing is scheduled and StopPlayingBellSound runs before that
    /// call's PlaySFX.
    /// </summary>
    private void PlayBellSound(bool firstCall = false)
    {
        if(m_amountAudioRepetitions > MAXIMUM_REPETITIONS)
        {
            StopPlayingBellSound();
        }
        else
        {
            if (firstCall)
            {
                PlayAudio();
            }
            else
            {
                Invoke("PlayAudio", minRandomValue);
            }
        }
    }

    private void PlayAudio()
    {
        m_amountAudioRepetitions++;
        PlayBellSound(false);
        PlaySFX();
    }

    private void PlaySFX()
    {
        customAudioSource.GetAudioSource().Play();
    }

}
