/*
 * Fades an AudioSource down to silence while muted, or up to a target volume while not. The target
 * is the source's starting inspector volume times the sound manager's FX volume. Awake records
 * that starting volume and applies the target at once. Two events, subscribed only while enabled,
 * set new targets or toggle mute: the sound settings menu closing and the emitter mute. Update
 * then moves the volume by fadeSpeed per second until the target is reached.
 */
using UnityEngine;

public class CustomAudioSource : MonoBehaviour
{
    [SerializeField]
    private AudioSource m_audioSource;

    private bool m_isChangingVolume = false;

    private bool m_isMute;

    [SerializeField]
    private float fadeSpeed = 1f;

    private float previousVolume = 1f;

    private float defaultVolume = 1f;

    private void Awake()
    {
        if (m_audioSource == null)
        {
            m_audioSource = GetComponent<AudioSource>();
        }
        defaultVolume = m_audioSource.volume;
        UpdateVolume();
        m_audioSource.volume = previousVolume;
    }

    private void UpdateVolume()
    {
        previousVolume = defaultVolume * SoundManager.instance.GetFXVolume();
        // While muted no fade-up starts; the recomputed target is used once MuteVolume(false)
        // restarts the fade.
        if (!m_isMute) m_isChangingVolume = true;
    }

    private void Update()
    {
        if (m_isChangingVolume)
        {
            if (m_isMute)
            {
                // The upper bound is the current volume, so fading down never raises it; fading
                // stops only when the value reaches exactly 0.
                float value = Mathf.Clamp(m_audioSource.volume - Time.deltaTime * fadeSpeed, 0f, m_audioSource.volume);

                m_audioSource.volume = value;

                if (value == 0f)
                {
                    m_isChangingVolume = false;
                }
            }
            else
            {
                // Example: fadeSpeed 1, target 0.6, volume 0.2 takes about 0.4 seconds; Clamp caps
                // the last step at exactly 0.6, so the equality check below ends the fade.
                float value = Mathf.Clamp(m_audioSource.volume + Time.deltaTime * fadeSpeed, 0f, previousVolume);

                m_audioSource.volume = value;

                if (value == previousVolume)
                {
                    m_isChangingVolume = false;
                }
            }
        }
    }

    public void MuteVolume(bool mute)
    {
        m_isMute = mute;
        m_isChangingVolume = true;
    }

    public AudioSource GetAudioSource()
    {
        return m_audioSource;
    }

    private void OnEnable()
    {
        GameEvents.OnCloseSoundSettingsMenu += UpdateVolume;
        GameEvents.OnMuteEmitters += MuteVolume;
    }

    private void OnDisable()
    {
        GameEvents.OnCloseSoundSettingsMenu -= UpdateVolume;
        GameEvents.OnMuteEmitters -= MuteVolume;
    }
}
