using UnityEngine;

// The settings screen shown outside the game scene, where no GameManager runs: it keeps the
// screen's own state (settings, or one of their confirmation pop-ups) for the settings tabs.
public class NewGameScreen : MonoBehaviour
{
    [SerializeField]
    private GameManager.States currentState = GameManager.States.SETTINGS_MENU;

    public void SetCurrentState(GameManager.States state)
    {
        currentState = state;
    }

    public GameManager.States GetCurrentState()
    {
        return currentState;
    }
}
