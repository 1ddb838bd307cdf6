/*
 * One cell of the inventory grid that reacts to hover, exit and left click. Selecting a slot
 * brings it to the front, moves the shared click and idle animation objects under it, and swaps
 * its sprite using InventoryManager's focus sprites (0 normal, 1 focused, 2 highlighted). A click
 * on a selected slot that already holds those animations toggles the shared option selector and
 * parents it to this slot. If the item has no interactions, the click plays a negative animation
 * instead. Hover is ignored while the selector is open or while the grid is moved by axis or
 * keyboard, so only one input drives selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SlotItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [SerializeField]
    private Image img;
    private bool selected = false;
    private bool mouseOver = false;
    /// <summary>
    /// Grid position from SetIndex, passed back to InventoryManager when the slot is selected.
    /// </summary>
    private int row, column;
	/// <summary>
	/// Only set while selected; ShowOption triggers on it, so it relies on a prior Select(true).
	/// </summary>
	private Animator m_clickAnim;

    public void OnPointerEnter(PointerEventData eventData) {
		// Hover enter and exit are only handled while the cursor is visible.
		if(Cursor.visible)
        	PointerEnter();
    }
    public void OnPointerExit(PointerEventData eventData) {
		if(Cursor.visible)
        	PointerExit();
    }
    public void OnPointerClick( PointerEventData eventData ) {
        if ( eventData.button == PointerEventData.InputButton.Left )
            Click();
    }
    /// <summary>
    /// Returns true and deselects the slot when it is selected but the pointer has left it, closing
    /// the selector and clearing slot info; otherwise it changes nothing and returns false.
    /// </summary>
    public bool IsInteracting()
    {
        if(!mouseOver && selected)
        {
            HideOption();
            mouseOver = false;
			Select(false, InventoryManager.instance.GetClickSlotAnim(), InventoryManager.instance.GetIdleSlotAnim());
            InventoryManager.instance.CleanSlotInfo();
            return true;
        }

		return false;
    }

    public void SetDefaultSprite(Sprite sprite)
    {
        if(img == null)
        {
            img = GetComponent<Image>();
        }
        img.sprite = sprite;
    }

    public void SetIndex(int pRow, int pColumn)
    {
        row = pRow;
        column = pColumn;
    }

    public int GetRow()
    {
        return row;
    }


    public int GetColumn()
    {
        return column;
    }

    public void Select(bool select, Animator clickAnim, RectTransform idleAnim)
    {
        if(img == null)
        {
            img = GetComponent<Image>();
        }
        
        selected = select;
        // Selected and mouseOver are always set together here, which IsInteracting relies on.
        mouseOver = select;
        if(select)
        {
            // Drawing last puts the selected slot above its neighbours.
            transform.SetAsLastSibling();
            img.sprite = InventoryManager.instance.GetSlotInventoryFocus()[1];            

            clickAnim.transform.SetParent(transform);
            idleAnim.transform.SetParent(transform);

            // As first child the click animation draws behind the slot's other children.
            clickAnim.transform.SetAsFirstSibling();

            idleAnim.gameObject.SetActive(true);

            m_clickAnim = clickAnim;

            // Zeroing the anchored positions puts both animations at the slot's anchor point after
            // re-parenting.
            idleAnim.anchoredPosition = Vector3.zero;
            m_clickAnim.GetComponent<RectTransform>().anchoredPosition = Vector3.zero;
        }
        else
        {
            img.sprite = InventoryManager.instance.GetSlotInventoryFocus()[0];
            idleAnim.gameObject.SetActive(false);
			// Cleared on deselect; ShowOption needs it set again by Select(true).
			m_clickAnim = null;
        }
    }


    public void ShowOption()
    {
        GameObject optionSelector = InventoryManager.instance.GetOptionSelectorObj();
        if(!optionSelector.activeSelf)
        {

            // With no interactions the menu stays closed and a negative animation and drop sound
            // play.
            if(InventoryManager.instance.CountAmountInteractions() > 0)
            {
                m_clickAnim.SetTrigger("positive");
                Transform prevParent =  optionSelector.transform.parent;

                optionSelector.transform.SetParent(transform);

                // The border is reset to the stored position each time because the selector moves
                // between slots.
                InventoryManager.instance.GetOptionSelectorBorder().anchoredPosition = InventoryManager.instance.m_optionSelectorPosition;

                optionSelector.SetActive(true);
                Hightlight(true);
                SoundManager.instance.PlaySFX(SoundManager.FxIndexes.ITEM_OPTIONS);
            }
            else
            {
                m_clickAnim.SetTrigger("negative");
                SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DROP);
            }
        }
        else
        {

            // Closing the selector returns the slot from the highlighted sprite to the focused
            // one.
            img.sprite = InventoryManager.instance.GetSlotInventoryFocus()[1];            
            optionSelector.SetActive(false);
            SoundManager.instance.PlaySFX(SoundManager.FxIndexes.DROP);
        }
    }

    public void Hightlight(bool value)
    {
        if(value)
        {
            img.sprite = InventoryManager.instance.GetSlotInventoryFocus()[2];
        }
        else
        {
            img.sprite = InventoryManager.instance.GetSlotInventoryFocus()[1];
        }
    }

    public void HideOption()
    {
        InventoryManager.instance.GetOptionSelectorObj().SetActive(false);
    }

    public void Click()
    {
        if(!selected)
            return;

        // Select(true) adds the two shared animation objects as children, so more than two
        // children is taken to mean this slot already holds them; otherwise the click first
        // selects the slot.
        if(transform.childCount > 2)
        {
            ShowOption();
        }
        else
        {
            mouseOver = true;
            InventoryManager.instance.SelectSlot(row, column, true);
            Select(true, InventoryManager.instance.GetClickSlotAnim(), InventoryManager.instance.GetIdleSlotAnim());
        }
    }

    public void PointerEnter()
    {
        mouseOver = true;

        if(!InventoryManager.instance.GetOptionSelectorObj().activeSelf)
        {
            float axisVertical = GameManager.instance.matrixNavigation.GetVerticalAxis();
            float axisHorizontal = GameManager.instance.matrixNavigation.GetHorizontalAxis();
            bool movingKeyboard = GameManager.instance.matrixNavigation.MovingSlotsByKeyboard();

            // Hover only selects when neither axis is moving and keyboard slot movement is off.
            if(axisVertical == 0 && axisHorizontal == 0 && !movingKeyboard)
            {
                SoundManager.instance.PlaySFX(InventoryManager.instance.GetSlotNavigationSFX());
                InventoryManager.instance.SelectSlot(row, column, true);
                InventoryManager.instance.SetIndexes(row, column);
                
                Select(true, InventoryManager.instance.GetClickSlotAnim(), InventoryManager.instance.GetIdleSlotAnim());
            }
        }
    }

    public void PointerExit()
    {
        mouseOver = false;
        // While the selector is open, leaving the slot keeps it selected so the menu stays
        // attached.
        if(!InventoryManager.instance.GetOptionSelectorObj().activeSelf)
        {
            Select(false, InventoryManager.instance.GetClickSlotAnim(), InventoryManager.instance.GetIdleSlotAnim());
            InventoryManager.instance.CleanSlotInfo();
        }
    }
    
    
}
