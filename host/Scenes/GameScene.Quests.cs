// Quests in the game scene: the explore trigger of the mountains ("Serra") and the places' zones; the tracker, the quest log's colours and the
// reward panel with its animation and confirm button as QuestTracker, QuestMenu and NotificationSystem use them (the button also sets a dialogue variable).
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class GameScene
{
    static void BuildQuests()
    {
        var serra = Builder.Go("Serra", new Vector3(30, 0, 30));
        serra.Add<BoxCollider>("isTrigger", true, "center", new Vector3(0, 1, 0), "size", new Vector3(6, 2, 6));
        serra.Add<ExploreTrigger>("areaName", "Serra", "isByTrigger", true);
        // the places of places.xml (ExploreTrigger as a location shows the place's name): the mountains here, the village and Canudos
        serra.Add<ExploreTrigger>("areaName", "2", "isByTrigger", true, "isLocation", true);
        foreach (var (name, id, pos) in new[] { ("Vila", "1", new Vector3(0, 0, -20)), ("Canudos", "3", new Vector3(30, 0, -40)) })
            Zone(name, pos, false, size: 6).Add<ExploreTrigger>("areaName", id, "isByTrigger", true, "isLocation", true);

        // The tracker: its info under the cloak (hidden outside play); done goals stay listed as done (their 7 s fade-out
        // isn't stopped when the tracked quest changes, and would take the next quest's first goal line with it).
        var tracker = Hud.Find("Tracker/QuestTracker");
        tracker.Find("Info").SetParent(tracker.Find("Cloak"), false);
        tracker.GetComponent<QuestTracker>().Set("removeCompletedGoals", false, "startXtoTween", 400f, "endXToTween", 0f); // Q slides it out to the right and back
        tracker.GetComponent<RectTransform>().anchoredPosition = new Vector2(400, 0);

        // The quest-complete panel: over the HUD (which it fades out), at full alpha each time it is activated; its animation lets the confirm in.
        var complete = Hud.Find("Notifications/QuestComplete").gameObject;
        complete.transform.SetParent(Hud, false);
        complete.GetComponent<CanvasGroup>().alpha = 1;
        complete.Add<BlinkCanvasGroup>("m_CanvasGroup", complete.GetComponent<CanvasGroup>(), "m_startAlpha", 1f, "m_destroyOnStop", false);
        complete.SetActive(false);
        var reward = complete.transform.Find("RewardAnimation").gameObject;
        reward.AddComponent<AllowNSystemInteraction>();
        reward.GetComponent<Animator>().AddClip(new AnimClip { Name = "Animate", Length = 1f, Parameter = "animate", Events = { (1f, "AllowInteraction", null) } });
        var cont = complete.transform.Find("Continue").gameObject;
        var b = cont.AddComponent<Button>();
        b.targetGraphic = cont.AddComponent<Image>();
        b.onClick.AddListener(() => NotificationSystem.instance.ClickButton(true));
        var seen = cont.Add<ChangeDialogueVariable>("m_variableName", "recompensa"); // its second listener: the dialogue variable of a reward seen
        b.onClick.AddListener(() => seen.ChangeVariable("1"));

        // the quest log's title colours: normal, tracked, completed
        Menus.GetComponentInChildren<QuestMenu>(true).Set("normalFontColor", (Color32)Color.white, "trackedFontColor", (Color32)Color.yellow, "completeQuestColor", (Color32)Color.gray);
    }
}
