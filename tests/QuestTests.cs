// Quests through the host: Firmina's dialogue starts the water quest, the well and a second talk finish it; and the goal rules.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class QuestTests : HostTest
{
    static QuestManager.QuestStates QuestState(int id) => QuestManager.instance.GetQuestById(id).state;
    static QuestManager.QuestStates[] Goals(int id) => QuestManager.instance.GetQuestById(id).goalsStates;
    static float TrackerX => QuestTracker.instance.GetComponent<RectTransform>().anchoredPosition.x;
    static int TrackedId => QuestMenu.instance.tracked == -1 ? -1 : QuestMenu.instance.questSlots[QuestMenu.instance.tracked].id;

    [Fact]
    public void WaterQuestFromBannerToRewardLogTrackerAndReload()
    {
        Host.Run(NewGame);
        var o = Host.Run("goto Firmina\nkey E\nwait 1.5\nkey Escape\nwait 1\nscreen\nwait 7\nscreen");
        Assert.Contains("NewQuest/QuestTitle: Water", o);
        Assert.Contains("Info/Goal0/Text: Fill the pot 0/1", o);
        o = Host.Run("goto Roda\nkey E\nwait 8\nscreen");
        Assert.Contains("Info/Goal0/Text: Fill the pot 1/1", o);
        Assert.Contains("Info/Goal1/Text: Talk to Firmina", o);
        o = Host.Run("goto Firmina\nkey E\nwait 1.5\nkey E\nwait 1\nkey E\nwait 8\nscreen");
        Assert.Contains("state: QUEST_COMPLETE", o);
        Assert.Contains("QuestComplete/QuestTitle: Water", o);
        Assert.Contains("QuestComplete/RewardName: Recipe: Campfire", o);
        o = Host.Run("key Space\nwait 2\nkey Tab\nkey Tab\nkey Tab\nwait 1\nscreen");
        Assert.Equal(2, Inventory.GetItemQuantity(1001));
        Assert.True(LoadCraftXML.instance.GetCraftItem(2005).craftEnabled);
        Assert.Contains("QuestSlot0/Title: Fire", o);
        Assert.Contains("QuestSlot1/Title: Water", o);
        Assert.DoesNotContain("QuestSlot2", o);
        Assert.Contains("MainButton/Label: Untrack", o);
        Host.Run("key Escape\nwait 1\nkey Q\nwait 2");
        Assert.Equal(400f, TrackerX, 1);
        Host.Run("key Q\nwait 2");
        Assert.Equal(0f, TrackerX, 1);
        o = Host.Run("key Escape\nwait 1\nclick Save\nclick Quit\nwait 1\nclick Yes\nwait 5\nscreen\nclick Slot0\nwait 6.5\nscreen");
        Assert.Contains("Slot0/Quest: Fire", o);
        Assert.Contains("Info/Title: Fire", o);
        Assert.Equal(QuestManager.QuestStates.done, QuestState(1));
        Assert.Equal(QuestManager.QuestStates.awake, QuestState(2));
    }

    // In order: a later goal's trigger doesn't count before the earlier goals are done; exploring the mountains
    // (ExploreTrigger) does goal 0. An item reward opens the panel, which takes the confirm only after its animation.
    [Fact]
    public void GoalsCountOnlyInTurnAndTheRewardPanelWaitsForItsAnimation()
    {
        Host.Run(NewGame + "goto CasaTiao\nkey E\nwait 1\nkey E\nwait 3.5\nkey E\nwait 3.5\nkey E\nwait 13");
        GameEvents.SendQuestTrigger("Cocho");
        Host.Run("goto Serra\nwait 0.5");
        Assert.Equal(new[] { QuestManager.QuestStates.done, QuestManager.QuestStates.awake, QuestManager.QuestStates.awake }, Goals(3));
        GameEvents.SendQuestTrigger("Cocho");
        GameEvents.Interact("Cova");
        Assert.Equal(QuestManager.QuestStates.awake, Goals(3)[2]);
        GameEvents.SendQuestTrigger("Cocho");
        Assert.Equal(QuestManager.QuestStates.done, QuestState(3));
        var o = Host.Run("wait 0.5\nkey Space\nwait 1.5\nscreen");
        Assert.Contains("QuestComplete/RewardName: Mandacaru fruit", o);
        Assert.Equal(GameManager.States.QUEST_COMPLETE, GameManager.instance.GetState());
        Host.Run("key Space\nwait 2");
        Assert.Equal(GameManager.States.Playing, GameManager.instance.GetState());
        Assert.Equal(2, Inventory.GetItemQuantity(1005));
    }

    // An asynchronous goal counts at any time, but the goals after it wait for it; a collect goal with a trigger
    // needs both the items and the trigger (crafting the dish), and tells the player when the items are missing.
    // Completing a quest tracks the first open one where the list has moved it, and keeps it tracked when it already was.
    [Fact]
    public void AsynchronousGoalAndCollectGoalWithTrigger()
    {
        Host.Run(NewGame);
        QuestManager.instance.AwakeQuest(2);
        QuestManager.instance.AwakeQuest(3);
        QuestManager.instance.AwakeQuest(4);
        Host.Run("wait 24");
        Assert.Equal(4, TrackedId);
        GameEvents.SendQuestTrigger("Armadilha");
        Assert.Equal(new[] { QuestManager.QuestStates.awake, QuestManager.QuestStates.done, QuestManager.QuestStates.awake }, Goals(2));
        Inventory.AddItem(2003, 1);
        GameEvents.SendQuestTrigger("Cuscuz");
        Assert.Equal(QuestManager.QuestStates.awake, Goals(2)[2]);
        GameEvents.SendQuestTrigger("Fogueira");
        Inventory.RemoveItem(2003, 1);
        var o = Host.Run("wait 0.5\nscreen");
        Assert.Contains("ToolTip/Text: By a fire you can cook.", o);
        GameEvents.SendQuestTrigger("Cuscuz");
        Assert.Equal(QuestManager.QuestStates.awake, QuestState(2));
        Inventory.AddItem(2003, 1);
        GameEvents.SendQuestTrigger("Cuscuz");
        Assert.Equal(QuestManager.QuestStates.done, QuestState(2));
        Assert.True(LoadCraftXML.instance.GetCraftItem(2008).craftEnabled);
        Assert.Equal(3, TrackedId);
        Assert.Equal(QuestMenu.instance.tracked, SaveLoadManager.GetCurrentTracked());
        foreach (var t in new[] { "Block", "Cacimba", "Enxada", "Oratorio" }) GameEvents.SendQuestTrigger(t);
        Assert.Equal(QuestManager.QuestStates.done, QuestState(4));
        Assert.Equal(3, TrackedId);
    }
}
