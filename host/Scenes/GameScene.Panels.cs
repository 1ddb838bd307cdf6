// The game scene's other panels: chest, treasure notice, death screen, poem, picture cutscenes with dialogue, tutorial pop-ups.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
    /// <summary>
    /// Panels hangs its panels on Hud, adds the tutorial system to Managers, and has Death add a
    /// camera under MainCamera. All three must exist before it runs.
    /// </summary>
    static void Panels()
    {
        Chest();
        Treasure();
        Death();
        Poem();
        // The CutscenePictures image is disabled right after it is created.
        var pics = I(Hud, "CutscenePictures"); pics.enabled = false;
        var buttons = Panel("Buttons", pics.transform, 0);
        // The PressE image is passed as pressA, and the buttons panel is passed by its
        // CanvasGroup.
        pics.gameObject.Add<CutscenesManager>("canvas", I(pics.transform, "Picture"), "pressA", I(buttons.transform, "PressE"), "buttons", buttons.GetComponent<CanvasGroup>(),
            "cutsceneTheme", Builder.Clip("Audio/Music/cutscene"));
        var tuts = Builder.Ui("Tutorials", Hud);
        // The four tutorial panels are given popupId 0 to 3, and TutorialSystem on Managers
        // receives them in that order.
        Managers.Add<TutorialSystem>("tutorialObjs", Enumerable.Range(0, 4).Select(i =>
        {
            var t = Panel("Tutorial" + i, tuts.transform, 0, false);
            t.Add<TutorialObject>("popupId", i, "text", T(t.transform, "Text"), "group", t.GetComponent<CanvasGroup>());
            return t;
        }).ToArray());
    }

    // The chest menu: six item lines, take one, take all, close.
    static void Chest()
    {
        var g = Panel("ChestMenu", Hud, 0, false);
        // Six chest slots are kept as a list. The highlights derived from them are in the same
        // order, so highlight i belongs to slot i.
        var slots = Enumerable.Range(0, 6).Select(i =>
        {
            var s = I(g.transform, "ChestSlot" + i);
            return s.gameObject.Add<NewChestSlot>("bg", s, "itemBG", I(s.transform, "ItemBG"), "itemIcon", I(s.transform, "Icon"), "itemName", T(s.transform, "Name"), "itemQuantity", T(s.transform, "Quantity"));
        }).ToList();
        var take = I(g.transform, "Take"); var all = I(g.transform, "TakeAll"); var close = I(g.transform, "Close");
        // Each chest button carries its action and its own image: Take collects one item, TakeAll
        // collects all, and Close closes.
        take.gameObject.Add<ChestUIBtn>("myAction", ChestUIBtn.BtnActions.COLLECT, "myImage", take);
        all.gameObject.Add<ChestUIBtn>("myAction", ChestUIBtn.BtnActions.COLLECT_ALL, "myImage", all);
        close.gameObject.Add<ChestUIBtn>("myAction", ChestUIBtn.BtnActions.CLOSE, "myImage", close);
        // aText, xText and bText are the labels of Take, TakeAll and Close. The appear curve runs
        // linearly from 0 to 1, with m_timeToShow set to 0.3.
        Builder.Go("ChestUI", Hud).Add<NewChestUI>("menu", g, "menuRect", g.GetComponent<RectTransform>(), "menuGroup", g.GetComponent<CanvasGroup>(), "chestSlots", slots,
            "m_chestHighlights", slots.Select(s => I(s.transform, "Highlight")).ToArray(), "m_highlightSpeed", 0.5f,
            "aText", T(take.transform, "Label"), "xText", T(all.transform, "Label"), "bText", T(close.transform, "Label"),
            "m_GetAllItemsButton", all.gameObject, "m_GetItemButton", take.gameObject, "chestName", T(g.transform, "Name"),
            "inventoryCapacity", T(g.transform, "Capacity"), "inventoryUsed", T(g.transform, "Used"),
            "unselected", S("Chest/unselected"), "selected", S("Chest/selected"), "itemSelected", S("Chest/item_selected"), "itemUnselected", S("Chest/item_unselected"),
            "m_appearAnimationCurve", AnimationCurve.Linear(0, 0, 1, 1), "m_maxPositionX", 0f, "m_timeToShow", 0.3f);
    }

    // A treasure found: its name and picture, continue or see the details in the collectables menu.
    static void Treasure()
    {
        var g = Panel("TreasureNotice", Hud, 0);
        var panel = Builder.Ui("TreasurePanel", Hud); // outside the notifier's group, which its Awake keeps at alpha 0
        var details = I(panel.transform, "Details"); var detailsIdle = I(details.transform, "Idle");
        var cont = I(panel.transform, "Continue"); var contIdle = I(cont.transform, "Idle");
        // The details and continue buttons are passed three ways: as their idle images, as their
        // own transforms for the highlighted state, and as the idle images' transforms.
        var n = g.Add<CollectableNotifier>("m_continueButtonTxt", T(cont.transform, "Label"), "m_showDetailsButtonTxt", T(details.transform, "Label"),
            "titleText", T(panel.transform, "Title"), "collectableName", T(panel.transform, "Name"), "collectableImage", I(panel.transform, "Image"), "panel", panel,
            "clickSound", SoundManager.FxIndexes.CLICK, "mouseOverSound", SoundManager.FxIndexes.MOUSE_OVER, "xButton", Builder.Ui("XButton", panel.transform), "backButton", Builder.Ui("BackButton", panel.transform),
            "detailsNotHighlighted", detailsIdle, "continueNotHighlighted", contIdle, "detailsHighlightedTransform", details.transform, "continueHighlightedTransform", cont.transform,
            "detailsNotHighlightedTransform", detailsIdle.transform, "continueNotHighlightedTransform", contIdle.transform, "m_animator", panel.AddComponent<Animator>());
        // Details is option 0 and Continue is option 1 for the notifier.
        details.gameObject.Add<CollectableNotificationOption>("parentClass", n, "index", 0);
        cont.gameObject.Add<CollectableNotificationOption>("parentClass", n, "index", 1);
    }

    // The death screen over a camera that sees only the player.
    static void Death()
    {
        // The player-only camera is a disabled child of the main camera, handed to DeathMenu.
        var cam = Builder.Go("PlayerOnlyCamera", MainCamera.transform).AddComponent<Camera>();
        cam.enabled = false;
        var g = Panel("DeathScreen", Hud, 0);
        // The Animator is added inside the Add call and then disabled on the next line.
        g.Add<DeathMenu>("playerOnlyCamera", cam, "title", T(g.transform, "Title"), "deathCauseText", T(g.transform, "Cause"), "animationDeathUI", g.AddComponent<Animator>());
        g.GetComponent<Animator>().enabled = false;
    }

    // The last quest's poem: four phrases.
    static void Poem()
    {
        var g = Panel("Poem", Hud, 0, false);
        // Four phrase texts are created with their Text components disabled and are passed with
        // the panel and the poem XML.
        Builder.Go("PoemUI", Hud).Add<LastQuestPoemUI>("poemXML", Builder.Xml("poem"), "panel", g, "phrases", Enumerable.Range(0, 4).Select(i => { var t = T(g.transform, "Phrase" + i); t.enabled = false; return t; }).ToArray());
    }
}
