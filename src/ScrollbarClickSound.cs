/*
 * Plays the scrollbar click sound when the scrollbar is pressed with the left mouse button; other
 * buttons are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollbarClickSound : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        if(eventData.button == PointerEventData.InputButton.Left)
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.CLICK_SCROLLBAR);
    }
}
