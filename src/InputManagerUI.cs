/*
 * Routes each frame's keyboard and controller presses to the action that fits the current
 * GameManager state. Update first refreshes whether a joystick is present and ignores all input
 * while a cinematic runs. Otherwise it hands off to one handler per state: the pause screen or
 * collectables while playing, closing the pause screen or copying the save in the start menu,
 * closing collectables in their menu, and Escape closing options in any other state. While
 * enabled, it also opens collectables whenever the OnCallCollectablesMenu event fires.
 */
using UnityEngine;

public class InputManagerUI : MonoBehaviour
{
    [SerializeField] private CanvasGroup menu = null;
    [SerializeField] private PauseScreenUI pauseScreen = null;
    [SerializeField] private bool statePlayOnStart = true;
    
    [SerializeField] private AudioClip pauseTheme = null; 

    /// <summary>
    /// Refreshed at the start of every Update and passed to the handlers, so a controller plugged
    /// in or removed takes effect on the next frame.
    /// </summary>
    bool hasJoystick = false;

    private void Start() 
    {
        // When set, the game enters the Playing state on the first frame, so the playing controls
        // apply straight away.
        if (statePlayOnStart)
        {
            SetState(GameManager.States.Playing);
        }
    }

    void Update()
    {
        hasJoystick = InputController.HasJoystick();

        // While a cinematic runs, every input below is ignored, Escape included.
        if(!CinematicCamera.instance.isPerformingCinematic)
        {
            switch (GetState())
            {
                case GameManager.States.Playing:
                    PlayingControls(hasJoystick);
                    break;
                case GameManager.States.StartMenu:
                    StartMenuControls(hasJoystick);
                    break;
                case GameManager.States.COLLECTABLES_MENU:
                    CollectableControls(hasJoystick);
                    break;
                default:
                    // Covers every state not listed above; Escape only closes options while the
                    // menus manager reports that it is showing.
                    if (MenusManagerUI.instance.IsShowing() && Input.GetKeyDown(KeyCode.Escape))
                        MenusManagerUI.instance.CheckHideOptions();
                    break;
            }
        }
    }

    public void QuickShowCollectables()
    {
        CollectablesMenu.instance.Show(GameManager.States.Playing);
    }

    private void PlayingControls(bool hasJoystick)
    {

        // && binds tighter than ||, so the keyboard side works even with no joystick. Pause is
        // checked first, so if the pause and collectables keys both go down in one frame, only the
        // pause screen opens.
        if (hasJoystick && InputController.GetKeyDown(XBoxControllers.Start) || InputController.GetKeyDown(KeyCode.Escape, 5))
        {
            ShowPauseScreen();
        }
        else if (hasJoystick && InputController.GetKeyDown(XBoxControllers.B) || Input.GetKeyDown(KeyCode.C))
        {
            CollectablesMenu.instance.Show(GameManager.States.Playing);
        }
    }

    private void ShowPauseScreen()
    {
        // With no pause screen assigned nothing happens: the theme keeps playing and no screenshot
        // is taken.
        if (pauseScreen != null)
        {
            SoundManager.instance.PauseTheme();

            // Take a screenshot of the current scene and put it as the background of the pause menu:
            MenusManagerUI.instance.GetCamViewTexture().ScreenShotPauseScreen();
            // Shown after the screenshot, so the capture holds the scene without the pause screen
            // on top.
            pauseScreen.Show();
        }
    }

    private void CollectableControls(bool hasJoystick)
    {
        // Back or B count only with a joystick, while C or Escape close the menu either way.
        if (hasJoystick && (InputController.GetKeyDown(XBoxControllers.Back) || 
            InputController.GetKeyDown(XBoxControllers.B)) ||
            (Input.GetKeyDown(KeyCode.C) || Input.GetKeyDown(KeyCode.Escape)))
        {
            //Force hide because we already show other view and interact with other menu
            CollectablesMenu.instance.Hide(false);
        }
    }

    private void StartMenuControls(bool hasJoystick)
    {
        // Closing the pause screen takes priority; the Y save copy only runs when no close key
        // went down this frame.
        if (hasJoystick && (
                                InputController.GetKeyDown(XBoxControllers.Start) || 
                                InputController.GetKeyDown(XBoxControllers.Back)
                            ) || 
                                Input.GetKeyDown(KeyCode.Escape)
           )
        {
            pauseScreen.Hide();
        }
        else if (hasJoystick && (
                                    InputController.GetKeyDown(XBoxControllers.Y)
                                ) || 
                                    Input.GetKeyDown(KeyCode.Y)
           )
        {
            SaveLoadManager.CopyCurrentSave();
        }


    }

    void EndHidingMenu()
    {
        menu.gameObject.SetActive(false);
    }

    /// <summary>
    /// Passing a screen is checked before skipping, so pressing both in one frame only passes the
    /// screen.
    /// </summary>
    private void CutsceneControls(bool hasJoystick)
    {
        if (hasJoystick && (
                            InputController.GetKeyDown(XBoxControllers.Click_Left)) ||
                            Input.GetKeyDown(KeyCode.E)
           )
        {
            CutscenesManager.instance.PassScreen();
        }
        else if(hasJoystick && (
                            InputController.GetKeyDown(XBoxControllers.X)) ||
                            Input.GetKeyDown(KeyCode.Space)
           )
        {
            CutscenesManager.instance.ForceSkip();
        }
    }

    GameManager.States GetState()
    {
        return GameManager.instance.GetState();
    }

    void SetState(GameManager.States state)
    {
        GameManager.instance.SetState(state);
    }

    /// <summary>
    /// Paired with the removal in OnDisable, so exactly one handler is attached while enabled and
    /// re-enabling does not add it twice.
    /// </summary>
    private void OnEnable()
    {
        GameEvents.OnCallCollectablesMenu += QuickShowCollectables;
    }

    private void OnDisable() 
    {
        GameEvents.OnCallCollectablesMenu -= QuickShowCollectables;
    }

}
