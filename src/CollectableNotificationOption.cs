/**********************************************************************
* CollectableNotificationOption.cs
* Description:
*       CollectableNotificationOption class implementation.
*
***********************************************************************/
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

/// <summary>
/// Implementation of the CollectableNotificationOption class.
/// </summary>
public class CollectableNotificationOption : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
    [SerializeField]
    private CollectableNotifier parentClass;
    [SerializeField]
    private int index;

    /// <summary>
    /// Hovering with a visible cursor makes this index current in parentClass. The IsOptionSelected
    /// check skips the call when parentClass already reports this index as selected, so the
    /// selection is not set again on every hover.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Cursor.visible && !parentClass.IsOptionSelected(index))
        {
            parentClass.SetCurrentOption(index);
        }
    }

    /// <summary>
    /// Only left clicks with a visible cursor count. The click goes to
    /// parentClass.ClickCurrentOption, which acts on its own current option and is not passed this
    /// index.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (Cursor.visible && eventData.button == PointerEventData.InputButton.Left)
        {
            parentClass.ClickCurrentOption();
        }
    }
}
