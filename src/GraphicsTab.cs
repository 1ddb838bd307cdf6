/*
 * Runs the graphics page of a settings menu: a resolution slider, a quality slider, and toggles
 * for full screen, vsync, a frame cap and shadows. Each setting is applied through Unity's Screen,
 * QualitySettings and Application, and toggles and quality are saved with SaveLoadManager. Input
 * reaches the page three ways: each frame from Update through VerifyInputs and
 * VerifySpecificTabInputs, through Check when a toggle changes, and through arrow clicks whose
 * tweens repeat while held. A resolution pick is only staged in currentRes until Space or the
 * joystick tab input applies it. Applying runs a one-stage-per-frame sequence in RenderResolution
 * and opens a countdown popup that reverts to startResolution unless the player confirms. The
 * *NotTriggered and fullscreenTriggered flags mark toggle changes made by code, so Check only
 * clears the flag instead of acting on the change a second time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class GraphicsTab : SettingsTab
{
    [SerializeField]
    private Toggle fullScreenToggle;

    [SerializeField]
    private Toggle vSyncToggle;

    [SerializeField]
    private Toggle fpsToggle;
    
    [SerializeField]
    private Toggle shadowsToggle;

    [SerializeField]
    private CanvasGroup popupConfirmationRes = default;

    [SerializeField]
    private Text confirmationTitle = default;
    [SerializeField]
    private Text yesConfirmation = default;
    [SerializeField]
    private Text noConfirmation = default;
    [SerializeField]
    private Text timer = default;

    [SerializeField]
    private GameObject applyObject = default;

    /// <summary>
    /// True from ShowPopup until EndedHidingConfirm; while set, VerifyInputs runs the countdown and
    /// popup input instead of the apply shortcut.
    /// </summary>
    private bool showingConfirmResPopup;
    /// <summary>
    /// True while the popup fades in or out; this pauses the countdown and makes
    /// CallConfirmationButtonAction ignore clicks.
    /// </summary>
    private bool waitingToFadeResPopup;

    /// <summary>
    /// Set just before code changes vSyncToggle.isOn, so the Check call that follows only clears
    /// the flag and does not act on the change again.
    /// </summary>
    private bool vSyncNotTriggered;
    private bool fpsNotTriggered;
    
    private bool disableShadows;
    private bool disableShadowsNotTriggered;

    /// <summary>
    /// Plays the same role for fullScreenToggle as the *NotTriggered flags do for the other
    /// toggles.
    /// </summary>
    private bool fullscreenTriggered;

    /// <summary>
    /// Only the top three quality levels can be reached. With 6 levels in QualitySettings, the
    /// usable range is 3 to 5.
    /// </summary>
    private int numberOfUsingQualityLevels = 3;
    private bool vSyncEnabled = true;
    private bool limitFPS = true;

    [SerializeField]
    private Image[] resolutionArrows = default;
    [SerializeField]
    private Image[] qualityArrows = default;


    [SerializeField]
    private Text qualityText = default;
    [SerializeField]
    private Text resolutionText = default;

    [SerializeField]
    private Color selectedArrowColor = default;

    /// <summary>
    /// While true, arrow presses are ignored and the pulse loop on the pressed arrow keeps
    /// stepping; clearing it stops the loop after the current pulse.
    /// </summary>
    private bool mouseDownArrow;

    private float secondHorizontalAxis;
    /// <summary>
    /// The stick must move past +0.5 or -0.5 before it counts as a press.
    /// </summary>
    private float minimumSliderInputSensitivity = 0.5f;
    [SerializeField]
    private bool holdingStick;

    private int clickedArrowDirection = 1;
    private delegate void UpdateSpecifiedSlider(int value);

    /// <summary>
    /// Index into Screen.resolutions shown in the slider. It can differ from the applied size until
    /// the player confirms.
    /// </summary>
    private int currentRes;

    /// <summary>
    /// Index the apply button compares currentRes against; the countdown also restores it when the
    /// popup times out.
    /// </summary>
    private int startResolution;

    private bool wasHoldingKey;

    private int previousQualityLevel;
    private int numQualityLevels;
    private int currentQualityDirection = 1;

    /// <summary>
    /// The next four flags are the stages RenderResolution works through, one per frame.
    /// </summary>
    private bool changedResolution;
    private bool changedFScreenForSettingResolution;
    private Resolution newResolution;
    private bool changeAgainToFullScreen;

    /// <summary>
    /// Set when FullScreen has to step down from the last resolution before going windowed;
    /// UpdateResolutionUI then calls FullScreen again to finish the switch.
    /// </summary>
    private bool waitingToGoWindowed;
    /// <summary>
    /// Same as waitingToGoWindowed, but for a click on the toggle, whose isOn has already changed.
    /// </summary>
    private bool waitingToGoWindowedByMouse;
    /// <summary>
    /// Set by DoSomethingBeforeLoading so the next LoadSettings picks a default resolution near the
    /// top of the list.
    /// </summary>
    private bool changeToMaxResolution;
    /// <summary>
    /// Stage for RenderResolution: step one resolution up, then apply it.
    /// </summary>
    private bool willUpdateRes;


    /// <summary>
    /// Seconds the confirmation countdown starts from.
    /// </summary>
    private float startTime = 15f;
    private float timeToChangeResolutionBack;

    [SerializeField]
    private RectTransform leftArrowResolution = default;
    [SerializeField]
    private RectTransform rightArrowResolution = default;
    [SerializeField]
    private RectTransform leftArrowQuality = default;
    [SerializeField]
    private RectTransform rightArrowQuality = default;


    [SerializeField]
    private ConfirmationPopup confirmationClass = default;

    [SerializeField]
    private Color disabledSelectedSlotColor = default;
    [SerializeField]
    private Color disabledSelectedToggleColor = default;
    [SerializeField]
    private Color disabledNotSelectedSlotColor = default;
    [SerializeField]
    private Color disabledTextColor = default;

    [SerializeField]
    private GameObject vsyncJuicyAnim = default;

    /// <summary>
    /// Translation ids indexed by distance from the highest quality level. With 6 levels, level 5
    /// uses element 0 and level 3 uses element 2.
    /// </summary>
    private int[] m_qualityNamesIndexes = new int[] { 117, 116, 115 };

    /// <summary>
    /// True while the frame cap has greyed out the vsync slot; in that state VSync input and vsync
    /// toggle changes are ignored.
    /// </summary>
    private bool disableVsync = true;
    [SerializeField]
    private Color enabledSlotColor = default;
    [SerializeField]
    private Color enabledToggleColor = default;
    [SerializeField]
    private Color enabledTextColor = default;

    /// <summary>
    /// Finds the list index of the current window size before the tab loads its settings.
    /// </summary>
    private void Awake()
    {
        CheckCurrentResolutionIndex();
    }

    /// <summary>
    /// Subscribes to the events each time the tab is shown; OnDisable removes the same handlers, so
    /// they don't pile up.
    /// </summary>
    protected void OnEnable()
    {
        GameEvents.OnResolutionChanged += UpdateResolutionUI;
        GameEvents.OnConfirmationButtonClick += CallConfirmationButtonAction;
        LoadSettings();
        base.OnEnable();
    }

    /// <summary>
    /// Flushes saved prefs and drops any resolution that was picked but not applied.
    /// </summary>
    private void OnDisable()
    {
        PlayerPrefs.Save();
        DiscardChanges();
        GameEvents.OnResolutionChanged -= UpdateResolutionUI;
        GameEvents.OnConfirmationButtonClick -= CallConfirmationButtonAction;
    }

    /// <summary>
    /// An active apply object means there is a pending pick, so reset the slider to the applied
    /// index.
    /// </summary>
    private void DiscardChanges()
    {
        if (applyObject.activeSelf)
        {
            currentRes = startResolution;
            applyObject.SetActive(false);
        }
    }

    /// <summary>
    /// Handles a popup button. Index 0 keeps the new resolution: HidePopup makes currentRes the new
    /// startResolution. Any other index sets the timer to zero, so the next VerifyInputs reverts.
    /// Time is rounded up, so 0.3 s left still counts as 1 second and the click is accepted.
    /// </summary>
    private void CallConfirmationButtonAction(int index)
    {
        if (showingConfirmResPopup && !waitingToFadeResPopup)
        {
            int secondsToResolution = Mathf.CeilToInt(timeToChangeResolutionBack);
            if (secondsToResolution > 0)
            {
                if (index == 0)
                {
                    applyObject.SetActive(false);
                    HidePopup();
                }
                else
                {
                    timeToChangeResolutionBack = 0;
                }
            }
        }
    }

    /// <summary>
    /// Picks the highest quality level and tells the next LoadSettings to choose a default
    /// resolution.
    /// </summary>
    public override void DoSomethingBeforeLoading()
    {
        numQualityLevels = QualitySettings.names.Length;
        QualitySettings.SetQualityLevel(numQualityLevels - 1);
        changeToMaxResolution = true;
    }

    /// <summary>
    /// Each toggle's flag is set only when the assignment will actually change isOn, because only a
    /// change leads to a Check call.
    /// </summary>
    public override void LoadSettings()
    {
        vSyncEnabled = SaveLoadManager.LoadVSync();
        vSyncNotTriggered = vSyncToggle.isOn != vSyncEnabled;
        vSyncToggle.isOn = vSyncEnabled;
        UpdateVSync();

        // Loaded after vsync on purpose. If the frame cap is on, UpdateFPSLimit turns vsync off
        // and saves that.
        limitFPS = SaveLoadManager.LoadLimitFPS();
        fpsNotTriggered = fpsToggle.isOn != limitFPS;
        fpsToggle.isOn = limitFPS;
        UpdateFPSLimit();

        disableShadows = SaveLoadManager.LoadDisableShadows();
        disableShadowsNotTriggered = shadowsToggle.isOn != disableShadows;
        shadowsToggle.isOn = disableShadows;
        UpdateDisableShadows();


        if (fullScreenToggle.isOn != Screen.fullScreen)
        {
            fullscreenTriggered = true;
        }
        else
        {
            fullscreenTriggered = false;
        }

        fullScreenToggle.isOn = Screen.fullScreen;

        
        numQualityLevels = QualitySettings.names.Length;
        UpdateQualityArrows();
        // Example: with 6 levels at level 4, the index is 6 - 4 - 1 = 1.
        qualityText.text = LoadUITexts.instance.GetTranslatedText(m_qualityNamesIndexes[numQualityLevels - QualitySettings.GetQualityLevel() - 1]);

        // With 10 resolutions in full screen, newRes is 8 and startResolution is 9; windowed, they
        // are 7 and 8. currentRes is set one below the target, and willUpdateRes makes
        // RenderResolution step up and apply it. That step lands on startResolution, so the apply
        // button stays hidden.
        if (changeToMaxResolution)
        {
            Resolution[] resolutions = Screen.resolutions;
            int newRes = resolutions.Length - 2;
            if (!Screen.fullScreen || waitingToGoWindowed)
            {
                newRes = resolutions.Length - 3;
            }

            if (currentRes != newRes + 1)
            {
                currentRes = newRes;
                startResolution = newRes + 1;
                changeToMaxResolution = false;
                willUpdateRes = true;
            }
            else
            {
                changeToMaxResolution = false;
                GameEvents.ChangeResolution();
            }
        }
        else
        {
            UpdateResolutionUI();
        }
    }

    /// <summary>
    /// Windowed mode leaves out the last list entry. With 10 resolutions, maxRes is 9 in full
    /// screen and 8 windowed. The left arrow hides at index 0, and the right arrow hides at maxRes.
    /// The apply button shows while the pick differs from startResolution.
    /// </summary>
    private void UpdateResolutionArrows()
    {
        Resolution[] resolutions = Screen.resolutions;
        int maxRes = resolutions.Length - 1;
        if (!Screen.fullScreen || waitingToGoWindowed)
        {
            maxRes = resolutions.Length - 2;
        }
        resolutionArrows[0].gameObject.SetActive(true);
        resolutionArrows[1].gameObject.SetActive(true);
        if (currentRes == 0)
        {
            resolutionArrows[0].gameObject.SetActive(false);
        }
        else
        {
            resolutionArrows[0].gameObject.SetActive(true);
            if (currentRes == maxRes)
            {
                resolutionArrows[1].gameObject.SetActive(false);
            }
            else
            {
                resolutionArrows[1].gameObject.SetActive(true);
            }
        }

        if (currentRes != startResolution)
        {
            applyObject.SetActive(true);
        }
        else 
        {
            applyObject.SetActive(false);
        }

        resolutionText.text = resolutions[currentRes].width + "x" + resolutions[currentRes].height + "- " + resolutions[currentRes].refreshRate + "Hz";
    }

    /// <summary>
    /// Handler for GameEvents.OnResolutionChanged. It also finishes deferred windowed switches. By
    /// now the resolution is no longer the last one, so FullScreen takes its plain toggle branch.
    /// The mouse path flips Screen.fullScreen directly because the toggle already shows the new
    /// state.
    /// </summary>
    private void UpdateResolutionUI()
    {
        UpdateResolutionArrows();
        if (waitingToGoWindowed)
        {
            waitingToGoWindowed = false;
            FullScreen();
        }
        else if (waitingToGoWindowedByMouse)
        {
            waitingToGoWindowedByMouse = false;

            Screen.fullScreen = !Screen.fullScreen;
            StartCoroutine(WaitAndUpdateThings());
        }
        // Refreshed again because the branches above may have changed the full screen state.
        UpdateResolutionArrows();
    }

    /// <summary>
    /// Called every frame from VerifySpecificTabInputs. It runs at most one stage and returns false
    /// when it did, so slot input is skipped that frame. Example: ChangeResolution in full screen
    /// sets both first flags. Frame 1 sets the size windowed, frame 2 returns to full screen, frame
    /// 3 raises the change event, and frame 4 returns true.
    /// </summary>
    public override bool RenderResolution()
    {
        if (changedFScreenForSettingResolution)
        {
            Screen.SetResolution(newResolution.width, newResolution.height, false);
            changedFScreenForSettingResolution = false;
            if (!changeAgainToFullScreen)
            {
                changedResolution = true;
            }
            return false;
        }
        //changes to Full Screen
        else if (changeAgainToFullScreen)
        {
            Screen.fullScreen = true;
            changeAgainToFullScreen = false;
            changedResolution = true;
            return false;
        }
        //empties resolution to normal behavior
        else if (changedResolution)
        {
            GameEvents.ChangeResolution();
            changedResolution = false;
            return false;
        }
        else if (willUpdateRes)
        {
            willUpdateRes = false;
            UpdateResolution(1);
            ChangeResolution();
            return false;
        }

        return true;
    }

    /// <summary>
    /// Leaving the resolution slot drops an unapplied pick.
    /// </summary>
    protected override void VerifySpecificTabInputs(bool hasJoystick)
    {
        if (applyObject.activeSelf && currentSlotIndex != 0)
        {
            currentRes = startResolution;
            UpdateResolutionArrows();
        }
        if (RenderResolution())
        {
            // Slots: 0 resolution, 1 full screen, 2 quality, 3 vsync, 4 frame cap, 5 shadows.
            // Because && binds tighter than ||, E or Return always counts, and the submit input
            // counts only with a joystick.
            switch (currentSlotIndex)
            {
                case 0:
                    InputSlider("Resolution");
                    break;
                case 1:
                    if (hasJoystick && InputController.GetKeyDown(InputController.InputName.SUBMIT) || (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Return)))
                    {
                        FullScreen();
                    }
                    break;
                case 2:
                    InputSlider("Quality");
                    break;
                case 3:
                    if (hasJoystick && InputController.GetKeyDown(InputController.InputName.SUBMIT) || (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Return)))
                    {
                        // While the frame cap is on, vsync cannot be changed.
                        if (!disableVsync)
                        {
                            VSync();
                        }
                    }
                    break;
                case 4:
                    if (hasJoystick && InputController.GetKeyDown(InputController.InputName.SUBMIT) || (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Return)))
                    {
                        LimitFPS();
                    }
                    break;
                case 5:
                    if (hasJoystick && InputController.GetKeyDown(InputController.InputName.SUBMIT) || (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Return)))
                    {
                        DisableShadows();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Turns a slider name and a direction sign into a click on the matching arrow, so keys and
    /// stick reuse the mouse animation and repeat path.
    /// </summary>
    private void CallClickFunction(string type, int direction)
    {
        if (type == "Quality")
        {
            if (direction > 0)
            {
                ClickArrowQuality(rightArrowQuality);
            }
            else
            {
                ClickArrowQuality(leftArrowQuality);
            }
        }
        else if (type == "Resolution")
        {
            if (direction > 0)
            {
                ClickArrowResolution(rightArrowResolution);
            }
            else
            {
                ClickArrowResolution(leftArrowResolution);
            }
        }
    }

    /// <summary>
    /// Each press moves one step. The stick is latched through holdingStick, and keyboard keys are
    /// read only while the stick isn't held. Releasing either one clears mouseDownArrow, which ends
    /// the repeat loop the click started.
    /// </summary>
    private void InputSlider(string type)
    {
        //Logica para joystick
        if (InputController.HasJoystick())
        {
            secondHorizontalAxis = Input.GetAxis(InputController.GetInput(InputController.InputName.HORIZONTAL2));
            if (secondHorizontalAxis > minimumSliderInputSensitivity || secondHorizontalAxis < minimumSliderInputSensitivity * -1)
            {
                if (!holdingStick)
                {
                    holdingStick = true;
                    //if is right
                    if (secondHorizontalAxis > minimumSliderInputSensitivity)
                    {
                        CallClickFunction(type, 1);
                    }
                    else if (secondHorizontalAxis < minimumSliderInputSensitivity * -1)
                    {
                        CallClickFunction(type, -1);
                    }
                }
            }
            else
            {
                if (holdingStick)
                {
                    mouseDownArrow = false;
                }
                holdingStick = false;
            }
        }

        //Logica para teclado
        if (!holdingStick)
        {
            if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            {
                if (!wasHoldingKey)
                {
                    CallClickFunction(type, 1);
                    wasHoldingKey = true;
                }
            }
            else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            {
                if (!wasHoldingKey)
                {
                    CallClickFunction(type, -1);
                    wasHoldingKey = true;
                }
            }
            else
            {
                if (wasHoldingKey)
                {
                    mouseDownArrow = false;
                }
                wasHoldingKey = false;
            }
        }
    }

    /// <summary>
    /// Windowed mode can't show the last resolution index. So if the game is in full screen at that
    /// index, it steps down one and queues a windowed SetResolution through RenderResolution. It
    /// then sets waitingToGoWindowed so UpdateResolutionUI calls back here to do the actual flip.
    /// </summary>
    private void FullScreen()
    {
        //if is in Full Screen already
        if (Screen.fullScreen && CheckResolutionIndex() == Screen.resolutions.Length - 1)
        {
            waitingToGoWindowed = true;
            startResolution = Screen.resolutions.Length - 2;
            currentRes = Screen.resolutions.Length - 1;
            UpdateResolutionFullScreen(-1);
            changeAgainToFullScreen = true;
            changedFScreenForSettingResolution = true;
        }
        else
        {
            // Plain flip. fullscreenTriggered is set because changing the toggle will lead to a
            // Check call that must not flip the screen again.
            bool isFullScreen = Screen.fullScreen;
            Screen.fullScreen = !Screen.fullScreen;
            fullscreenTriggered = true;
            fullScreenToggle.isOn = !isFullScreen;
            StartCoroutine(WaitAndUpdateThings());
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DRAG, null);
        }
    }

    /// <summary>
    /// Waits two frames so the mode switch can take effect before the resolution UI reads Screen
    /// again.
    /// </summary>
    private IEnumerator WaitAndUpdateThings()
    {
        yield return null;
        yield return null;
        UpdateResolutionUI();
    }

    /// <summary>
    /// Clamps the step to the usable range. With 6 levels at level 5, a right press stays at 5 and
    /// plays no sound. When the level does change, vsync and shadows are applied again, since
    /// setting a quality level applies that level's own values.
    /// </summary>
    public void UpdateGraphicQuality(int direction)
    {
        int previousQualityLevel = QualitySettings.GetQualityLevel();
        int newQualityLevel = previousQualityLevel;
        if (direction > 0)
        {
            newQualityLevel = Mathf.Clamp(QualitySettings.GetQualityLevel() + 1, numQualityLevels - numberOfUsingQualityLevels, numQualityLevels - 1);
        }
        else if (direction < 0)
        {
            newQualityLevel = Mathf.Clamp(QualitySettings.GetQualityLevel() - 1, numQualityLevels - numberOfUsingQualityLevels, numQualityLevels - 1);
        }
        QualitySettings.SetQualityLevel(newQualityLevel);
        if (newQualityLevel != previousQualityLevel)
        {
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DROP, null);
            UpdateVSync();
            UpdateDisableShadows();
        }

        previousQualityLevel = newQualityLevel;
        UpdateQualityArrows();
        qualityText.text = LoadUITexts.instance.GetTranslatedText(m_qualityNamesIndexes[numQualityLevels - previousQualityLevel - 1]);
    }

    /// <summary>
    /// The direction comes from whether the arrow object is named "LeftArrow". If the arrow is
    /// still mid-pulse, the tween is killed and the step applied at once, so a quick re-press is
    /// not lost. The pulse scales up for 0.1 s, back for 0.1 s, and then steps, so holding repeats
    /// one step every 0.2 s.
    /// </summary>
    public void ClickArrowQuality(RectTransform arrowRct)
    {
        if (!mouseDownArrow)
        {
            if (arrowRct.gameObject.name == "LeftArrow")
            {
                currentQualityDirection = -1;
            }
            else
            {
                currentQualityDirection = 1;
            }
            if (DOTween.IsTweening(arrowRct))
            {
                DOTween.Kill(arrowRct);
                UpdateGraphicQuality(currentQualityDirection);
            }
            DOTween.Kill(leftArrowQuality);
            DOTween.Kill(rightArrowQuality);
            mouseDownArrow = true;
            arrowRct.DOScale(1.2f, 0.1f).OnComplete(() =>
            {
                ScaleQualityBackArrow(arrowRct, currentQualityDirection);
            });

        }
    }

    private void ScaleQualityBackArrow(RectTransform arrowRct, int direction)
    {
        arrowRct.DOScale(1f, 0.1f).OnComplete(() =>
        {
            UpdateQuality(direction, arrowRct);
        });
    }
    /// <summary>
    /// Steps the quality, then starts another pulse while the press is held, which is what makes
    /// holding repeat.
    /// </summary>
    private void UpdateQuality(int direction, RectTransform arrowRct)
    {
        UpdateGraphicQuality(direction);
        if (mouseDownArrow)
        {
            arrowRct.DOScale(1.2f, 0.1f).OnComplete(() =>
            {
                ScaleQualityBackArrow(arrowRct, currentQualityDirection);
            });
        }
    }

    /// <summary>
    /// Ends the held-arrow repeat after the current pulse.
    /// </summary>
    public void MouseUpArrow()
    {
        mouseDownArrow = false;
    }

    /// <summary>
    /// Same pulse-and-repeat scheme as ClickArrowQuality, but it steps the resolution.
    /// </summary>
    public void ClickArrowResolution(RectTransform arrowRct)
    {
        if (!mouseDownArrow)
        {
            if (arrowRct.gameObject.name == "LeftArrow")
            {
                clickedArrowDirection = -1;
            }
            else
            {
                clickedArrowDirection = 1;
            }
            if (DOTween.IsTweening(arrowRct))
            {
                DOTween.Kill(arrowRct);
                UpdateResolution(clickedArrowDirection);
            }
            mouseDownArrow = true;
            DOTween.Kill(leftArrowResolution);
            DOTween.Kill(rightArrowResolution);
            arrowRct.DOScale(1.2f, 0.1f).OnComplete(() =>
            {
                ScaleResolutionBackArrow(arrowRct, clickedArrowDirection);
            });
        }
    }

    private void ScaleResolutionBackArrow(RectTransform arrowRct, int direction)
    {
        arrowRct.DOScale(1f, 0.1f).OnComplete(() => 
        {
            StartUpdateResolution(direction, arrowRct);
            
        });
    }
    /// <summary>
    /// Steps the resolution, then starts another pulse while the press is held.
    /// </summary>
    private void StartUpdateResolution(int direction, RectTransform arrowRct)
    {
        UpdateResolution(direction);
        if (mouseDownArrow)
        {
            arrowRct.DOScale(1.2f, 0.1f).OnComplete(() =>
            {
                ScaleResolutionBackArrow(arrowRct, clickedArrowDirection);
                
            });
        }
    }

    /// <summary>
    /// The windowed list excludes the last index, so each mode has its own bounds.
    /// </summary>
    public void UpdateResolution(int direction)
    {
        if (Screen.fullScreen)
        {
            UpdateResolutionFullScreen(direction);
        }
        else
        {
            UpdateResolutionWindowed(direction);
        }
    }

    /// <summary>
    /// A step past either end returns with no sound or UI refresh. For example, with 10 resolutions
    /// at index 9, a right press does nothing.
    /// </summary>
    private void UpdateResolutionFullScreen(int direction)
    {
        Resolution[] resolutions = Screen.resolutions;
        if (direction > 0 && currentRes < resolutions.Length - 1)
        {
            currentRes++;
            newResolution = resolutions[currentRes];
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DROP, null);
        }
        else if (direction < 0 && currentRes > 0)
        {
            currentRes--;
            newResolution = resolutions[currentRes];
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DROP, null);
        }
        else
        {
            return;
        }

        //apply new arrow colors
        UpdateResolutionArrows();
    }
    private void UpdateResolutionWindowed(int direction)
    {
        Resolution[] resolutions = Screen.resolutions;
        // The upper bound is Length - 2, which keeps the last index out of reach while windowed.
        if (direction > 0 && currentRes < resolutions.Length - 2)
        {
            currentRes++;
            newResolution = resolutions[currentRes];
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DROP, null);
        }
        else if (direction < 0 && currentRes > 0)
        {
            currentRes--;
            newResolution = resolutions[currentRes];
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DROP, null);
        }
        else
        {
            return;
        }

        //apply new arrow colors
        UpdateResolutionArrows();
    }

    /// <summary>
    /// Stores the first entry matching the window size as both the shown and applied index; if
    /// nothing matches, both keep their values.
    /// </summary>
    private void CheckCurrentResolutionIndex()
    {
        Resolution[] resolutions = Screen.resolutions;
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height)
            {
                currentRes = i;
                startResolution = currentRes;
                break;
            }
        }
    }

    /// <summary>
    /// Returns the matching index without storing it, or falls back to currentRes if no entry
    /// matches.
    /// </summary>
    private int CheckResolutionIndex()
    {
        Resolution[] resolutions = Screen.resolutions;
        for (int i = 0; i < resolutions.Length; i++)
        {
            if (resolutions[i].width == Screen.width && resolutions[i].height == Screen.height)
            {
                return i;
            }
        }
        return currentRes;
    }

    /// <summary>
    /// The left arrow hides at the lowest usable level and the right arrow at the top level. With 6
    /// levels, those are 3 and 5.
    /// </summary>
    private void UpdateQualityArrows()
    {
        int currentQualityLevel = QualitySettings.GetQualityLevel();
        
        if (currentQualityLevel == numQualityLevels - numberOfUsingQualityLevels)
        {
            qualityArrows[0].gameObject.SetActive(false);
            qualityArrows[1].gameObject.SetActive(true);
        }
        else
        {
            qualityArrows[0].gameObject.SetActive(true);
            if (currentQualityLevel == numQualityLevels - 1)
            {
                qualityArrows[1].gameObject.SetActive(false);
            }
            else
            {
                qualityArrows[1].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Toggles are told apart by object name. For each one, a set flag means code made the change,
    /// so the flag is cleared and nothing else happens.
    /// </summary>
    public void Check(Toggle t)
    {
        if (t.name == "vSyncToggle")
        {
            if (!vSyncNotTriggered)
            {
                if (!disableVsync)
                {
                    vSyncEnabled = t.isOn;
                    UpdateVSync();
                }
            }
            else
            {
                vSyncNotTriggered = false;
            }
        }
        else if (t.name == "fpsToggle")
        {
            if (!fpsNotTriggered)
            {
                limitFPS = t.isOn;
                UpdateFPSLimit();
            }
            else
            {
                fpsNotTriggered = false;
            }
        }
        else if (t.name == "shadowsToggle")
        {
            if (!disableShadowsNotTriggered)
            {
                disableShadows = t.isOn;
                UpdateDisableShadows();
            }
            else
            {
                disableShadowsNotTriggered = false;
            }
        }
        else if (t.name == "fullScreenToggle")
        {
            if (!fullscreenTriggered)
            {
                //if is in Full Screen already
                if (Screen.fullScreen && CheckResolutionIndex() == Screen.resolutions.Length - 1)
                {
                    waitingToGoWindowedByMouse = true;
                    startResolution = Screen.resolutions.Length - 2;
                    currentRes = Screen.resolutions.Length - 1;
                    UpdateResolutionFullScreen(-1);
                    changeAgainToFullScreen = true;
                    changedFScreenForSettingResolution = true;
                }
                else
                {
                    Screen.fullScreen = !Screen.fullScreen;
                    StartCoroutine(WaitAndUpdateThings());
                }
            }
            else
            {
                fullscreenTriggered = false;
            }
        }
    }

    /// <summary>
    /// Flips vsync from slot input. The flag makes the Check call caused by the toggle change a
    /// no-op.
    /// </summary>
    private void VSync()
    {
        vSyncEnabled = !vSyncEnabled;
        vSyncNotTriggered = true;
        vSyncToggle.isOn = vSyncEnabled;
        UpdateVSync();
        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DRAG, null);
    }

    /// <summary>
    /// A vSyncCount of 1 syncs each frame to one vertical blank, and 0 turns sync off. The value is
    /// saved on every call, including during loading.
    /// </summary>
    private void UpdateVSync()
    {
        if (vSyncEnabled)
        {
            QualitySettings.vSyncCount = 1;
        }
        else
        {
            QualitySettings.vSyncCount = 0;
        }
        SaveLoadManager.SaveVSync(vSyncEnabled);
    }


    private void DisableShadows()
    {
        disableShadows = !disableShadows;
        disableShadowsNotTriggered = true;
        shadowsToggle.isOn = disableShadows;
        UpdateDisableShadows();
        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DRAG, null);
    }

    /// <summary>
    /// Shadows are either fully off or set to all shadow types, and the choice is saved on every
    /// call.
    /// </summary>
    private void UpdateDisableShadows()
    {
        if (disableShadows)
        {
            QualitySettings.shadows = ShadowQuality.Disable;
        }
        else
        {
            QualitySettings.shadows = ShadowQuality.All;
        }
        SaveLoadManager.SaveDisableShadows(disableShadows);
    }

    private void LimitFPS()
    {
        limitFPS = !limitFPS;
        fpsNotTriggered = true;
        fpsToggle.isOn = limitFPS;
        UpdateFPSLimit();
        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DRAG, null);
    }

    /// <summary>
    /// Turning the cap on greys out vsync and switches vsync off if it was on, then caps at 60
    /// frames. Turning it off re-enables the slot and sets -1, the platform default rate.
    /// </summary>
    private void UpdateFPSLimit()
    {
        if (limitFPS)
        {
            DisableVsync(true);
            if (vSyncEnabled)
            {
                VSync();
            }
            Application.targetFrameRate = 60;
        }
        else
        {
            DisableVsync(false);
            Application.targetFrameRate = -1;
        }
        SaveLoadManager.SaveLimitFPS(limitFPS);
    }

    /// <summary>
    /// The slot background color also depends on whether slot 3 is currently selected. Enabling
    /// restores a fully transparent background in the enabled color.
    /// </summary>
    private void DisableVsync(bool disable)
    {
        if (disable)
        {
            if (currentSlotIndex == 3)
            {
                slotsBGs[3].color = disabledSelectedSlotColor;
            }
            else
            {
                slotsBGs[3].color = disabledNotSelectedSlotColor;
            }
            vSyncToggle.image.color = disabledSelectedToggleColor;
            slotsTitles[3].color = disabledTextColor;
            vSyncToggle.interactable = false;
        }
        else
        {
            slotsBGs[3].color = new Color(enabledSlotColor.r, enabledSlotColor.g, enabledSlotColor.b, 0f);
            slotsTitles[3].color = enabledTextColor;
            vSyncToggle.image.color = enabledToggleColor;
            vSyncToggle.interactable = true;
        }
        disableVsync = disable;
    }

    /// <summary>
    /// The base class recolors slots, so the disabled vsync colors are applied again after it. Held
    /// input and arrow tweens are reset so a repeat loop can't continue into another slot.
    /// </summary>
    protected override void SelectAndShowSlot(bool shouldScrollSlots = true)
    {
        base.SelectAndShowSlot(shouldScrollSlots);
        if (currentSlotIndex == 3 && disableVsync)
        {
            slotsBGs[currentSlotIndex].color = disabledSelectedSlotColor;
            vsyncJuicyAnim.SetActive(false);
        }
        else if (previousIndex == 3 && disableVsync)
        {
            slotsBGs[previousIndex].color = disabledNotSelectedSlotColor;
            slotsTitles[previousIndex].color = disabledTextColor;
        }

        if (previousIndex == 0)
        {
            ChangeResolutionColor(Color.white, Color.white);
        }
        else if (previousIndex == 2)
        {
            ChangeQualityColor(Color.white, Color.white);
        }

        if (currentSlotIndex == 0)
        {
            ChangeResolutionColor(selectedTextColor, selectedArrowColor);
        }
        else if (currentSlotIndex == 2)
        {
            ChangeQualityColor(selectedTextColor, selectedArrowColor);
        }

        holdingStick = false;
        DOTween.Kill(leftArrowQuality);
        DOTween.Kill(leftArrowResolution);

        DOTween.Kill(rightArrowQuality);
        DOTween.Kill(rightArrowResolution);
        mouseDownArrow = false;
        
    }

    private void ChangeResolutionColor(Color propertieColor, Color arrowColor)
    {
        resolutionText.color = propertieColor;
    }

    private void ChangeQualityColor(Color propertieColor, Color arrowColor)
    {
        qualityText.color = propertieColor;
    }

    /// <summary>
    /// Fills the popup texts each time it opens, so they follow the current language.
    /// </summary>
    private void SetPopupTexts()
    {
        confirmationTitle.text = LoadUITexts.instance.GetTranslatedText(90);
        noConfirmation.text = LoadUITexts.instance.GetTranslatedText(48);
        yesConfirmation.text = LoadUITexts.instance.GetTranslatedText(49);
    }

    /// <summary>
    /// Puts the game in the popup state, through newGameScreen when it is set and through
    /// GameManager otherwise. The countdown starts only when the 0.5 s fade-in ends.
    /// </summary>
    private void ShowPopup()
    {
        showingConfirmResPopup = true;
        SetPopupTexts();
        if (newGameScreen != null)
        {
            newGameScreen.SetCurrentState(GameManager.States.CONFIRM_RESOLUTION_POPUP);
            Debug.Log("Setting state!");
            waitingToFadeResPopup = true;
            popupConfirmationRes.gameObject.SetActive(true);
            popupConfirmationRes.DOFade(1, 0.5f).OnComplete(EndedShowingConfirm);
        }
        else
        {
            GameManager.instance.SetState(GameManager.States.CONFIRM_RESOLUTION_POPUP);
            waitingToFadeResPopup = true;
            popupConfirmationRes.gameObject.SetActive(true);
            popupConfirmationRes.DOFade(1, 0.5f).OnComplete(EndedShowingConfirm);
        }
    }

    /// <summary>
    /// Starts the countdown; with startTime 15 the timer shows "15".
    /// </summary>
    private void EndedShowingConfirm()
    {
        waitingToFadeResPopup = false;
        timeToChangeResolutionBack = startTime;
        timer.text = Mathf.CeilToInt(timeToChangeResolutionBack).ToString();
    }

    /// <summary>
    /// Makes the shown index the applied one. On revert this is the restored index; on keep it is
    /// the new one.
    /// </summary>
    private void HidePopup()
    {
        waitingToFadeResPopup = true;
        timer.text = string.Empty;
        popupConfirmationRes.DOFade(0, 0.5f).OnComplete(EndedHidingConfirm);
        startResolution = currentRes;
    }

    /// <summary>
    /// Returns the game to the settings menu state once the fade-out ends.
    /// </summary>
    private void EndedHidingConfirm()
    {
        popupConfirmationRes.gameObject.SetActive(false);
        waitingToFadeResPopup = false;
        showingConfirmResPopup = false;
        if (newGameScreen != null)
        {
            newGameScreen.SetCurrentState(GameManager.States.SETTINGS_MENU);
        }
        else
        {
            GameManager.instance.SetState(GameManager.States.SETTINGS_MENU);
        }
    }

    private void Update()
    {
        VerifyInputs();
    }

    /// <summary>
    /// Both paths end with RenderResolution setting newResolution windowed. From full screen, a
    /// later stage switches back to full screen. From windowed, full screen is set first, and the
    /// windowed SetResolution then leaves it windowed.
    /// </summary>
    public void ChangeResolution()
    {
        if (Screen.fullScreen)
        {
            //wait till complete transition;
            changeAgainToFullScreen = true;
            changedFScreenForSettingResolution = true;
        }
        else
        {
            Screen.fullScreen = true;
            changedFScreenForSettingResolution = true;
        }
    }

    /// <summary>
    /// Runs in one of two modes. Without the popup, the apply shortcut works only while a pick is
    /// pending. With the popup, the countdown runs. For example, 14.2 s shows "15", and any value
    /// at or below 0 reverts.
    /// </summary>
    public override void VerifyInputs()
    {
        base.VerifyInputs();
        bool hasJoystick = InputController.HasJoystick();
        if (!showingConfirmResPopup)
        {
            if (hasJoystick && InputController.GetKeyDown(InputController.InputName.TAB) || Input.GetKeyDown(KeyCode.Space))
            {
                if (applyObject.activeSelf)
                {
                    ChangeResolution();
                    ShowPopup();
                }
            }
        }
        else if (!waitingToFadeResPopup)
        {
            timeToChangeResolutionBack -= Time.deltaTime;
            int secondsToResolution = Mathf.CeilToInt(timeToChangeResolutionBack);
            timer.text = secondsToResolution.ToString();
            if (secondsToResolution <= 0)
            {
                ChangeResolutionBack();
            }
            else if (hasJoystick)
            {
                // Submit chooses option 0, which CallConfirmationButtonAction treats as keep;
                // cancel chooses option 1.
                if (InputController.GetKeyDown(InputController.InputName.SUBMIT) || Input.GetKeyDown(KeyCode.E))
                {
                    confirmationClass.SetCurrentOptionWithoutHighlight(0);
                    confirmationClass.ClickCurrentOption();
                }
                else if (InputController.GetKeyDown(InputController.InputName.CANCEL))
                {
                    confirmationClass.SetCurrentOptionWithoutHighlight(1);
                    confirmationClass.ClickCurrentOption();
                }
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    if (confirmationClass.GetCurrentOption() == 1)
                    {
                        confirmationClass.SetCurrentOption(0);
                    }
                }
                else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
                {
                    if (confirmationClass.GetCurrentOption() == 0)
                    {
                        confirmationClass.SetCurrentOption(1);
                    }
                }
                else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.E))
                {
                    confirmationClass.ClickCurrentOption();

                }
                else if (Input.GetKeyDown(KeyCode.Escape))
                {
                    if (confirmationClass.GetCurrentOption() == 0)
                    {
                        confirmationClass.SetCurrentOption(1);
                    }
                    confirmationClass.ClickCurrentOption();
                }
            }
        }
    }

    /// <summary>
    /// Sets the fade flag first so the countdown stops at once. In the editor it only hides the
    /// popup. Otherwise it restores startResolution, runs the apply sequence, and hides the popup.
    /// </summary>
    private void ChangeResolutionBack()
    {
        waitingToFadeResPopup = true;
        if (Application.isEditor)
        {
            HidePopup();
        }
        else
        {
            currentRes = startResolution;
            newResolution = Screen.resolutions[currentRes];
            ChangeResolution();
            HidePopup();
        }
    }
}
