/*
 * Keeps the player's inventory as static state over a NUM_ROWS by NUM_COLUMNS grid. slots holds an
 * item id per cell, or -1 when empty. items maps each held id to its one on-screen ItemUI stack.
 * poolAvailableItems keeps the ItemUI objects of removed ids for reuse. InitializeInventory must
 * run before any other call: it builds these structures, fills the pool and restores the saved
 * contents. Adding an id goes through AddItem and CreateItem into the first free cell. Removing
 * stops at RemoveFromInventory once a stack's quantity reaches zero, which returns the UI to the
 * pool, frees the cell, saves and raises RemoveItem.
 */
using System.Xml.XPath;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inventory
{
    /// <summary>
    /// One entry per distinct id; the stack count lives in the ItemUI.
    /// </summary>
    public static Dictionary<int, ItemUI> items; // Id e ItemUI 
    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so the pool can hold only one object per id.
    /// </summary>
    private static Dictionary<int, ItemUI> poolAvailableItems;
    public static int[,] slots;

    /// <summary>
    /// slots is sized from these values in InitializeInventory, so changing them afterwards puts
    /// the counts and the array out of step.
    /// </summary>
    public static int NUM_ROWS = 4;
    public static int NUM_COLUMNS = 6;
    // Se estiver acima deste valor, a porcentagem não pode aumentar mais.
    public static float MAX_VALUE_CONSUMPTION = 95f;

    static bool empty; // Para saber se o Inventario esta vazio.
    /// <summary>
    /// Counts occupied cells, not item units. CountEmptySlots, IsFull and the early exit in
    /// SortFoodsFirst rely on it.
    /// </summary>
    static int filledSlots; // Mantem o controle de quantos slots preenchidos no Inventario, ja que nem todo espaco é pra esta sendo usado.
    
    // Create and initialize all the necessary elements.
    public static void InitializeInventory(Transform itemsPoolParent)
    {
        items = new Dictionary<int, ItemUI>();
        slots = new int[NUM_ROWS, NUM_COLUMNS];
        poolAvailableItems = new Dictionary<int, ItemUI>();

        // Primeiro coloca tudo como -1, mostrando que tudo esta vazio ainda.
        for (int i = 0; i < NUM_ROWS; i++)
            for (int j = 0; j < NUM_COLUMNS; j++)
                slots[i, j] = -1;

        // Pool of objects.
        foreach (Transform itemsPool in itemsPoolParent)
        {
            ItemUI itemUI = itemsPool.GetComponent<ItemUI>();
            // Every child of itemsPoolParent needs an ItemUI, and their ids must be distinct or
            // Add throws.
            poolAvailableItems.Add(itemUI.GetId(), itemUI);
        }

        empty = true;
        filledSlots = 0;

        // Runs last because AddItem needs the grid, the pool and the counters in place.
        LoadSavedItems();
    }

    public static void LoadSavedItems()
    {
        // Id to quantity, as written by SaveInventory.
        Dictionary<int, int> carriedItems = SaveLoadManager.GetItems();

        foreach (KeyValuePair<int, int> item in carriedItems)
        {
            // No event, no notification and no save, so restoring neither re-saves nor announces
            // the items.
            AddItem(item.Key, item.Value, false, false, false);
        }
    }

    #region Inventory Manager
    /// <summary>
    /// Remove o objeto efetivamente do inventario, se ele for == 0.
    /// </summary>
    /// <param name="id"> id do item. </param>
    /// <param name="remove"> Informa se deve remover de fato do itemUI. </param>
    private static bool RemoveFromInventory(int id, bool remove)
    {
        // Verifica se precisa de fato remover do inventario.
        if (remove)
        {
            // The stored row and column are read before the entry is removed from items.
            InventoryManager.instance.RemoveUIItem(items[id].gameObject, items[id].GetSlotRow(), items[id].GetSlotColumn());
            poolAvailableItems.Add(id, items[id]);
            items.Remove(id);

            RemoveItemFromSlots(id);

            filledSlots--;

            if (filledSlots == 0)
            {
                empty = true;
            }

            // Saved after the removal, so the save no longer lists the id.
            SaveLoadManager.SaveInventory(items);
            GameEvents.RemoveItem();

            return true;
        }

        // Ainda possui o objeto compativel dentro do Inventario.
        return false;
    }

    /// <summary>
    /// Remove o objeto do Inventario inteiramente.
    /// </summary>
    public static bool RemoveCompletelyItem(int id)
    {
        if (items.ContainsKey(id))
        {
            ItemUI itemUI = items[id];
            // Subtracts the whole current quantity, so the stack reaches exactly 0 and is removed.
            bool remove = itemUI.DecreaseQuantity(itemUI.GetQuantity());
            SaveLoadManager.SaveInventory(items);

            return RemoveFromInventory(id, remove);
        }

        return false;
    }

    /// <summary>
    /// Remove determinado item caso exista.
    /// </summary>
    /// <param name="id"> Id do item. </param>
    /// <param name="quantity"> Quantidade do mesmo item. </param>
    public static bool RemoveItem(int id, int quantity = 1)
    {
        if (items.ContainsKey(id))
        {
            ItemUI itemUI = items[id];
            // For example, a stack of 3 with RemoveItem(id, 2) drops to 1 and the call returns
            // false. A further RemoveItem(id) reaches 0, removes the stack and returns true. An id
            // that is not held also returns false.
            bool remove = itemUI.DecreaseQuantity(quantity);
            SaveLoadManager.SaveInventory(items);

            return RemoveFromInventory(id, remove);
        }

        return false;
    }

    /// <summary>
    /// Remove tudo do Inventario.
    /// </summary>
    public static void Clear()
    {
        // Subtracts 99 from each stack. Only stacks of 99 or fewer reach zero and leave the grid.
        for (int row = 0; row < NUM_ROWS; row++)
        {
            for (int column = 0; column < NUM_COLUMNS; column++)
            {
                // RemoveFromInventory resets removed cells to -1 during the loop, so each stack is
                // handled once.
                if (slots[row, column] != -1)
                {
                    ItemUI itemUI = items[slots[row, column]];
                    bool remove = itemUI.DecreaseQuantity(99);
                    SaveLoadManager.SaveInventory(items);

                    RemoveFromInventory(slots[row, column], remove);
                }
            }
        }
    }

    /// <summary>
    /// Remove da matriz de controle do inventario.
    /// </summary>
    /// <param name="id"> Id do objeto. </param>
    public static void RemoveItemFromSlots(int id)
    {
        // Scans the whole grid and clears every cell holding the id.
        for (int row = 0; row < NUM_ROWS; row++)
        {
            for (int column = 0; column < NUM_COLUMNS; column++)
            {
                if (slots[row, column] == id)
                {
                    slots[row, column] = -1;
                }
            }
        }
    }

    public static void DropItemsDuringDeath()
    {
        for (int row = 0; row < NUM_ROWS; row++)
        {
            for (int column = 0; column < NUM_COLUMNS; column++)
            {
                // For each occupied cell, items flagged to drop after death are removed. Drinkable
                // ones first add one of item 2002 without an event or save, and
                // RemoveCompletelyItem then saves.
                if (slots[row, column] >= 0)
                {
                    Item item = LoadItemsXML.instance.GetItem(slots[row, column]);
                    if (item.IsDroppedAfterDeath())
                    {
                        if (item.IsDrinkable())
                        {
                            AddItem(2002, 1, false, false, false);
                        }
                        RemoveCompletelyItem(item.GetId());
                    }
                }
            }
        }
    }
    #endregion

    #region Inventory Manager Connection
    public static void AddItem(int id, int quantity = 1, bool triggerEvent = true, bool notify = true, bool save = true)
    {
        // GetItem may give null for an unknown id. An id that is not already held is then ignored.
        Item item = LoadItemsXML.instance.GetItem(id);

        bool added = false;

        // An existing stack only grows, so no cell is taken and filledSlots is unchanged.
        if (items.ContainsKey(id))
        {
            items[id].IncreaseQuantity(quantity);
            added = true;
        }
        else
        {
            if (item != null)
            {
                // CreateItem returns false when the grid is full, and the item is dropped.
                added = CreateItem(item, quantity);
                
                if(added)
                {
                    filledSlots++;
                }
            }
        }    

        if(added)
        { 
            empty = false;
        }

        // The save runs even when nothing was added.
        if (save)
        {
            SaveLoadManager.SaveInventory(items);
        }

        if (triggerEvent && added)
        {
            // GetItem fires only when the item was actually added.
            GameEvents.GetItem(id, quantity, notify);
        }
    }

    private static bool CreateItem(Item item, int quantity)
    {
        // Returns (-1, -1) when the grid is full; x is the row and y the column.
        Vector2 emptySlot = GetNearestEmptySlot();

        // Existe slot disponivel.
        if (emptySlot.x >= 0)
        {
            int id = item.GetId();

            ItemUI itemUI;

            // O item ja esta na pool e pode ser reutilizado.
            if (poolAvailableItems.ContainsKey(id))
            {
                itemUI = poolAvailableItems[id];
                poolAvailableItems.Remove(id);

                // The pooled object is handed back to InventoryManager to be placed in the chosen
                // cell.
                InventoryManager.instance.InstantiateUIItem(itemUI, id, item.GetPrefabName(), emptySlot, quantity);
            }
            // O item nao possui uma instancia ainda.
            else
            {
                itemUI = InventoryManager.instance.InstantiateUIItem(id, item.GetPrefabName(), emptySlot, quantity).GetComponent<ItemUI>();
            }

            items.Add(id, itemUI);
            // This must follow items.Add, because AddInSlot reads items[id].
            AddInSlot((int)emptySlot.x, (int)emptySlot.y, id);
            return true;
        }

        return false;
    }

    private static void AddInSlot (int i, int j, int id)
    {
        slots[i, j] = id;
        items[id].SetSlotPosition(i, j);
    }
    #endregion

    #region Regras Inventario
    public static int CountEmptySlots()
    {
        // With the default 4 by 6 grid and 5 occupied cells, this gives 24 - 5 = 19.
        return GetSlotsCount() - filledSlots;
    }

    public static int GetItemQuantity(int id)
    {
        if (items.ContainsKey(id))
            return items[id].GetQuantity();
        else
            return 0;
    }

    /// <summary>
    /// Scans row by row. If cells (0,0) and (0,1) are taken and (0,2) is free, it returns (0,2).
    /// </summary>
    public static Vector2 GetNearestEmptySlot()
    {
        Vector2 emptySlot = new Vector2(-1, -1);
        // Uses the filledSlots counter to skip the scan on a full grid.
        if (CountEmptySlots() == 0)
            return emptySlot;

        for (int i = 0; i < NUM_ROWS; i++)
        {
            for (int j = 0; j < NUM_COLUMNS; j++)
            {
                if (slots[i, j] < 0)
                    return new Vector2(i, j);
            }
        }

        return emptySlot;
    }

    /// <summary>
    /// Coloca os consumiveis na primeira posicao do inventario se possivel
    /// </summary>
    public static void SortFoodsFirst()
    {
        // notFoodIds and positions are parallel lists of non-food ids and their cells, in the
        // order they were met. emptyPositions lists free cells still open to fill.
        List<int> notFoodIds = new List<int>();
        List<Vector2> positions = new List<Vector2>();
        List<Vector2> emptyPositions = new List<Vector2>();
        int temp = 0;
        int numberOfSwapped = 0;
        for (int row = 0; row < Inventory.NUM_ROWS; row++)
        {
            for (int j = 0; j < Inventory.NUM_COLUMNS; j++)
            {
                // Example: cell (0,0) holds a tool A and (0,1) holds a food F. A is recorded with
                // its cell. F then finds no free cell but does find A, so F moves to (0,0), A
                // moves to (0,1), and A is re-listed at (0,1).
                if (slots[row, j] > 0)
                {
                    temp++;
                    Item item = LoadItemsXML.instance.GetItem(slots[row, j]);
                    if (item.IsDrinkable() || item.IsEatable())
                    {
                        // A food takes the oldest free cell seen before it. Its own cell becomes
                        // free and joins the end of the list.
                        if (emptyPositions.Count > 0)
                        {
                            Swap(ref emptyPositions, row, j);
                            slots[row, j] = -1;
                            InventoryManager.instance.SetDefaultSprite(row, j, 0);
                            emptyPositions.Add(new Vector2(row, j));
                            numberOfSwapped++;
                        }
                        else if (notFoodIds.Count > 0)
                        {
                            Swap(ref positions, row, j);

                            int indexTemp = notFoodIds[0];
                            notFoodIds.RemoveAt(0);

                            slots[row, j] = indexTemp;
                            InsertItemInSlot(indexTemp, row, j);

                            notFoodIds.Add(indexTemp);

                            positions.Add(new Vector2(row, j));

                            numberOfSwapped++;
                        }
                    }
                    else
                    {
                        positions.Add(new Vector2(row, j));
                        notFoodIds.Add(slots[row, j]);
                    }
                }
                else
                {
                    // temp counts occupied cells visited. Once all of them have been seen, the
                    // next free cell ends the scan, and setting row to NUM_ROWS stops the outer
                    // loop after the break.
                    if (temp == filledSlots)
                    {
                        row = Inventory.NUM_ROWS;
                        break;
                    }
                    emptyPositions.Add(new Vector2(row, j));
                }
            }
        }

        // Second pass: each remaining free cell is filled with the last-listed non-food, whose old
        // cell is then set to -1.
        for (int i = 0; i < emptyPositions.Count; i++)
        {
            if (notFoodIds.Count > 0)
            {
                int previousRow = (int)emptyPositions[i].x;
                int previousColumn = (int)emptyPositions[i].y;

                int lastIndex = notFoodIds.Count - 1;

                int newRow = (int)positions[lastIndex].x;
                int newColumn = (int)positions[lastIndex].y;

                InsertItemInSlot(newRow, newColumn, previousRow, previousColumn);

                slots[newRow, newColumn] = -1;

                notFoodIds.RemoveAt(lastIndex);
                positions.RemoveAt(lastIndex);

                numberOfSwapped++;
            }
        }
    }

    /// <summary>
    /// Moves the item at the given cell to the first listed position and drops that position from
    /// the list. The source cell in slots is left for the caller to clear or overwrite.
    /// </summary>
    private static void Swap(ref List<Vector2> positions, int previousRow, int previousColumn)
    {
        int newRow = (int)positions[0].x;
        int newColumn = (int)positions[0].y;
        positions.RemoveAt(0);
        InsertItemInSlot(previousRow, previousColumn, newRow, newColumn);
    }

    /// <summary>
    /// Reparents the UI under the target slot and copies the id; the source cell is not cleared.
    /// </summary>
    private static void InsertItemInSlot(int previousRow, int previousColumn, int newRow, int newColumn)
    {
        ItemUI itemUI = items[slots[previousRow, previousColumn]];
        itemUI.transform.SetParent(InventoryManager.instance.slotsMatrix[newRow, newColumn].transform, false);
        itemUI.SetSlotPosition(newRow, newColumn);

        slots[newRow, newColumn] = slots[previousRow, previousColumn];
    }

    /// <summary>
    /// Reparents the UI by id only; slots is not touched.
    /// </summary>
    private static void InsertItemInSlot (int id, int newRow, int newColumn)
    {
        ItemUI itemUI = items[id];
        itemUI.transform.SetParent(InventoryManager.instance.slotsMatrix[newRow, newColumn].transform, false);
        itemUI.SetSlotPosition(newRow, newColumn);
    }

    /// <summary>
    /// Retorna se algum objeto esta dentro do Inventario.
    /// </summary>
    public static bool IsEmpty()
    {
        return empty;
    }


    public static int GetSlotsCount()
    {
        return NUM_ROWS * NUM_COLUMNS;
    }

    /// <summary>
    /// Qual a capacidade de itens no inventario.
    /// </summary>
    public static int GetAmountFilledSlots()
    {
        return filledSlots;
    }

    /// <summary>
    /// Verifica se o Inventario esta cheio.
    /// </summary>
    public static bool IsFull()
    {
        // Bases the answer on the filledSlots counter, not on a scan of slots.
        if (CountEmptySlots() > 0)
            return false;
        return true; 
    }
    #endregion
}
