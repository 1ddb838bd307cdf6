/*
 * Runs the collectables grid: slot numbering, lock state, highlight, a details panel and the
 * unlocked count. Awake numbers the slots once, and LoadCollectablesXML supplies lock status as a
 * dictionary keyed by those numbers. The treasure event flips entries to true, and the save event
 * hands the same dictionary to SaveLoadManager. Show dresses the slots, restores the highlight and
 * fades in. While the game is in the menu state, Update turns matrix navigation into a slot key,
 * and Hide fades out and returns to the state Show recorded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class CollectablesMenu : MonoBehaviour
{
    /// <summary>
    /// Maps slot number to unlocked flag. ConfigSlots expects a key for every number from 1 to the
    /// slot count.
    /// </summary>
    private Dictionary<int, bool> collectablesStatus;
    /// <summary>
    /// Slot number of the selection. It is kept after closing, so the menu reopens where it was.
    /// </summary>
    private int currentHighlight;
    private CollectableDescription currentSelected;
    public static CollectablesMenu instance = null;
    /// <summary>
    /// True only once the details fade-in has finished, and set false as soon as a fade-out starts.
    /// </summary>
    private bool showingDetails;
    public float cursorMoveDelay = 0.25f;
    private Dictionary<int, CollectableDescription> slots;
    public Transform gridPanel;
    [SerializeField] private Text m_backButtonTxt;
    [SerializeField] private float changeSlotAceleration = 10;
    [SerializeField] private float minTimeHolding = 2;
    [SerializeField] private float scaleSelectedAmount = 1.1f;
    [SerializeField] private float scaleSpeed = 0.1f;
    [SerializeField] private float m_paddingY;
    [SerializeField] private RectTransform m_descriptionRct;
    /// <summary>
    /// Test id used by UnLock, Rise and Fall, kept within 1 to 15.
    /// </summary>
    private int testCollectable = 1;
    public Text detailedName;
    public Image detailedImage;
    public Text detailedDescription;
    public CanvasGroup detailedGroup;
    public Text amountUnlocked;
    public Text menuTitle;
    public Text progressTitle;
    public GameObject panel;
    public CanvasGroup parentGroup;
    public bool isOpen;
    /// <summary>
    /// Last grid position acted on. VerifyInputs compares against it so it reacts once per move
    /// rather than every frame.
    /// </summary>
    private int previousIndexX;
    private int previousIndexY;
    private bool movingByKeyboard;
    private int currentColumnIndex;
    private int currentRowIndex;
    public Text btnTestText;
    private bool initCollectableStatus;
    private bool hiding;
    /// <summary>
    /// Set by SetFromPopUp and consumed by the next Show.
    /// </summary>
    private bool openFromPopUp;
    private int popUpHighlight;
    private GameManager.States previousState;

    private void Awake()
    {
        instance = this;
        slots = new Dictionary<int, CollectableDescription>();
        // Numbering runs through each child panel in order and each slot inside it, starting from
        // 1, so four panels of four slots give ids 1 to 16. Every child must carry a
        // CollectableDescription.
        int index = 1;
        foreach (Transform childGrid in gridPanel)
        {
            foreach (Transform child in childGrid) {
                CollectableDescription collectableSlot = child.GetComponent<CollectableDescription>();
                collectableSlot.id = index;
                slots.Add(index, collectableSlot);
                index += 1;
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Show may already have loaded the status through ConfigSlots, and in that case loading is
        // skipped.
        if (!initCollectableStatus) {
            InitCollectableStatus();
        }
    }

    private void InitCollectableStatus() {
        collectablesStatus = LoadCollectablesXML.instance.GetCollectableStatus();
        currentHighlight = 1;
        initCollectableStatus = true;
    }

    private void Update()
    {
        if (GameManager.instance.GetState() == GameManager.States.COLLECTABLES_MENU) {
            // The grid is read as 4 by 4. The position's column is stored as the row index and its
            // row as the column index, and VerifyInputs builds the key from these.
            MatrixNavigation.MatrixPosition testPos = GameManager.instance.matrixNavigation.GetPosition(changeSlotAceleration, minTimeHolding, 4, 4, true);
            currentRowIndex = testPos.column;
            currentColumnIndex = testPos.row;
            VerifyInputs();
        }
    }

    private void VerifyInputs()
    {
        if (currentRowIndex != previousIndexY || currentColumnIndex != previousIndexX) {
            // Row-major key: row 2, column 1 gives 2*4 + 1 + 1 = 10.
            int currentKey = currentRowIndex * 4 + currentColumnIndex + 1;
            // When the key is unknown, the remembered position is reset to the origin instead of
            // the new position.
            if (!slots.ContainsKey(currentKey)) {
                Debug.Log("Key not found in slots of collectables, navigating to 0");
                previousIndexX = 0;
                previousIndexY = 0;
            } else {
                previousIndexX = currentColumnIndex;
                previousIndexY = currentRowIndex;
            }
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.SLOT_NAV);
            
            Highlight(currentRowIndex * 4 + currentColumnIndex + 1);
            ShowDetails();
        }
    }

    public void SetIndexes(int pRow, int pColumn) {
        currentRowIndex = pRow;
        currentColumnIndex = pColumn;
    }

    /// <summary>
    /// Hide returns to this state, and the start menu is used when no state is given.
    /// </summary>
    public void Show(GameManager.States currentState = GameManager.States.StartMenu)
    {
        previousState = currentState;
        // Sound emitters are muted only when the menu opens from gameplay, and Hide unmutes them
        // under the same condition.
        if (previousState == GameManager.States.Playing) {
            GameEvents.MuteEmitters(true);
        }
        GameManager.instance.SetState(GameManager.States.COLLECTABLES_MENU);
        menuTitle.text = LoadUITexts.instance.GetTranslatedText(30);
        progressTitle.text = LoadUITexts.instance.GetTranslatedText(31);
        m_backButtonTxt.text = LoadUITexts.instance.GetTranslatedText(73);
        isOpen = true;
        // Order matters here. The pop-up id must be applied before Highlight reads
        // currentHighlight. ConfigSlots must run before Highlight because Select checks the icon
        // that Lock and Unlock set. ShowDetails needs the selection that Highlight makes.
        OpenFromPopUp();
        ConfigSlots();
        Highlight();
        ShowDetails();
        CancelInvoke();
        panel.SetActive(true);
            parentGroup.DOFade(1, 0.5f);
    }

    public void SetFromPopUp(int id) {
        openFromPopUp = true;
        popUpHighlight = id;
    }

    private void OpenFromPopUp() {
        if (openFromPopUp) {
            openFromPopUp = false;
            currentHighlight = popUpHighlight;
        }
    }

    public void Hide(bool fromClickEvent = false)
    {
        // A click event closes the menu only while details are fully shown, and the hiding flag
        // stops a second fade-out from starting during the first.
        if (fromClickEvent && !showingDetails) {return;}
        if (!hiding) {
            hiding = true;
            if (previousState == GameManager.States.Playing) {
                GameEvents.MuteEmitters(false);
            }
            parentGroup.DOFade(0, 0.5f).OnComplete(EndHiding);
        }
        
    }
    /// <summary>
    /// Runs when the fade-out ends. It resets the details panel so the next Show starts with it
    /// hidden, then restores the recorded state.
    /// </summary>
    private void EndHiding() {
        isOpen = false;
        CancelInvoke();
        detailedGroup.gameObject.SetActive(false);
        showingDetails = false;
        detailedGroup.alpha = 0;
        if (previousState == GameManager.States.Playing) {
            GameEvents.HideCursor(true);
        }
        GameManager.instance.SetState(previousState);
        hiding = false;
        panel.SetActive(false);
    }

    public void ShowDetails()
    {
        if (isOpen)
        {
            // Locked slots show no details, and a details panel still up from an unlocked slot
            // fades out.
            if (!collectablesStatus[currentSelected.id]) {
                //hide detail
                if (showingDetails || detailedGroup.gameObject.activeSelf) {
                    HideDetails();
                }
                return;
            }
            CancelInvoke();
            // The panel restarts from transparent on every change of selection, so moving between
            // unlocked slots fades it in again.
            detailedGroup.gameObject.SetActive(true);
            detailedGroup.alpha = 0;
            detailedName.text = LoadCollectablesXML.instance.GetUnlockedNameTranslated(currentSelected.id);
            detailedImage.sprite = LoadCollectablesXML.instance.GetDetailedImage(currentSelected.id);
            detailedDescription.text = LoadCollectablesXML.instance.GetDetailedDescriptionTranslated(currentSelected.id);
            // Grows the description box to fit its text: a preferred height of 120 with m_paddingY
            // 20 gives a height of 140, and the width is unchanged.
            m_descriptionRct.sizeDelta = new Vector2(m_descriptionRct.sizeDelta.x, detailedDescription.preferredHeight + m_paddingY);
            detailedGroup.DOFade(1, cursorMoveDelay).OnComplete(() =>
            {
                EnableDetailedMenu();
            });
        }
    }

    private void EnableDetailedMenu() {
        showingDetails = true;
    }

    private void HideDetails() {
        showingDetails = false;
        // Kills the fade-in without completing it, so its callback cannot set showingDetails back
        // to true.
        detailedGroup.DOKill(false);
        detailedGroup.DOFade(0, cursorMoveDelay).OnComplete(() => 
        {
            DisableDetailedMenu();
        });
    }

    private void DisableDetailedMenu() {
        detailedGroup.gameObject.SetActive(false);
    }

    private void ConfigSlots () {
        if (!initCollectableStatus) {
            InitCollectableStatus();
        }
        int amountUnlockedI = 0;
        // Also counts the unlocked slots for the progress text, which shows the count alone: with
        // 16 slots and 5 unlocked, it reads 5.
        for (int i = 1; i <= slots.Count; i++)
        {
            if (collectablesStatus[i] == false) {
                slots[i].Lock(LoadCollectablesXML.instance.GetLockedNameTranslated(), LoadCollectablesXML.instance.GetLockedSprite());
            } else {
                amountUnlockedI += 1;
                slots[i].Unlock(LoadCollectablesXML.instance.GetUnlockedNameTranslated(i), LoadCollectablesXML.instance.GetUnlockedSpriteBG(), LoadCollectablesXML.instance.GetUnlockedSprite(i));
            }
            
        }
        amountUnlocked.text = amountUnlockedI.ToString();
    }

    public int GetCurrentHighlighted()
    {
        return currentHighlight;
    }

    /// <summary>
    /// Moves the highlight to currentHighlight. The old slot is restyled and tweened back to scale
    /// 1, and the new one is styled and scaled to scaleSelectedAmount over scaleSpeed seconds.
    /// </summary>
    private void Highlight()
    {
        if (currentSelected != null)
        {
            //De-select previous
            currentSelected.Unselect();
            currentSelected.GetRectTransform().DOScale(1f, scaleSpeed);
        }

        if (slots.ContainsKey(currentHighlight))
        {
            currentSelected = slots[currentHighlight];
            //Select new
            currentSelected.Select();
            currentSelected.GetRectTransform().DOScale(scaleSelectedAmount, scaleSpeed);
        } else
        {
            // Here the previous slot has already been unselected, yet it stays as currentSelected.
            Debug.Log("Slot " + currentHighlight + " not present in the dictionary.");
        }
    }

    /// <summary>
    /// Works like the parameterless version, but also stores id as currentHighlight so the next
    /// Show reopens there.
    /// </summary>
    public void Highlight (int id) {
        if (!slots.ContainsKey(id))
        {
            Debug.Log("Slot " + id + " not present in the dictionary.");
            id = 1;
        }
        Debug.Log("Hightlighting " + id);
        if (currentSelected != null) {
            currentSelected.Unselect();
            currentSelected.GetRectTransform().DOScale(1f, scaleSpeed);
        }
        currentHighlight = id;
        currentSelected = slots[currentHighlight];
        currentSelected.Select();
        currentSelected.GetRectTransform().DOScale(scaleSelectedAmount, scaleSpeed);


    }

    private void Detail()
    {
    }

    private void Undetail()
    {
    }

    void OnEnable()
    {
        GameEvents.OnSetSaveData += SetThisForSave;
        GameEvents.OnEnableCollectableTreasure += EnableCollectable;
    }

    void OnDisable()
    {
        GameEvents.OnSetSaveData -= SetThisForSave;
        GameEvents.OnEnableCollectableTreasure -= EnableCollectable;
    }
    void SetThisForSave(bool saveType = false)
    {
        // Hands the status dictionary to the save system whenever save data is being set.
        SaveLoadManager.SetCollectablesStatus(collectablesStatus);
    }

    private void EnableCollectable(int id, bool willSave = true) // unlock in collectablemenu
    {
        Debug.Log("Enabling Collectable with id " + id);

        // Unknown ids are ignored, and the slot visuals change only at the next ConfigSlots, which
        // runs on the next Show.
        if (collectablesStatus.ContainsKey(id))
        {
            collectablesStatus[id] = true;
        }
    }

    /// <summary>
    /// Uses the same height sizing as ShowDetails.
    /// </summary>
    public void ShowDescription(string desc) {
        detailedDescription.text = desc;
        m_descriptionRct.sizeDelta = new Vector2(m_descriptionRct.sizeDelta.x, detailedDescription.preferredHeight + m_paddingY);
    }

    public void UnLock()
    {
        // Raises the treasure event without saving, so the notifier pop-up also appears, then
        // reopens the menu with the start menu as its return state.
        GameEvents.EnableCollectableTreasure(testCollectable, false);
        Show(GameManager.States.StartMenu);
    }

    public void Rise()
    {
        // Rise at 15 stays at 15, and Fall at 1 stays at 1.
        testCollectable = Mathf.Min(15, testCollectable + 1);
        btnTestText.text = testCollectable.ToString();
    }

    public void Fall()
    {
        testCollectable = Mathf.Max(1, testCollectable - 1);
        btnTestText.text = testCollectable.ToString();
    }

    public void CallMenu()
    {
        // Toggles the menu. Opening it this way always makes the start menu the state that Hide
        // returns to.
        if (!isOpen)
        {
            Show(GameManager.States.StartMenu);
        }
        else
        {
            Hide(false);
        }

    }

    
}
