/*
 * Fills an item feedback slot with its description, a quantity label such as "x 3", and the item
 * icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeedbackItemSlot : FeedbackSlot
{
    [SerializeField] private Text quantity;
    [SerializeField] private Image itemIcon;

    public override void Init(string pDescription, int pQuantity, Sprite icon)
    {
        description.text = pDescription;
        quantity.text = "x " + pQuantity;
        itemIcon.sprite = icon;
    }
}
