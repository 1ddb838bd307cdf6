// Crafting through the host: the recipe list, cooking at a campfire, placing a campfire or a trap, sharpening; and the rules they rest on.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class CraftingTests : GameTest
{
    const string CraftTab = "key Tab\nkey Tab\nwait 0.5\n";

    [Fact]
    public void CookingNeedsAFireThenCooksAtTheCampfire()
    {
        var o = Host.Run("goto Ground1001_0\ngoto Ground1001_1\n" + CraftTab + "screen\nkey E\nkey Escape\nwait 1");
        Assert.Contains("Recipe0/Name: Couscous", o);
        Assert.Contains("Recipe2/Name: Sharpen tools", o);
        Assert.Contains("Ingredient0/Quantity/Has: 2", o);
        Assert.Contains("RequiresFire/Text: Needs a fire", o);
        Assert.Contains("Sfx: drop", o);
        Assert.Equal(2, Inventory.GetItemQuantity(1001));
        o = Host.Run("goto CenarioFirecamp\nkey E\nwait 1\nscreen\nkey E\nwait 0.5\nscreen\nkey Escape\nwait 1");
        Assert.Contains("Recipe1/Name: Cooked beans", o);
        Assert.DoesNotContain("Sharpen tools", o);
        Assert.Contains("CraftedPopup/Text: Made: /  Couscous", o);
        Assert.Equal(new[] { 0, 1 }, new[] { Inventory.GetItemQuantity(1001), Inventory.GetItemQuantity(2003) });
        Assert.Equal(GameManager.States.Playing, GameManager.instance.GetState());
        Host.Run("key E\nwait 0.5");
        Assert.Equal(GameManager.States.CRAFT_MENU, GameManager.instance.GetState());
    }

    // A recipe's drops come back to the inventory; one ingredient short refuses the whole recipe.
    [Fact]
    public void RecipeDropsAreGivenAndOneMissingIngredientRefuses()
    {
        Host.Run("goto Ground1002_3\ngoto Ground1002_4\ngoto CenarioFirecamp\nkey E\nwait 0.5\nclick Recipe1\nkey E\nwait 0.5");
        Assert.Equal(2, Inventory.GetItemQuantity(1002));
        Host.Run("key Escape\nwait 1\ngoto Ground2001_5\ngoto CenarioFirecamp\nkey E\nwait 0.5\nclick Recipe1\nkey E\nwait 0.5");
        Assert.Equal(new[] { 0, 0, 1, 1 }, new[] { Inventory.GetItemQuantity(1002), Inventory.GetItemQuantity(2001), Inventory.GetItemQuantity(2002), Inventory.GetItemQuantity(2004) });
    }

    // Escape drops a placement and keeps the ingredients; a placed campfire and trap come back on load,
    // the trap waits for prey, the campfire burns down over game minutes and stops the cooking.
    [Fact]
    public void PlacedCampfireAndTrapComeBackOnLoadThenTheFireBurnsOut()
    {
        LoadCraftXML.instance.EnableRecipe(2005);
        LoadCraftXML.instance.EnableRecipe(2006);
        Host.Run("goto Ground1010_6\ngoto Ground1010_7\ngoto Ground1010_8\ngoto Ground1009_9\ngoto Ground1008_11\n" + CraftTab + "click Recipe2\nkey E\nwait 1\nkey Escape\nwait 1");
        Assert.Null(UnityEngine.Object.FindObjectOfType<Firecamp>());
        Assert.Equal(3, Inventory.GetItemQuantity(1010));
        var o = Host.Run("key Tab\nwait 0.5\nkey E\nwait 1\nkey E\nwait 2\nhold D 1\nkey Tab\nwait 0.5\nclick Recipe3\nkey E\nwait 1\nkey E\nwait 2\nkey E\nwait 0.5\nscreen");
        Assert.Contains("FeedbackBox/Text: The trap is still empty.", o);
        Assert.Equal(0, Inventory.GetItemQuantity(1010) + Inventory.GetItemQuantity(1009) + Inventory.GetItemQuantity(1008));
        var fire = UnityEngine.Object.FindObjectOfType<Firecamp>().transform.position;
        var trap = UnityEngine.Object.FindObjectOfType<Trap>().transform.position;
        Host.Run("key E\nwait 1\nkey Escape\nwait 1\nclick Save\nclick Quit\nwait 1\nclick Yes\nwait 5\nclick Slot0\nwait 6.5");
        Assert.Equal(fire, UnityEngine.Object.FindObjectOfType<Firecamp>().transform.position);
        Assert.InRange(Vector3.Distance(trap, UnityEngine.Object.FindObjectOfType<Trap>().transform.position), 0f, 0.1f); // once it has caught, the trap shakes
        Host.Run("goto Fogueira(Clone)\nwait 0.5");
        Assert.True(MenusManagerUI.instance.IsCookingEnabled());
        Host.Run("wait 16");
        Assert.Null(UnityEngine.Object.FindObjectOfType<Firecamp>());
        Assert.False(MenusManagerUI.instance.IsCookingEnabled());
        Assert.Empty(SaveLoadManager.GetFirecampsData());
    }

    // Sharpening with no tool to sharpen says so and keeps the stone; a blunt tool is restored.
    [Fact]
    public void SharpeningRestoresBluntToolsElseSaysSo()
    {
        var o = Host.Run("goto Ground1009_9\n" + CraftTab + "click Recipe2\nkey E\nwait 0.5\nscreen\nkey Escape\nwait 1");
        Assert.Contains("CraftedPopup/Text: Nothing to sharpen.", o);
        Assert.Equal(1, Inventory.GetItemQuantity(1009));
        var tools = EquipsManager.instance;
        tools.EnableEquipment(0);
        tools.DecreaseLifetime(EquipsManager.Equipments.Hoe, 150);
        o = Host.Run("screen\nkey Tab\nwait 0.5\nclick Recipe2\nkey E\nwait 0.5\nscreen\nkey Escape\nwait 1\nscreen");
        Assert.Contains("HoeBar/percentage: 0%", o);
        Assert.Contains("CraftedPopup/Text: Tools sharpened!", o);
        Assert.Contains("HoeBar/percentage: 100%", o);
        Assert.False(tools.IsEquipBlunt(0));
    }
}
