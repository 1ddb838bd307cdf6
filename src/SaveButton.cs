/*
 * Saves through SaveLoadManager on a left click only, passing the current value of GetHasPrayed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SaveButton : MonoBehaviour, IPointerClickHandler {
    public void OnPointerClick(PointerEventData eventData){
        if(eventData.button == PointerEventData.InputButton.Left){
            SaveLoadManager.Save(SaveLoadManager.GetHasPrayed());
        }
    }
}
