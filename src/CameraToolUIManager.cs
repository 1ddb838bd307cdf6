/*
 * F7, when EnableCameraToolUI is set, flips the panel's visibility, starting closed, and passes
 * the inverse of the new state to GameEvents.HideCursor.
 */
using UnityEngine;
using UnityEngine.Events;

public class CameraToolUIManager : MonoBehaviour {
    
    public GameObject CameraToolUIContainer;
    public bool EnableCameraToolUI = true;
    private bool state;

    private void Update()
    {
        if (EnableCameraToolUI && Input.GetKeyDown(KeyCode.F7))
        {
            state = !state;
            GameEvents.HideCursor(!state);
            CameraToolUIContainer.SetActive(state);
        }
    }
}
