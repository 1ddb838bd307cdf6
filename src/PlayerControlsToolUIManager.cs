/*
 * F8 toggles the player controls tuning panel, showing the cursor while it is open, as long as
 * EnablePlayerControlsToolUI is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerControlsToolUIManager : MonoBehaviour
{
    public GameObject PlayerControlsToolUIContainer;

    private bool state;

    public bool EnablePlayerControlsToolUI = true;

    private void Update()
    {
        if (EnablePlayerControlsToolUI)
        {
            if (Input.GetKeyDown(KeyCode.F8))
            {
                state = !state;
                GameEvents.HideCursor(!state);
                PlayerControlsToolUIContainer.SetActive(state);
            }
        }
    }
}
