/*
 * Runs the playback timers for every registered SoundEmitterImproved each frame. For an emitter
 * that may play and is silent, a timer of zero draws a new random interval and starts counting.
 * The timer then grows by frame time until it reaches that interval, at which point it returns to
 * zero and a clip plays. Emitters that may not play are stopped every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundEmittersManager : MonoBehaviour
{
    [SerializeField]
    private List<SoundEmitterImproved> m_SoundEmitters;

    private int i;

    private float m_currentTime;

    private void Awake()
    {
        // This replaces any inspector-assigned list, so only emitters announced through the event
        // are driven.
        m_SoundEmitters = new List<SoundEmitterImproved>();
    }

    private void OnEnable()
    {
        GameEvents.OnSoundEmitterAwake += AddSEmitterToList;
    }

    private void OnDisable()
    {
        GameEvents.OnSoundEmitterAwake -= AddSEmitterToList;
    }

    private void AddSEmitterToList(SoundEmitterImproved soundEmitter)
    {
        m_SoundEmitters.Add(soundEmitter);

    }

    private void Update()
    {
        for (i = 0; i < m_SoundEmitters.Count; i++)
        {
            if (m_SoundEmitters[i].IsAbleToPlaySound())
            {
                if (!m_SoundEmitters[i].IsPlayingSound())
                {
                    m_currentTime = m_SoundEmitters[i].GetCurrentTime();

                    // Example: an interval of 70 is drawn, then counting runs until the timer
                    // reaches 70, resets to 0 and plays. The next interval is drawn only after
                    // that clip ends.
                    if (m_currentTime == 0f)
                    {
                        m_SoundEmitters[i].SetRandomInterval(Random.Range(m_SoundEmitters[i].GetMinInterval(), m_SoundEmitters[i].GetMaxInterval()));
                        m_SoundEmitters[i].SetCurrentTime(m_currentTime + Time.deltaTime);
                    }
                    else if (m_currentTime >= m_SoundEmitters[i].GetRandomInterval())
                    {
                        m_SoundEmitters[i].SetCurrentTime(0);
                        m_SoundEmitters[i].PlaySFX();
                    }
                    else
                    {
                        m_SoundEmitters[i].SetCurrentTime(m_currentTime + Time.deltaTime);
                    }

                }
            }
            else
            {
                // The timer is not reset here, so an emitter that becomes able again resumes its
                // countdown.
                m_SoundEmitters[i].StopSFX();
            }
        }
    }
}
