/*
 * Runs the settings menu: it switches between tabs with the keyboard or a joystick, keeps the
 * labels translated, and asks for confirmation before resetting every setting to its default.
 * Input is read only while the menu's CanvasGroup is fully visible. The flags showingConfirmPopup
 * and waitingToFadePopup decide whether input switches tabs, answers the popup, or is ignored
 * while the popup fades. A yes or no answer arrives as a GameEvents confirmation click. A yes
 * writes the defaults through SaveLoadManager and reloads each tab, and outside the editor it can
 * wait for a resolution change before the popup hides.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettingsUI : MonoBehaviour
{
    /// <summary>
    /// tabText, tabsArrows and tabContent are parallel arrays indexed in Tabs order, and InitTexts
    /// writes to the first four label entries.
    /// </summary>
    [SerializeField] private Text[] tabText;
    [SerializeField] private GameObject[] tabsArrows;
    [SerializeField] private SettingsTab[] tabContent;
    /// <summary>
    /// Tab that should be shown; SelectTab clamps it into the valid range and may step it past tabs
    /// that are not enabled.
    /// </summary>
    private int currentTab;
    /// <summary>
    /// Tab currently on screen, which SelectTab turns off before it turns on currentTab; the
    /// tab-switch branch of VeriyInputs syncs it at the end of each pass.
    /// </summary>
    private int previousTab;
    [SerializeField] private Color selectedTextColor;
    [SerializeField] private Color notSelectedTextColor;
    [SerializeField] private Text title;
    [SerializeField] private Text applyButtonText;
    [SerializeField] private Text backButtonText;
    [SerializeField] private Text defaultButtonText;
    [SerializeField] private Text alternateTabsText;
    [SerializeField] private CanvasGroup popupConfirmation;
    [SerializeField] private Text confirmationTitle;
    [SerializeField] private Text noConfirmationText;
    [SerializeField] private Text yesConfirmationText;

    [SerializeField] private NewGameScreen newGameScreen;

    public enum Tabs
    {
        CONTROLS_TAB,
        GRAPHICS_TAB,
        SOUNDS_TAB,
        LANGUAGES_TAB
    }

    public const bool DEFAULT_VSYNC = true;
    public const bool DEFAULT_FULLSCREEN = true;
    public const bool DEFAULT_LIMIT_FPS = true;
    public const bool DEFAULT_DISABLE_SHADOWS = false;

    [SerializeField] private bool showingConfirmPopup;
    /// <summary>
    /// True while the popup fades in or out, or while a reset is pending; input to the popup is
    /// ignored during that time.
    /// </summary>
    private bool waitingToFadePopup;
    /// <summary>
    /// Set when a reset happens outside the editor with the graphics tab inactive, so that
    /// VeriyInputs keeps calling RenderResolution until StopRenderingRes clears it.
    /// </summary>
    private bool waitingToDefault = false;
    private CanvasGroup m_canvasGroup;
    [SerializeField] private ConfirmationPopup confirmationClass;

    private void Awake()
    {
        m_canvasGroup = GetComponent<CanvasGroup>();
        InitTexts();
    }

    private void InitTexts()
    {
        // The label order must match the Tabs enum, because tabText is indexed with the same
        // numbers as tabContent.
        tabText[0].text = LoadUITexts.instance.GetTranslatedText((int) LoadUITexts.index.CONTROLS);
        tabText[1].text = LoadUITexts.instance.GetTranslatedText((int) LoadUITexts.index.GRAPHICS);
        tabText[2].text = LoadUITexts.instance.GetTranslatedText((int) LoadUITexts.index.SOUNDS);
        tabText[3].text = LoadUITexts.instance.GetTranslatedText((int) LoadUITexts.index.TRANSLATION);
        title.text = LoadUITexts.instance.GetTranslatedText((int) LoadUITexts.index.SETTINGS_TITLE);
        applyButtonText.text = LoadUITexts.instance.GetTranslatedText((int) LoadUITexts.index.SAVE_SETTING);
        backButtonText.text = LoadUITexts.instance.GetTranslatedText((int) LoadUITexts.index.RETURN_TO_PAUSE);
        defaultButtonText.text = LoadUITexts.instance.GetTranslatedText((int) LoadUITexts.index.SET_DEFAULTS);
        alternateTabsText.text = LoadUITexts.instance.GetTranslatedText((int) LoadUITexts.index.SWAP);
    }

    /// <summary>
    /// Runs on GameEvents.OnResolutionChanged. It ends the pending-default loop in VeriyInputs and
    /// closes the reset popup only if it is fully shown.
    /// </summary>
    public void StopRenderingRes()
    {
        waitingToDefault = false;
        if(popupConfirmation.alpha == 1)
            HidePopup();
    }

    /// <summary>
    /// Handlers are added here and removed in OnDisable, so language, resolution and confirmation
    /// events reach the menu only while it is enabled.
    /// </summary>
    private void OnEnable()
    {
        GameEvents.OnChangeLanguage += InitTexts;
        GameEvents.OnResolutionChanged += StopRenderingRes;
        GameEvents.OnConfirmationButtonClick += CallConfirmationButtonAction;
    }

    private void OnDisable()
    {
        GameEvents.OnChangeLanguage -= InitTexts;
        GameEvents.OnResolutionChanged -= StopRenderingRes;
        GameEvents.OnConfirmationButtonClick -= CallConfirmationButtonAction;
    }

    private void Update()
    {
        //Somente checar os inputs do menu de settings se ele estiver aberto
        if (m_canvasGroup.alpha == 1)
            VeriyInputs();
    }

    /// <summary>
    /// Handles one of three cases each frame: with no popup, input switches tabs or opens the
    /// popup; with the popup settled, input answers it; while waiting after a reset, the graphics
    /// tab renders its resolution.
    /// </summary>
    private void VeriyInputs()
    {
        bool hasJoystick = InputController.HasJoystick();
        if (!showingConfirmPopup) //Se nao estiver mostrando a janela de confirmacao, pode trocar de aba
        {
            if (hasJoystick && InputController.GetKeyDown(InputController.InputIndexes.ROTATION_L1))
            {
                // L1 does not wrap, so on the last tab SelectTab clamps it back and nothing
                // changes.
                ++currentTab;
                SelectTab();
            }
            else if (Input.GetKeyDown(KeyCode.Tab)) //Trocar de aba com Tab
            {
                // Tab wraps around, so with four tabs, 3 becomes 4 and then 0.
                ++currentTab;
                if (currentTab > tabText.Length - 1)
                    currentTab = 0;
                SelectTab();
            }
            else if (hasJoystick && InputController.GetKeyDown(InputController.InputIndexes.ROTATION_R1))
            {
                // Below zero is clamped back to 0 by SelectTab, with no wrap.
                --currentTab;
                SelectTab();
            }
            else if (hasJoystick && InputController.GetKeyDown(InputController.InputIndexes.RESET) 
                                 || Input.GetKeyDown(KeyCode.Delete))
            {
                ShowPopup();
            }

            // Makes the tab just shown the reference point for the next switch.
            previousTab = currentTab;
        }
        else if (!waitingToFadePopup)
        {
            if (hasJoystick)
            {
                // On a joystick, JUMP or E picks option 0, which is yes, and DASH or Escape picks
                // option 1; the choice is clicked at once.
                if (InputController.GetKeyDown(InputController.InputIndexes.JUMP) || 
                    Input.GetKeyDown(KeyCode.E))
                {
                    confirmationClass.SetCurrentOptionWithoutHighlight(0);
                    confirmationClass.ClickCurrentOption();
                }
                else if (InputController.GetKeyDown(InputController.InputIndexes.DASH) || 
                         Input.GetKeyDown(KeyCode.Escape))
                {
                    confirmationClass.SetCurrentOptionWithoutHighlight(1);
                    confirmationClass.ClickCurrentOption();
                }
            }
            //Verificar inputs para escolher entre sim e não (teclado)
            else if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow))
            {
                //Esquerda
                if (confirmationClass.GetCurrentOption() == 1)
                    confirmationClass.SetCurrentOption(0);
            }
            else if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow))
            {
                //Direita
                if (confirmationClass.GetCurrentOption() == 0)
                    confirmationClass.SetCurrentOption(1);
            }
            else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.E))
            {
                // Clicks the highlighted option, which raises the confirmation event that
                // CallConfirmationButtonAction handles.
                confirmationClass.ClickCurrentOption();
            }
            else if (Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape always answers no: it moves the highlight to option 1 before it clicks.
                if (confirmationClass.GetCurrentOption() == 0)
                    confirmationClass.SetCurrentOption(1);
                confirmationClass.ClickCurrentOption();
            }
        }
        else if (waitingToDefault)
        {
            // Called every frame until StopRenderingRes clears waitingToDefault on the next
            // resolution change.
            tabContent[(int)Tabs.GRAPHICS_TAB].RenderResolution();
        }
    }

    /// <summary>
    /// Index 0 means yes and resets everything; any other index hides the popup. Clicks that arrive
    /// while the popup is fading are ignored.
    /// </summary>
    private void CallConfirmationButtonAction(int index)
    {
        if (showingConfirmPopup && !waitingToFadePopup)
        {
            if (index == 0)
            {
                CallResetConfigs();
            }
            else
            {
                HidePopup();   
            }
        }
    }

    private void CallResetConfigs()
    {
        // Blocks further popup input right away.
        waitingToFadePopup = true;
        if (Application.isEditor)
        {
            // In the editor, graphics are not reset and no resolution change follows, so the popup
            // is closed here.
            HidePopup();
        }
        else
        {
            if (!tabContent[(int) Tabs.GRAPHICS_TAB].gameObject.activeSelf)
            {
                // Outside the editor the popup stays open until StopRenderingRes closes it on
                // OnResolutionChanged. With the graphics tab inactive, Update drives
                // RenderResolution in the meantime.
                waitingToDefault = true;
            }
        }
        
        ResetConfigs();
    }
    
    private void SetPopupTexts()
    {
        confirmationTitle.text = LoadUITexts.instance.GetTranslatedText((int) LoadUITexts.index.CONFIRM_SET_DEFAULT);
        noConfirmationText.text = LoadUITexts.instance.GetTranslatedText((int) LoadUITexts.index.NOPE);
        yesConfirmationText.text = LoadUITexts.instance.GetTranslatedText((int) LoadUITexts.index.YES);
    }
    
    /// <summary>
    /// Sets the popup state on newGameScreen when one is assigned, or else on GameManager. Popup
    /// input stays blocked until the 0.5 second fade-in calls EndedShowingConfirm.
    /// </summary>
    private void ShowPopup()
    {
        showingConfirmPopup = true;
        SetPopupTexts();
        if (newGameScreen != null)
        {
            newGameScreen.SetCurrentState(GameManager.States.CONFIRM_RESET_POPUP);
        }
        else
        {
            GameManager.instance.SetState(GameManager.States.CONFIRM_RESET_POPUP);
        }
        waitingToFadePopup = true;
        popupConfirmation.gameObject.SetActive(true);
        popupConfirmation.DOFade(1, 0.5f).OnComplete(EndedShowingConfirm);
    }

    private void EndedShowingConfirm()
    {
        waitingToFadePopup = false;
    }

    private void HidePopup()
    {
        waitingToFadePopup = true;
        popupConfirmation.DOFade(0, 0.5f).OnComplete(EndedHidingConfirm);
    }

    /// <summary>
    /// The popup object is deactivated only after the fade-out, and then the state goes back to
    /// SETTINGS_MENU on the same owner that ShowPopup used.
    /// </summary>
    private void EndedHidingConfirm()
    {
        popupConfirmation.gameObject.SetActive(false);
        waitingToFadePopup = false;
        showingConfirmPopup = false;
        if (newGameScreen != null)
        {
            newGameScreen.SetCurrentState(GameManager.States.SETTINGS_MENU);
        }
        else
        {
            GameManager.instance.SetState(GameManager.States.SETTINGS_MENU);
        }
    }

    /// <summary>
    /// Switches only when the clamped index differs from previousTab. If the target tab is not
    /// enabled in editor mode, the index moves one more step the same way and the method recurses.
    /// For example, going from 0 to 1 with tab 1 disabled tries tab 2.
    /// </summary>
    private void SelectTab()
    {
        currentTab = Mathf.Clamp(currentTab, 0, tabText.Length - 1);
        if (currentTab != previousTab)
        {
            if (tabContent[currentTab].IsEnabledInEditorMode())
            {
                tabContent[previousTab].gameObject.SetActive(false);
                tabText[previousTab].color = notSelectedTextColor;
                tabsArrows[previousTab].SetActive(false);
                
                tabContent[currentTab].gameObject.SetActive(true);
                tabText[currentTab].color = selectedTextColor;
                tabsArrows[currentTab].SetActive(true);

                SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK);
            }
            else
            {
                if (currentTab > previousTab)
                    currentTab += 1;
                else 
                    currentTab -= 1;
                SelectTab();
            }
        }
    }

    /// <summary>
    /// Shows the tab at index, measured against previousTab as the tab on screen.
    /// </summary>
    public void SelectTab(int index)
    {
        currentTab = index;
        SelectTab();
    }

    /// <summary>
    /// Each group is saved first and then reloaded through the tab's LoadSettings, so the UI shows
    /// the new defaults. Graphics defaults are written only outside the editor, and
    /// DoSomethingBeforeLoading runs before that tab reloads.
    /// </summary>
    private void ResetConfigs()
    {
        //Aba de controles
        SaveLoadManager.SaveInvertedXAxis(1);
        SaveLoadManager.SaveInvertedYAxis(1);
        SaveLoadManager.SaveCameraXSensitivity(1f);
        SaveLoadManager.SaveCameraYSensitivity(1.15f);
        SaveLoadManager.ClearControllerPreference();
        tabContent[(int)Tabs.CONTROLS_TAB].LoadSettings();
        
        //Aba de graficos
        if (!Application.isEditor)
        {
            SaveLoadManager.SaveVSync(DEFAULT_VSYNC);
            SaveLoadManager.SaveLimitFPS(DEFAULT_LIMIT_FPS);
            SaveLoadManager.SaveDisableShadows(DEFAULT_DISABLE_SHADOWS);
            SaveLoadManager.SaveFullScreen(DEFAULT_FULLSCREEN);
            tabContent[(int) Tabs.GRAPHICS_TAB].DoSomethingBeforeLoading();
            tabContent[(int) Tabs.GRAPHICS_TAB].LoadSettings();
        }
        else
        {
            Debug.Log("Reseting settings, except graphics because of Editor Mode.");
        }

        //Aba de sons
        SaveLoadManager.SaveMasterVolume(0.7f);
        SaveLoadManager.SaveMusicVolume(0.6f);
        SaveLoadManager.SaveFXVolume(0.6f);
        tabContent[(int) Tabs.SOUNDS_TAB].LoadSettings();
    }
}
