using UnityEngine;
using UnityEngine.EventSystems;

// Mouse listener on one line of an OptionsScreen menu: hovering focuses the line, a left click
// selects it. Disabled while the screen plays the effect of a selected line.
public class OptionScreenButton : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
    [SerializeField]
    private OptionsScreen parentClass;
    [SerializeField]
    private int index;
    private bool disabled = false;

    public void Disable(bool disable)
    {
        disabled = disable;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!disabled && Cursor.visible)
        {
            parentClass.MouseOverOption(index);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!disabled && eventData.button == PointerEventData.InputButton.Left)
        {
            parentClass.SelectOption(index);
        }
    }
}
