/*
 * Fades the main camera vignette's chromatic aberration from its value at Initialize to a target
 * over lerpTime seconds, then removes itself. Update does nothing until Initialize is called.
 */
using UnityEngine;

public class LerpChromaticAberration : MonoBehaviour
{
    float lerpTime = 1f;
    float currentLerpTime;

    float startValue;

    float endValue;

    bool initialized;

    public void Initialize(float end)
    {
        startValue = GameManager.mainCameraController.vignete.chromaticAberration;
        endValue = end;
        initialized = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(initialized)
        {
            currentLerpTime += Time.deltaTime;
            // Clamping to lerpTime caps perc at 1, so the value never overshoots the target.
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            float perc = currentLerpTime / lerpTime;
            GameManager.mainCameraController.vignete.chromaticAberration = Mathf.Lerp(startValue, endValue, perc);
            if (GameManager.mainCameraController.vignete.chromaticAberration == endValue)
            {
                Destroy(this);
            }
        }
    }
}
