/*
 * Shows a smoothed frame time and frame rate; F10 toggles the text only in the editor.
 */
using UnityEngine;
using UnityEngine.UI;
public class FPSMSCounter : MonoBehaviour
{
    public Text fpsCounter;
    float deltaTime = 0.0f;
    float msec;
    float fps;

    // Update is called once per frame
    void Update()
    {
        if (Application.isEditor && Input.GetKeyDown(KeyCode.F10))
        {
            fpsCounter.enabled = !fpsCounter.enabled;
        }

        // Moves the average 10% toward each unscaled frame time: 0.016 and a 0.026 frame give
        // 0.017, shown as "17.0 ms (59 fps)".
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        msec = deltaTime * 1000.0f;
        fps = 1.0f / deltaTime;

        if (fpsCounter.enabled)
            fpsCounter.text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
    }
}
