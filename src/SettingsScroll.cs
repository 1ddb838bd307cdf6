/*
 * Lets the user drag a settings list vertically with the left mouse button and keeps it in step
 * with a SettingsTab's slot selection. Dragging moves the list by the pointer's vertical delta,
 * clamps it and converts the position into a slot index for SettingsTab. FollowSelection does the
 * reverse, placing the list for a given index. Slot mouse-over is disabled for the length of a
 * drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SettingsScroll : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {

    private RectTransform m_Rect;

    // BG
    [SerializeField]
    private RectTransform m_ScrollBG;

    [SerializeField]
    private SettingsTab m_SettingsTab;

    [SerializeField]
    private RectTransform m_TabRect;

    Vector2 previousMousePosition;

    private void Awake() {
        m_Rect = GetComponent<RectTransform>();
    }

    public void OnDrag(PointerEventData eventData) {
        if (eventData.button == PointerEventData.InputButton.Left) {
            FollowMousePosition();
        }
    }

    public void OnBeginDrag(PointerEventData eventData) {
        if (eventData.button == PointerEventData.InputButton.Left) {
            // Mouse-over on slots is off until OnEndDrag, and the start position seeds the first
            // delta.
            m_SettingsTab.DisableSlotsMouseOver(true);
            previousMousePosition = Input.mousePosition;
        }
    }

    public void FollowSelection(int index) {
        // Maps the index linearly onto the scroll range: with diff -100 and 5 slots, index 2 gives
        // y -40.
        float diff = m_Rect.sizeDelta.y - m_ScrollBG.sizeDelta.y;
        int slotAmount = m_SettingsTab.GetAmountSlots();
        float heightPerSlot = diff / slotAmount;
        float newHeight = index * heightPerSlot;

        m_Rect.anchoredPosition = new Vector2(m_Rect.anchoredPosition.x, newHeight);
    }

    private void FollowMousePosition() {
        // The delta is per drag event because previousMousePosition is refreshed at the end.
        float deltaMousePos = Input.mousePosition.y - previousMousePosition.y;
        float diff = m_Rect.sizeDelta.y - m_ScrollBG.sizeDelta.y;
        Vector2 currPos = new Vector2(-0.5f, m_Rect.anchoredPosition.y + deltaMousePos);
        // Clamped to the range from diff to 0; x is pinned at -0.5.
        currPos.y = Mathf.Clamp(currPos.y, diff, 0);
        m_Rect.anchoredPosition = currPos;

        int slotAmount = m_SettingsTab.GetAmountSlots();
        float dPos = diff / slotAmount; //5

        // For example y -45 with dPos -20 gives floor(2.25) = 2; y at diff would give slotAmount,
        // hence the clamp below.
        int currIndex = Mathf.FloorToInt(Mathf.Abs(m_Rect.anchoredPosition.y) / Mathf.Abs(dPos)); // 20/5 = 4

        currIndex = Mathf.Clamp(currIndex, 0, slotAmount - 1);

        previousMousePosition = Input.mousePosition;
        m_SettingsTab.ScrollSlots2(currIndex);
    }

    public void OnEndDrag(PointerEventData eventData) {
        if (eventData.button == PointerEventData.InputButton.Left) {
            m_SettingsTab.DisableSlotsMouseOver(false);
        }
    }
}
