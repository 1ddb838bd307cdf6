/*
 * Represents one clickable row in the crafting list. SetRecipe binds a recipe and an index. Select
 * and UpdateRecipeStatus then pick the background, glow, icon, name colour and animator state from
 * whether the recipe is unlocked and its ingredients are available. A click only reports the index
 * to CraftingManager, whose input loop performs the selection. Hover darkens unselected rows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//CLass for each Recipe slot
public class SlotRecipe : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {

    private bool initialized = false;
    private Image bg;

    public byte mouseOverAlpha32 = 49;
    [SerializeField]
    private GameObject glow;

    public Image statusIcon;
    public Image recipeIcon;
    public Text recipeName;
    private LoadCraftXML.CraftItem slotRecipe;

    public int index = 0;
    private bool selected = false;
    private float previousAlpha = 0;
    private RectTransform rect = null;

    [SerializeField]
    private Animator m_animator;

    /// <summary>
    /// Moves the shared click animation under this slot's name text, keeping its local values, and
    /// shifts it left by the manager's offset.
    /// </summary>
    public void SetClickEffectParent(RectTransform clickAnimRct)
    {
        clickAnimRct.SetParent(recipeName.transform, false);
        clickAnimRct.anchoredPosition = new Vector3(CraftingManager.DIFF_X_POS_CLICK_ANIM, 0, 0);
    }

    #region [UNITY_METHODS]
    /// <summary>
    /// Caches the Image and RectTransform. It runs lazily from SetRecipe or Select, whichever is
    /// called first.
    /// </summary>
    void Init()
    {
        bg = GetComponent<Image>();
        rect = GetComponent<RectTransform>();

        initialized = true;
    }

    public RectTransform GetRectTransform()
    {
        return rect;
    }

    /// <summary>
    /// Left click only. CraftingManager's next VerifyInputs sees the new index and selects this
    /// slot.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            bg.color = new Color(1, 1, 1, 1);
            CraftingManager.instance.SetCurrentSlotRecipe(index);
        }
    }

    /// <summary>
    /// Hover colours apply only to unselected rows, so a selected row stays white.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!selected)
        {
            bg.color = new Color(0, 0, 0, 0.5f);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!selected)
        {
            bg.color = new Color(1, 1, 1, 0);
        }
    }
    #endregion

    public void SetRecipe(LoadCraftXML.CraftItem recipe, int pIndex = 0)
    {
        if (!initialized)
            Init();

        slotRecipe = recipe;
        index = pIndex;

        recipeName.text = LoadItemsXML.instance.GetItem(slotRecipe.id).GetTranslatedName(TranslationManager.language);

        UpdateRecipeStatus();
    }

    public LoadCraftXML.CraftItem GetRecipe()
    {
        return slotRecipe;
    }

    /// <summary>
    /// Animator state is 1 for a selected craftable recipe, 2 for a selected one that cannot be
    /// crafted, and 0 when deselected.
    /// </summary>
    public void Select(bool select)
    {
        if (!initialized)
            Init();

        selected = select;

        if (selected)
            bg.color = new Color(1, 1, 1, 1);
        else
            bg.color = new Color(1, 1, 1, 0);

        UpdateRecipeStatus();

        if (select)
        {
            if (IsReadyToBeCrafted())
                m_animator.SetInteger("state", 1);
            else
                m_animator.SetInteger("state", 2);
        }
        else
            m_animator.SetInteger("state", 0);
    }

    /// <summary>
    /// Picks one of four statuses: locked (craftEnabled false, blocked icon), unavailable
    /// (ingredients or fire missing), selected (glow on) or unselected. The status indexes
    /// CraftingManager's colour and icon arrays.
    /// </summary>
    private void UpdateRecipeStatus()
    {
        int status = CraftingManager.ICON_LOCKED;

        glow.SetActive(false);

        if (slotRecipe.craftEnabled)
        {
            if (IsCraftable())
            {
                if (selected)
                {
                    glow.SetActive(true);
                    status = CraftingManager.ICON_SELECTED;
                }
                else
                {
                    status = CraftingManager.ICON_UNSELECTED;
                }
            }
            else
            {
                status = CraftingManager.ICON_UNAVAILABLE;
            }

            recipeIcon.sprite = LoadItemsXML.instance.GetItemSprite(slotRecipe.id);
        }
        else
        {
            status = CraftingManager.ICON_LOCKED;
            recipeIcon.sprite = CraftingManager.instance.GetBlockedItemIcon();
        }

        recipeName.color = CraftingManager.instance.GetTextColors(status);
        statusIcon.sprite = CraftingManager.instance.GetRecipeIcon(status);
    }

    /// <summary>
    /// Fire recipes are never craftable outside cooking mode. Otherwise LoadCraftXML decides from
    /// the ingredients.
    /// </summary>
    public bool IsCraftable()
    {
        if (slotRecipe.needsFire && !MenusManagerUI.instance.IsCookingEnabled())
            return false;

        return LoadCraftXML.instance.IsCraftPossible(slotRecipe.ingredients);
    }

    /// <summary>
    /// Requires the recipe to be both unlocked and craftable.
    /// </summary>
    public bool IsReadyToBeCrafted()
    {
        if (slotRecipe.craftEnabled && IsCraftable())
            return true;

        return false;
    }
}
