using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// The still picture of the game view behind the pause screen and the in-game menus. The view
// camera renders the scene into the render texture that the RawImage shows; ScreenShotPauseScreen
// lets it render one frame and then stops it, so the picture stays still while the game is paused.
public class CameraViewTexture : MonoBehaviour
{
    [SerializeField]
    private Camera viewCamera;
    [SerializeField]
    private RawImage screenshot;

    public void ScreenShotPauseScreen()
    {
        viewCamera.enabled = true;
        screenshot.gameObject.SetActive(true);
        StartCoroutine(StopCameraAfterRender());
    }

    private IEnumerator StopCameraAfterRender()
    {
        yield return new WaitForEndOfFrame();
        viewCamera.enabled = false;
    }

    public void HideScreenshot()
    {
        screenshot.gameObject.SetActive(false);
    }
}
