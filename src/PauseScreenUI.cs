/*
 * Pause menu built on OptionsScreen, with input handling switched by GameManager's state. Show
 * records the prior state and fades the menu in, entering StartMenu when the fade ends. Update
 * then routes input to the option list or to whichever of the help, settings or exit-confirmation
 * panels is open. Panel transitions set WaitingAction while their tween runs, so Update ignores
 * input until the OnComplete callback sets the next state. Confirming exit fades the screen, and
 * the OnFadeEnded event then starts an async load of the configured scene; Hide fades out and
 * restores the recorded state.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseScreenUI : OptionsScreen {

    public Camera mainCamera;
	public Camera uiCamera;

    #region components

    [SerializeField]
    private Text title;

    [SerializeField]
    private Text confirmText;
    [SerializeField]
    private Text answerNoText;
    [SerializeField]
    private Text answerYesText;

    [SerializeField]
    private CanvasGroup confirmPopupGroup;

    [SerializeField]
    private CanvasGroup canvasGroup;

    private bool isLoading = false;
    private AsyncOperation async;
    [SerializeField]
    private string scene;

    [SerializeField]
    private CanvasGroup helpCGroup;
    [SerializeField]
    private CanvasGroup settingsCGroup;

    #endregion components

    #region texts

    /// <summary>
    /// Positions in options; these must match the on-screen order and the inherited amountOptions
    /// of 5.
    /// </summary>
    private const int INDEX_CONTINUE = 0;
    private const int INDEX_COLLECTABLES = 1;
    private const int INDEX_SETTINGS = 2;
    private const int INDEX_HELP = 3;
    private const int INDEX_QUIT = 4;
  
    #endregion texts

    /// <summary>
    /// State captured by Show or QuickShow and restored by EndHidingMenu.
    /// </summary>
    private GameManager.States previousState;
    [SerializeField]
    private ConfirmationPopup confirmationClass;

    private float exitPopupSpeed = 0.5f;
    /// <summary>
    /// Indices passed to LoadUITexts for the three confirmation popup texts.
    /// </summary>
    private int confirmTextIndex = 52;
    private int answerNoTextIndex = 73;
    private int answerYesTextIndex = 4;

    /// <summary>
    /// Both flags gate CallConfirmationButtonAction: clicks count only while the popup is open and
    /// no fade is running.
    /// </summary>
    private bool showingConfirmPopup = false;
    private bool waitingToFadePopup = false;
    [SerializeField]
    private float timeToShowPauseScreen = 0.5f;
    [SerializeField]
    private CanvasGroup optionsSettings;

    #region awake
    /// <summary>
    /// Runs the base Awake, which fills the option texts through the InitTexts override.
    /// </summary>
    protected void Awake() {
        base.Awake();
    }

    private void SetConfirmPopupTexts() {
        confirmText.text = LoadUITexts.instance.GetTranslatedText(confirmTextIndex);
        answerNoText.text = LoadUITexts.instance.GetTranslatedText(answerNoTextIndex);
        answerYesText.text = LoadUITexts.instance.GetTranslatedText(answerYesTextIndex);
    }

    #endregion awake

    #region update
    private void Update() {
        // Only StartMenu reaches the option list; WaitingAction and any other state fall through
        // every branch, so input is ignored.
        if (GameManager.instance.GetState() == GameManager.States.StartMenu) {
            VerifyInputs();
        } else if (GameManager.instance.GetState() == GameManager.States.CONFIRM_EXIT_POPUP) {
            bool joystick = InputController.HasJoystick();
            if (joystick) {
                if (InputController.GetKeyDown(4) ||
                    Input.GetKeyDown(KeyCode.E)) {
                    // With a controller one press both picks and clicks: button 4 or E confirms
                    // YES, button 5 or Escape confirms NO, without moving the highlight.
                    confirmationClass.SetCurrentOptionWithoutHighlight((int)ConfirmationPopup.Options.YES);
                    confirmationClass.ClickCurrentOption();
                } else if (InputController.GetKeyDown(5) ||
                    Input.GetKeyDown(KeyCode.Escape)) {
                    confirmationClass.SetCurrentOptionWithoutHighlight((int)ConfirmationPopup.Options.NO);
                    confirmationClass.ClickCurrentOption();
                }
            } else {
                // Keyboard moves the highlight between the two answers; Return or E clicks
                // whichever is highlighted.
                if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow)) {
                    if (confirmationClass.GetCurrentOption() == (int)ConfirmationPopup.Options.NO) {
                        confirmationClass.SetCurrentOption((int)ConfirmationPopup.Options.YES);
                    }
                } else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow)) {
                    if (confirmationClass.GetCurrentOption() == (int)ConfirmationPopup.Options.YES) {
                        confirmationClass.SetCurrentOption((int)ConfirmationPopup.Options.NO);
                    }
                } else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.E)) {
                    confirmationClass.ClickCurrentOption();
                } else if (Input.GetKeyDown(KeyCode.Escape)) {
                    // Escape always answers NO, switching the highlight first if needed.
                    if (confirmationClass.GetCurrentOption() == (int)ConfirmationPopup.Options.YES) {
                        confirmationClass.SetCurrentOption((int)ConfirmationPopup.Options.NO);
                    }
                    confirmationClass.ClickCurrentOption();
                }
            }
        } else if (GameManager.instance.GetState() == GameManager.States.HELP_MENU) {
            bool joystick = InputController.HasJoystick();
            if (
                (joystick && InputController.GetKeyDown(5)) ||
                Input.GetKeyDown(KeyCode.Escape)) {
                // A fully visible panel fades out normally; otherwise any running tween is stopped
                // and the panel hidden at once.
                if (helpCGroup.alpha == 1) {
                    HideHelpPopup();
                } else {
                    helpCGroup.DOKill();
                    helpCGroup.alpha = 0f;
                }
            }
        } else if (GameManager.instance.GetState() == GameManager.States.SETTINGS_MENU) {
            bool joystick = InputController.HasJoystick();
            if (
                (joystick && InputController.GetKeyDown(5)) ||
                Input.GetKeyDown(KeyCode.Escape)) {
                if (settingsCGroup.alpha == 1) {
                    HideSettings();
                } else {
                    settingsCGroup.DOKill();
                    settingsCGroup.alpha = 0f;
                }
            }
        }
    }
    #endregion update

    #region menu
    protected override void InitTexts() {
        // Called from Awake and on each language change, so the texts are re-read from LoadUITexts
        // every time.
        title.text = LoadUITexts.instance.GetTranslatedText(32);

        options[INDEX_CONTINUE].text = LoadUITexts.instance.GetTranslatedText(33);
        options[INDEX_COLLECTABLES].text = LoadUITexts.instance.GetTranslatedText(30);
        options[INDEX_SETTINGS].text = LoadUITexts.instance.GetTranslatedText(34);
        options[INDEX_HELP].text = LoadUITexts.instance.GetTranslatedText(35);
        options[INDEX_QUIT].text = LoadUITexts.instance.GetTranslatedText(36);

        // Gives SelectEffect an entry to recolor even before any focus change.
        selectedOption = options[0];
    }

    protected override void DoOptionAction() {
        // Acts only when the menu is fully faded in and no transition is running.
        if (canvasGroup.alpha == 1 && GameManager.instance.GetState() != GameManager.States.WaitingAction) {
            selectedOption.color = selectedColor;
            switch (currentOptionIndex) {
                case INDEX_CONTINUE:          
                    Hide();
                    break;
                case INDEX_COLLECTABLES:
                    CollectablesMenu.instance.Show(GameManager.States.StartMenu);
                    break;
                case INDEX_SETTINGS:
                    // Settings open only when the settings panel is assigned.
                    if (settingsCGroup != null) {
                        BeginShowingSettings();
                    }
                    break;
                case INDEX_HELP:
                    BeginShowingHelpPopup();
                    break;
                case INDEX_QUIT:
                    BeginShowingExitPopup();
                    break;
            }
        }
    }

    #region show/hide help

    private void BeginShowingHelpPopup() {
        // Activated before fading so the tween is visible; WaitingAction blocks Update until
        // EndedShowingHelpPopup sets HELP_MENU.
        helpCGroup.gameObject.SetActive(true);
        GameManager.instance.SetState(GameManager.States.WaitingAction);
        helpCGroup.DOFade(1f, timeToShowPauseScreen).OnComplete(EndedShowingHelpPopup);
    }

    private void EndedShowingHelpPopup() {
        GameManager.instance.SetState(GameManager.States.HELP_MENU);
    }

    private void HideHelpPopup() {
        GameManager.instance.SetState(GameManager.States.WaitingAction);
        helpCGroup.DOFade(0f, timeToShowPauseScreen).OnComplete(EndedHidingHelpPopup);
    }

    private void EndedHidingHelpPopup() {
        helpCGroup.gameObject.SetActive(false);
        // Returning to StartMenu re-enables input on the option list.
        GameManager.instance.SetState(GameManager.States.StartMenu);
    }


    #endregion show/hide help

    #region show/hide settings
    private void BeginShowingSettings() {
        // optionsSettings fades alongside the settings panel but has no completion callback; only
        // settingsCGroup's tween sets the state.
        optionsSettings.DOFade(1f, timeToShowPauseScreen);
        optionsSettings.gameObject.SetActive(true);
        settingsCGroup.gameObject.SetActive(true);
        GameManager.instance.SetState(GameManager.States.WaitingAction);
        settingsCGroup.DOFade(1f, timeToShowPauseScreen).OnComplete(EndedShowingSettings);
    }

    private void EndedShowingSettings() {
        GameManager.instance.SetState(GameManager.States.SETTINGS_MENU);
    }

    private void HideSettings() {
        GameManager.instance.SetState(GameManager.States.WaitingAction);
        optionsSettings.DOFade(0f, timeToShowPauseScreen);
        settingsCGroup.DOFade(0f, timeToShowPauseScreen).OnComplete(EndedHidingSettings);
    }

    private void EndedHidingSettings() {
        optionsSettings.gameObject.SetActive(false);
        settingsCGroup.gameObject.SetActive(false);
        GameManager.instance.SetState(GameManager.States.StartMenu);
    }
    #endregion

    private void BeginShowingExitPopup() {
        showingConfirmPopup = true;
        // Texts are refreshed on every opening, so a language change made since the last one is
        // shown.
        SetConfirmPopupTexts();
        confirmPopupGroup.gameObject.SetActive(true);

        GameManager.instance.SetState(GameManager.States.WaitingAction);
        waitingToFadePopup = true;
        confirmPopupGroup.DOFade(1f, exitPopupSpeed).OnComplete(EndedShowingExitPopup);
    }

    private void EndedShowingExitPopup() {
        waitingToFadePopup = false;
        GameManager.instance.SetState(GameManager.States.CONFIRM_EXIT_POPUP);
    }

    private void HideExitPopup() {
        GameManager.instance.SetState(GameManager.States.WaitingAction);
        // Set before the fade so a second NO click during fade-out is ignored.
        waitingToFadePopup = true;
        confirmPopupGroup.DOFade(0f, exitPopupSpeed).OnComplete(EndedHidingExitPopup);
    }

    private void EndedHidingExitPopup() {
        confirmPopupGroup.gameObject.SetActive(false);
       
        GameManager.instance.SetState(GameManager.States.StartMenu);
        // Flags are cleared last, once the popup is inactive.
        showingConfirmPopup = false;
        waitingToFadePopup = false;
    }

    public void Hide() {
        print("Hide called");
        // Restores the theme, the screenshot view and the effects hidden while paused, and hides
        // the cursor again.
        SoundManager.instance.PlayDefaultTheme();
        MenusManagerUI.instance.GetCamViewTexture().HideScreenshot();
        EffectsManager.instance.ShowAfterPause();

        // Blocks input during the fade; EndHidingMenu then restores the state recorded when the
        // menu opened.
        GameManager.instance.SetState(GameManager.States.WaitingAction);
        GameEvents.HideCursor(true);
        GameEvents.MuteEmitters(false);

        canvasGroup.DOFade(0f, timeToShowPauseScreen).OnComplete(EndHidingMenu);
        StartCoroutine(DelayedCameraActivation());
    }

    IEnumerator DelayedCameraActivation() {
        // Enables the main camera now and again after the current frame has rendered.
        mainCamera.enabled = true;
        yield return new WaitForEndOfFrame();
        mainCamera.enabled = true;
    }

    private void EndHidingMenu() {
        canvasGroup.gameObject.SetActive(false);
        GameManager.instance.SetState(previousState);
    }

    public void QuickShow() {
        // Unlike Show, this assumes the game was Playing, leaves GameManager state untouched and
        // registers no completion callback.
        previousState = GameManager.States.Playing;
        EffectsManager.instance.HideAllForPause();

        canvasGroup.gameObject.SetActive(true);
        GameEvents.HideCursor(false);
        GameEvents.MuteEmitters(true);
        
        canvasGroup.DOFade(1f, timeToShowPauseScreen);
    }

    public void Show() {
		// Captured before switching to WaitingAction so Hide can return to it.
		previousState = GameManager.instance.GetState();
		EffectsManager.instance.HideAllForPause();

		GameManager.instance.SetState (GameManager.States.WaitingAction);
		canvasGroup.gameObject.SetActive (true);
		GameEvents.HideCursor (false);
		GameEvents.MuteEmitters (true);
		canvasGroup.DOFade (1f, timeToShowPauseScreen).OnComplete (EndShowingMenu);
	}

	private void EndShowingMenu() {
		GameManager.instance.SetState (GameManager.States.StartMenu);
	}

    public void Quit() {
        Debug.Log("Quit");
        Application.Quit();
    }
    #endregion menu
    #region scenes and saving

    private void FadeToLoad() {
        // isLoading marks that the next OnFadeEnded should start loading, and it blocks repeat
        // answers.
        isLoading = true;
        EffectsManager.instance.FadeScreen(1f);
    }

    private void StartLoading(int alpha) {
        // Fades raised elsewhere leave isLoading false and load nothing.
        if (isLoading) {
            StartCoroutine(Load());
        }
    }

    IEnumerator Load() {
        // Polls once per frame until the load reports done.
        async = SceneManager.LoadSceneAsync(scene);
        while (!async.isDone) {
            yield return null;
        }
    }

    public void ActivateScene() {
        // Acts on the operation started by Load.
        async.allowSceneActivation = true;
    }
    #endregion scenes and saving

    private void CallConfirmationButtonAction(int index) {
        if (showingConfirmPopup && !waitingToFadePopup) {
            // Index 0 is YES, which fades and then loads; any other index hides the popup.
            if (index == 0) { 
                if (!isLoading) {
                    FadeToLoad(); // si da clic en si
                }
            } else { // si dio clic en no
                if (!isLoading) {
                    HideExitPopup();
                }
            }
        }
    }

    #region events
    private void OnEnable() {
        // Each subscription is removed in OnDisable, pairing the handlers with the menu's enabled
        // lifetime.
        GameEvents.OnFadeEnded += StartLoading;	
        GameEvents.OnConfirmationButtonClick += CallConfirmationButtonAction;
        GameEvents.OnChangeLanguage += InitTexts;
		Cursor.lockState = CursorLockMode.None; // quitar cursor de atrapado
    }

    private void OnDisable() {
        GameEvents.OnFadeEnded -= StartLoading;
        GameEvents.OnConfirmationButtonClick -= CallConfirmationButtonAction;
        GameEvents.OnChangeLanguage -= InitTexts;
		Cursor.lockState = CursorLockMode.Locked; // atrapar cursor
    }
    #endregion events
}
