using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//Selects a slot of settings menu when the mouse is over it
public class MouseOverSettingsSlot : MonoBehaviour, IPointerEnterHandler {

    [SerializeField] private SlotsContainer parentClass;
    [SerializeField] private int index;

    public void OnPointerEnter(PointerEventData eventData) {
        if(Cursor.visible)
            parentClass.SetCurrentSlot(index);
    }
}
