/*
 * One ingredient row in the recipe panel. CraftingManager fills it with the item's name, sprite,
 * owned and needed counts, and a border whose fill shows progress, or hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngredientSlot : MonoBehaviour {

    public Image img;

    public Image icon;
    public Text ingredientName;

    public GameObject quantity;
    public Text amountPlayerHas;
    public Text amountPlayerNeeds;

    public Image border;

    /// <summary>
    /// fillAmount takes the have / need ratio the caller already clamped. id defaults to -1 but is
    /// looked up in every call.
    /// </summary>
    public void SetIngredientInfo(Sprite spriteImage, Color quantityColor, float percentage, Color borderColor,  int id = -1, int pAmountPlayerHas = 0, int pAmountPlayerNeeds = 0)
    {
        img.sprite = spriteImage;
        ingredientName.text = LoadItemsXML.instance.GetItem(id).GetTranslatedName(TranslationManager.language);

        icon.sprite = LoadItemsXML.instance.GetItemSprite(id);
        icon.enabled = true;

        amountPlayerHas.text = pAmountPlayerHas.ToString();
        amountPlayerHas.color = quantityColor;

        amountPlayerNeeds.text = pAmountPlayerNeeds.ToString();

        quantity.SetActive(true);

        border.color = borderColor;
        border.fillAmount = percentage;
    }

    /// <summary>
    /// True hides the row; false shows it.
    /// </summary>
    public void Disable(bool value)
    {
        gameObject.SetActive(!value);
    }
}
