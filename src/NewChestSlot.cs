/*
 * One slot in the chest UI: hovering moves the chest cursor to this slot's id, and a left click
 * collects from that slot.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NewChestSlot : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler
{
    //Atributes
    public int id;

    public Image bg, itemBG, itemIcon;
    public Text itemName, itemQuantity;

    public void OnPointerEnter(PointerEventData eventData)
    {
        NewChestUI.instance.MoveCursor(id, true);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Other mouse buttons are ignored.
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            NewChestUI.instance.CollectSingle(id);
        }
    }
}
