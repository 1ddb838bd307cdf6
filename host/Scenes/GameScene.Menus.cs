// The game scene's menus: the in-game menu (inventory, crafting, quests), pause with its confirm pop-up, collectables, death.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
    static void MenusUi()
    {
        Menus = B.Canvas("Menus").transform;
        var viewCam = B.Go("ViewCamera", MainCamera.transform).AddComponent<Camera>();
        viewCam.enabled = false;
        var shot = B.Ui("Screenshot", Menus, false).AddComponent<RawImage>();
        var view = Menus.gameObject.Add<CameraViewTexture>("viewCamera", viewCam, "screenshot", shot);

        var menu = Panel("Menu", Menus, 0, false);
        string[] names = { "Inventory", "Craft", "Quests" };
        var tabs = names.Select(n => { var t = B.Ui(n + "Tab", menu.transform); T(t.transform, "Label", n); return t; }).ToArray();
        var inv = Inventory(menu.transform);
        var craft = Craft(menu.transform);
        var quests = B.Ui("Quests", menu.transform, false);
        var qm = QuestMenu(quests.transform);
        var main = B.Button(menu.transform, "MainButton");
        Menus.gameObject.Add<MenusManagerUI>("menuGroup", menu.GetComponent<CanvasGroup>(), "interfaces", new[] { inv, craft, quests }, "tabs", tabs,
            "mainButton", main, "mainButtonText", T(main.transform, "Label"), "camViewTexture", view, "questMenu", qm);
        var pause = Pause(Menus);
        Hud.GetComponent<InputManagerUI>().Set("menu", menu.GetComponent<CanvasGroup>(), "pauseScreen", pause);
        Collectables(Menus);
    }

    static GameObject Inventory(Transform menu)
    {
        var g = B.Ui("Inventory", menu, false);
        var slots = B.Ui("Slots", g.transform);
        for (int i = 0; i < 24; i++) { var s = I(slots.transform, "Slot" + i); s.gameObject.Add<SlotItem>("img", s); }
        var pool = B.Ui("ItemsPool", g.transform, false);
        var sel = B.Ui("OptionSelector", g.transform, false);
        g.Add<InventoryManager>("slotsParent", slots.transform, "itemsPool", pool.transform, "optionSelector", sel, "optionSelectorBorder", B.Ui("Border", sel.transform).GetComponent<RectTransform>(),
            "clickSlotAnim", B.Ui("ClickAnim", g.transform).AddComponent<Animator>(), "idleSlotAnim", B.Ui("IdleAnim", g.transform).GetComponent<RectTransform>(),
            "slotInventoryFocus", new[] { S("Inventory/slot"), S("Inventory/slot_focus"), S("Inventory/slot_highlight") },
            "itemName", T(g.transform, "ItemName"), "itemDescription", T(g.transform, "ItemDescription"));
        return g;
    }

    static GameObject Craft(Transform menu)
    {
        var g = B.Ui("Craft", menu, false);
        return g;
    }

    static QuestMenu QuestMenu(Transform p)
    {
        var list = B.Ui("QuestList", p);
        var slots = Enumerable.Range(0, 4).Select(i =>
        {
            var s = B.Ui("QuestSlot" + i, list.transform);
            return s.Add<QuestSlot>("status", I(s.transform, "Status"), "title", T(s.transform, "Title"), "m_glow", B.Ui("Glow", s.transform, false));
        }).ToList();
        var goals = Enumerable.Range(0, 4).Select(i => GoalSlot(p, "Goal" + i)).ToList();
        var rewards = Enumerable.Range(0, 3).Select(i =>
        {
            var r = B.Ui("Reward" + i, p);
            return r.Add<RewardSlot>("itemIcon", I(r.transform, "Icon"), "itemName", T(r.transform, "Name"));
        }).ToList();
        var cursor = I(p, "Cursor"); var divisor = I(p, "Divisor");
        return p.gameObject.Add<QuestMenu>("questSlots", slots, "goalSlots", goals, "rewardSlots", rewards, "totalQuests", 4,
            "cursor", cursor, "cursorRct", cursor.rectTransform, "divisor", divisor, "m_divisorRect", divisor.rectTransform, "bigImage", I(p, "BigImage"),
            "contents", new[] { B.Ui("Content", p).GetComponent<RectTransform>() }, "title", T(p, "Title"), "description", T(p, "Description"),
            "mainGoal", T(p, "MainGoal"), "reward", T(p, "RewardLabel"), "progress", T(p, "Progress"), "questTracker", Hud.Find("Tracker/QuestTracker").gameObject,
            "goalDone", S("Quest/goal_done"), "goalNotDone", S("Quest/goal_not_done"));
    }

    // Pause: continue, collectables, settings, help, quit (with its confirmation); each line reacts to the mouse.
    static PauseScreenUI Pause(Transform p)
    {
        var g = Panel("Pause", p, 0, false);
        var opts = new[] { "Continue", "Collectables", "Settings", "Help", "Quit" }.Select(n => T(g.transform, n)).ToArray();
        var confirm = Panel("QuitPopup", g.transform, 0, false);
        var yes = I(confirm.transform, "Yes"); var yesIdle = I(yes.transform, "Idle");
        var no = I(confirm.transform, "No"); var noIdle = I(no.transform, "Idle");
        var conf = confirm.Add<ConfirmationPopup>("yesNotHighlighted", yesIdle, "noNotHighlighted", noIdle, "yesHighlightedTransform", yes.transform, "noHighlightedTransform", no.transform,
            "yesNotHighlightedTransform", yesIdle.transform, "noNotHighlightedTransform", noIdle.transform, "clickSound", SoundManager.FxIndexes.CLICK, "mouseOverSound", SoundManager.FxIndexes.MOUSE_OVER);
        yes.gameObject.Add<ConfirmationButton>("parentClass", conf, "index", 0);
        no.gameObject.Add<ConfirmationButton>("parentClass", conf, "index", 1);
        T(B.Ui("Save", g.transform).Add<SaveButton>().transform, "Label", "Save");
        var help = Panel("Help", g.transform, 0, false);
        var settings = Panel("Settings", g.transform, 0, false);
        var ps = g.Add<PauseScreenUI>("mainCamera", MainCamera, "uiCamera", MainCamera, "title", T(g.transform, "Title"), "confirmText", T(confirm.transform, "Question"),
            "answerNoText", T(no.transform, "Label"), "answerYesText", T(yes.transform, "Label"), "confirmPopupGroup", confirm.GetComponent<CanvasGroup>(),
            "canvasGroup", g.GetComponent<CanvasGroup>(), "scene", "Loader", "helpCGroup", help.GetComponent<CanvasGroup>(), "settingsCGroup", settings.GetComponent<CanvasGroup>(),
            "confirmationClass", conf, "optionsSettings", Panel("SettingsOptions", g.transform, 0, false).GetComponent<CanvasGroup>(),
            "options", opts, "arrow", T(g.transform, "Arrow", "▶"), "notSelectedColor", Color.gray, "selectedColor", Color.white, "amountOptions", 5);
        ps.Set("mouseListeners", opts.Select((o, i) => o.gameObject.Add<OptionScreenButton>("parentClass", ps, "index", i)).ToArray());
        return ps;
    }

    // The collectables: one panel of four slots (ids 1-4) and the description of the selected one.
    static void Collectables(Transform p)
    {
        var g = Panel("Collectables", p, 0);
        var panel = B.Ui("Panel", g.transform, false);
        var grid = B.Ui("Grid", panel.transform);
        var page = B.Ui("Page0", grid.transform);
        for (int i = 0; i < 4; i++)
        {
            var s = B.Ui("Collectable" + (i + 1), page.transform);
            s.Add<CollectableDescription>("bg", I(s.transform, "Background"), "icon", I(s.transform, "Icon"), "border", I(s.transform, "Border"), "rct", s.GetComponent<RectTransform>());
        }
        var det = Panel("Detail", panel.transform, 0);
        g.Add<CollectablesMenu>("gridPanel", grid.transform, "m_backButtonTxt", T(panel.transform, "Back"), "m_descriptionRct", det.GetComponent<RectTransform>(),
            "detailedName", T(det.transform, "Name"), "detailedImage", I(det.transform, "Image"), "detailedDescription", T(det.transform, "Description"),
            "detailedGroup", det.GetComponent<CanvasGroup>(), "amountUnlocked", T(panel.transform, "Amount"), "menuTitle", T(panel.transform, "Title"),
            "progressTitle", T(panel.transform, "Progress"), "panel", panel, "parentGroup", g.GetComponent<CanvasGroup>(), "btnTestText", T(panel.transform, "TestButton"));
    }
}
