using UnityEngine;

// Notices of items received and recipes learned: one FeedbackItemSlot or FeedbackRecipeSlot row each.
// Recipes enabled with notify (chests, quests) come through GameEvents.OnEnableRecipe.
public class FeedbackUI : MonoBehaviour
{
    public static FeedbackUI instance;

    public Transform slotsParent;
    public FeedbackItemSlot itemSlotPrefab;
    public FeedbackRecipeSlot recipeSlotPrefab;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        GameEvents.OnEnableRecipe += OnEnableRecipe;
    }

    void OnDisable()
    {
        GameEvents.OnEnableRecipe -= OnEnableRecipe;
    }

    void OnEnableRecipe(int id, bool notify)
    {
        if (notify)
        {
            NotifyRecipe(id);
        }
    }

    public void NotifyItem(int id, int quantity)
    {
        FeedbackItemSlot slot = Instantiate(itemSlotPrefab, slotsParent);
        slot.Init(LoadItemsXML.instance.GetItem(id).GetTranslatedName(TranslationManager.language), quantity, LoadItemsXML.instance.GetItemSprite(id));
    }

    // A recipe's id is the id of the item it makes.
    public void NotifyRecipe(int recipeId)
    {
        FeedbackRecipeSlot slot = Instantiate(recipeSlotPrefab, slotsParent);
        slot.Init(LoadItemsXML.instance.GetItem(recipeId).GetTranslatedName(TranslationManager.language));
    }
}
