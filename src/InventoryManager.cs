using UnityEngine;
using UnityEngine.UI;

// The inventory grid of the in-game menu. It numbers the grid's SlotItems (row by row), fills
// Inventory at the start with the pool of item tiles, places item tiles in the slots and takes
// them back, keeps the selected slot and shows its item's name and description, and moves the
// selection with the keys or the stick (MatrixNavigation) while the inventory tab shows; the
// confirm key clicks the selected slot, opening its option list. Its object must be active from
// the scene's start; the grid itself may sit in the inventory tab.
public class InventoryManager : MonoBehaviour
{
    public static InventoryManager instance;

    // Item tile prefabs (Item.GetPrefabName) for items without a tile in the pool.
    private const string ITEMS_UI_PATH = "Items/ItemsUI/";

    [SerializeField]
    private Transform slotsParent;
    [SerializeField]
    private Transform itemsPool;
    [SerializeField]
    private GameObject optionSelector;
    [SerializeField]
    private RectTransform optionSelectorBorder;
    [SerializeField]
    private Animator clickSlotAnim;
    [SerializeField]
    private RectTransform idleSlotAnim;
    // 0 normal, 1 focused, 2 highlighted (option list open).
    [SerializeField]
    private Sprite[] slotInventoryFocus;
    [SerializeField]
    private Text itemName;
    [SerializeField]
    private Text itemDescription;
    [SerializeField]
    private float changeSlotAceleration = 10;
    [SerializeField]
    private float minTimeHolding = 2;

    public Vector2 m_optionSelectorPosition;
    public SlotItem[,] slotsMatrix;

    private SlotItem selectedSlot;
    private int selectedRow;
    private int selectedColumn;
    private int navigationRow;
    private int navigationColumn;
    private bool optionsWereOpen;

    void Awake()
    {
        instance = this;

        slotsMatrix = new SlotItem[Inventory.NUM_ROWS, Inventory.NUM_COLUMNS];
        for (int i = 0; i < Inventory.GetSlotsCount(); i++)
        {
            int row = i / Inventory.NUM_COLUMNS;
            int column = i % Inventory.NUM_COLUMNS;
            slotsMatrix[row, column] = slotsParent.GetChild(i).GetComponent<SlotItem>();
            slotsMatrix[row, column].SetIndex(row, column);
        }
    }

    void Start()
    {
        Inventory.InitializeInventory(itemsPool);
    }

    void Update()
    {
        // The option list reads the same keys, so the grid waits a frame after it closes.
        if (GameManager.instance.GetState() == GameManager.States.INVENTORY_MENU && !optionSelector.activeSelf && !optionsWereOpen)
        {
            MatrixNavigation.MatrixPosition position = GameManager.instance.matrixNavigation.GetPosition(changeSlotAceleration, minTimeHolding, Inventory.NUM_ROWS, Inventory.NUM_COLUMNS, false);
            if (position.row != navigationRow || position.column != navigationColumn)
            {
                navigationRow = position.row;
                navigationColumn = position.column;
                SoundManager.instance.PlaySFX(GetSlotNavigationSFX());
                SelectNavigationSlot();
            }
            else if ((InputController.HasJoystick() && InputController.GetKeyDown(InputController.A_BUTTON)) || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.Return))
            {
                if (selectedSlot != slotsMatrix[navigationRow, navigationColumn])
                {
                    SelectNavigationSlot();
                }
                slotsMatrix[navigationRow, navigationColumn].Click();
            }
        }
        optionsWereOpen = optionSelector.activeSelf;
    }

    private void SelectNavigationSlot()
    {
        SelectSlot(navigationRow, navigationColumn, true);
        selectedSlot.Select(true, clickSlotAnim, idleSlotAnim);
    }

    public void SelectSlot(int row, int column, bool showInfo)
    {
        if (selectedSlot != null && selectedSlot != slotsMatrix[row, column])
        {
            selectedSlot.Select(false, clickSlotAnim, idleSlotAnim);
        }
        selectedSlot = slotsMatrix[row, column];
        selectedRow = row;
        selectedColumn = column;
        if (showInfo)
        {
            ShowItemInfo(GetSelectedItemId());
        }
    }

    // The pointer's slot becomes the start of the key and stick navigation.
    public void SetIndexes(int row, int column)
    {
        navigationRow = row;
        navigationColumn = column;
        GameManager.instance.matrixNavigation.SetPosition(row, column);
    }

    public void CleanSlotInfo()
    {
        selectedSlot = null;
        ShowItemInfo(-1);
    }

    private void ShowItemInfo(int id)
    {
        if (id < 0)
        {
            itemName.text = string.Empty;
            itemDescription.text = string.Empty;
            return;
        }
        Item item = LoadItemsXML.instance.GetItem(id);
        itemName.text = item.GetTranslatedName(TranslationManager.language);
        itemDescription.text = item.GetTranslatedDescription(TranslationManager.language);
    }

    // Closes the option list of the selected slot and shows what the slot holds now.
    public void HideOptions()
    {
        if (optionSelector.activeSelf)
        {
            slotsMatrix[selectedRow, selectedColumn].ShowOption();
        }
        ShowItemInfo(GetSelectedItemId());
    }

    public int GetSelectedItemId()
    {
        return Inventory.slots[selectedRow, selectedColumn];
    }

    public int CountAmountInteractions()
    {
        int id = GetSelectedItemId();
        if (id < 0)
        {
            return 0;
        }
        return LoadItemsXML.instance.GetItem(id).GetAmountInteractions();
    }

    // A pooled tile goes back into its slot.
    public GameObject InstantiateUIItem(ItemUI itemUI, int id, string prefabName, Vector2 slot, int quantity)
    {
        itemUI.transform.SetParent(slotsMatrix[(int)slot.x, (int)slot.y].transform, false);
        itemUI.gameObject.SetActive(true);
        itemUI.Initialize(quantity);
        return itemUI.gameObject;
    }

    public GameObject InstantiateUIItem(int id, string prefabName, Vector2 slot, int quantity)
    {
        GameObject itemObj = Instantiate(Resources.Load<GameObject>(ITEMS_UI_PATH + prefabName), slotsMatrix[(int)slot.x, (int)slot.y].transform, false);
        itemObj.GetComponent<ItemUI>().Initialize(id, prefabName, quantity);
        return itemObj;
    }

    // The tile goes back to the pool, where Inventory finds it again by its id.
    public void RemoveUIItem(GameObject itemObj, int row, int column)
    {
        itemObj.transform.SetParent(itemsPool, false);
        itemObj.SetActive(false);
        if (row == selectedRow && column == selectedColumn)
        {
            ShowItemInfo(-1);
        }
    }

    public void SetDefaultSprite(int row, int column, int spriteIndex)
    {
        slotsMatrix[row, column].SetDefaultSprite(slotInventoryFocus[spriteIndex]);
    }

    public Sprite[] GetSlotInventoryFocus()
    {
        return slotInventoryFocus;
    }

    public Animator GetClickSlotAnim()
    {
        return clickSlotAnim;
    }

    public RectTransform GetIdleSlotAnim()
    {
        return idleSlotAnim;
    }

    public GameObject GetOptionSelectorObj()
    {
        return optionSelector;
    }

    public RectTransform GetOptionSelectorBorder()
    {
        return optionSelectorBorder;
    }

    public SoundManager.FxIndexes GetSlotNavigationSFX()
    {
        return SoundManager.FxIndexes.SLOT_NAV;
    }
}
