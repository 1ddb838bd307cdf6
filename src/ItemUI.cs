/*
 * The on-screen stack of one inventory item. It holds the id, the quantity shown as "x" plus the
 * number in its first child Text, its grid row and column, and the parent SlotItem that receives
 * left clicks. Inventory drives it: the Initialize overloads are used for new or pooled objects,
 * quantity changes come through IncreaseQuantity and DecreaseQuantity, and SetSlotPosition follows
 * each move. DoSomeAction applies the item's XML actions. "Sede" and "Fome" stat changes go to
 * PlayerData unless the bar is at its limit, and create_item actions add items to the inventory.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Xml;

public class ItemUI : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    Text quantityText;
    /// <summary>
    /// Set only by SetSlotPosition; Inventory reads them when removing the stack.
    /// </summary>
    int row, column;
    [SerializeField]
    int id;
    int quantity = 1;
    /// <summary>
    /// Re-read from the transform parent, so it must be refreshed after each reparent.
    /// </summary>
    SlotItem slotParent;

    [SerializeField]
    RectTransform m_rect;

    public int GetId()
    {
        return this.id;
    }

    public void Initialize(int pId, string prefab, int pQuantity = 1)
    {
        id = pId;
        quantity = pQuantity;
        // Requires the first child to carry a Text component.
        quantityText = this.transform.GetChild(0).GetComponent<Text>();
        quantityText.text = "x" + quantity.ToString();
        slotParent = this.transform.parent.GetComponent<SlotItem>();
        m_rect = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Overload for a reused object. It relies on quantityText and m_rect already set by the first
    /// overload or the serialized fields.
    /// </summary>
    public void Initialize(int pQuantity = 1)
    {

        quantity = pQuantity;
        quantityText.text = "x" + quantity.ToString();
        slotParent = this.transform.parent.GetComponent<SlotItem>();
        // Fixed offset inside the slot; the Vector3 converts to Vector2, dropping z.
        m_rect.anchoredPosition = new Vector3(0f, 6.24f, 0f);
    }

    public void IncreaseQuantity(int pQuantity)
    {
        quantity += pQuantity;
        UpdateQuantity();
    }

    private void UpdateQuantity()
    {
        quantityText.text = "x" + quantity.ToString();
    }

    public int GetQuantity()
    {
        return quantity;
    }

    public bool DecreaseQuantity(int pQuantity)
    {
        // The quantity can go below zero. For example, 2 minus 3 gives -1, and the call returns
        // true.
        this.quantity -= pQuantity;
        UpdateQuantity();

        if (this.quantity <= 0)
            return true;

        return false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            this.slotParent.Click();
        }
    }

    // Usado no Inventory para verificar se pode consumir este item pra nao atrapalhar algumas situacoes
    public bool IsConsumable()
    {
        // The item is true for any change_stat action, whatever the stat.
        Item itemInfo = LoadItemsXML.instance.GetItem(id);
        XmlNode stat = itemInfo.GetAction("change_stat");

        if (stat != null)
            return true;

        return false;
    }

    // Return true se nao pode aumentar mais a barra ou diminuir mais a barra.
    private bool DisableConsumption (float percentage, float valueToAdd)
    {
        // Raising is blocked only above MAX_VALUE_CONSUMPTION, so 95 passes and 95.5 does not.
        // Lowering is blocked below 1, and a zero change is never blocked.
        if (valueToAdd > 0)
        {
            if (percentage > Inventory.MAX_VALUE_CONSUMPTION)
                return true;
            return false;
        }
        else if (valueToAdd < 0)
        {
            if (percentage < 1)
                return true;
            return false;
        }
        return false;
    }

    // Vai atualizar e verificar as actions possiveis para o item (ler o txt para recuperar melhor).
    // Mesmo se a action nao puder ser efetivada pq o stat ja esta em 100% nao vai remover a action do item.
    // Retorna se nao pode aumentar o sede ou fome.
    public bool[] DoSomeAction()
    {
        Item itemInfo = LoadItemsXML.instance.GetItem(id);
        XmlNodeList actionNodes = itemInfo.GetActions();
        Dictionary<string, float> statsThatCanBeChanged = new Dictionary<string, float>();
        List<int> itemsToCreate = new List<int>();
        // Index 0 means thirst is blocked, 1 means hunger is blocked, and 2 means the actions were
        // applied.
        bool[] preventConsumption = new bool[3] { false, false, false };

        int numberOfStatsThatChange = 0;
        foreach (XmlNode actionNode in actionNodes)
        {
            switch (actionNode.Attributes["type"].Value)
            {
                case "change_stat":
                {
                    // Invariant culture makes "12.5" parse the same on any locale; non-numeric
                    // text throws.
                    float value = float.Parse(actionNode.InnerText, System.Globalization.CultureInfo.InvariantCulture);
                    string statName = actionNode.Attributes["name"].Value;

                    if (statName == "Sede")
                    {
                        numberOfStatsThatChange++;
                        if (DisableConsumption(PlayerData.instance.GetHydration(), value))
                        {
                            preventConsumption[0] = true;
                        }
                        else
                        {
                            preventConsumption[0] = false;
                            // Add throws if two change_stat nodes for the same stat are both
                            // allowed, so each stat may appear once.
                            statsThatCanBeChanged.Add(statName, value);
                        }
                    }
                    else if (statName == "Fome")
                    {
                        numberOfStatsThatChange++;
                        if (DisableConsumption(PlayerData.instance.GetHunger(), value))
                        {
                            preventConsumption[1] = true;
                        }
                        else
                        {
                            preventConsumption[1] = false;
                            statsThatCanBeChanged.Add(statName, value);
                        }
                    }

                    // If both stats are blocked, it returns at once with [2] false, and later
                    // nodes, including create_item, are skipped.
                    if (preventConsumption[0] && preventConsumption[1])
                        return preventConsumption;

                    break;
                }
                case "create_item":
                {
                    // For create_item, the "name" attribute holds the id of the item to create.
                    Item item = LoadItemsXML.instance.GetItem(int.Parse(actionNode.Attributes["name"].Value));
                    if (item != null)
                    {
                        itemsToCreate.Add(item.GetId());
                    }
                    break;
                }
            }
        }

        // An item that changes a single stat is refused when that stat is blocked. If it changes
        // both and only one is blocked, the other still applies. For example, Sede +20 and Fome +5
        // with hydration at 97 returns [0] true and applies hunger +5.
        if (numberOfStatsThatChange == 1)
        {
            if (preventConsumption[0] || preventConsumption[1])
                return preventConsumption;
        }

        float hunger = 0f;
        float hydration = 0f;
        foreach (KeyValuePair<string, float> item in statsThatCanBeChanged)
        {
            switch (item.Key)
            {
                case "Fome":
                    hunger = item.Value;
                    break;
                case "Sede":
                    hydration = item.Value;
                    break;
                default:
                    Debug.Log("Invalid stat.");
                    break;
            }
        }
        // An event is raised per stat only when that stat actually changes.
        if (hunger != 0)
        {
            GameEvents.ConsumeItem(this.id, true, hunger);
        }
        if (hydration != 0)
        {
            GameEvents.ConsumeItem(this.id, false, hydration);
        }
        // A stat that is blocked or not listed is passed as 0.
        PlayerData.instance.AddHungerAndHydration(hunger, hydration);

        for (int i = 0; i < itemsToCreate.Count; i++)
        {
            // Uses AddItem's defaults: event, notification and save. A full grid drops the item.
            Inventory.AddItem(itemsToCreate[i]);
        }

        preventConsumption[2] = true;
        return preventConsumption;
    }

    public void SetSlotPosition (int pRow, int pColumn)
    {
        // The ItemUI is reparented first, and then this is called, so slotParent matches the new
        // slot.
        this.row = pRow;
        this.column = pColumn;
        slotParent = transform.parent.GetComponent<SlotItem>();
    }

    public int GetSlotRow()
    {
        return this.row;
    }

    public int GetSlotColumn()
    {
        return this.column;
    }
}
