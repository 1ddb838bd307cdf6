// The inventory through the host: the in-game menu, the grid, an item's options, eating and drinking; and the rules they rest on.
using System;
using System.IO;
using Xunit;

public class InventoryTests : GameTest
{
    [Fact]
    public void MenuShowsItemsEatDrinkDropCloseAndKeptOnLoad()
    {
        // the beans' single option first: the corn's hidden options show again
        var o = Host.Run("goto Ground1001_0\ngoto Ground1001_1\ngoto Ground2001_5\ngoto Ground1002_3\nkey Tab\nwait 1\nhover Slot2\nclick Slot2\nkey Escape\nhover Slot0\nclick Slot0\nscreen");
        Assert.DoesNotContain("Exception", o);
        Assert.Contains("state: INVENTORY_MENU", o);
        Assert.Contains("Slot0/Milho(Clone)/Quantity: x2", o);
        Assert.Contains("Slot1/PoteAgua(Clone)/Quantity: x1", o);
        Assert.Contains("Inventory/ItemName: Corn", o);
        Assert.Contains("Option1/Label: Eat", o);
        var hunger = PlayerData.instance.GetHunger();
        Host.Run("click Option1");
        Assert.Equal(hunger + 5f, PlayerData.instance.GetHunger(), 3);
        Assert.Equal(1, Inventory.GetItemQuantity(1001));
        Host.Run("click Slot0\nclick Option1");
        Assert.Equal(1, Inventory.GetItemQuantity(1001));
        o = Host.Run("hover Slot1\nclick Slot1\nscreen\nclick Option1\nhover Slot0\nclick Slot0\nclick Option0\nkey Escape\nwait 1\nscreen");
        Assert.Contains("Option1/Label: Drink", o);
        Assert.InRange(PlayerData.instance.GetHydration(), 99f, 100f);
        Assert.Equal(new[] { 0, 0, 1 }, new[] { Inventory.GetItemQuantity(2001), Inventory.GetItemQuantity(1001), Inventory.GetItemQuantity(2002) });
        Assert.Contains("state: Playing", o);
        o = Host.Run("key Escape\nwait 1\nclick Save\nclick Quit\nwait 1\nclick Yes\nwait 5\nclick Slot0\nwait 6.5\nkey Tab\nwait 1\nscreen");
        Assert.Contains("Slot1/Pote(Clone)/Quantity: x1", o);
    }

    // A food with two stats gives the one not yet full; with both full it is refused and nothing changes.
    [Fact]
    public void TwoStatFoodGivesTheStatNotFullAndIsRefusedWhenBothAre()
    {
        Inventory.AddItem(1005, 2);
        var p = PlayerData.instance;
        p.hunger = 100; p.hydration = 50;
        Assert.Equal(new[] { false, true, true }, Inventory.items[1005].DoSomeAction());
        Assert.Equal(new[] { 100f, 55f }, new[] { p.hunger, p.hydration });
        p.hydration = 96;
        Assert.Equal(new[] { true, true, false }, Inventory.items[1005].DoSomeAction());
        Assert.Equal(96f, p.hydration);
    }

    // Items of one id stack in one slot; a stack taken out whole frees its slot for the next new item; an absent id is not removed.
    [Fact]
    public void StacksShareASlotAndAnEmptiedSlotIsReused()
    {
        Inventory.AddItem(1009, 2);
        Inventory.AddItem(1010);
        Inventory.AddItem(1009, 3);
        Assert.Equal(5, Inventory.GetItemQuantity(1009));
        Assert.Equal(22, Inventory.CountEmptySlots());
        Assert.False(Inventory.RemoveItem(1009, 4));
        Assert.True(Inventory.RemoveItem(1009, 1));
        Assert.False(Inventory.RemoveItem(1009));
        Inventory.AddItem(1008);
        Assert.Equal(1008, Inventory.slots[0, 0]);
        Assert.Equal(1010, Inventory.slots[0, 1]);
    }
}
