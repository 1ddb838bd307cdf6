/*
 * Shows one chest's contents as a vertical list of slots and turns keyboard or gamepad input into
 * four actions: take one item, take everything, move the cursor or close. SetChest must be called
 * before OpenChest. OpenChest switches the game to the Chest state, fills one slot per drop, sizes
 * the background and fades the panel in. Input is ignored until that fade finishes and sets
 * canInteract. Refresh rebuilds the rows in place without the fade, and Close fades out before
 * AllowGamePlay hides the menu. The selected slot pulses a highlight that UnselectSlot stops.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class NewChestUI : MonoBehaviour
{
    /// <summary>
    /// Singleton set by the first Awake; later copies leave it unchanged and skip the slot
    /// numbering.
    /// </summary>
    static public NewChestUI instance = null;

    public GameObject menu;
    public RectTransform menuRect;
    public CanvasGroup menuGroup;
    /// <summary>
    /// Slot views in display order, where slot i shows drop i, so the list needs at least as many
    /// entries as the largest chest has drops.
    /// </summary>
    public List<NewChestSlot> chestSlots;

    /// <summary>
    /// One highlight image per slot, indexed the same way as chestSlots.
    /// </summary>
    [SerializeField] private Image[] m_chestHighlights;
    [SerializeField] private float m_highlightSpeed;

    private ChestInteractable currentChest;
    [SerializeField] private Text xText, aText, bText;
    [SerializeField] private GameObject m_GetAllItemsButton, m_GetItemButton;

    public Text chestName, inventoryCapacity, inventoryUsed;
    public Sprite unselected, selected, itemSelected, itemUnselected;

    /// <summary>
    /// openSlots is the index of the last shown row, not a count: three drops give 2 and an empty
    /// chest gives 0. currentSlot is the cursor and is kept between openings, then clamped in
    /// OpenChest.
    /// </summary>
    public int openSlots, currentSlot;
    /// <summary>
    /// Height of the panel with a single row, cached in Awake so ResizeBG always grows from the
    /// same base.
    /// </summary>
    private float menuRectBaseHeight;
    public float slotHeight = 71f;
    public float appearTime = 0.3f, hideTime = 0.3f;

    // controle do tempo segurando o eixo vertical do stick para decidir
    // se o slot do chest deve estar constantemente mudando ao invés de mover
    // slot a slot toda vez que chamar o método de mudança de slot
    public float minTimeHolding = 2.0f,
                 changeSlotAceleration = 10.0f;

    /// <summary>
    /// Gates all input in Update and the Close call; it is false while the panel fades in or out.
    /// </summary>
    public bool canInteract;
    /// <summary>
    /// True when the opened chest had no drops; input then can only close the panel.
    /// </summary>
    private bool empty;
    /// <summary>
    /// Stick-hold accumulator used by CalculateYAxis. It starts at 0, so the first stick push moves
    /// the cursor at once.
    /// </summary>
    public float timeHoldingYAxis = 0.0f;

    private bool hasJoystick;
    /// <summary>
    /// Keys into LoadUITexts for the button labels and the empty-chest line.
    /// </summary>
    private int translationGetButton = 6,
                translationGetAllButton = 7,
                translationCloseButton = 5,
                emptyOptions = 39;

    [SerializeField] private AnimationCurve m_appearAnimationCurve;
    [SerializeField] private float m_maxPositionX, m_timeToShow;

    /// <summary>
    /// Gives each slot its list position as id, so a slot knows its own index.
    /// </summary>
    void Awake()
    {
        if (NewChestUI.instance == null)
        {
            int i;
            for (i = 0; i < chestSlots.Count; i++)
            {
                chestSlots[i].id = i;
            }
            NewChestUI.instance = this;
            menuRectBaseHeight = menuRect.sizeDelta.y;

        }
    }

    void Update()
    {
        // Nothing here runs unless the game is in the Chest state and the opening fade has
        // finished.
        if (GameManager.instance.GetState() == GameManager.States.Chest && canInteract)
        {
            hasJoystick = InputController.HasJoystick();

            bool hasVerticalCommand = false;
            if (!empty)
            {

                // The gamepad is read first. A stick move this frame sets hasVerticalCommand,
                // which skips the keyboard block below; a gamepad button press does not skip it.
                if (hasJoystick)
                {

                    if (InputController.GetKeyDown(4))
                    {
                        CollectSingle(currentSlot);
                    }
                    else if (InputController.GetKeyDown(12))
                    {
                        CollectAll();
                    }
                    else if (InputController.GetKeyDown(5))
                    {
                        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK, null);
                        Close(true);
                    }
                    else if (Input.GetAxis(InputController.GetInput(1)) > 0.25f)
                    {
                        hasVerticalCommand = true;
                        MoveCursor(Mathf.Max(0, currentSlot - 1));
                    }
                    else if (Input.GetAxis(InputController.GetInput(1)) < -0.25f)
                    {
                        hasVerticalCommand = true;
                        MoveCursor(Mathf.Min(openSlots, currentSlot + 1));
                    }
                }


                // Keyboard keys work with or without a gamepad. W, S and the arrow keys act once per
                // press.
                if (!hasVerticalCommand)
                {
                    if (Input.GetKeyDown(KeyCode.E))
                    {
                        CollectSingle(currentSlot);
                    }
                    else if (Input.GetKeyDown(KeyCode.Space))
                    {
                        CollectAll();
                    }
                    else if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK, null);
                        Close(true);
                    }
                    else if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        MoveCursor(Mathf.Max(0, currentSlot - 1), true);
                    }
                    else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        MoveCursor(Mathf.Min(openSlots, currentSlot + 1), true);
                    }


                }
            }
            else
            {
                // With an empty chest, any take or close input just closes the panel.
                if (hasJoystick)
                {
                    if (InputController.GetKeyDown(4) || InputController.GetKeyDown(12) || InputController.GetKeyDown(5))
                    {
                        Close();
                    }
                }
                else
                {
                    if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape))
                    {
                        Close();
                    }

                }
            }
        }
    }

    /// <summary>
    /// Opening fade for a chest with drops. Input is blocked, the cursor slot is lit, and the panel
    /// is put at x 0, then slid to m_maxPositionX while fading to full alpha. AllowInteraction runs
    /// when the fade completes.
    /// </summary>
    void WaitSoundFXToOpenChest()
    {
        canInteract = false;
        SelectSlot(currentSlot);

        menuRect.anchoredPosition = new Vector2(0, menuRect.anchoredPosition.y);
        menuGroup.DOFade(1, m_timeToShow).SetEase(m_appearAnimationCurve).OnComplete(AllowInteraction);
        menuRect.DOLocalMoveX(m_maxPositionX, m_timeToShow).SetEase(m_appearAnimationCurve);

        // Backup in case the fade's completion never enables input. CancelInvoke first keeps
        // repeated openings from queuing several checks.
        CancelInvoke("ForceAllowInteraction");
        Invoke("ForceAllowInteraction", m_timeToShow);
    }

    private void ForceAllowInteraction()
    {
        // Only acts when the panel is still nearly invisible after m_timeToShow; a normal fade has
        // already reached alpha 1 and set canInteract.
        if (menuGroup.alpha < 0.1f)
        {
            Debug.Log("ACONTECEU BUG DO CHEST! VOU FORÇAR ALPHA E HABILITAR INTERACAO");
            menuGroup.alpha = 1;
            canInteract = true;
        }
    }

    private void ButtonSettings()
    {
        aText.text = LoadUITexts.instance.GetTranslatedText(translationGetButton);
        xText.text = LoadUITexts.instance.GetTranslatedText(translationGetAllButton);
        bText.text = LoadUITexts.instance.GetTranslatedText(translationCloseButton);

        chestName.text = LoadUITexts.instance.GetTranslatedText(99);
    }

    /// <summary>
    /// Empty-chest layout: the take buttons are hidden and only the close label is refreshed.
    /// </summary>
    private void HideButtons()
    {
        m_GetAllItemsButton.SetActive(false);
        m_GetItemButton.SetActive(false);
        bText.text = LoadUITexts.instance.GetTranslatedText(translationCloseButton);
    }

    /// <summary>
    /// Does nothing until SetChest has been called. fadeIn is false when called from Refresh, which
    /// rebuilds the rows without the slide, the open sound or a new cursor selection.
    /// </summary>
    public void OpenChest(bool fadeIn = true)
    {
        if (currentChest != null)
        {
            hasJoystick = InputController.HasJoystick();

            menu.gameObject.SetActive(true);
            GameEvents.HideCursor(false);
            GameManager.instance.SetState(GameManager.States.Chest);

            // Every slot is cleared before refilling, so rows left from a previously larger chest
            // do not linger.
            openSlots = 0;
            ClearSlots();

            if (currentChest.drops.Count > 0)
            {

                empty = false;
                ButtonSettings();
                inventoryCapacity.text = "/" + Inventory.GetSlotsCount();
                inventoryUsed.text = Inventory.GetAmountFilledSlots().ToString();

                // Example: five drops give openSlots 4, and a cursor left on 6 by an earlier chest
                // is clamped to 4.
                openSlots = currentChest.drops.Count - 1;
                currentSlot = Mathf.Min(currentSlot, currentChest.drops.Count - 1);

                for (int i = 0; i < currentChest.drops.Count; i++)
                {
                    ConfigSlot(i, currentChest.drops[i]);
                }

                ResizeBG();

                if (fadeIn)
                {
                    WaitSoundFXToOpenChest();
                }
                else
                {
                    Debug.Log("not fade in");
                }


                m_GetAllItemsButton.SetActive(true);
                m_GetItemButton.SetActive(true);
            }
            else
            {
                // The empty branch shows one message row in slot 0 and always fades in, whatever
                // fadeIn says.
                inventoryUsed.text = Inventory.GetAmountFilledSlots().ToString();
                empty = true;
                openSlots = 0;
                HideButtons();
                ConfigSlotEmpty();
                ResizeBG();

                menuRect.anchoredPosition = new Vector2(0, menuRect.anchoredPosition.y);
                menuGroup.DOFade(1, m_timeToShow).SetEase(m_appearAnimationCurve).OnComplete(AllowInteraction);
                menuRect.DOLocalMoveX(m_maxPositionX, m_timeToShow).SetEase(m_appearAnimationCurve);

                CancelInvoke("ForceAllowInteraction");
                Invoke("ForceAllowInteraction", m_timeToShow);
            }

            if(fadeIn)
            {
                SoundManager.instance.PlaySFX(SoundManager.FxIndexes.OPEN_MENU, null);
            }
        }
    }
    /// <summary>
    /// Fades and slides the panel in without touching canInteract, unlike the opening path.
    /// </summary>
    public void AppearChest()
    {
        menuRect.anchoredPosition = new Vector2(0, menuRect.anchoredPosition.y);
        menuGroup.DOFade(1, m_timeToShow).SetEase(m_appearAnimationCurve);
        menuRect.DOLocalMoveX(m_maxPositionX, m_timeToShow).SetEase(m_appearAnimationCurve);
    }
    /// <summary>
    /// Only fades; the menu object stays active and input is not blocked.
    /// </summary>
    public void HideChest()
    {
        menuGroup.DOFade(0, m_timeToShow).SetEase(m_appearAnimationCurve);
    }

    public void AllowInteraction()
    {
        canInteract = true;
    }

    /// <summary>
    /// Runs when the closing fade ends: the menu is deactivated and the interaction box moves on to
    /// the next interactable.
    /// </summary>
    public void AllowGamePlay()
    {
        InteractBox.instance.SelectNextInteractable();
        menu.gameObject.SetActive(false);
    }

    /// <summary>
    /// Adds one slotHeight per row after the first. With the default 71 and three drops, the height
    /// becomes base + 142.
    /// </summary>
    private void ResizeBG()
    {
        float newYSize = menuRectBaseHeight + slotHeight * openSlots;
        menuRect.sizeDelta = new Vector2(menuRect.sizeDelta.x, newYSize);
    }



    /// <summary>
    /// atualiza os slots do ba atraves de um flag que evita a reabertura do painel UI Chest
    /// </summary>
    public void Refresh()
    {
        OpenChest(false);
    }

    public void Close(bool showInteractionUI = false)
    {
        // A second close during the fade-out is ignored, so only one fade and one AllowGamePlay
        // are queued.
        if (!canInteract)
            return;

        canInteract = false;
        menuGroup.DOFade(0, m_timeToShow).SetEase(m_appearAnimationCurve).OnComplete(AllowGamePlay);


        GameEvents.HideCursor(true);
        PlayerControls.instance.ChangeAction(PlayerControls.ActionType.ACTION_SEARCH_END);

    }

    /// <summary>
    /// The cursor slot is unlit before the chest removes the item, and the cursor is clamped
    /// against openSlots as it stands after that call. If the chest has called Refresh, taking the
    /// last of three items at index 2 leaves openSlots 1 and moves the cursor to 1.
    /// </summary>
    public void CollectSingle(int i)
    {
        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.ITEM_CONFIRM, null);
        UnselectSlot(currentSlot);

        currentChest.CollectSingle(i);

        currentSlot = Mathf.Min(currentSlot, openSlots);
        SelectSlot(currentSlot);
    }

    /// <summary>
    /// The chest does the transfer; the panel itself is not updated here.
    /// </summary>
    public void CollectAll()
    {
        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.ITEM_CONFIRM, null);
        currentChest.CollectAll();
    }

    /// <summary>
    /// Stick moves are rate-limited by CalculateYAxis, while keyboard moves apply at once. Moving
    /// to the slot already selected does nothing.
    /// </summary>
    public void MoveCursor(int i, bool keyboard = false)
    {
        if (!keyboard)
        {
            if (CalculateYAxis(1))
            {
                if (currentSlot != i)
                {
                    UnselectSlot(currentSlot);
                    SelectSlot(i);
                    currentSlot = i;
                    // Setting this to 0.1 rather than 0 makes the next stick move wait for a full
                    // hold interval.
                    timeHoldingYAxis = .1f;
                }
            }
        }
        else
        {
            if (currentSlot != i)
            {
                UnselectSlot(currentSlot);
                SelectSlot(i);
                currentSlot = i;
            }
        }
    }

    /// <summary>
    /// Returns true when a held stick should move the cursor. The accumulator grows by deltaTime
    /// times changeSlotAceleration, about 0.167 a frame with the defaults at 60 fps. From 0.1 it
    /// passes minTimeHolding 2 after about 12 frames. Scaling by 0.75 on a hit leaves it near 1.5,
    /// so at a list edge, where no move resets it, the next hit comes after only a few frames.
    /// </summary>
    bool CalculateYAxis(int direction = 1)
    {

        if (timeHoldingYAxis == 0)
        {
            timeHoldingYAxis += Time.deltaTime * changeSlotAceleration;
            return true;
        }


        timeHoldingYAxis += Time.deltaTime * changeSlotAceleration;
        if (timeHoldingYAxis > minTimeHolding)
        {
            timeHoldingYAxis *= .75f;
            return true;
        }

        return false;

    }

    /// <summary>
    /// Plays the navigation sound, swaps both backgrounds to the selected sprites and starts the
    /// highlight pulse.
    /// </summary>
    private void SelectSlot(int i)
    {
        SoundManager.instance.PlaySFX(SoundManager.FxIndexes.SLOT_NAV);
        chestSlots[i].bg.sprite = selected;
        chestSlots[i].itemBG.sprite = itemSelected;

        HighlightSlot(i);
    }

    /// <summary>
    /// HighlightSlot and BackHighlightSlot call each other on completion, pulsing the image between
    /// alpha 0.6 and 0 until UnselectSlot kills the tween.
    /// </summary>
    private void HighlightSlot(int i)
    {
        m_chestHighlights[i].DOFade(0.6f, m_highlightSpeed).OnComplete(() => BackHighlightSlot(i));
    }

    private void BackHighlightSlot(int i)
    {
        m_chestHighlights[i].DOFade(0, m_highlightSpeed).OnComplete(() => HighlightSlot(i));
    }

    private void UnselectSlot(int i)
    {
        chestSlots[i].bg.sprite = unselected;
        chestSlots[i].itemBG.sprite = itemUnselected;
        // Killing without completing means OnComplete does not fire and restart the pulse. Alpha
        // is then forced to 0, since the tween may have stopped midway.
        m_chestHighlights[i].DOKill(false);
        m_chestHighlights[i].color = new Color(m_chestHighlights[i].color.r, m_chestHighlights[i].color.g, m_chestHighlights[i].color.b, 0);
    }

    /// <summary>
    /// Resets every slot to unselected and hidden; ConfigSlot or ConfigSlotEmpty turn rows back on.
    /// </summary>
    private void ClearSlots()
    {
        for (int i = 0; i < chestSlots.Count; i++)
        {
            chestSlots[i].bg.sprite = unselected;
            chestSlots[i].bg.enabled = false;

            chestSlots[i].itemIcon.enabled = false;
            chestSlots[i].itemBG.sprite = itemUnselected;
            chestSlots[i].itemBG.enabled = false;

            chestSlots[i].itemName.text = string.Empty;
            chestSlots[i].itemName.enabled = false;
            chestSlots[i].itemQuantity.text = string.Empty;
            chestSlots[i].itemQuantity.enabled = false;

            chestSlots[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reuses slot 0 as a text-only row holding the translated empty message.
    /// </summary>
    private void ConfigSlotEmpty()
    {
        chestSlots[0].gameObject.SetActive(true);

        chestSlots[0].bg.enabled = true;

        chestSlots[0].itemIcon.enabled = false;

        chestSlots[0].itemBG.enabled = false;

        chestSlots[0].itemName.enabled = true;
        chestSlots[0].itemName.text = LoadUITexts.instance.GetTranslatedText(emptyOptions);
        chestSlots[0].itemQuantity.enabled = false;
    }

    private void ConfigSlot(int i, ChestInteractable.DropInfo dropInfo)
    {
        chestSlots[i].gameObject.SetActive(true);

        chestSlots[i].bg.enabled = true;

        chestSlots[i].itemIcon.enabled = true;
        chestSlots[i].itemIcon.sprite = LoadItemsXML.instance.GetItemSprite(dropInfo.id);

        chestSlots[i].itemBG.enabled = true;

        chestSlots[i].itemName.enabled = true;
        chestSlots[i].itemName.text = LoadItemsXML.instance.GetItem(dropInfo.id).GetTranslatedName(TranslationManager.language);

        chestSlots[i].itemQuantity.enabled = true;
        // A quantity of 3 shows as 3x; a single item leaves the text blank.
        chestSlots[i].itemQuantity.text = dropInfo.quant > 1 ? dropInfo.quant + "x" : string.Empty;
    }

    /// <summary>
    /// Must be called before OpenChest or Refresh; CollectSingle and CollectAll act on this chest.
    /// </summary>
    public void SetChest(ChestInteractable chest)
    {
        currentChest = chest;
    }
}
