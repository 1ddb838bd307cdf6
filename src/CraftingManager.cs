/*
 * Runs the crafting menu as a singleton that fills recipe slots, tracks the highlighted one and
 * crafts it on confirm. OnEnable sets the texts, sizes the list and reselects the remembered slot.
 * In the CRAFT_MENU state, Update turns keyboard, gamepad, scroll-wheel and scrollbar input into
 * currentSlotIndex. A change in that index leads to SelectSlot, which refreshes the detail panel
 * and the ingredient rows. Craft handles inventory items, grinding and placed objects, then
 * reloads the slots. A DOTween scale-and-punch popup confirms the result, and SlotRecipe reads its
 * icons and colours from this object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CraftingManager : MonoBehaviour {
    /// <summary>
    /// Singleton set by Init. SlotRecipe reads icons, colours and the blocked icon through it.
    /// </summary>
    public static CraftingManager instance;

    [SerializeField] private SlotRecipe[] slotsRecipes;

    [SerializeField] private Text recipeName;
    [SerializeField] private Text recipeDescription;
    [SerializeField] private Text descriptionTitle;
    [SerializeField] private GameObject[] benefitObjs;
    [SerializeField] private Text[] benefitTexts;
    [SerializeField] private Image recipeIcon;
    [SerializeField] private IngredientSlot[] ingredients;

    [SerializeField] private Sprite[] ingredientBGs;
    [SerializeField] private Color[] ingredientBorderColors;
    [SerializeField] private Color ingredientQuantityColor;

    [SerializeField] private GameObject requiresFire;

    private float verticalAxis;
    private float timeHoldingYAxis;
    private int previousIndexY;
    private int currentSlotIndex;
    private int currentAmountRecipes;
    private SlotRecipe selectedSlot;

    /// <summary>
    /// Indices into recipeIcons and textColors, chosen by SlotRecipe from a slot's state.
    /// </summary>
    public const int ICON_LOCKED = 0;
    public const int ICON_UNAVAILABLE = 1;
    public const int ICON_SELECTED = 2;
    public const int ICON_UNSELECTED = 3;

    [SerializeField] private Sprite blockedItemIcon;
    [SerializeField] private Color[] textColors;

    [SerializeField] private Sprite[] recipeIcons;

    [SerializeField] private Text unlockedRecipesTitle;
    [SerializeField] private Text unlockedRecipes;
    [SerializeField] private Text lockedRecipes;
    [SerializeField] private Sprite[] lockedRecipeIcons;

    [SerializeField] private RectTransform recipesContainer;
    [SerializeField] private Scrollbar scrollbar;

    [SerializeField] private Sprite[] ingredientAvailability;

    private bool initialized;

    [SerializeField] private Text requireCampfireText;
    [SerializeField] private Text requirementsText;


    /// <summary>
    /// Rows visible at once, used to size the scrollbar handle.
    /// </summary>
    private const int NUMBER_VISIBLE_RECIPES = 7;
    private const float FIRST_POSITION_RECIPE = -22.4f;
    private const float RECIPE_HEIGHT_DIFF = 40.8f;

    [SerializeField]
    private float minTimeHolding = 2f;

    [SerializeField]
    private float changeSlotAceleration = 10;

    [SerializeField]
    private float durationScale = 0.15f;

    [SerializeField]
    private float durationPunch = 0.2f;

    [SerializeField]
    private float amountPunch = 0.3f;

    [SerializeField]
    private float durationScaleOut = 0.5f;

    [SerializeField]
    private float waitTime = 1f;

    [SerializeField]
    private RectTransform messagePopup;
    [SerializeField]
    private Text messagePopupText;

    [SerializeField]
    private Animator m_clickAnim;
    [SerializeField]
    private RectTransform m_clickAnimRct;
    /// <summary>
    /// X offset of the click animation from the selected slot's name text.
    /// </summary>
    public const float DIFF_X_POS_CLICK_ANIM = -68f;

    private bool hasJoystick;

    [SerializeField]
    private float slotSize;

    #region [UNITY_METHODS]
    private void Awake()
    {
        if (!initialized)
            Init();
    }

    /// <summary>
    /// Keeps a single instance: a second copy destroys its own GameObject. The initialized flag
    /// keeps this to one run.
    /// </summary>
    private void Init()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        initialized = true;
    }

    /// <summary>
    /// Runs every time the menu opens. Setting previousIndexY to -1 makes the first VerifyInputs
    /// see a change, so the current slot gets focus, sound and scrollbar placement.
    /// </summary>
    private void OnEnable()
    {
        if (!initialized)
            Init();

        SetTranslations();

        //TO SHOW RECIPES BASED ON UNBLOCKED
        CountUnlockedRecipes();

        previousIndexY = -1;

        SelectLastRecipe();
    }

    private void SetTranslations()
    {
        // The main button gets the craft label only when cooking mode is off.
        if (!MenusManagerUI.instance.IsCookingEnabled())
            MenusManagerUI.instance.SetMainButtonText(LoadUITexts.instance.GetTranslatedText(ExtensionMethods.UITexts.CRAFT_BUTTON));

        requireCampfireText.text = LoadUITexts.instance.GetTranslatedText(ExtensionMethods.UITexts.RECIPE_REQUIRE_FIRE);
        requirementsText.text = LoadUITexts.instance.GetTranslatedText(ExtensionMethods.UITexts.RECIPE_REQUIREMENTS);

        unlockedRecipesTitle.text = LoadUITexts.instance.GetTranslatedText(ExtensionMethods.UITexts.RECIPE_UNLOCKED_RECIPES);
        descriptionTitle.text = LoadUITexts.instance.GetTranslatedText(ExtensionMethods.UITexts.RECIPE_DESCRIPTION);
    }

    private void Update ()
    {
        if (GameManager.instance.GetState() == GameManager.States.CRAFT_MENU && initialized)
            VerifyInputs ();
    }

    #endregion

    private void CountUnlockedRecipes()
    {
        int amount = LoadCraftXML.instance.CountUnlockedRecipes();
        unlockedRecipes.text = amount.ToString();
        lockedRecipes.text = LoadCraftXML.instance.GetAmountRecipes().ToString();
        // Container height grows with unlocked recipes; for example, 10 unlocked with slotSize 40
        // gives 400.
        recipesContainer.sizeDelta = new Vector2(recipesContainer.sizeDelta.x, slotSize * amount);
    }

    /// <summary>
    /// Refills the slots, then reselects the remembered index if that slot is active. Otherwise it
    /// falls back to index 0 without selecting, and the first VerifyInputs focuses it.
    /// </summary>
    private void SelectLastRecipe()
    {
        LoadCraftXML.instance.ShowRecipes(slotsRecipes, MenusManagerUI.instance.IsCookingEnabled());

        ClearRecipeInfo();

        if (slotsRecipes[currentSlotIndex].gameObject.activeSelf)
            SelectSlot(currentSlotIndex, true);
        else
            currentSlotIndex = 0;
    }

    #region [INPUT]
    /// <summary>
    /// Checks confirm input first, then vertical navigation in this order: stick beyond ±0.5, W/Up,
    /// S/Down, scroll wheel. Releasing everything resets the hold timer, so the next press moves at
    /// once.
    /// </summary>
    private void VerifyInputs ()
    {
        hasJoystick = InputController.HasJoystick();

        VerifyCraftInput ();

        // Without a gamepad, verticalAxis keeps its last value, which the scroll branches set to
        // ±0.1.
        if (hasJoystick)
            verticalAxis = Input.GetAxis(InputController.GetInput(InputController.InputType.YAxis));

        if (verticalAxis > 0.5f || verticalAxis < -0.5f)
            CalculateYAxis();
        else if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
            CalculateYAxis(false, 1);
        else if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            CalculateYAxis(false, -1);
        else if (Input.GetAxis("Mouse ScrollWheel") > 0f) {
            // The joystick path of IncreaseSlotIndex takes the direction from the sign of
            // verticalAxis. These small values therefore pick up or down while staying under the
            // ±0.5 stick threshold.
            verticalAxis = 0.1f;
            IncreaseSlotIndex(true, 1);
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0f) {
            verticalAxis = -0.1f;
            IncreaseSlotIndex(true, 1);
        }
        else
            timeHoldingYAxis = 0f;

        // Focus, sound and scrollbar update only when the index has moved, whatever set it: keys,
        // scroll, slot clicks or scrollbar drag.
        if (currentSlotIndex != previousIndexY)
            ChangeFocusRecipe();

        previousIndexY = currentSlotIndex;
    }

    public void SetCurrentSlotRecipe(int index)
    {
        currentSlotIndex = index;
    }

    /// <summary>
    /// Scrollbar value runs from 1 at the top to 0 at the bottom. For example, index 2 of 10 gives
    /// 1 - 0.2 = 0.8, and the last index is pinned to 0.
    /// </summary>
    public void ChangeFocusRecipe ()
    {
        SoundManager.instance.PlaySFX (SoundManager.FxIndexes.SLOT_NAV, null);
        SelectSlot (currentSlotIndex, true);

        if (currentSlotIndex == currentAmountRecipes - 1)
        {
            scrollbar.value = 0;
        }
        else
        {
            float iconY = 1 - ((float)currentSlotIndex / (float)currentAmountRecipes);
            scrollbar.value = iconY;
        }
    }

    /// <summary>
    /// Confirm comes from gamepad A, E or Return. It crafts only if the selected slot is unlocked
    /// and craftable; otherwise it plays the drop sound and the negative click animation.
    /// </summary>
    private void VerifyCraftInput ()
    {
        if ((hasJoystick && InputController.GetKeyDown (InputController.GamepadButtonIcon.A)) 
            || Input.GetKeyDown (KeyCode.E) 
            || Input.GetKeyDown (KeyCode.Return))
        {
            if (selectedSlot != null)
            {
                if (selectedSlot.IsReadyToBeCrafted())
                {
                    m_clickAnim.SetTrigger("positive");

                    Craft();
                }
                else
                {
                    SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DROP, null);

                    m_clickAnim.SetTrigger("negative");
                }    
            }
        }
    }

    /// <summary>
    /// Moves one slot on the first frame of a press, then auto-repeats. Each frame adds deltaTime ×
    /// changeSlotAceleration to the timer. Whenever the timer passes minTimeHolding, it is cut to
    /// 75% and the slot moves again. With the defaults 10 and 2, repeating starts after 0.2 s, then
    /// comes about every 0.05 s as the timer climbs from 1.5 back past 2.
    /// </summary>
    private void CalculateYAxis(bool joystick = true, int direction = 1)
    {
        if (timeHoldingYAxis == 0)
        {
            IncreaseSlotIndex(joystick, direction);
        }

        timeHoldingYAxis += Time.deltaTime * changeSlotAceleration;

        if (timeHoldingYAxis > minTimeHolding)
        {
            timeHoldingYAxis *= 0.75f;
            IncreaseSlotIndex(joystick, direction);
        }
    }

    /// <summary>
    /// The value is mapped back to an index only while the left mouse button is held. For example,
    /// value 0.75 with 8 recipes gives floor(0.25 × 8) = 2, capped at the last index.
    /// </summary>
    public void RecipesScrollChangedValue(bool evt = false)
    {
        if (Input.GetMouseButton(0))
        {
            currentSlotIndex = Mathf.Min(Mathf.FloorToInt((1 - scrollbar.value) * currentAmountRecipes), currentAmountRecipes - 1);
        }
    }
    #endregion

    private void ClearRecipeInfo()
    {
        recipeName.text = string.Empty;
        recipeDescription.text = string.Empty;
        recipeIcon.enabled = false;
        requiresFire.SetActive(false);
    }

    /// <summary>
    /// Moves the index up (decrement) or down (increment) and clamps it to the unlocked count of
    /// the active list, cooking or crafting. With nothing unlocked the index is left as it is. In
    /// joystick mode a positive verticalAxis means up.
    /// </summary>
    private void IncreaseSlotIndex(bool joystick = true, int direction = 1)
    {
        int unlockedRecipes = 0;

        if (MenusManagerUI.instance.IsCookingEnabled())
            unlockedRecipes = LoadCraftXML.instance.CountUnlockedCookRecipes();
        else
            unlockedRecipes = LoadCraftXML.instance.CountUnlockedRecipes();

        if (unlockedRecipes > 0)
        {
            if (joystick)
            {
                if (verticalAxis > 0)
                    currentSlotIndex--;
                else
                    currentSlotIndex++;
            }
            else
            {
                if (direction > 0)
                {
                    currentSlotIndex--;
                }
                else
                {
                    currentSlotIndex++;
                }
            }

            currentSlotIndex = Mathf.Clamp(currentSlotIndex, 0, unlockedRecipes - 1);
        }
    }

    /// <summary>
    /// Inactive slots are ignored. The previous slot is deselected only when clearLastSelected is
    /// true.
    /// </summary>
    public void SelectSlot(int index, bool clearLastSelected = false)
    {
        if (slotsRecipes[index].gameObject.activeSelf)
        {
            if (selectedSlot != null && clearLastSelected)
                selectedSlot.Select(false);

            selectedSlot = slotsRecipes[index];

            if (selectedSlot != null)
            {
                selectedSlot.Select(true);

                ShowSelectedRecipeInfo();

                //DEPOIS DE SHOWSELECTED POIS SE NAO NÃO VAI TER O OBJ LOGO NA PRIMEIRA VEZ QUE ABRIR
                selectedSlot.SetClickEffectParent(m_clickAnimRct);
            }
            else
                Debug.Log("Selected slot is null");
        }
    }

    /// <summary>
    /// Fills the detail panel from item data and the inventory. Drink and food bonuses show the
    /// "Sede" and "Fome" modifier values. Ingredient rows up to the recipe's ingredient count are
    /// shown, and the rest are hidden.
    /// </summary>
    private void ShowSelectedRecipeInfo ()
    {
        LoadCraftXML.CraftItem recipe = selectedSlot.GetRecipe();
        Item item = LoadItemsXML.instance.GetItem(recipe.id);

        recipeName.text = item.GetTranslatedName(TranslationManager.language);
        recipeDescription.text = item.GetTranslatedDescription(TranslationManager.language);

        if (item.GetInteractions().Count > 0)
        {
            if (item.IsDrinkable())
            {
                benefitTexts[0].text = "+" + item.GetModifierValue("Sede");
                benefitObjs[0].SetActive(true);
            }
            else
            {
                benefitObjs[0].SetActive(false);
            }

            if (item.IsEatable())
            {
                benefitTexts[1].text = "+" + item.GetModifierValue("Fome");
                benefitObjs[1].SetActive(true);
            }
            else
                benefitObjs[1].SetActive(false);
        }
        else
            ClearBenefits();

        recipeIcon.sprite = LoadItemsXML.instance.GetItemSprite(recipe.id);
        recipeIcon.enabled = true;

        int ic = 0;
        for (int i = 0; i < ingredients.Length; i++)
        {
            if (i < recipe.ingredients.Count)
            {
                ingredients[i].Disable(false);

                if (Inventory.items.ContainsKey(recipe.ingredients[i].id))
                {
                    ItemUI itemUI = Inventory.items[recipe.ingredients[i].id];

                    // Border fill is have / need clamped to 0..1; for example, 3 of 5 gives 0.6.
                    // Once the need is met, the second background and border colour are used.
                    float perc = Mathf.Clamp ((float)itemUI.GetQuantity() / recipe.ingredients[i].quantity, 0, 1);

                    if (itemUI.GetQuantity() >= recipe.ingredients[i].quantity)
                    {
                        ingredients[i].SetIngredientInfo(ingredientBGs[1], Color.white, 
                                                        perc, ingredientBorderColors[1],
                                                        recipe.ingredients[i].id,
                                                        itemUI.GetQuantity(), 
                                                        recipe.ingredients[i].quantity);

                        ic++;
                    }
                    else
                    {
                        ingredients[i].SetIngredientInfo(ingredientBGs[0], ingredientQuantityColor,
                                                        perc, ingredientBorderColors [0],
                                                        recipe.ingredients[i].id,
                                                        itemUI.GetQuantity(),
                                                        recipe.ingredients[i].quantity);
                    }
                }
                else
                {
                    ingredients[i].SetIngredientInfo(ingredientBGs[0], ingredientQuantityColor, 0,
                                                    ingredientBorderColors[0], recipe.ingredients[i].id, 0, 
                                                    recipe.ingredients[i].quantity);
                }
            }
            else
            {
                ingredients[i].Disable(true);
            }
        }

        // The campfire hint shows only for fire recipes outside cooking mode, the same rule
        // SlotRecipe.IsCraftable uses.
        if (recipe.needsFire && !MenusManagerUI.instance.IsCookingEnabled())
            requiresFire.SetActive(true);
        else
            requiresFire.SetActive(false);

        if (selectedSlot.IsReadyToBeCrafted())
            MenusManagerUI.instance.EnableMainButton(true);
        else
            MenusManagerUI.instance.EnableMainButton(false);
    }

    private void ClearBenefits ()
    {
        benefitObjs[0].SetActive(false);
        benefitObjs[1].SetActive(false);
    }

    /// <summary>
    /// True when every ingredient is in the inventory in at least the required quantity. A recipe
    /// with no ingredients counts as possible.
    /// </summary>
    private bool IsCraftPossible(LoadCraftXML.CraftItem pRecipe)
    {
        int size = 0;
        for (int i = 0; i < pRecipe.ingredients.Count; i++)
        {
            if (Inventory.items.ContainsKey(pRecipe.ingredients[i].id))
            {
                ItemUI item = Inventory.items[pRecipe.ingredients[i].id];
                if (item.GetQuantity() >= pRecipe.ingredients[i].quantity)
                {
                    size++;
                }
            }
        }

        if (size == pRecipe.ingredients.Count)
            return true;

        return false;
    }

    /// <summary>
    /// "inventory" consumes ingredients, adds drops and one of the item, then shows the crafted
    /// popup. "grind" consumes ingredients only if the equipped item can be ground; otherwise it
    /// only shows a message. Any other type closes the menu and starts object placement without
    /// consuming anything here.
    /// </summary>
    private void Craft()
    {
        LoadCraftXML.CraftItem recipe = selectedSlot.GetRecipe();

        Item item = LoadItemsXML.instance.GetItem(recipe.id);

        if (recipe.type == "inventory")
        {
            DoRecipeStuff(recipe);

            Inventory.AddItem(recipe.id, 1, true, true, true);

            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CRAFT_DONE, null);

            GameEvents.Craft(item);

            messagePopup.gameObject.SetActive(true);
            // Stopping running popup tweens lets a repeated craft restart the sequence from the
            // popup's current scale.
            messagePopup.DOKill();

            messagePopupText.text = LoadUITexts.instance.GetTranslatedText(ExtensionMethods.UITexts.CRAFTED) + "\n " + LoadItemsXML.instance.GetItem(recipe.id).GetTranslatedName(TranslationManager.language);

            messagePopup.DOScale(1, durationScale).OnComplete(PunchPopup);
        }
        else if (recipe.type == "grind")
        {
            if (EquipsManager.instance.IsEquipAbleToGrind())
            {
                DoRecipeStuff(recipe);

                EquipsManager.instance.IncreaseLifetime();

                GameEvents.Interact("Enxada");
                GameEvents.Interact("Faca");

                SoundManager.instance.PlayRandom(SoundManager.RandomFxIndexes.GRINDSTONE, null);
                messagePopupText.text = LoadUITexts.instance.GetTranslatedText(ExtensionMethods.UITexts.GRIND_DONE);
            }
            else
                messagePopupText.text = LoadUITexts.instance.GetTranslatedText(ExtensionMethods.UITexts.NO_EQUIP_GRINDING);

            messagePopup.gameObject.SetActive(true);
            messagePopup.DOKill();

            messagePopup.DOScale(1, durationScale).OnComplete(PunchPopup);
        }
        else
        {
            Hide();
            PlacementEventManager.instance.PlaceObject(recipe.id);
        }

        // Reloading and reselecting after any branch makes slot states and the panel reflect the
        // changed inventory.
        LoadCraftXML.instance.ShowRecipes(slotsRecipes, MenusManagerUI.instance.IsCookingEnabled());

        SelectSlot (currentSlotIndex, true);
    }

    /// <summary>
    /// Removes every ingredient in its quantity, then adds the recipe's drops.
    /// </summary>
    private void DoRecipeStuff(LoadCraftXML.CraftItem pRecipe)
    {
        for (int i = 0; i < pRecipe.ingredients.Count; i++)
            Inventory.RemoveItem(pRecipe.ingredients[i].id, pRecipe.ingredients[i].quantity);

        for (int i = 0; i < pRecipe.drops.Count; i++)
            Inventory.AddItem(pRecipe.drops[i].id, pRecipe.drops[i].quantity, true, true, true);
    }

    public void Popup()
    {
        messagePopup.gameObject.SetActive(true);
        messagePopup.DOKill();

        // Cancels a pending FadeOutMessagePopup, so a popup already waiting to shrink stays up for
        // the new sequence.
        CancelInvoke();

        messagePopup.DOScale(1, durationScale).OnComplete(PunchPopup);
    }

    /// <summary>
    /// Popup sequence: scale to 1, punch, wait waitTime via Invoke, then scale to 0.
    /// </summary>
    private void PunchPopup()
    {
        messagePopup.DOPunchScale(new Vector3(amountPunch, amountPunch, 1),
            durationPunch, 10, 1).OnComplete(ScaleOut);
    }

    private void ScaleOut()
    {
        Invoke("FadeOutMessagePopup", waitTime);
    }

    private void FadeOutMessagePopup()
    {
        messagePopup.DOScale(0, durationScaleOut);
    }

    public void Hide()
    {
        // Passing true completes running tweens before the popup is forced to zero scale and
        // hidden. The whole menu is then closed.
        messagePopup.DOKill(true);
        messagePopup.localScale = Vector3.zero;
        messagePopup.gameObject.SetActive(false);

        MenusManagerUI.instance.Hide();
    }

    public void SetCurrentAmountRecipes(int pAmount)
    {
        currentAmountRecipes = pAmount;

        // Handle size is the visible fraction; for example, 7 of 14 recipes gives 0.5.
        scrollbar.size = NUMBER_VISIBLE_RECIPES / (float)currentAmountRecipes;
    }

    /// <summary>
    /// pType is one of the ICON_ constants.
    /// </summary>
    public Sprite GetRecipeIcon(int pType)
    {
        return recipeIcons[pType];
    }

    public Color GetTextColors(int pType)
    {
        return textColors[pType];
    }

    public Sprite GetBlockedItemIcon()
    {
        return blockedItemIcon;
    }

    public string GetMainBtnTranslation()
    {
        return LoadUITexts.instance.GetTranslatedText(ExtensionMethods.UITexts.CRAFT_BUTTON);
    }
}
