using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// One line of the selected inventory item's option list: Show names it after one of the item's
// interactions (drop, eat, drink), the pointer focuses it in its OptionSelector and a click or
// the confirm key does it on the selected item, then the list closes.
public class InventoryOption : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
    private int interactionId;
    private int optionIndex;

    public void Show(int pInteractionId, int pOptionIndex)
    {
        interactionId = pInteractionId;
        optionIndex = pOptionIndex;
        GetComponentInChildren<Text>(true).text = OptionSelector.actions[TranslationManager.language - 1][interactionId - 1];
        gameObject.SetActive(true);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        GetComponentInParent<OptionSelector>().SetOptionSelected(optionIndex);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            ClickOption();
        }
    }

    public void ClickOption()
    {
        int id = InventoryManager.instance.GetSelectedItemId();

        switch (interactionId)
        {
            case OptionSelector.INTERACTION_DROP:
                Inventory.RemoveItem(id);
                SoundManager.instance.PlaySFX(SoundManager.FxIndexes.ITEM_CONFIRM);
                break;
            case OptionSelector.INTERACTION_EAT:
            case OptionSelector.INTERACTION_DRINK:
                // DoSomeAction changes the stats and tells in its third flag whether the item was
                // consumed; a full stat keeps the item.
                if (Inventory.items[id].DoSomeAction()[2])
                {
                    Inventory.RemoveItem(id);
                    SoundManager.instance.PlayRandom(interactionId == OptionSelector.INTERACTION_EAT ? SoundManager.RandomFxIndexes.EAT : SoundManager.RandomFxIndexes.DRINK, null);
                }
                else
                {
                    SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DROP);
                }
                break;
        }

        InventoryManager.instance.HideOptions();
    }
}
