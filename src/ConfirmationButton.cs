/**********************************************************************
* ConfirmationButton.cs
* Description:
*       ConfirmationButton class implementation.
*
***********************************************************************/
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

/// <summary>
/// Implementation of the ConfirmationButton class.
/// </summary>
public class ConfirmationButton : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
    [SerializeField]
    private ConfirmationPopup parentClass;
    [SerializeField]
    private int index;

    /// <summary>
    /// With a visible cursor, hovering selects and highlights this index through SetCurrentOption,
    /// which also plays the hover sound. The call is skipped when the index is already current and
    /// highlighted.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Cursor.visible && !parentClass.IsOptionSelected(index))
        {
            parentClass.SetCurrentOption(index);
        }
    }

    /// <summary>
    /// A left click with a visible cursor runs ClickCurrentOption. That punches the popup's current
    /// option and raises the confirmation event when the punch ends, so the event carries
    /// optionSelected and not this index.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (Cursor.visible && eventData.button == PointerEventData.InputButton.Left)
        {
            parentClass.ClickCurrentOption();
        }
    }

}
