// Dialogues through the host: talking to Firmina in the chosen language, her interactions chosen by variables and
// the inventory, and Cicera's remark and thought on a low stat.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class DialogueTests : HostTest
{
    static string FirminaVariable => SaveLoadManager.GetVariable("firmina", "");
    static GameManager.States State => GameManager.instance.GetState();

    // Cicera's line over the opening of a new game (CallDialogue) is said once, not again after a load; Firmina's talk in
    // the chosen language, typed and advanced, with its end actions; her next line ends with the interaction tutorial.
    [Fact]
    public void TalkToFirminaInSpanishTypedAdvancedAndItsEndActions()
    {
        var o = Host.Run("key Escape\nclick Spanish\nwait 7\nclick Slot0\nwait 6.5\n" + Opening.Replace("wait 3.5\n", "wait 3.5\nscreen\n"));
        Assert.Contains("FeedbackBox/Text: Debo buscar agua.", o);
        Assert.Equal(GameManager.States.Playing, State);
        o = Host.Run("goto Firmina\nkey E\nwait 1.5\nscreen\nkey E\nwait 1\nscreen\nkey E\nwait 0.1\nscreen\nkey E\nwait 0.1\nscreen");
        Assert.Contains("DialogueBox/Title: Firmina", o);
        Assert.Contains("DialogueBox/Text: ¡Cícera! Qué bueno que llegaste.", o);
        Assert.Contains("DialogueBox/Title: Cícera", o);
        Assert.Contains("DialogueBox/Text: ¿Qué pasó, Firmina?", o);
        Assert.Matches(@"DialogueBox/Text: Se acab[^\n]{0,20}\n", o);
        Assert.Contains("DialogueBox/Text: Se acabó el agua. Toma esta olla y llénala en el pozo.", o);
        Assert.Equal(GameManager.States.Dialogue, State);
        Host.Run("key E\nwait 1");
        Assert.Equal(GameManager.States.Playing, State);
        Assert.Equal("1", FirminaVariable);
        Assert.True(EquipsManager.instance.IsEquipEnabled(0) && EquipsManager.instance.IsEquipEnabled(1));
        Assert.Equal(QuestManager.QuestStates.awake, QuestManager.instance.GetQuestById(1).state);
        // after saving and loading she goes on with her next line, which can't be skipped all at once: Escape leaves it, E closes it
        Host.Run("wait 8\nkey Escape\nwait 1\nclick Save\nclick Quit\nwait 1\nclick Yes\nwait 5\nclick Slot0\nwait 6.5");
        o = Host.Run("screen\ngoto Roda\ngoto Firmina\nkey E\nwait 1.5\nkey Escape\nwait 0.5\nscreen\nkey E\nwait 1");
        Assert.Contains("DialogueBox/Text: El pozo está junto a la charca.", o);
        Assert.DoesNotContain("Debo buscar agua.", o);
        Assert.Equal(GameManager.States.Playing, State);
        Assert.Contains("Tutorial1/Text: Pulsa E para interactuar.", Host.Run("wait 1.5\nscreen"));
        Assert.Equal(GameManager.States.TUTORIAL_UI, State);
        Host.Run("key E\nwait 0.5");
        Assert.Equal(GameManager.States.Playing, State);
    }

    // The opening's pictures passed as soon as they come, so play begins before Cicera's line: it comes once, in play, and
    // E gives play back.
    [Fact]
    public void OpeningPassedQuicklyCiceraSaysHerLineOnceInPlay()
    {
        var o = Host.Run("key E\nwait 6.5\nclick Slot0\nwait 3\n" + string.Concat(System.Linq.Enumerable.Repeat("key E\nwait 0.3\n", 10)) + "wait 2\nscreen");
        Assert.Contains("FeedbackBox/Text: I must fetch water.", o);
        Host.Run("key E\nwait 0.5\nkey E\nwait 1");
        Assert.Equal(GameManager.States.Playing, State);
        Assert.DoesNotContain("FeedbackBox", Host.Run("wait 6\nscreen"));
        Assert.Equal(GameManager.States.Playing, State);
    }

    // Firmina's variable picks her dialogue, and with "3" only a cuscuz in the inventory makes her speak (without one
    // nothing starts and the prompt is gone until Cicera comes back); end actions give items, set the variable, start a
    // quest and run scripts (the present's; after her last line she takes her place and follows Cicera, also where
    // numbers take a decimal comma).
    [Fact]
    public void VariablesAndInventoryChooseTheDialogueAndItsActionsApply()
    {
        Host.Run(NewGame);
        LoadDialoguesXML.instance.SetVariable("firmina", "2");
        var o = Host.Run("goto Firmina\nkey E\nwait 1.5\nscreen\nkey E\nwait 1");
        Assert.Contains("DialogueBox/Text: Now light a fire and cook something.", o);
        Assert.Equal(2, Inventory.GetItemQuantity(1010));
        Assert.Equal("3", FirminaVariable);
        Assert.Equal(QuestManager.QuestStates.awake, QuestManager.instance.GetQuestById(4).state);
        o = Host.Run("wait 8\nkey E\nwait 1.5\nscreen");
        Assert.DoesNotContain("DialogueBox/Text", o);
        Assert.Equal(GameManager.States.Playing, State);
        Inventory.AddItem(2003, 1);
        PlayerData.instance.SetHunger(50);
        o = Host.Run("goto Roda\ngoto Firmina\nkey E\nwait 1.5\nscreen\nkey E\nwait 1\nkey E\nwait 1");
        Assert.Contains("DialogueBox/Text: That couscous smells good!", o);
        Assert.Equal("4", FirminaVariable);
        Assert.InRange(PlayerData.instance.GetHunger(), 59f, 60f);
        CommaDecimals(() => o = Host.Run("wait 1\nclick Continue\nwait 1\ngoto Roda\ngoto Firmina\nkey E\nwait 1.5\nscreen\nkey E\nwait 1"));
        Assert.Contains("DialogueBox/Text: Good luck, Cícera.", o);
        Assert.Equal(new Vector3(2, 0, 2.5f), GameObject.Find("Firmina").transform.position);
    }

    // A low stat: Cicera says so in the feedback box (E closes it), then thinks it in her bubble, which fades by itself
    // (a new thought meanwhile gets its own time); both only once per save, also after saving and loading.
    [Fact]
    public void LowStatRemarkAndThoughtOncePerSave()
    {
        Host.Run(NewGame);
        PlayerData.instance.SetHunger(30);
        PlayerData.instance.AddHunger(-10);
        Assert.Contains("FeedbackBox/Text: I'm hungry.", Host.Run("wait 1.5\nscreen"));
        Assert.Contains("ThoughtBox/Text: I'm hungry.", Host.Run("key E\nwait 0.5\nscreen"));
        // the spines' cry while that thought waits to fade has a time of its own
        Assert.Contains("ThoughtBox/Text: Ouch! Thorns!", Host.Run("wait 0.9\ngoto XiqueXique\nwait 2\nscreen"));
        Assert.DoesNotContain("ThoughtBox", Host.Run("goto Firmina\nwait 4\nscreen"));
        Assert.Equal(GameManager.States.Playing, State);
        Host.Run("wait 10\nkey Escape\nwait 1\nclick Save\nclick Quit\nwait 1\nclick Yes\nwait 5\nclick Slot0\nwait 6.5");
        PlayerData.instance.SetHunger(30);
        PlayerData.instance.AddHunger(-10);
        Assert.DoesNotContain("I'm hungry.", Host.Run("wait 1.5\nscreen"));
        Assert.Equal(GameManager.States.Playing, State);
    }
}
