// Collectables through the host: the menu, a treasure found and its notice, kept across a save and a load; the menu's rules.
using System;
using System.IO;
using Xunit;

public class CollectablesTests : GameTest
{
    static GameManager.States State => GameManager.instance.GetState();

    [Fact]
    public void TreasureFoundShowsItsNoticeAndStaysUnlockedAfterLoad()
    {
        var o = Host.Run("key C\nwait 1\nscreen\nkey Escape\nwait 1");
        Assert.Contains("Collectables/Panel/Amount: 0", o);
        Assert.DoesNotContain("Detail/Name", o);
        Assert.Equal(GameManager.States.Playing, State);
        o = Host.Run("goto Tesouro\nkey E\nwait 3\nscreen");
        Assert.Equal(GameManager.States.COLLECTABLE_NOTIFICATION, State);
        Assert.Contains("TreasurePanel/Title: Treasure found!", o);
        Assert.Contains("TreasurePanel/Name: Leather hat", o);
        o = Host.Run("key E\nwait 1\nscreen\nkey C\nwait 1");
        Assert.Contains("Detail/Description: A cowherd's hat.", o);
        Assert.Contains("Collectables/Panel/Amount: 1", o);
        Assert.Equal(GameManager.States.Playing, State);
        Host.Run("key Escape\nwait 1\nclick Save\nwait 1\nclick Quit\nwait 1\nclick Yes\nwait 5\nclick Slot0\nwait 6.5");
        o = Host.Run("key C\nwait 1\nclick Collectable3\nwait 0.5\nscreen");
        Assert.Contains("Collectables/Panel/Amount: 1", o);
        Assert.Contains("Detail/Name: Leather hat", o);
    }

    // The 4x4 grid wraps (up from the first slot is the last of its column, left is the last column); a locked slot
    // hides the details, even before they have faded in; a treasure found while another's notice is up is noticed after it.
    [Fact]
    public void GridWrapsAndTreasuresAreNoticedInTurn()
    {
        GameEvents.EnableCollectableTreasure(4);
        Host.Run("wait 1");
        GameEvents.EnableCollectableTreasure(16);
        var o = Host.Run("screen\nkey D\nwait 0.1\nkey E\nwait 1\nscreen\nkey D\nwait 0.1\nkey E\nwait 1");
        Assert.Contains("Name: Old coin", o.Substring(0, o.IndexOf("key D")));
        Assert.Contains("Name: Chapbook", o.Substring(o.IndexOf("key D")));
        Assert.Equal(GameManager.States.Playing, State);
        o = Host.Run("key C\nwait 1\nscreen\nkey W\nwait 0.5\nscreen\nkey A\nwait 0.5\nscreen\nkey S\nwait 0.5\nscreen\nkey W\nwait 0.1\nkey S\nwait 0.5\nscreen");
        var shots = o.Split("-- screen");
        Assert.DoesNotContain("Detail/Name", shots[1]);
        Assert.Contains("Detail/Name: Old coin", shots[2]);
        Assert.Contains("Detail/Name: Chapbook", shots[3]);
        Assert.DoesNotContain("Detail/Name", shots[4]);
        Assert.Contains("Amount: 2", shots[4]);
        Assert.DoesNotContain("Detail/Name", shots[5]);
    }
}
