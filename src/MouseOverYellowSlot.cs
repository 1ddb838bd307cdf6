/*
 * Gives a slot mouse feedback. Hover adds a faint tint, a left click selects the slot in its
 * SlotsContainer, and left-button down and up fire hooks. Each of these can play an optional sound
 * and invoke a UnityEvent assigned in the inspector. Hover tinting is skipped for the currently
 * selected slot, so its selection highlight stays untouched. ScaleAnimation is a public target,
 * for example for clickAnimation, that pops the RectTransform to 1.2 and back.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//Makes a object yellow (or transparent yellow) when mouse is over it
public class MouseOverYellowSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {

    [SerializeField] private SlotsContainer parentClass;
    [SerializeField] private RectTransform rct;
    [SerializeField] private int index;
    [SerializeField] private Image bg;
    [SerializeField] private SoundManager.FxIndexes clickSound;
    [SerializeField] private SoundManager.FxIndexes mouseDownSound = SoundManager.FxIndexes.NONE;
    [SerializeField] private SoundManager.FxIndexes mouseOverSound;

    public UnityEngine.Events.UnityEvent clickAnimation;
    public UnityEngine.Events.UnityEvent mouseUpFunction;
    public UnityEngine.Events.UnityEvent mouseDownFunction;

    //Fade to transparent yellow
    public void OnPointerEnter(PointerEventData eventData) {
        if (parentClass.GetCurrentSlot() != index) {
            // Keeps the background's RGB and only sets alpha to 0.1. Exit sets it back to 0.
            bg.color = new Color(bg.color.r, bg.color.g, bg.color.b, 0.1f);
            // NONE means no sound is configured for this event.
            if(mouseOverSound != SoundManager.FxIndexes.NONE)
                SoundManager.instance.PlaySFX(mouseOverSound);
            
        }
    }

    //Remove transparent yellow
    public void OnPointerExit(PointerEventData eventData) {
        if (parentClass.GetCurrentSlot() != index) {
            bg.color = new Color(bg.color.r, bg.color.g, bg.color.b, 0);
        }
    }

    //Play pointer sound and set this slot to be the current one
    public void OnPointerClick(PointerEventData eventData) {
        if (eventData.button == PointerEventData.InputButton.Left) {
            // The slot is selected before the sound and animation, so anything clickAnimation
            // triggers already sees it as current.
            parentClass.SetCurrentSlot(index);
            if (clickSound != SoundManager.FxIndexes.NONE)
                SoundManager.instance.PlaySFX(clickSound);

            if (clickAnimation != null)
                clickAnimation.Invoke();
        }
    }

    public void OnPointerDown(PointerEventData eventData) {
        if (eventData.button == PointerEventData.InputButton.Left) {
            if (mouseDownSound != SoundManager.FxIndexes.NONE)
                SoundManager.instance.PlaySFX(mouseDownSound);

            if (mouseDownFunction != null)
                mouseDownFunction.Invoke();
        }
    }

    public void OnPointerUp(PointerEventData eventData) {
        if (eventData.button == PointerEventData.InputButton.Left) {
            if (mouseUpFunction != null)
                mouseUpFunction.Invoke();
        }
    }

    //Animates scaling - increase scale, then return to normal scale
    public void ScaleAnimation() {
        // Stopping running tweens first lets repeated clicks restart from the current scale
        // instead of stacking animations.
        rct.DOKill();
        // Scales up over 0.1 s, then OnComplete scales back to 1 over another 0.1 s.
        rct.DOScale(1.2f, 0.1f).OnComplete(ScaleBackAnimation);
    }

    public void ScaleBackAnimation() {
        rct.DOScale(1, 0.1f);
    }
}
