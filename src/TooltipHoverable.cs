/*
 * Forwards pointer enter and exit to the nearest TooltipleHoverDisplayableContainer, which shows
 * this object's toolTip text or hides it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TooltipHoverable : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private TooltipleHoverDisplayableContainer target = null;
    public string toolTip;

    // Start is called before the first frame update
    void Start()
    {
        // Looked up once; GetComponentInParent also searches this GameObject itself.
        target = GetComponentInParent(typeof(TooltipleHoverDisplayableContainer)) as TooltipleHoverDisplayableContainer;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        target.DisplayTooltip(toolTip);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        target.HideTooltip();
    }
}
