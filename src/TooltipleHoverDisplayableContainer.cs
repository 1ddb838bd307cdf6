/*
 * Abstract target that TooltipHoverable calls to show or hide tooltip text.
 */
using UnityEngine;

public abstract class TooltipleHoverDisplayableContainer : MonoBehaviour
{
    public abstract void DisplayTooltip(string text);

    public abstract void HideTooltip();
}
