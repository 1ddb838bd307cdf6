/*
 * Works like BlinkCanvasGroup but on a MaskableGraphic's color alpha, keeping its RGB. Every time
 * the alpha changes, it is copied to the graphic on each direct child. The same Invoke chain of
 * StartBlinking, Begin and StopBlinking starts, times and ends the blink.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlinkUI : MonoBehaviour
{
    public MaskableGraphic ui;
    bool blinking;
    float alpha;
    float fadeDir;
    public int startFadeDir = 1;
    public float timeBlinking = 5f;
    public bool destroyOnStop = true;
    public bool blinkOnAwake;
    public float startAlpha;
    public float fadeSpeed = 1f;
    public bool infiniteBlink = false;
    public float waitToBlink;

    void OnEnable()
    {
        ui.color = new Color(ui.color.r, ui.color.g, ui.color.b, startAlpha);
        alpha = startAlpha;
        UpdateChild();
        fadeDir = startFadeDir;
        if (blinkOnAwake)
        {
            StartBlinking();
        }
    }

    void OnDisable()
    {
        StopBlinking();
    }

    void Update()
    {
        if (blinking)
        {
            // Alpha moves fadeSpeed per second; with fadeSpeed 1 and startAlpha 0 it reaches 1
            // after about a second and then reverses.
            alpha += fadeDir * fadeSpeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);
            ui.color = new Color(ui.color.r, ui.color.g, ui.color.b, alpha);
            UpdateChild();

            if (alpha == 0 || alpha == 1)
            {
                fadeDir *= -1;
            }
        }
    }

    public void StartBlinking()
    {
        Invoke("Begin", waitToBlink);
    }

    void Begin()
    {
        blinking = true;
        if (!infiniteBlink)
        {
            Invoke("StopBlinking", timeBlinking);
        }
    }
    void StopBlinking()
    {
        CancelInvoke();
        blinking = false;
        if (destroyOnStop)
        {
            Destroy(this);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void UpdateChild()
    {
        // Only direct children are visited, and each one is expected to carry a MaskableGraphic,
        // because its color is set without a null check.
        for (int i = 0; i < transform.childCount; i++)
        {
            MaskableGraphic child = transform.GetChild(i).GetComponent<MaskableGraphic>();
            child.color = new Color(child.color.r, child.color.g, child.color.b, ui.color.a);
        }
    }
}
