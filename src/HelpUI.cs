/*
 * Shows a scrollable list of help questions and the answer for the selected one, in the current
 * language. Each time the object is enabled, Init fills the slot titles from LoadHelpTexts, sets
 * the header texts and shows the current slot. From then on, Update reads the joystick axis, the
 * arrow and W/S keys and the mouse wheel to move the selected index, and SetCurrentSlot lets other
 * scripts pick a slot directly. On each change, SelectAndShowSlot un-highlights the previous slot,
 * highlights the new one, loads its title and answer, resizes the description box and moves the
 * scrollbar. previousIndex is the shared state that both detects a change and names the slot to
 * un-highlight.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// List of conditions for the Help menu
/// </summary>
public class HelpUI : SlotsContainer {

    //Holds slot UI references
    [SerializeField] private Image[] slotsBGs;
    [SerializeField] private Text[] slotsTitles;
    [SerializeField] private Image[] slotsIcons;
    [SerializeField] private GameObject[] slotsGlows;
    [SerializeField] private Sprite selectedIcon;
    [SerializeField] private Sprite notSelectedIcon;

    [SerializeField] private RectTransform slotsContainer;
    [SerializeField] private Scrollbar scrollbar;

    [SerializeField] private Image currentImage;
    [SerializeField] private Text title;
    [SerializeField] private Text backButtonText;
    [SerializeField] private Text currentTitle;
    [SerializeField] private Text currentAnswer;
    [SerializeField] private RectTransform m_descriptionBox;
    [SerializeField] private float m_paddingY;

    [SerializeField] private InsertImageInText insertImageScript;

    /// <summary>
    /// minTimeHolding is the hold-timer threshold for auto-repeat, and changeSlotAceleration
    /// multiplies frame time before it is added to that timer.
    /// </summary>
    [SerializeField] float minTimeHolding = 2;
    [SerializeField] float changeSlotAceleration = 10;
    [SerializeField] float mouseOverAlpha;
    private int currentSlotIndex = 0;
    /// <summary>
    /// Holds the last vertical reading. It is only refreshed from the joystick when one is present,
    /// and the mouse wheel sets it to ±0.1 so IncreaseSlotIndex can read a direction without
    /// crossing the 0.5 joystick threshold.
    /// </summary>
    private float verticalAxis;
    /// <summary>
    /// Zero means no direction is held, so the next press moves at once.
    /// </summary>
    private float timeHoldingYAxis = 0.0f;
    /// <summary>
    /// The slot shown before the latest change. SelectAndShowSlot un-highlights it, so it must only
    /// be updated after that call.
    /// </summary>
    private int previousIndex;
    private bool enabledInteraction;


    private void Update() {
        if (enabledInteraction)
            VerifyLeftInputs();
    }

    private void OnEnable() {
        Init();
    }

    private void Init() {
        if(LoadHelpTexts.instance == null) {
            print("Gotcha!");
        }
        var helpings = LoadHelpTexts.instance.GetHelpQuestions();
        for(int i = 0; i < slotsTitles.Length; i++) {
            // TranslationManager.language is 1-based, hence the -1. helpings needs at least as
            // many entries as there are title slots.
            slotsTitles[i].text = helpings[i].titles[TranslationManager.language-1];
        }
        title.text = LoadUITexts.instance.GetTranslatedText(35);
        backButtonText.text = LoadUITexts.instance.GetTranslatedText(73);
        insertImageScript.HideAllButtons();
        SelectAndShowSlot();
        enabledInteraction = true;
    }

    private void VerifyLeftInputs() {
        bool hasJoystick = InputController.HasJoystick();
        if (hasJoystick)
            verticalAxis = Input.GetAxis(InputController.GetInput(InputActions.VERTICAL));
        // A joystick pushed past half-way in either direction takes precedence over the keys and
        // the wheel.
        if (verticalAxis > 0.5f || verticalAxis < -0.5f) {
            CalculateYAxis();
        } else if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)) {
            CalculateYAxis(false, 1);
        } else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)) {
            CalculateYAxis(false, -1);
        } else if (Input.GetAxis("Mouse ScrollWheel") > 0) {
            verticalAxis = 0.1f;
            IncreaseSlotIndex();
        } else if (Input.GetAxis("Mouse ScrollWheel") < 0) {
            verticalAxis = -0.1f;
            IncreaseSlotIndex();
        } else {
            // With no input this frame the hold timer resets, so the next press moves immediately.
            timeHoldingYAxis = 0;
        }

        // Only a real change plays the navigation sound and refreshes the view. Pressing against
        // either end clamps to the same index and stays silent.
        if (currentSlotIndex != previousIndex) {
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.SLOT_NAV);
            insertImageScript.HideAllButtons();
            SelectAndShowSlot();
        }
        previousIndex = currentSlotIndex;
    }

    public override int GetCurrentSlot() {
        return currentSlotIndex;
    }

    public override void SetCurrentSlot(int id, bool shouldScrollSlots = false) {
        if (currentSlotIndex != id) {
            currentSlotIndex = id;
            SelectAndShowSlot(shouldScrollSlots);
            // Syncing previousIndex here keeps the next Update from treating this change as
            // navigation and playing the sound.
            previousIndex = currentSlotIndex;
        }
    }

    /// <summary>
    /// Calculates if it should change slot index based on keyboard hold or joystick axis
    /// </summary>
    void CalculateYAxis(bool joystick = true, int direction = 1) {
        if (timeHoldingYAxis == 0) {
            IncreaseSlotIndex(joystick, direction);
        }
        // With the defaults (acceleration 10, threshold 2), the timer passes 2 after about 0.2 s
        // of holding and drops to roughly 1.5. From then on another move happens about every 0.05
        // s.
        timeHoldingYAxis += Time.deltaTime * changeSlotAceleration;
        if (timeHoldingYAxis > minTimeHolding) {
            timeHoldingYAxis *= 0.75f;
            IncreaseSlotIndex(joystick, direction);
        }
    }

    /// <summary>
    /// Moves the slot index up or down by one, kept inside the slots range
    /// </summary>
    void IncreaseSlotIndex(bool joystick = true, int direction = 1) {
        int maxSlots = slotsTitles.Length;

        if (maxSlots > 0) {
            // When joystick is true, the sign of verticalAxis decides. A positive (up) value moves
            // toward index 0, the top of the list.
            if (joystick)
                if (verticalAxis > 0)
                    currentSlotIndex--;
                else
                    currentSlotIndex++;
            else {
                if (direction > 0) currentSlotIndex--;
                else currentSlotIndex++;
            }

            // Keeps the index between 0 and the last slot, so holding past either end stops there.
            currentSlotIndex = Mathf.Clamp(currentSlotIndex, 0, maxSlots - 1);
        }
    }

    void SelectAndShowSlot(bool shouldScrollSlots = false) {
        // The old background gets alpha 0 and the new one alpha 1, both using the current slot's
        // RGB. If both indices match, the later assignment leaves it visible.
        Color c = slotsBGs[currentSlotIndex].color;
        slotsBGs[previousIndex].color = new Color(c.r, c.g, c.b, 0);
        slotsBGs[currentSlotIndex].color = new Color(c.r, c.g, c.b, 1);

        slotsIcons[previousIndex].sprite = notSelectedIcon;
        slotsIcons[currentSlotIndex].sprite = selectedIcon;
        slotsIcons[previousIndex].sprite = notSelectedIcon;
        slotsIcons[currentSlotIndex].sprite = selectedIcon;
        slotsGlows[previousIndex].SetActive(false);
        slotsGlows[currentSlotIndex].SetActive(true);

        LoadHelpTexts.HelpData hd = LoadHelpTexts.instance.GetQuestion(currentSlotIndex);
        currentTitle.text = hd.titles[TranslationManager.language-1];
        currentAnswer.text = hd.answers[TranslationManager.language-1];
        insertImageScript.Insert();
            // Sizes the box to the answer's preferred height plus padding, measured after the text
            // is set and Insert runs.
            m_descriptionBox.sizeDelta = new Vector2(m_descriptionBox.sizeDelta.x, currentAnswer.preferredHeight + m_paddingY);
        RollQuestions();
    }

    public void RollQuestions() {
        // For 10 slots, index 0 gives 1, index 5 gives 0.5 and the last index 9 gives 0.1.
        float val = 1.0f - (float)currentSlotIndex / (float)slotsBGs.Length;
        scrollbar.value = val;
    }

    //Disable this script to not re-listen to the mouse inputs
    public void DisableInteraction() {
        // Update stops reading input until the next OnEnable calls Init again.
        enabledInteraction = false;
    }
}
