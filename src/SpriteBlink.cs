/*
 * Makes the attached sprite blink. Every 0.05 seconds its alpha drops 0.05 until it reaches about
 * 0.1, then climbs back to the peak, waits 0.7 seconds while opaque, and repeats. diffOpacity
 * shifts both the starting alpha and that peak.
 */
using UnityEngine;

public class SpriteBlink : MonoBehaviour
{

    private bool visible = true;
    private float alpha = 1.0f;

    //Constants
    private const float ALPHA_DIFF = 0.05f;
    private const float TIME_BLINKING = 0.05f;
    private const float MINIMUM_OPACITY = 0.1f;
    private const float MAXIMUM_OPACITY = 1.0f;
    private const float INTERVAL_VISIBLE = 0.7f;

    public float diffOpacity;
    
    // Start is called before the first frame update
    void Start()
    {
        alpha += diffOpacity;
        InvokeRepeating("Blink", TIME_BLINKING, TIME_BLINKING);
    }

    void Blink()
    {
        if (visible)
        {
            alpha -= ALPHA_DIFF;
        } else
        {
            alpha += ALPHA_DIFF;
        }

        gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, alpha);

        // With diffOpacity 0, alpha falls from 1.0 to about 0.1, then rises. Reaching 1.0 cancels
        // the repeat and schedules it again after the 0.7 second pause.
        if (alpha <= MINIMUM_OPACITY)
        {
            visible = false;
        } else if (alpha >= (MAXIMUM_OPACITY + diffOpacity))
        {
            CancelInvoke();
            visible = true;
            InvokeRepeating("Blink", INTERVAL_VISIBLE, TIME_BLINKING);
        }
    }

    /// <summary>
    /// This changes only the peak check and later restarts, not the current alpha.
    /// </summary>
    public void SetDiffOpacity(float diff)
    {
        diffOpacity = diff;
    }

    public void StopBlinking()
    {
        CancelInvoke();
        visible = true;
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    }

    public void RestartBlinking()
    {
        // Starting at the peak makes the next Blink fade down again.
        alpha = MAXIMUM_OPACITY + diffOpacity;
        InvokeRepeating("Blink", TIME_BLINKING, TIME_BLINKING);
    }
}
