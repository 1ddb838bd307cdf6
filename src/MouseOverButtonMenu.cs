/*
 * Receives pointer-enter events over a menu button, holding a PickSlot reference and a numeric
 * button type.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//Gets mouse over event
public class MouseOverButtonMenu : MonoBehaviour, IPointerEnterHandler {

    public PickSlot pickSlotScript;
    public int typeButton;

    public void OnPointerEnter(PointerEventData eventData) {
    }
}
