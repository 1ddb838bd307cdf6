/*
 * Caches the screen size when GetScreenSize runs; HasScreenSizeChanged returns true once per
 * change, re-caching the new size so later calls return false.
 */
using UnityEngine;

public class ScreenSize : MonoBehaviour
{
    private int startScreenWidth;
    private int startScreenHeight;

    public void GetScreenSize()
    {
        startScreenWidth = Screen.width;
        startScreenHeight = Screen.height;
    }

    public bool HasScreenSizeChanged()
    {
        if (startScreenWidth != Screen.width || startScreenHeight != Screen.height)
        {
            GetScreenSize();
            return true;
        }
        return false;
    }
}
