/*
 * Handles a settings tab as a vertical list of option slots, moved through with the joystick axis,
 * arrow/WASD keys or mouse wheel. It highlights the selected slot's background, juice and title,
 * and shifts the rows so the selection stays in the visible window. Update calls VerifyInputs each
 * frame, which skips navigation and calls RenderResolution while a reset or resolution
 * confirmation popup is showing. Subclasses hook in through VerifySpecificTabInputs,
 * SelectAndShowSlot and the empty virtual defaults. Mouse hover selects through SetCurrentSlot,
 * which is ignored for the rest of a frame in which navigation already changed the selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsTab : SlotsContainer{
    [SerializeField]
    protected Image [] slotsBGs;
    [SerializeField]
    protected Text [] slotsTitles;
    [SerializeField]
    private SlotJuices[] slotsJuices;
    protected int currentSlotIndex;
    private float verticalAxis = 0;
    private float timeHoldingYAxis= 0;
    protected int previousIndex;
    [SerializeField]
    private int [] titlesIndex;
    [SerializeField]
    protected Color selectedTextColor;
    [SerializeField]
    protected Color notSelectedTextColor;
    [SerializeField]
    protected NewGameScreen newGameScreen;
    [SerializeField]
    private SettingsScroll scroll;
    /// <summary>
    /// These layout values drive ScrollSlots and ScrollSlots2.
    /// </summary>
    [SerializeField]
    private int numberVisibleSlots = 5;
    [SerializeField]
    private float slotsYSpacing = -39;
    [SerializeField]
    private float startYSlots = -20.7f;
    [SerializeField]
    private float minTimeHolding = 2;
    [SerializeField]
    private float changeSlotAceleration = 10;
    [SerializeField]
    private bool enabledInEditorMode = true;
    
    /// <summary>
    /// When false, VerifyInputs returns early and SetCurrentSlot ignores hover.
    /// </summary>
    private bool enabledSlotsMouseOver = true;
    /// <summary>
    /// Cleared when a selection change happens and set again at the start of the next VerifyInputs,
    /// so it blocks hover for the remainder of that frame.
    /// </summary>
    private bool enabledSlotsMouseOverDuringScroll = true;

    public virtual bool RenderResolution() 
    {
        return false;
    }

    public virtual void LoadSettings(){

    }

    public virtual void DoSomethingBeforeLoading(){

    }

    protected void OnEnable(){
        currentSlotIndex = 0;
        // Runs while previousIndex still holds the last selection, so that slot's highlight is
        // cleared before previousIndex resets to 0.
        SelectAndShowSlot();
        previousIndex = 0;
        Init();
    }

    

    private void Init(){
        for (int i = 0; i < slotsTitles.Length; i ++){
            slotsTitles[i].text = LoadUITexts.instance.GetTranslatedText(titlesIndex[i]);
        }
    }

    void Update(){
        VerifyInputs();
    }

    public bool IsEnabledInEditorMode()
    {
        return enabledInEditorMode;
    }

    public virtual void VerifyInputs() {
        if (!enabledSlotsMouseOver) {
            Debug.Log("not enabled");
            return;
        }
        bool hasJoystick = InputController.HasJoystick();
        enabledSlotsMouseOverDuringScroll = true;
        

        // Passes when GameManager or newGameScreen exists and reports a state other than
        // CONFIRM_RESET_POPUP. If both are null it fails.
        if ((GameManager.instance != null && GameManager.instance.GetState() != GameManager.States.CONFIRM_RESET_POPUP) || (newGameScreen != null && newGameScreen.GetCurrentState() != GameManager.States.CONFIRM_RESET_POPUP)){
            
            if ((GameManager.instance != null && GameManager.instance.GetState() != GameManager.States.CONFIRM_RESOLUTION_POPUP) || (newGameScreen != null && newGameScreen.GetCurrentState() != GameManager.States.CONFIRM_RESOLUTION_POPUP)){

                if (hasJoystick)
                {
                    verticalAxis = Input.GetAxis(InputController.GetInput(1));

                }
                

                if (verticalAxis > 0.5f || verticalAxis < -0.5f){
                    CalculateYAxis();
                }
                else if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)){
                    CalculateYAxis(false);
                }
                else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)){
                    CalculateYAxis(false, -1);
                }
                else if (Input.GetAxis("Mouse ScrollWheel") > 0f) {
                    // Each wheel frame sets verticalAxis to ±0.1 and steps once without the hold
                    // timer. That value is under the 0.5 dead zone, so it isn't taken as a held
                    // axis later. Wheel up gives a positive value and moves up.
                    verticalAxis = 0.1f;
                    IncreaseSlotIndex();
                }
                else if (Input.GetAxis("Mouse ScrollWheel") < 0f) {
                    verticalAxis = -0.1f;
                    IncreaseSlotIndex();
                }
                else {
                    timeHoldingYAxis = 0;
                }

                if (currentSlotIndex != previousIndex){
                    if (scroll != null){
                        scroll.FollowSelection(currentSlotIndex);
                    }
                    SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK);
                    // Blocks SetCurrentSlot for the rest of this frame so a hovered row can't
                    // override the step just taken.
                    enabledSlotsMouseOverDuringScroll = false;
                    SelectAndShowSlot();
                }


                previousIndex = currentSlotIndex;
                // Runs every frame after navigation, whether or not the selection changed.
                VerifySpecificTabInputs(hasJoystick);

            }
            else {
                RenderResolution();
            }
        }
        else {
            RenderResolution();
        }
        
    }

    /// <summary>
    /// Steps on the first frame of a hold, then again each time the timer passes minTimeHolding,
    /// after which the timer drops to three quarters of its value.
    /// </summary>
    private void CalculateYAxis(bool joystick = true, int direction = 1){
        if (timeHoldingYAxis == 0){
            IncreaseSlotIndex(joystick, direction);
        }

        timeHoldingYAxis += Time.deltaTime * changeSlotAceleration;

        if (timeHoldingYAxis > minTimeHolding){
            timeHoldingYAxis *= 0.75f;
            IncreaseSlotIndex(joystick, direction);
        }
    }

    private void IncreaseSlotIndex(bool joystick = true, int direction = 1){
        int num_slots = slotsTitles.Length;

        // With no titles the index is left unchanged. Otherwise it wraps, so with 6 slots index 5
        // going down becomes 0.
        if (num_slots > 0)
        {
            if (joystick)
            {
                if (verticalAxis > 0) {
                    currentSlotIndex--;
                }
                else {
                    currentSlotIndex++;
                }

            }
            else {
                if (direction > 0)
                {
                    currentSlotIndex--;
                }
                else {
                    currentSlotIndex++;
                }

            }

            if (currentSlotIndex >= num_slots) {
                currentSlotIndex = 0;
            }
            else if (currentSlotIndex < 0) {
                currentSlotIndex = num_slots - 1;
            }
        }
        
    }

    protected virtual void SelectAndShowSlot(bool shouldScrollSlots = true){
        // Only alpha changes, and RGB is kept. When previousIndex equals currentSlotIndex the same
        // slot is hidden and then shown, so it ends up highlighted.
        slotsBGs[previousIndex].color = new Color(slotsBGs[previousIndex].color.r, slotsBGs[previousIndex].color.g, slotsBGs[previousIndex].color.b, 0);
        slotsJuices[previousIndex].Hide();

        slotsBGs[currentSlotIndex].color = new Color(slotsBGs[currentSlotIndex].color.r, slotsBGs[currentSlotIndex].color.g, slotsBGs[currentSlotIndex].color.b, 1);
        slotsJuices[currentSlotIndex].Show();

        slotsTitles[previousIndex].color = notSelectedTextColor;
        slotsTitles[currentSlotIndex].color = selectedTextColor;

        if (shouldScrollSlots){
            ScrollSlots();
        }
    }

    public int GetAmountSlots() {
        return slotsTitles.Length;
    }

    protected virtual void VerifySpecificTabInputs(bool hasJoystick) {
        
    }

    private void ScrollSlots(){
        // Once the index reaches numberVisibleSlots, every row moves up by downValue spacings so
        // the selection sits in the last visible row. With 5 visible, spacing -39, start -20.7 and
        // index 6, downValue is 2 and slot 6 lands at -176.7, the resting position of slot 4.
        int downValue = currentSlotIndex - numberVisibleSlots + 1;
        RectTransform rectT;

        for (int i = 0; i < slotsJuices.Length; i ++) {
            rectT = slotsJuices[i].GetRectTransform();
            if (currentSlotIndex >= numberVisibleSlots) {
                rectT.anchoredPosition = new Vector2(rectT.anchoredPosition.x, (slotsYSpacing) * i + ((slotsYSpacing) * downValue * -1) + startYSlots);            
            }
            else {
                rectT.anchoredPosition = new Vector2(rectT.anchoredPosition.x, (slotsYSpacing) * i + startYSlots);            
            }
        }
    }

    /// <summary>
    /// Applies the same layout for a given index without changing the selection.
    /// </summary>
    public void ScrollSlots2(int index)
    {
        int downValue = index - numberVisibleSlots + 1;
        RectTransform rectT;

        for (int i = 0; i < slotsJuices.Length; i++)
        {
            rectT = slotsJuices[i].GetRectTransform();
            if (index >= numberVisibleSlots)
            {
                rectT.anchoredPosition = new Vector2(rectT.anchoredPosition.x, (slotsYSpacing) * i + ((slotsYSpacing) * downValue * -1) + startYSlots);            
            }
            else {
                rectT.anchoredPosition = new Vector2(rectT.anchoredPosition.x, (slotsYSpacing) * i + startYSlots);
            }
        }
    }

    public void DisableSlotsMouseOver(bool disable) {
        // The argument is inverted: true disables hover selection and freezes VerifyInputs.
        enabledSlotsMouseOver = !disable;
    }

    
    public override int GetCurrentSlot(){
        return currentSlotIndex;
    }

    public override void SetCurrentSlot(int id, bool shouldScrollSlots = true){
        // Re-selecting the current slot does nothing. A change is dropped while hover is disabled
        // or after navigation already moved the selection this frame. previousIndex is synced
        // afterwards so VerifyInputs does not redo the change.
        if (currentSlotIndex != id) {
            if (!enabledSlotsMouseOver || !enabledSlotsMouseOverDuringScroll) {
                return;
            }
            currentSlotIndex = id;
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK);
            enabledSlotsMouseOverDuringScroll = false;
            SelectAndShowSlot(shouldScrollSlots);
            previousIndex = currentSlotIndex;
        }
    }
}
