// Chests and treasures through the host: the chest panel (a tap of an arrow key moves one slot, take one,
// take all, close), recipe drops, emptied chests kept empty; the canastra's shakes and the treasures with their notice.
using UnityEngine;
using Xunit;

public class ChestTests : GameTest
{
    [Fact]
    public void ChestTakeOneTakeAllCloseAndEmptiedStaysEmpty()
    {
        var o = Host.Run("goto Bau\nkey E\nwait 1.5\nscreen");
        Host.Run("hold DownArrow 0.1");
        Assert.Equal(1, NewChestUI.instance.currentSlot);
        o += Host.Run("hold UpArrow 0.1\nkey E\nwait 0.5\nkey Space\nwait 1");
        Assert.Contains("state: Chest", o);
        Assert.Contains("ChestSlot0/Name: Stone", o);
        Assert.Contains("ChestSlot1/Quantity: 3x", o);
        Assert.Equal(2, Inventory.GetItemQuantity(1009));
        Assert.Equal(3, Inventory.GetItemQuantity(1010));
        Assert.True(LoadCraftXML.instance.GetCraftItem(2006).craftEnabled);
        Assert.Equal(GameManager.States.Playing, GameManager.instance.GetState());
        Assert.False(Find<ChestInteractable>("Bau").IsInteractable());

        Host.Run("goto Cacua\nkey E\nwait 1.5\nkey S\nkey E\nwait 0.5\nkey Escape\nwait 1\n" + SaveAndLoad);
        Assert.Equal(1, Inventory.GetItemQuantity(2002));
        Assert.Single(Find<Cacua>("Cacua").drops);
        Assert.True(Find<Cacua>("Cacua").IsInteractable());
        Host.Run("goto Cacua\nkey E\nwait 1.5\nkey Space\nwait 1.5\n" + SaveAndLoad);
        Assert.Equal(1, Inventory.GetItemQuantity(1001));
        Assert.False(Find<Cacua>("Cacua").IsInteractable());
        Assert.Null(GameObject.Find("Cacua/Pano"));
    }

    // With no room an item stays in the chest, a recipe can still be taken; closing gives the play back with the rest inside,
    // and the chest can be opened again, after a load too.
    [Fact]
    public void FullInventoryLeavesTheItemsButTakesTheRecipe()
    {
        Inventory.NUM_ROWS = Inventory.NUM_COLUMNS = 1;
        Inventory.AddItem(1006);
        Host.Run("goto Bau\nkey E\nwait 1.5\nkey E\nwait 0.5");
        Assert.Equal(3, Find<ChestInteractable>("Bau").drops.Count);
        Host.Run("key S\nkey S\nkey E\nwait 0.5\nkey Space\nwait 0.5\nkey Escape\nwait 1");
        Assert.Equal(2, Find<ChestInteractable>("Bau").drops.Count);
        Assert.Equal(0, Inventory.GetItemQuantity(1009));
        Assert.True(LoadCraftXML.instance.GetCraftItem(2006).craftEnabled);
        Assert.Equal(GameManager.States.Playing, GameManager.instance.GetState());
        Assert.True(Find<ChestInteractable>("Bau").IsInteractable());
        Host.Run(SaveAndLoad);
        Assert.Equal(2, Find<ChestInteractable>("Bau").drops.Count);
        Assert.Contains("state: Chest", Host.Run("goto Bau\nkey E\nwait 1.5\nscreen"));
    }

    [Fact]
    public void CanastraOpensAfterThreeShakesAndTreasuresAreFound()
    {
        var o = Host.Run("goto Canastra\nkey E\nwait 1.5\nkey E\nwait 1.5\nscreen\nkey E\nwait 3\nscreen\nkey Escape\nwait 1");
        Assert.DoesNotContain("Treasure found!", o.Substring(0, o.IndexOf("> key E\n> wait 3")));
        Assert.Contains("TreasurePanel/Name: Oil lamp", o);
        Assert.Equal(GameManager.States.Playing, GameManager.instance.GetState());
        Assert.False(Find<Canastra>("Canastra").IsInteractable());
        o = Host.Run("goto Tesouro\nkey E\nwait 2\nscreen\nkey Escape\nwait 1");
        Assert.Contains("TreasurePanel/Name: Leather hat", o);
        Assert.Null(GameObject.Find("Tesouro"));
        Host.Run(SaveAndLoad);
        Assert.True(SaveLoadManager.GetCollectablesStatus()[2] && SaveLoadManager.GetCollectablesStatus()[3]);
        Assert.False(Find<Canastra>("Canastra").IsInteractable());
        Assert.True(Find<Animator>("Canastra").GetCurrentAnimatorStateInfo(0).IsName("Open"));
    }
}
