/*
 * A row in the quest menu list: hovering moves the menu cursor to this row, and clicking also
 * toggles tracking of the quest under the cursor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class QuestSlot : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler
{
    public Image status;
    public Text title;
    /// <summary>
    /// Row number set by QuestMenu.Init and passed to MoveCursor; id is refilled on each list pass.
    /// </summary>
    public int index = 0;
    public int id = 0;
    public GameObject m_glow;

    [SerializeField]
    private RectTransform m_rect;

    public RectTransform GetRectTransform()
    {
        return m_rect;
    }

    #region Interface implementation Accesibility QuestSlot
    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log("[Clickour]");
        QuestMenu.instance.MoveCursor(index);
        QuestMenu.instance.TrackQuest(QuestMenu.instance.currentShowing);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Debug.Log("[Entrour]");
        QuestMenu.instance.MoveCursor(index);
    }
    #endregion
}
