/*
 * Runs a save-slot picker screen over four slots. Each frame, Update reads the joystick axis,
 * arrow/WASD keys and action keys to move the selection, tweens the widths of the old and new
 * slots with DOTween, and starts a load, new game, delete, copy, paste or back action. currentSlot
 * and previousSlot hold the shared selection state, and comparing them each frame decides when the
 * transition runs. Deleting goes through a popup: BeginDeletingSave fades it in,
 * GameEvents.OnConfirmationButtonClick routes the answer to DeleteSave or CancelDeletingSave, and
 * waitingPopupToShow blocks popup input while a fade is running.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PickSlot : MonoBehaviour{
    /// <summary>
    /// currentSlot stays within 0 to NUM_SLOTS - 1. previousSlot holds the index Update last saw,
    /// so a difference between the two means the selection moved.
    /// </summary>
    private int currentSlot, previousSlot;
    public SlotSave[] slots;
    /// <summary>
    /// Set by Click and never cleared in this class, so once a slot is chosen, navigation and
    /// further clicks stay blocked while it loads.
    /// </summary>
    private bool isLoading;

    public Color selectedFilledSlotBG, notSelectedFilledSlotBG, emptySlotBG;

    /// <summary>
    /// changeSlotAceleration scales how fast the hold timer grows. minTimeHolding is the timer
    /// value past which a held direction steps again.
    /// </summary>
    public float changeSlotAceleration = 10, minTimeHolding = 2;
    private float verticalAxis = 0;
    /// <summary>
    /// Zero means no direction is held yet, so CalculateYAxis steps at once on the first frame of a
    /// press.
    /// </summary>
    private float timeHoldingYAxis = 0;

    [SerializeField]
    private Text title, backButtonText, playButtonText, eraseButtonText;

    /// <summary>
    /// While true, Update sends keys to the confirmation popup instead of the slot list, from the
    /// moment the popup opens until its fade-out completes.
    /// </summary>
    private bool deletingSlot;
    /// <summary>
    /// True while the popup is fading in or out, so popup keys and confirmation events are ignored
    /// until the fade finishes.
    /// </summary>
    private bool waitingPopupToShow;

    [SerializeField]
    private float clickScaleTime = 0.3f;
    [SerializeField]
    private float showConfirmSpeed = 0.5f;

    [SerializeField]
    private CanvasGroup deleteConfirmPopup;
    [SerializeField]
    private Text confirmationText1, confirmationText2, confirmationNo, confirmationYes;
    /// <summary>
    /// Indices passed to LoadUITexts.GetTranslatedText for the popup labels.
    /// </summary>
    private int confirmationText1Index = 50, confirmationText2Index = 51, confirmationNoIndex = 48, confirmationYesIndex = 49;

    /// <summary>
    /// Used for wrap-around in IncreaseSlotIndex, so slots must hold at least this many entries.
    /// </summary>
    private const int NUM_SLOTS = 4;

    [SerializeField]
    private ConfirmationPopup confirmationClass;

    [SerializeField]
    private CanvasGroup m_canvasGroup;

    /// <summary>
    /// Set by GoBack so Update ignores input while the screen fades out, and cleared in
    /// ShowStartMenu.
    /// </summary>
    private bool hiding;

    [SerializeField]
    private float selectedBGWidth = 465f;
    [SerializeField]
    private float unselectedBGWidth = 415.6f;
    [SerializeField]
    private float unselectedBorderWidth = 415.6f;
    [SerializeField]
    private float selectedBorderWidth = 415.6f;
    [SerializeField]
    private float scaleDuration = 0.5f;
    [SerializeField]
    private float iconAlpha = 0.5f;

    void OnEnable(){
        // DOKill(false) stops a fade still running from GoBack without jumping it to its end, so
        // the fade-in starts from the current alpha.
        m_canvasGroup.DOKill(false);
        m_canvasGroup.DOFade(1, 1f);
        SetTexts();
        FillSlots();
        // Each subscription has a matching removal in OnDisable, so events only reach this screen
        // while it is active.
        GameEvents.OnLoadSaveInfos += FillSlots;
        GameEvents.OnConfirmationButtonClick += CallConfirmationButtonAction;
    }

    void OnDisable() {
        GameEvents.OnLoadSaveInfos -= FillSlots;
        GameEvents.OnConfirmationButtonClick -= CallConfirmationButtonAction;
    }

    void Update() {
        bool hasJoystick = InputController.HasJoystick();

        if (!deletingSlot) {
            if (!isLoading && !hiding) {
                if (hasJoystick)
                {
                    // Refreshed only when a joystick is present. Otherwise verticalAxis keeps its
                    // last value, which starts at 0.
                    verticalAxis = Input.GetAxis(InputController.GetInput(1));

                }
                

                // A 0.5 dead zone applies in both directions, and the axis takes priority over the
                // keys.
                if (verticalAxis > 0.5f || verticalAxis < -0.5f){
                    CalculateYAxis();
                }
                else if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W)){
                    CalculateYAxis(false);
                }
                else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S)){
                    CalculateYAxis(false, -1);
                }
                else {
                    // With no direction held, the hold timer resets so the next press steps
                    // immediately.
                    timeHoldingYAxis = 0;
                }

                // The old slot's background and border tween to the unselected widths and the new
                // slot's to the selected widths. The glow returns only after the border tween
                // ends.
                if (currentSlot != previousSlot){
                    SoundManager.instance.PlaySFX(SoundManager.FxIndexes.MOUSE_OVER);
                    slots[previousSlot].EnableGlow(false);
                    RectTransform rec = slots[previousSlot].GetButtonRectTransform();

                    DOTween.To(() => rec.sizeDelta, 
                    x => rec.sizeDelta = x, 
                    new Vector2(unselectedBGWidth, rec.sizeDelta.y), 
                    scaleDuration);

                    rec = slots[previousSlot].GetBorderRectTransform();

                    DOTween.To(() => rec.sizeDelta, 
                    x => rec.sizeDelta = x, 
                    new Vector2(unselectedBorderWidth, rec.sizeDelta.y), 
                    scaleDuration);

                    slots[previousSlot].Disable();

                    rec = slots[currentSlot].GetButtonRectTransform();

                    DOTween.To(() => rec.sizeDelta, 
                    x => rec.sizeDelta = x, 
                    new Vector2(selectedBGWidth, rec.sizeDelta.y), 
                    scaleDuration);

                    rec = slots[currentSlot].GetBorderRectTransform();

                    DOTween.To(() => rec.sizeDelta, 
                    x => rec.sizeDelta = x, 
                    new Vector2(selectedBorderWidth, rec.sizeDelta.y), 
                    scaleDuration)
                    .OnComplete(delegate{
                        // The closure reads currentSlot when the tween completes, so if the
                        // selection moved in the meantime, the glow lands on the slot selected at
                        // that moment.
                        EnableSlotGlow(currentSlot);
                    });

                    slots[currentSlot].Enable();

                    // A half-alpha erase button marks an empty slot, for which BeginDeletingSave
                    // does nothing.
                    if (slots[currentSlot].IsEmpty()){
                        m_deleteCanvasGroup.alpha = 0.5f;
                    }
                    else {
                        m_deleteCanvasGroup.alpha = 1;
                    }
                }

                // Syncing here makes the transition above run once per change.
                previousSlot = currentSlot;
                // && binds tighter than ||, so E and Return work without a joystick and joystick
                // button 4 counts only when a joystick exists.
                if (hasJoystick && InputController.GetKeyDown(4) || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Return)){
                    Click();
                }
                else if (hasJoystick && InputController.GetKey(13) || Input.GetKey(KeyCode.Tab)) {
                    BeginDeletingSave();
                }
                else if (Input.GetKeyDown(KeyCode.C)){
                    CopySave();
                }
                else if (Input.GetKeyDown(KeyCode.V)) {
                    PasteSave();
                }
                else if (hasJoystick && InputController.GetKeyDown(5) || Input.GetKeyDown(KeyCode.Escape)){
                    GoBack();
                }
            }
        }
        else {
            if (!waitingPopupToShow){
                
                if (hasJoystick)
                {
                    if (InputController.GetKeyDown(4) || Input.GetKeyDown(KeyCode.E)){
                        // Joystick button 4 or E forces option 0, which
                        // CallConfirmationButtonAction treats as delete. Button 5 or Escape forces
                        // option 1, which cancels.
                        confirmationClass.SetCurrentOptionWithoutHighlight(0);
                        confirmationClass.ClickCurrentOption();
                        
                    }
                    else if (InputController.GetKeyDown(5) || Input.GetKeyDown(KeyCode.Escape)){
                        confirmationClass.SetCurrentOptionWithoutHighlight(1);
                        confirmationClass.ClickCurrentOption();
                    }
                }
                else if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow)){
                    
                    // Moving left only goes from option 1 to option 0, and moving right only the
                    // reverse. There is no wrap between the two.
                    if (confirmationClass.GetCurrentOption() == 1) {
                        confirmationClass.SetCurrentOption(0);
                    }
                    
                }
                else if (Input.GetKeyDown(KeyCode.D) ||  Input.GetKeyDown(KeyCode.RightArrow)) {
                    
                    if (confirmationClass.GetCurrentOption() == 0){
                        confirmationClass.SetCurrentOption(1);
                    }
                    
                }
                else if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.E)){
                    

                    confirmationClass.ClickCurrentOption();
                    
                }
                else if (Input.GetKeyDown(KeyCode.Escape)){
                    
                    // Escape always ends on option 1, so it cancels the deletion.
                    if (confirmationClass.GetCurrentOption() == 0){
                        confirmationClass.SetCurrentOption(1);
                    }
                    confirmationClass.ClickCurrentOption();
                    
                }
            }
            
        }
    }

    private void SetTexts(){
        // Labels are read from LoadUITexts each time the screen is enabled.
        confirmationText1.text = LoadUITexts.instance.GetTranslatedText(confirmationText1Index);
        confirmationText2.text = LoadUITexts.instance.GetTranslatedText(confirmationText2Index);
        confirmationNo.text = LoadUITexts.instance.GetTranslatedText(confirmationNoIndex);
        confirmationYes.text = LoadUITexts.instance.GetTranslatedText(confirmationYesIndex);
        backButtonText.text = LoadUITexts.instance.GetTranslatedText(73);
        playButtonText.text = LoadUITexts.instance.GetTranslatedText(81);
        eraseButtonText.text = LoadUITexts.instance.GetTranslatedText(74);
    }

    /// <summary>
    /// Index 0 deletes and any other index cancels. Events that arrive during a fade are dropped.
    /// </summary>
    private void CallConfirmationButtonAction(int index){

        if (!waitingPopupToShow){
            if (index == 0){
                DeleteSave();
            }
            else {
                CancelDeletingSave();
            }
        }
    }

    /// <summary>
    /// Works as key repeat. With the defaults 10 and 2 at 60 fps, the timer gains about 0.167 per
    /// frame and passes 2 after about 12 frames. Multiplying by 0.75 drops it to about 1.6, so
    /// later steps come roughly every 3 frames.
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

    /// <summary>
    /// In joystick mode the sign of verticalAxis picks the way and direction is ignored. Up,
    /// meaning positive, lowers the index. Wrapping sends index 3 going down to 0 and index 0 going
    /// up to 3.
    /// </summary>
    private void IncreaseSlotIndex(bool joystick = true, int direction = 1){
        if (joystick){
            if (verticalAxis > 0){
                currentSlot--;
            }
            else {
                currentSlot ++;
            }
        }
        else {
            if (direction > 0){
                currentSlot--;
            }
            else {
                currentSlot ++;
            }
        }

        if (currentSlot >= NUM_SLOTS){
            currentSlot = 0;
        }
        else if (currentSlot < 0) {
            currentSlot = NUM_SLOTS - 1;
        }
    }

    /// <summary>
    /// A click acts only on the slot that is already selected, so SelectSlot must have run first,
    /// for example on hover.
    /// </summary>
    public void SlotMouseClick (int index) {
        if (!deletingSlot && !isLoading && currentSlot == index) {
            Click();
        }
    }

    private void BeginDeletingSave(){
        if (!slots[currentSlot].IsEmpty()){
            deletingSlot = true;
            waitingPopupToShow = true;
            // The popup is activated before the fade so it is visible while it fades in.
            // EndedShowingPopup then unblocks its input.
            deleteConfirmPopup.gameObject.SetActive(true);

            deleteConfirmPopup.DOFade(1, showConfirmSpeed).OnComplete(EndedShowingPopup);
        }
    }

    private void EndedShowingPopup(){
        waitingPopupToShow = false;
    }

    private void EndedHidingPopup(){
        // Delete mode ends only after the fade-out, so the slot list gets no input until the popup
        // is gone.
        deletingSlot = false;
        waitingPopupToShow = false;
        deleteConfirmPopup.gameObject.SetActive(false);
    }

    private void CancelDeletingSave(){
        waitingPopupToShow = true;
        slots[currentSlot].CancelDeleting();

        deleteConfirmPopup.DOFade(0, showConfirmSpeed).OnComplete(EndedHidingPopup);
    }

    private void DeleteSave(){
        waitingPopupToShow = true;
        slots[currentSlot].EndDeleting();

        // The save is keyed by the slot index as a string, for example "2" for the third slot.
        SaveLoadManager.DeleteSavedSlot(currentSlot.ToString());

        deleteConfirmPopup.DOFade(0, showConfirmSpeed).OnComplete(EndedHidingPopup);
    }

    private void Click() {
        if (!isLoading){
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK);
            SoundManager.instance.ChangeTheme(false, "FadeDefaultTheme");
            // The flag is set before the tween, so repeated clicks during the scale pulse are
            // ignored.
            isLoading = true;

            InstancesManager.ClearInstances();        
            // Scales up to 1.05, then ScaleSlotBack returns to 1 and EndClickEffect runs, taking 2
            // × clickScaleTime in total.
            slots[currentSlot].GetButtonRectTransform().DOScale(1.05f, clickScaleTime).OnComplete(ScaleSlotBack);
        }
    }

    private void ScaleSlotBack(){
        slots[currentSlot].GetButtonRectTransform().DOScale(1, clickScaleTime).OnComplete(EndClickEffect);
    }

    private void EndClickEffect(){
        // Emptiness is checked after the animation: an empty slot starts a new game and a filled
        // one loads.
        if (slots[currentSlot].IsEmpty()){
            SaveLoadManager.NewGame(currentSlot.ToString());
        }
        else {            
            SaveLoadManager.LoadSlot(currentSlot.ToString());
        }
    }

    [SerializeField]
    private CanvasGroup m_deleteCanvasGroup;

    private void GoBack() {
        hiding = true;
        m_canvasGroup.DOKill(false);
        m_canvasGroup.DOFade(0, 0.5f);
        // Both groups fade, but only the completion of this component's own CanvasGroup calls
        // ShowStartMenu.
        GetComponent<CanvasGroup>().DOFade(0, 0.5f).OnComplete(ShowStartMenu);
    }

    private int m_previousStepIndex;

    public void SetPreviousStep(int index){
        m_previousStepIndex = index;
    }

    private void ShowStartMenu()
    {
        // Passes the stored step minus one to ChangeStep, then calls CallNextStep. Deactivating
        // afterwards triggers OnDisable, which removes the event handlers.
        GameEvents.ChangeStep(m_previousStepIndex - 1);
        GameEvents.CallNextStep();
        hiding = false;
        gameObject.SetActive(false);
    }

    private void CopySave() {
        if (slots[currentSlot].IsEmpty()) {
            Debug.Log("No data found to copy.");
        }
        else {
            // Only a filled slot is copied, and an empty one just logs.
            SaveLoadManager.CopyCurrentSlot(currentSlot.ToString());
        }
    }

    private void PasteSave() {
        SaveLoadManager.PasteSaveInSlot(currentSlot.ToString());
        // Refreshes the slot displays after the paste.
        FillSlots();
    }

    public void SelectSlot(int index) {
        if (!isLoading && !deletingSlot && index != currentSlot) {
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.MOUSE_OVER);
            // The old index is saved first so the tweens below shrink the slot being left.
            previousSlot = currentSlot;
            currentSlot = index;

            slots[previousSlot].EnableGlow(false);

            RectTransform rec = slots[previousSlot].GetButtonRectTransform();

            DOTween.To(() => rec.sizeDelta, 
            x => rec.sizeDelta = x, 
            new Vector2(unselectedBGWidth, rec.sizeDelta.y), 
            scaleDuration);


            rec = slots[previousSlot].GetBorderRectTransform();

            DOTween.To(() => rec.sizeDelta, 
            x => rec.sizeDelta = x, 
            new Vector2(unselectedBorderWidth, rec.sizeDelta.y), 
            scaleDuration);

            slots[previousSlot].Disable();
            // Unlike Update, this enables the new slot before its tweens start.
            slots[currentSlot].Enable();

            rec = slots[currentSlot].GetButtonRectTransform();

            DOTween.To(() => rec.sizeDelta, 
            x => rec.sizeDelta = x, 
            new Vector2(selectedBGWidth, rec.sizeDelta.y), 
            scaleDuration);

            rec = slots[currentSlot].GetBorderRectTransform();

            DOTween.To(() => rec.sizeDelta, 
            x => rec.sizeDelta = x, 
            new Vector2(selectedBorderWidth, rec.sizeDelta.y), 
            scaleDuration)
            .OnComplete(delegate{
                EnableSlotGlow(currentSlot);
            });

            // Syncing here means the next Update sees no change and does not replay the
            // transition.
            previousSlot = currentSlot;
        }
    }

    private void EnableSlotGlow(int index)
    {
        slots[index].EnableGlow(true);
    }

    public float GetVerticalAxis(){
        return verticalAxis;
    }

    public float GetIconAlpha(){
        return iconAlpha;
    }

    void FillSlots() {
        // Each slot i gets entry i from the info array, which needs at least slots.Length entries.
        string [] slotsInfos = SaveLoadManager.GetSlotsInfo();
        for (int i = 0; i < slots.Length; i ++) {
            slots[i].SetSlotInfo(slotsInfos[i]);
        }

        // After a refill, the current slot is re-enabled and the erase button's dimming is set
        // again for its new contents.
        slots[currentSlot].Enable();

        if (slots[currentSlot].IsEmpty()){
            m_deleteCanvasGroup.alpha = 0.5f;
        }
        else {
            m_deleteCanvasGroup.alpha = 1;
        }

        title.text = LoadUITexts.instance.GetTranslatedText(45);
    }
}
