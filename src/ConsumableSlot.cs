/*
 * A quick slot that shows a consumable's icon, stack count and benefit text, and keeps the item
 * id, with -1 meaning empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsumableSlot : ParentObject
{

    Image itemSprite;
    Text quantity;
    Text benefit;
    public int id = -1;

    /// <summary>
    /// The child references are found here, so UpdateInfo and HideInfo only work after Awake.
    /// </summary>
    void Awake()
    {
        itemSprite = GetChild("Item").GetComponent<Image>();
        quantity = GetChild("Quantity").GetComponent<Text>();
        benefit = GetChild("Benefit").GetComponent<Text>();
    }

    public void UpdateInfo(Sprite pSprite, int pQuantity, string pBenefit, int pId)
    {
        itemSprite.sprite = pSprite;
        itemSprite.enabled = true;
        id = pId;

        // One item shows no count; a stack of 3 shows x3.
        if(pQuantity > 1)
        {
            quantity.text = "x"+pQuantity;
        }
        else
        {
            quantity.text = string.Empty;
        }

        // An empty benefit clears the label; any other text gets a plus sign, so 5 becomes +5.
        if(pBenefit != string.Empty)
        {
            benefit.text = "+"+pBenefit;
        }
        else
        {
            benefit.text = string.Empty;
        }
    }

    public void HideInfo()
    {
        itemSprite.enabled = false;
        quantity.text = string.Empty;
        benefit.text = string.Empty;
        id = -1;
    }

    public int GetId()
    {
        return id;
    }
    
}
