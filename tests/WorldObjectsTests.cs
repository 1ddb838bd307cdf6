// The world objects through the host: each does what its script says, refuses with its line, and is kept in the save.
using UnityEngine;
using Xunit;

public class WorldObjectsTests : GameTest
{
    static bool On(string name) => GameObject.Find(name) != null;

    [Fact]
    public void BlockGateFenceWellCacimbaAndTroughWorkAndAreKept()
    {
        GiveTools();
        Inventory.AddItem(1010);
        Inventory.AddItem(2002);
        var o = Host.Run("goto Catingueira\nkey E\nwait 3\ngoto Porteira\nkey E\nwait 4\ngoto Cerca\nkey E\nwait 2\ngoto Roda\nkey E\nwait 2\n" +
            "goto Cacimba\nkey E\nwait 6\ngoto Cocho\nkey E\nwait 3\nscreen\nkey E\nwait 1");
        Assert.Contains("FeedbackBox/Text: The cow is still eating.", o);
        Assert.True(Find<Animator>("Cercado").GetCurrentAnimatorStateInfo(0).IsName("Open"));
        void Kept()
        {
            Assert.False(On("Catingueira/Galhada") || On("Porteira/Madeira") || On("Porteira/Barreira") || On("Cacimba/Tampa"));
            Assert.True(On("Porteira/Aberta") && On("CacimbaArea/RodaCacimba") && On("Cocho/Capim"));
            Assert.Equal(2, Find<Whell>("Roda").GetTotal());
            Assert.False(Find<Cow>("Vaca").TemManicoba());
        }
        Kept();
        Assert.Equal(0, Inventory.GetItemQuantity(1010) + Inventory.GetItemQuantity(2002));
        Assert.Equal(1, Inventory.GetItemQuantity(2001));
        Assert.Equal(GameManager.States.Playing, GameManager.instance.GetState());
        Host.Run(SaveAndLoad);
        Kept();
    }

    // Without its tool, item or need, an object says why and nothing changes; the sharpener then restores a blunt tool.
    [Fact]
    public void ObjectsRefuseWithTheirLinesAndTheSharpenerRestores()
    {
        // the prompt hides while acting and shows again when Cicera comes up to the object anew
        string Say(string obj) => Host.Run($"goto Cerca\ngoto {obj}\nkey E\nwait 0.5\nscreen\nkey E\nwait 0.5");
        Assert.Contains("I need the machete to cut this.", Say("Catingueira"));
        Assert.Contains("I'm missing something for this.", Say("Porteira"));
        Assert.Contains("I need an empty pot.", Say("Roda"));
        Assert.Contains("I need a tool.", Say("Cacimba"));
        GiveTools();
        Assert.Contains("I need a tool.", Say("Amolador"));
        EquipsManager.instance.DecreaseLifetime(EquipsManager.Equipments.Hoe, EquipsManager.MAX_LIFETIME);
        Assert.Contains("My hoe is blunt.", Say("Entulho"));
        Assert.True(On("Porteira/Madeira") && On("Entulho/Galhada") && On("Cacimba/Tampa"));
        Inventory.AddItem(2002, 3);
        for (int i = 0; i < 3; i++) Host.Run("goto Cerca\ngoto Roda\nkey E\nwait 2");
        Assert.Contains("The well is dry.", Say("Roda"));
        Assert.Equal(3, Inventory.GetItemQuantity(2001));
        Host.Run("goto Amolador\nkey E\nwait 3");
        Assert.True(EquipsManager.instance.IsBothEquipsFullHealth());
        Assert.Equal(GameManager.States.Playing, GameManager.instance.GetState());
    }

    // The trough waits while the cow eats and empties when it has its milk; a trap catches its prey in time, keeps it
    // through a load and gives it when there is room, and is gone for good.
    [Fact]
    public void CowGivesMilkAfterAnHourAndTrapCatchesPrey()
    {
        Host.Run("goto Cocho\nkey E\nwait 3\nkey E\nwait 1\ngoto Roda\ngoto Cocho");
        Assert.Contains("I can't do that now.", Host.Run("key E\nwait 0.5\nscreen\nkey E\nwait 0.5"));
        Host.Run("wait 61");
        Assert.True(Find<Cow>("Vaca").TemManicoba());
        Assert.False(On("Cocho/Capim"));

        Inventory.AddItem(1010);
        Inventory.AddItem(1008);
        Host.Run("goto Sino");
        PlacementEventManager.instance.PlaceObject(2006);
        var o = Host.Run("wait 0.5\nkey E\nwait 2\ngoto Armadilha(Clone)\nkey E\nwait 0.5\nscreen\nkey E\nwait 0.5");
        Assert.Contains("The trap is still empty.", o);
        var trap = Find<Trap>("Armadilha(Clone)");
        for (int i = 0; i < 30 && !trap.caught; i++) Host.Run("wait 5");
        Assert.True(trap.caught);
        Host.Run(SaveAndLoad);
        // with no room the prey stays in the trap
        Inventory.AddItem(1006);
        Inventory.NUM_ROWS = Inventory.NUM_COLUMNS = 1;
        Assert.Contains("I have no room left.", Host.Run("goto Cerca\ngoto Armadilha(Clone)\nkey E\nwait 0.5\nscreen\nkey E\nwait 0.5"));
        Assert.True(On("Armadilha(Clone)"));
        (Inventory.NUM_ROWS, Inventory.NUM_COLUMNS) = (4, 6);
        Host.Run("goto Cerca\ngoto Armadilha(Clone)\nkey E\nwait 2");
        Assert.Equal(1, Inventory.GetItemQuantity(1011));
        Assert.False(On("Armadilha(Clone)"));
        // a trap taken in stays out of the save while another one waits
        Inventory.AddItem(1010);
        Inventory.AddItem(1008);
        PlacementEventManager.instance.PlaceObject(2006);
        Host.Run("wait 0.5\nkey E\nwait 20");
        Assert.Single(SaveLoadManager.GetTrapsData());
    }

    // Each banner shows its phrase of the poem in the language chosen (the fourth in Spanish).
    [Fact]
    public void BannersOpenThePoemAndTheFourthCallsTheFinalScript()
    {
        var o = Host.Run("goto Estandarte1\nkey E\nwait 2\ngoto Estandarte2\nkey E\nwait 2\ngoto Estandarte3\nkey E\nwait 2\nscreen");
        Assert.Contains("Poem/Phrase2: from the people's faith, a song,", o);
        Assert.DoesNotContain("Phrase3", o);
        Assert.False(Find<Collider>("Estandarte1/Bloqueio").enabled);
        o = Host.Run("key Escape\nwait 1\nclick Settings\nwait 1\nclick LanguagesTab\nclick 3\nwait 0.5\nkey Escape\nwait 1\nclick Continue\nwait 1\n" +
            "goto Estandarte4\nkey E\nwait 2\ngoto UltimoEstandarte\nkey E\nwait 0.5\nscreen\nkey E\nwait 1");
        Assert.Contains("Poem/Phrase3: y de Canudos, el corazón.", o);
        Assert.Contains("QuestFinalCinematicTrigger TriggerCinematic", o);
        Assert.Contains("FeedbackBox/Text: El poema está completo.", o);
        Assert.Equal(4, QuestFinalCinematicTrigger.Instance.openedStandards);
        Assert.False(On("UltimoEstandarte/Bloqueio"));
    }

    // Tião's house plays its cutscene, whose script gives the veil and lights the benches, starts quest 3 and stays done;
    // the bench's dialogue puts Cicera in her place and puts its light out; after the mountains the camera focuses on the
    // grave (a second focus on it before the first is undone changes nothing); its observation completes the goal, whose
    // script leaves it another observation and opens the branches, and the next goal's script saves the game (quitting
    // without saving keeps it); the droppings; the bell rings once until stopped.
    [Fact]
    public void BenchHouseGraveDroppingsAndBell()
    {
        var o = Host.Run("goto CasaTiao\nkey E\nwait 1\nscreen\nkey E\nwait 3.5\nkey E\nwait 3.5\nkey E\nwait 5");
        Assert.Contains("state: Cutscene", o);
        Assert.Equal(QuestManager.QuestStates.awake, QuestManager.instance.GetQuestById(3).state);
        Assert.False(Find<TiaoHouse>("CasaTiao").IsInteractable());
        Assert.True(PlayerAnimator.instance.HasVeil());
        Assert.True(On("Banco/Luz"));
        o = Host.Run("wait 8\ngoto Banco\nkey E\nwait 3\nscreen\nkey E\nwait 3\nscreen");
        Assert.Contains("DialogueBox/Text: So peaceful.", o);
        Assert.Contains("player: Player at (0.00, 0.00, 2.00) facing 180", o);
        Assert.False(On("Banco/Luz"));

        var grave = GameManager.instance.GetTransientObject("CovaTiao");
        var cc = Camera.main.GetComponent<UnityStandardAssets.ImageEffects.ColorCorrectionCurves>();
        Host.Run("goto Serra\nwait 1.2");
        Assert.Equal(31, grave.layer);
        Assert.Equal(0f, cc.saturation);
        GameEvents.CameraFocusObj("CovaTiao", true);
        Host.Run("wait 2");
        Assert.Equal(0, grave.layer);
        Assert.Equal(1f, cc.saturation);
        Assert.Contains("FeedbackBox/Text: Here lies Tião.", Host.Run("goto CovaTiao\nkey E\nwait 0.5\nscreen\nkey E\nwait 0.5"));
        Assert.True(On("Galhos"));
        Assert.False(SaveLoadManager.GetBool("Mandiocas_Disabled"));
        Host.Run("key Escape\nwait 1\nclick Quit\nwait 1\nclick Yes\nwait 5\nclick Slot0\nwait 6.5");
        Assert.False(Find<TiaoHouse>("CasaTiao").IsInteractable());
        Assert.True(On("CasaTiao/Porta"));
        Assert.True(On("Galhos"));
        Assert.Contains("FeedbackBox/Text: I left flowers on the grave.", Host.Run("goto CovaTiao\nkey E\nwait 0.5\nscreen\nkey E\nwait 0.5"));

        o = Host.Run("goto CocoDeBode\nwait 0.5\ngoto Sino\nwait 0.5\ngoto SinoParar\nwait 60");
        Assert.Contains("pisando_coco", o);
        Assert.False(On("CocoDeBode"));
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(o, "Badalo: sino"));
        Assert.True(SaveLoadManager.GetBool("PlayedBell"));
    }
}
