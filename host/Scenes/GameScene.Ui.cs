// The game scene's HUD, dialogue boxes and cutscenes: the UI objects each script reads.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
    /// <summary>
    /// Builds a UI object with Builder.Ui and gives it a group at the given alpha. Callers later
    /// read that group with GetComponent&lt;CanvasGroup&gt;(), so every panel made here can be
    /// faded. With alpha 0 a panel starts invisible but active, unless active is false.
    /// </summary>
    static GameObject Panel(string name, Transform parent, float alpha = 1f, bool active = true) { var g = Builder.Ui(name, parent, active); g.Group(alpha); return g; }
    static Text T(Transform p, string name, string text = "") => Builder.Text(p, name, text);
    static Image I(Transform p, string name, string sprite = null) => Builder.Image(p, name, sprite);
    static Sprite S(string path) => Builder.Sprite(path);

    /// <summary>
    /// Assigns Hud before anything else, because Panel calls and the Dialogue, Notifications and
    /// Tracker builders all parent under it. Dialogue also reads Player and MainCamera, and the
    /// equips bars are registered on Managers, so those must already exist when this runs.
    /// </summary>
    static void Ui()
    {
        Hud = Builder.Canvas("HUD").transform;
        var fadeGroup = Panel("FadeGroup", Hud);
        // Cutscenes later looks up "FadeGroup" and its child "Fade" under Hud by name, so these
        // two names and this nesting must stay.
        var loading = I(fadeGroup.transform, "LoadingImage");
        loading.gameObject.Add<LoadChosenImage>("imageToChange", loading, "possibleImages", Scenes.LoadingImages());
        var fade = I(fadeGroup.transform, "Fade");
        fade.color = Color.black;

        // HUD groups that EffectsManager fades (the last one only for the pause)
        var notes = Panel("Notifications", Hud);
        var stats = Panel("Stats", Hud);
        var equips = Panel("Equips", Hud);
        var track = Panel("Tracker", Hud);
        var inter = Panel("Interaction", Hud);
        // PlaceFound and SavingIcon start at alpha 0 and go to EffectsManager as separate groups,
        // not in hudGroups. BuildSurvival finds "SavingIcon" by name to hang the save icon under
        // it.
        var place = Panel("PlaceFound", Hud, 0);
        var saving = Panel("SavingIcon", Hud, 0);
        I(saving.transform, "Icon");
        // hudGroups holds the five panels above in this order, each mapped to its CanvasGroup by
        // the Select.
        Builder.Go("EffectsManager", Hud).Add<EffectsManager>("fadeImage", fade, "hudGroups", new[] { notes, stats, equips, track, inter }.Select(g => g.GetComponent<CanvasGroup>()).ToArray(),
            "placeFound", place.GetComponent<CanvasGroup>(), "placeFoundName", T(place.transform, "Name"), "placeFoundAridity", T(place.transform, "Aridity"),
            "topVignette", Builder.Ui("TopVignette", Hud).GetComponent<RectTransform>(), "bottomVignette", Builder.Ui("BottomVignette", Hud).GetComponent<RectTransform>(),
            "savingIcon", saving.GetComponent<CanvasGroup>(), "focusFadeSpeed", 1f, "enableAnimSpeed", 1f);

        // stats
        var hunger = I(stats.transform, "HungerFill"); var thirst = I(stats.transform, "ThirstFill");
        // The two alert images are created inside this call, so DisplayStatsHUD holds them before
        // they are switched off on the next line.
        stats.Add<DisplayStatsHUD>("hungerFill", hunger, "hydrationFill", thirst, "hungerAlert", I(stats.transform, "HungerAlert"), "thirstAlert", I(stats.transform, "ThirstAlert"));
        // hunger's parent is the Stats panel, so both Finds search the same object, and both
        // alerts start inactive.
        hunger.transform.parent.Find("HungerAlert").gameObject.SetActive(false); stats.transform.Find("ThirstAlert").gameObject.SetActive(false);
        var masks = Panel("StatsMasks", Hud);
        masks.Add<StatsMasks>("group", masks.GetComponent<CanvasGroup>());

        // tools and their wear
        LifetimeBar Bar(string name)
        {
            var b = Builder.Ui(name, equips.transform, false);
            I(b.transform, "fill"); T(b.transform, "percentage");
            return b.AddComponent<LifetimeBar>();
        }
        // The bars are passed hoe first, then knife.
        Managers.Add<EquipsManager>("equipsUI", equips, "lifetimeBars", new[] { Bar("HoeBar"), Bar("KnifeBar") });

        // interaction prompt and the name plate of the selected object
        var interactName = Panel("InteractName", inter.transform, 0);
        var plate = Builder.Ui("Plate", interactName.transform);
        interactName.Add<InteractName>("group", interactName.GetComponent<CanvasGroup>(), "plate", plate.GetComponent<RectTransform>(), "nameText", T(plate.transform, "Name"));
        var prompt = Panel("InteractPrompt", inter.transform, 0);
        // One sprite per member of HudInteractionIndexes, in the order Enum.GetNames returns them
        // (sorted by value). The path is the member name in lower case, so a member named Open
        // would load "Hud/Interactions/open".
        prompt.Add<NewInteractionUI>("group", prompt.GetComponent<CanvasGroup>(), "icon", I(prompt.transform, "Icon"),
            "icons", System.Enum.GetNames(typeof(GameHudInteractionCatalog.HudInteractionIndexes)).Select(n => S("Hud/Interactions/" + n.ToLowerInvariant())).ToArray());

        // tool tips, item tips
        var tip = Panel("ToolTip", Hud, 0);
        // Each pair becomes a ToolTip with the string as id and the number as popupId. Five tips
        // are built.
        tip.Add<ToolTipSystem>("group", tip.GetComponent<CanvasGroup>(), "tipText", T(tip.transform, "Text"), "toolTips", new[] { ("andar", 0), ("portao", 4), ("enxada", 5), ("facao", 6), ("fogo", 3) }
            .Select(t => new ToolTipSystem.ToolTip { id = t.Item1, popupId = t.Item2 }).ToArray());
        var itip = Panel("ItemToolTip", Hud, 0);
        itip.Add<ItemToolTip>("group", itip.GetComponent<CanvasGroup>(), "icon", I(itip.transform, "Icon"), "itemName", T(itip.transform, "Name"), "description", T(itip.transform, "Description"));

        Notifications(notes.transform);
        Tracker(track.transform);
        Dialogue();
        var minimap = Builder.Ui("Minimap", Hud);
        // The mark template comes from MarkPrefab. Marks are placed under the minimap's own
        // RectTransform.
        minimap.Add<MinimapMarker>("marksParent", minimap.GetComponent<RectTransform>(), "markPrefab", MarkPrefab());
        minimap.AddComponent<MinimapSettings>();
        Builder.Ui("Placement", Hud).AddComponent<PlacementUI>();
        Hud.gameObject.Add<InputManagerUI>("statePlayOnStart", false, "pauseTheme", Builder.Clip("Audio/Music/pausa"));
        Hud.gameObject.AddComponent<CursorManager>().Fill();
    }

    static Image MarkPrefab()
    {
        var m = new GameObject("Mark", typeof(RectTransform)).AddComponent<Image>();
        Builder.Prefab(m.gameObject);
        return m;
    }

    // Quest and reward notices, feedback lines of items and recipes, the pop-up queue.
    static void Notifications(Transform p)
    {
        // Both notices start at alpha 0. BuildQuests later finds "QuestComplete" under
        // "Notifications" and moves it under Hud, so the name matters.
        var newQuest = Panel("NewQuest", p, 0); var complete = Panel("QuestComplete", p, 0);
        // "Continue" and "RewardAnimation" are created here under QuestComplete. BuildQuests finds
        // them by those names to add the button, its image and the reward clip.
        var n = p.gameObject.Add<NotificationSystem>("highlightedBtnTransform", Builder.Ui("ContinueHighlighted", complete.transform).transform,
            "notHighlightedBtnTransform", Builder.Ui("Continue", complete.transform).transform, "notHighlightedBtn", I(complete.transform, "ContinueIdle"),
            "m_animator", Builder.Ui("RewardAnimation", complete.transform).AddComponent<Animator>());
        // The nested settings object is assigned as a field after Add, not passed as a name/value
        // pair.
        n.questNotificationSystem = new NotificationSystem.QuestNotificationSystem
        {
            newQuestGroup = newQuest.GetComponent<CanvasGroup>(), questCompleteGroup = complete.GetComponent<CanvasGroup>(),
            reward = I(complete.transform, "Reward"), rewardName = T(complete.transform, "RewardName"), rewardTitle = T(complete.transform, "RewardTitle"),
            continueText = T(complete.transform, "ContinueText"), completeTitle = T(complete.transform, "CompleteTitle"), completedQuestTitle = T(complete.transform, "QuestTitle"),
            BG = I(newQuest.transform, "Background"), sign = I(newQuest.transform, "Sign"), objective = T(newQuest.transform, "Objective"), questTitle = T(newQuest.transform, "QuestTitle"),
            tipIcon = I(newQuest.transform, "TipIcon"), tip = T(newQuest.transform, "Tip"), completeQuest = S("Hud/quest_complete"), unCompleteQuest = S("Hud/quest_new"),
            joystickIcon = S("Hud/joystick"), keyBoardIcon = S("Hud/keyboard"),
        };
        var slots = Builder.Ui("FeedbackSlots", p);
        // The item slot (true) carries a quantity and an icon; the recipe slot (false) carries a
        // title.
        p.gameObject.Add<FeedbackUI>("slotsParent", slots.transform, "itemSlotPrefab", FeedbackSlot<FeedbackItemSlot>(true), "recipeSlotPrefab", FeedbackSlot<FeedbackRecipeSlot>(false));
        p.gameObject.AddComponent<TooltipAndPopUpManager>();
    }

    /// <summary>
    /// Builds a slot on a free GameObject that is not parented into the HUD and hands it to
    /// Builder.Prefab. Every slot gets a description and a group at alpha 0. Only the item flavour
    /// adds quantity and icon, only the recipe flavour a title.
    /// </summary>
    static TS FeedbackSlot<TS>(bool item) where TS : FeedbackSlot
    {
        var g = new GameObject(item ? "ItemFeedback" : "RecipeFeedback", typeof(RectTransform));
        var s = g.Add<TS>("description", T(g.transform, "Description"), "group", g.Group(0));
        if (item) s.Set("quantity", T(g.transform, "Quantity"), "itemIcon", I(g.transform, "Icon")); else s.Set("title", T(g.transform, "Title"));
        Builder.Prefab(g);
        return s;
    }

    // The tracked quest in the corner.
    static void Tracker(Transform p)
    {
        // Info and Cloak are siblings here. BuildQuests afterwards moves Info under Cloak and
        // shifts the tracker 400 to the right.
        var g = Panel("QuestTracker", p);
        var info = Panel("Info", g.transform);
        // Four goal slots are built, Goal0 to Goal3, all under Info.
        var goals = Enumerable.Range(0, 4).Select(i => GoalSlot(info.transform, "Goal" + i)).ToArray();
        // The fading curve runs from 1 at time 0 to 0 at time 1, so at time 0.25 it gives 0.75.
        g.Add<QuestTracker>("group", g.GetComponent<CanvasGroup>(), "cloackGroup", Panel("Cloak", g.transform, 0).GetComponent<CanvasGroup>(), "goalSlots", goals,
            "title", T(info.transform, "Title"), "status", I(info.transform, "Status"), "miniImage", I(info.transform, "MiniImage"),
            "goalDone", S("Quest/goal_done"), "goalNotDone", S("Quest/goal_not_done"), "main", S("Quest/main"), "side", S("Quest/side"),
            "objectToShowHide", info, "bg", I(g.transform, "Background").rectTransform, "questInfoCGroup", info.GetComponent<CanvasGroup>(),
            "goalFadingAnimCurve", AnimationCurve.Linear(0, 1, 1, 0));
    }

    /// <summary>
    /// parentObject is the slot's own object, so a script acting on it affects the status image and
    /// text together.
    /// </summary>
    static GoalSlot GoalSlot(Transform p, string name)
    {
        var g = Builder.Ui(name, p);
        return g.Add<GoalSlot>("state", I(g.transform, "Status"), "description", T(g.transform, "Text"), "parentObject", g);
    }

    // Dialogue and feedback boxes, Cicera's thought bubble, her remarks on hunger and thirst.
    static void Dialogue()
    {
        // Each box starts inactive and at alpha 0, with its Next and SkipAll buttons inactive too.
        // AutoTypeCustom and DialogueBox share the same Text.
        GameObject Box(string name)
        {
            var g = Panel(name, Hud, 0, false);
            var text = T(g.transform, "Text");
            g.Add<AutoTypeCustom>("textContainer", text);
            g.Add<DialogueBox>("title", T(g.transform, "Title"), "m_nextButton", Builder.Ui("Next", g.transform, false), "m_skipAllButton", Builder.Ui("SkipAll", g.transform, false),
                "npcFace", I(g.transform, "Face"));
            return g;
        }
        // Unlike the boxes, the thought bubble stays active and is hidden only by alpha 0.
        // ThoughtsBox reads the player, camera and HUD rect to place it.
        var thought = Panel("ThoughtBox", Hud, 0);
        var tb = thought.Add<ThoughtsBox>("m_text", T(thought.transform, "Text"), "m_canvasGroup", thought.GetComponent<CanvasGroup>(), "m_paddingX", 20f,
            "m_playerTransform", Player.transform, "m_Rect", thought.GetComponent<RectTransform>(), "m_CanvasRect", Hud.GetComponent<RectTransform>(), "m_camera", MainCamera);
        // Only the player is registered as a dialogue look target.
        var look = Builder.Go("DialogueLookTargets").Add<DialogueLookTargets>("m_targets", new[] { Player.transform });
        Builder.Go("DialogueSystem", Hud).Add<DialogueSystem>("dialogueBox", Box("DialogueBox"), "feedbackBox", Box("FeedbackBox"), "thoughtBoxScript", tb, "thoughtBox", thought,
            "ciceraFaces", new[] { S("Dialogue/Faces/cicera") }, "m_dialogueLookTargets", look);
        Player.AddComponent<CiceraDialogues>(); // first: her remark on a low stat is said, then the thought waits for play
        Player.AddComponent<CiceraThoughts>();
    }

    // The picture cutscenes: per language (pt, en, es) the opening (then script "inicio"), Tião's house (script "veu") and the ending (7 pictures: the 7th ends the game).
    static void Cutscenes()
    {
        // Builds nine Cutscene objects, three kinds for each of the three languages, named like
        // "Opening_pt". BuildSound skips those starting with "Ending" when it sets the cutscene
        // theme.
        var c = Builder.Canvas("Cutscenes").transform;
        var parent = Builder.Ui("CutsceneList", c);
        var buttons = Builder.Ui("Buttons", c, false);
        T(buttons.transform, "Continue", "E ▶");
        // The final fade starts fully transparent.
        var finalFade = I(c, "FinalFade"); finalFade.color = Color.clear;
        string[] kinds = { "Opening", "TiaoHouse", "Ending" };
        Builder.Go("FalaAgua", c).Add<CallDialogue>("dialogueId", 50, "timeToStart", 5f); // said once, over the opening of a new game (its second picture)
        foreach (var lang in new[] { "pt", "en", "es" })
            for (int k = 0; k < 3; k++)
            {
                var g = Builder.Ui(kinds[k] + "_" + lang, parent.transform);
                // Ending gets 7 pictures, the other two kinds 3.
                int n = k == 2 ? 7 : 3;
                for (int i = 0; i < n; i++)
                {
                    // Pictures start inactive at alpha 0. For Ending the last is "Picture7", with
                    // image "Cutscenes/Ending/7" and caption "Ending 7/7".
                    var pic = Panel("Picture" + (i + 1), g.transform, 0, false);
                    I(pic.transform, "Image", $"Cutscenes/{kinds[k]}/{i + 1}");
                    T(pic.transform, "Caption", $"{kinds[k]} {i + 1}/{n}");
                }
                // Only the Ending kind (k == 2) is flagged as the end-game cutscene and gets an
                // empty script. Each voice list is built from n clips with the kind and language
                // as prefix.
                g.Add<Cutscene>("m_isEndGameCutscene", k == 2, "audioBG", Builder.Clip("Audio/Music/" + kinds[k]), "m_scriptBeforeFadeOut", k == 0 ? "inicio" : k == 1 ? "veu" : "",
                    "audioListPt", Builder.Clips($"Audio/Cutscenes/{kinds[k]}_pt_", n), "audioListEn", Builder.Clips($"Audio/Cutscenes/{kinds[k]}_en_", n));
            }
        // Depends on Ui having built FadeGroup/Fade under Hud first. The manager fades with that
        // same image and group.
        var fadeGroup = Hud.Find("FadeGroup");
        c.gameObject.Add<NewCutscenesManager>("m_mainCamera", MainCamera, "m_fadeImage", fadeGroup.Find("Fade").GetComponent<Image>(), "finalFadeImage", finalFade,
            "m_fadeCanvasGroup", fadeGroup.GetComponent<CanvasGroup>(), "m_cutscenesParent", parent.transform, "m_buttons", buttons.GetComponent<RectTransform>());
    }
}
