/*
 * Pulses a CanvasGroup's alpha between 0 and 1. StartBlinking delays Begin through Invoke; Begin
 * turns on the ramp in Update and, unless blinking is infinite, schedules StopBlinking, which
 * either removes this component or deactivates the object.
 */
using UnityEngine;

public class BlinkCanvasGroup : MonoBehaviour
{
    bool m_blinking;
    float m_alpha;
    float m_fadeDir;
    [SerializeField] private int m_startFadeDir = 1;
    [SerializeField] private float m_timeBlinking = 5f;
    [SerializeField] private bool m_destroyOnStop = true;
    [SerializeField] private bool m_blinkOnAwake = false;
    [SerializeField] private float m_startAlpha = 0f;
    [SerializeField] private float m_fadeSpeed = 1f;
    [SerializeField] private bool m_infiniteBlink = false;
    [SerializeField] private CanvasGroup m_CanvasGroup;
    [SerializeField] private float m_waitToBlink;

    private void OnEnable()
    {
        m_CanvasGroup.alpha = m_startAlpha;
        m_alpha = m_startAlpha;
        m_fadeDir = m_startFadeDir;
        if (m_blinkOnAwake)
        {
            StartBlinking();
        }
    }

    private void OnDisable()
    {
        StopBlinking();
    }

    void Update()
    {
        if (m_blinking)
        {
            // With m_fadeSpeed 1, alpha goes from 0 to 1 in about one second and back in another,
            // so one full blink takes about two seconds.
            m_alpha += m_fadeDir * m_fadeSpeed * Time.deltaTime;
            m_alpha = Mathf.Clamp01(m_alpha);
            m_CanvasGroup.alpha = m_alpha;

            // Clamp01 makes the bound exact, so this check catches the frame that reaches 0 or 1
            // and reverses direction.
            if (m_alpha == 0 || m_alpha == 1)
            {
                m_fadeDir *= -1;
            }
        }
    }

    public void StartBlinking()
    {
        // Invoke finds methods by their string name, so renaming Begin or StopBlinking breaks
        // these delayed calls without a compile error.
        Invoke("Begin", m_waitToBlink);
    }

    void Begin()
    {
        m_blinking = true;
        if (!m_infiniteBlink)
        {
            Invoke("StopBlinking", m_timeBlinking);
        }
    }
    void StopBlinking()
    {
        CancelInvoke();
        m_blinking = false;
        if (m_destroyOnStop)
        {
            Destroy(this);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
