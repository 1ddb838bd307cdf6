/*
 * One grid slot of the collectables menu. CollectablesMenu sets its id, dresses it with Lock or
 * Unlock, and calls Select and Unselect as the highlight moves. A left click goes back to the menu
 * to highlight this slot and show its details. Whether the icon is enabled serves as the slot's
 * unlocked flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

//Vai tratar as informações de coleta de cada coletável e mandar pro canvas principal
public class CollectableDescription : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public int id;
    [SerializeField] private Image bg;
    [SerializeField] private Image icon;
    [SerializeField] private Image border;
    [SerializeField] private RectTransform rct;

    private void Awake() {
        rct = GetComponent<RectTransform>();
    }

    /// <summary>
    /// A locked slot shows only its background sprite. Hiding the icon is what Select and Unselect
    /// later read as locked.
    /// </summary>
    public void Lock(string lockedName, Sprite lockedSprite) {
        bg.sprite = lockedSprite;
        icon.enabled = false;
        border.enabled = false;
    }

    /// <summary>
    /// Only the icon and border change here, and the background sprite keeps whatever it had.
    /// </summary>
    public void Unlock(string unlockedName, Sprite unlockedBorder,Sprite unlockedSprite) {
        icon.sprite = unlockedSprite;
        icon.enabled = true;
        border.sprite = unlockedBorder;
        border.enabled = true;
    }

    /// <summary>
    /// Highlight must run first because ShowDetails reads the menu's current selection, which
    /// Highlight sets.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left) {
            CollectablesMenu.instance.Highlight(id);
            CollectablesMenu.instance.ShowDetails();
        }
    }

    public void OnPointerEnter (PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }
    
    /// <summary>
    /// Unlocked slots restyle the border and locked ones the background, matching the images that
    /// Lock and Unlock left visible.
    /// </summary>
    public void Unselect() {
        if (icon.enabled) {
            border.sprite = LoadCollectablesXML.instance.GetUnlockedSpriteSelected();
        } else {
            bg.sprite = LoadCollectablesXML.instance.GetLockedSprite();
        }
    }

    public RectTransform GetRectTransform() {
        return rct;
    }

    public void Select() {
        if (icon.enabled) {
            border.sprite = LoadCollectablesXML.instance.GetUnlockedSpriteSelectedMouseOver();
        } else {
            bg.sprite = LoadCollectablesXML.instance.GetLockedSpriteSelectedMouseOver();
        }

    }
}
