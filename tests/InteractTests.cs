// Interacting and harvesting through the host: the prompt, the action key, the items handed over by the
// action's animation events, the feedback lines when the action isn't available, respawn, save and load.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class InteractTests : GameTest
{
    [Fact]
    public void HarvestGivesTheItemsThenThePlantComesBack()
    {
        GiveTools();
        var o = Host.Run("goto Milho\nscreen");
        Assert.Contains("InteractName/Plate/Name: Corn", o);
        Assert.True(NewInteractionUI.instance.IsShowing());
        o = Host.Run("key E\nwait 0.2\nscreen\nwait 1.5\nscreen");
        Assert.Contains("state: DoingAction", o);
        Assert.Equal(2, Inventory.GetItemQuantity(1001));
        Assert.Contains("KnifeBar/percentage: 95%", o);
        var milho = Find<Milho>("Milho");
        Assert.True(milho.consumed);
        Assert.False(milho.IsInteractable());
        Host.Run("goto Cacua\nwait 60");
        Assert.True(milho.consumed);
        Host.Run("wait 61\ngoto Milho\nkey E\nwait 1.5");
        Assert.Equal(4, Inventory.GetItemQuantity(1001));
        // the patch's last piece, then E again at once: the prompt was worked out again, so the feedback line
        o = Host.Run("goto Jerimum\nkey E\nwait 1.5\nkey E\nwait 1.5\nkey E\nwait 1.5\nkey E\nwait 0.3\nscreen");
        Assert.Contains("FeedbackBox/Text: It isn't ripe yet.", o);
        Assert.Equal(3, Inventory.GetItemQuantity(1004));
        // a patch fully taken is gone after a load, with no Load from a Start the destroyed patch shouldn't get
        o = Host.Run("key E\nwait 0.5\n" + SaveAndLoad + SaveAndLoad);
        Assert.DoesNotContain("Exception", o);
        Assert.Null(GameObject.Find("Jerimum"));
    }

    // Each reason not to act says its own line, takes nothing and gives the play back.
    [Fact]
    public void UnavailableActionSaysWhyAndTakesNothing()
    {
        string Say(string obj) => Host.Run($"goto {obj}\nkey E\nwait 0.5\nscreen\nkey E\nwait 0.5");
        Assert.Contains("FeedbackBox/Text: I need a tool.", Say("Milho"));
        Assert.Equal(GameManager.States.Playing, GameManager.instance.GetState());
        GiveTools();
        EquipsManager.instance.DecreaseLifetime(EquipsManager.Equipments.Knife, EquipsManager.MAX_LIFETIME);
        Assert.Contains("My tool is blunt.", Say("PeFeijao"));
        Find<Jerimum>("Jerimum").WaitToBeEnabled(true);
        Assert.Contains("It isn't ripe yet.", Say("Jerimum"));
        EquipsManager.instance.IncreaseLifetime();
        Host.Run("goto Mandacaru\nkey E\nwait 4");
        Assert.Equal(3, Inventory.GetItemQuantity(1005));
        Inventory.NUM_ROWS = Inventory.NUM_COLUMNS = 1;
        Assert.Contains("I have no room left.", Say("PeVagem"));
        Assert.Equal(0, Inventory.GetItemQuantity(1007) + Inventory.GetItemQuantity(1002) + Inventory.GetItemQuantity(1004));
    }

    [Fact]
    public void HarvestedPlantsStayHarvestedAfterSaveAndLoad()
    {
        GiveTools();
        Host.Run("goto Jerimum\nkey E\nwait 1.5\ngoto CoroaDeFrade\nkey E\nwait 1.5\ngoto Mandioca\nkey E\nwait 3\n" + SaveAndLoad);
        Assert.Equal(GameManager.States.Playing, GameManager.instance.GetState());
        var j = Find<Jerimum>("Jerimum");
        Assert.Equal(2, j.GetTotal());
        Assert.Equal(2, j.pieces.Count);
        Assert.True(Find<CoroaDeFrade>("CoroaDeFrade").consumed);
        Assert.False(Find<Mandioca>("Mandioca").IsInteractable());
        Assert.Equal(1, Inventory.GetItemQuantity(1006));
    }
}
