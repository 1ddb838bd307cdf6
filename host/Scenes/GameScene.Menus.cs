// The game scene's menus: the in-game menu (inventory, crafting, quests), pause with its confirm pop-up, help and settings, collectables.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class GameScene
{
    /// <summary>
    /// MenusUi reads MainCamera and looks up an InputManagerUI on Hud, so both must already exist
    /// when it runs. It builds the in-game menu, then the pause screen, then the collectables
    /// panel, all under the Menus canvas.
    /// </summary>
    static void MenusUi()
    {
        // Menus is assigned before anything else because later helpers read it: Inventory parents
        // its InventoryManager under Menus, and Help takes the Canvas component from Menus.
        Menus = Builder.Canvas("Menus").transform;
        // A second camera is created as a child of the main camera and disabled at once. It is
        // only handed to CameraViewTexture, together with the Screenshot RawImage.
        var viewCam = Builder.Go("ViewCamera", MainCamera.transform).AddComponent<Camera>();
        viewCam.enabled = false;
        var shot = Builder.Ui("Screenshot", Menus, false).AddComponent<RawImage>();
        // The CameraViewTexture built here is passed to MenusManagerUI as camViewTexture further
        // down.
        var view = Menus.gameObject.Add<CameraViewTexture>("viewCamera", viewCam, "screenshot", shot);

        // The menu panel's CanvasGroup is used twice: by MenusManagerUI as menuGroup and by the
        // Hud's InputManagerUI as menu.
        var menu = Panel("Menu", Menus, 0, false);
        string[] names = { "Inventory", "Craft", "Quests" };
        // One tab is created per entry in names, each with a label showing that name. The
        // resulting array is in the same order as the interfaces array given to MenusManagerUI
        // (inventory, craft, quests), so tab i pairs with interface i.
        var tabs = names.Select(n => { var t = Builder.Ui(n + "Tab", menu.transform); T(t.transform, "Label", n); return t; }).ToArray();
        var inv = Inventory(menu.transform);
        var craft = Craft(menu.transform);
        // The Quests container is created here so that QuestMenu can build inside it. The
        // container object goes into interfaces, while the QuestMenu component it returns is
        // passed separately as questMenu.
        var quests = Builder.Ui("Quests", menu.transform, false);
        var qm = QuestMenu(quests.transform);
        var main = Builder.Button(menu.transform, "MainButton");
        // interfaces and tabs are parallel three-element arrays. The main button's label is
        // created under the button and passed as mainButtonText.
        Menus.gameObject.Add<MenusManagerUI>("menuGroup", menu.GetComponent<CanvasGroup>(), "interfaces", new[] { inv, craft, quests }, "tabs", tabs,
            "mainButton", main, "mainButtonText", T(main.transform, "Label"), "camViewTexture", view, "questMenu", qm);
        // The pause screen is built under Menus, and the result is handed to the Hud's
        // InputManagerUI alongside the menu group.
        var pause = Pause(Menus);
        Hud.GetComponent<InputManagerUI>().Set("menu", menu.GetComponent<CanvasGroup>(), "pauseScreen", pause);
        Collectables(Menus);
    }

    /// <summary>
    /// Inventory builds the inventory page inside the menu and returns its root, which becomes
    /// interfaces[0].
    /// </summary>
    static GameObject Inventory(Transform menu)
    {
        var g = Builder.Ui("Inventory", menu, false);
        var slots = Builder.Ui("Slots", g.transform);
        // Twenty-four slots, Slot0 to Slot23, are created under Slots. Each SlotItem receives its
        // own image. InventoryManager is given only their parent (slotsParent), not an array, so
        // the slot order is the child order.
        for (int i = 0; i < 24; i++) { var s = I(slots.transform, "Slot" + i); s.gameObject.Add<SlotItem>("img", s); }
        var pool = Builder.Ui("ItemsPool", g.transform, false);
        var sel = Builder.Ui("OptionSelector", g.transform, false);
        // The option selector gets two sprites, normal then selected, and three options (Option0
        // to Option2). Each option has a label and an InventoryOption component.
        sel.Add<OptionSelector>("slots", new[] { S("Inventory/option"), S("Inventory/option_selected") }, "opts", Enumerable.Range(0, 3).Select(i =>
        {
            var o = I(sel.transform, "Option" + i); T(o.transform, "Label");
            return o.gameObject.AddComponent<InventoryOption>();
        }).ToArray());
        // StatsInventory's hydration fields are bound to the Thirst bar and Thirst text.
        g.Add<StatsInventory>("hungerBar", I(g.transform, "HungerBar"), "hydrationBar", I(g.transform, "ThirstBar"), "hungerValue", T(g.transform, "Hunger"), "hydrationValue", T(g.transform, "Thirst"));
        // InventoryManager sits on its own object directly under Menus rather than inside the
        // inventory page. Its slotInventoryFocus sprites are ordered normal, focus, highlight.
        Builder.Go("InventoryManager", Menus).Add<InventoryManager>("slotsParent", slots.transform, "itemsPool", pool.transform, "optionSelector", sel, "optionSelectorBorder", Builder.Ui("Border", sel.transform).GetComponent<RectTransform>(),
            "clickSlotAnim", Builder.Ui("ClickAnim", g.transform).AddComponent<Animator>(), "idleSlotAnim", Builder.Ui("IdleAnim", g.transform).GetComponent<RectTransform>(),
            "slotInventoryFocus", new[] { S("Inventory/slot"), S("Inventory/slot_focus"), S("Inventory/slot_highlight") },
            "itemName", T(g.transform, "ItemName"), "itemDescription", T(g.transform, "ItemDescription"));
        return g;
    }

    static GameObject Craft(Transform menu)
    {
        // Craft builds the crafting page and returns its root, which becomes interfaces[1].
        var g = Builder.Ui("Craft", menu, false);
        var list = Builder.Ui("Recipes", g.transform);
        // Seven recipe slots are created under Recipes, each told its own index i. The same
        // Recipes object is passed as recipesContainer.
        var slots = Enumerable.Range(0, 7).Select(i =>
        {
            var s = I(list.transform, "Recipe" + i);
            return s.gameObject.Add<SlotRecipe>("glow", Builder.Ui("Glow", s.transform, false), "statusIcon", I(s.transform, "Status"), "recipeIcon", I(s.transform, "Icon"),
                "recipeName", T(s.transform, "Name"), "index", i, "m_animator", s.gameObject.AddComponent<Animator>());
        }).ToArray();
        // There are three ingredient slots. Each has a Quantity child that holds two texts, Has
        // and Needs, for the amount owned and the amount required.
        var ings = Enumerable.Range(0, 3).Select(i =>
        {
            var s = I(g.transform, "Ingredient" + i);
            var q = Builder.Ui("Quantity", s.transform);
            return s.gameObject.Add<IngredientSlot>("img", s, "icon", I(s.transform, "Icon"), "ingredientName", T(s.transform, "Name"), "quantity", q,
                "amountPlayerHas", T(q.transform, "Has"), "amountPlayerNeeds", T(q.transform, "Needs"), "border", I(s.transform, "Border"));
        }).ToArray();
        // The benefits are ordered Thirst then Hunger. benefitTexts is derived from the same
        // array, so the text at index 0 belongs to Thirst.
        var benefits = new[] { Builder.Ui("Thirst", g.transform, false), Builder.Ui("Hunger", g.transform, false) };
        var fire = Builder.Ui("RequiresFire", g.transform, false);
        var popup = Builder.Ui("CraftedPopup", g.transform, false);
        // The crafted pop-up starts at zero scale.
        popup.transform.localScale = Vector3.zero;
        var click = Builder.Ui("ClickAnim", g.transform);
        // Several arrays here are parallel pairs in the same order, missing first and ok second:
        // ingredientBGs, ingredientBorderColors (red, green) and ingredientAvailability.
        // textColors and recipeIcons hold four entries each. Fill is called after every field is
        // set, and its result is kept as cm.
        var cm = g.Add<CraftingManager>("slotsRecipes", slots, "recipeName", T(g.transform, "Name"), "recipeDescription", T(g.transform, "Description"),
            "descriptionTitle", T(g.transform, "DescriptionTitle"), "benefitObjs", benefits, "benefitTexts", benefits.Select(b => T(b.transform, "Value")).ToArray(),
            "recipeIcon", I(g.transform, "Icon"), "ingredients", ings, "ingredientBGs", new[] { S("Craft/ingredient_missing"), S("Craft/ingredient_ok") },
            "ingredientBorderColors", new[] { Color.red, Color.green }, "ingredientQuantityColor", Color.red, "requiresFire", fire,
            "textColors", new[] { Color.gray, new Color(0.6f, 0.6f, 0.6f), Color.white, new Color(0.9f, 0.9f, 0.9f) },
            "recipeIcons", new[] { S("Craft/locked"), S("Craft/unavailable"), S("Craft/selected"), S("Craft/unselected") },
            "unlockedRecipesTitle", T(g.transform, "RecipesTitle"), "unlockedRecipes", T(g.transform, "Unlocked"), "lockedRecipes", T(g.transform, "Locked"),
            "lockedRecipeIcons", new[] { S("Craft/locked_small") }, "recipesContainer", list.GetComponent<RectTransform>(), "scrollbar", Builder.Ui("Scrollbar", g.transform).AddComponent<Scrollbar>(),
            "ingredientAvailability", new[] { S("Craft/missing"), S("Craft/ok") }, "requireCampfireText", T(fire.transform, "Text"), "requirementsText", T(g.transform, "Requirements"),
            "messagePopup", popup.GetComponent<RectTransform>(), "messagePopupText", T(popup.transform, "Text"), "m_clickAnim", click.AddComponent<Animator>(),
            "m_clickAnimRct", click.GetComponent<RectTransform>(), "slotSize", 40.8f).Fill();
        // ShowCraftPopup is added only after the crafting manager exists, because it receives cm
        // as craft.
        popup.Add<ShowCraftPopup>("craft", cm);
        return g;
    }

    /// <summary>
    /// QuestMenu builds inside the given container and returns the QuestMenu component it adds
    /// there.
    /// </summary>
    static QuestMenu QuestMenu(Transform p)
    {
        var list = Builder.Ui("QuestList", p);
        // Four quest slots are created, matching the totalQuests value of 4 passed below. Each
        // slot gets its own glow and its RectTransform.
        var slots = Enumerable.Range(0, 4).Select(i =>
        {
            var s = Builder.Ui("QuestSlot" + i, list.transform);
            return s.Add<QuestSlot>("status", I(s.transform, "Status"), "title", T(s.transform, "Title"), "m_glow", Builder.Ui("Glow", s.transform, false), "m_rect", s.GetComponent<RectTransform>());
        }).ToList();
        // The four goal slots come from GoalSlot, named Goal0 to Goal3. The three reward slots
        // that follow each hold an icon and a name.
        var goals = Enumerable.Range(0, 4).Select(i => GoalSlot(p, "Goal" + i)).ToList();
        var rewards = Enumerable.Range(0, 3).Select(i =>
        {
            var r = Builder.Ui("Reward" + i, p);
            return r.Add<RewardSlot>("itemIcon", I(r.transform, "Icon"), "itemName", T(r.transform, "Name"));
        }).ToList();
        // The cursor and divisor images are passed both as images and through their
        // rectTransforms.
        var cursor = I(p, "Cursor"); var divisor = I(p, "Divisor");
        // questTracker is looked up on Hud by the path Tracker/QuestTracker, so that object must
        // already exist under Hud when this runs. contents is a one-element array.
        return p.gameObject.Add<QuestMenu>("questSlots", slots, "goalSlots", goals, "rewardSlots", rewards, "totalQuests", 4,
            "cursor", cursor, "cursorRct", cursor.rectTransform, "divisor", divisor, "m_divisorRect", divisor.rectTransform, "bigImage", I(p, "BigImage"),
            "contents", new[] { Builder.Ui("Content", p).GetComponent<RectTransform>() }, "title", T(p, "Title"), "description", T(p, "Description"),
            "mainGoal", T(p, "MainGoal"), "reward", T(p, "RewardLabel"), "progress", T(p, "Progress"), "questTracker", Hud.Find("Tracker/QuestTracker").gameObject,
            "goalDone", S("Quest/goal_done"), "goalNotDone", S("Quest/goal_not_done"), "scrollBar", Builder.Ui("Scrollbar", p).AddComponent<Scrollbar>(),
            "m_clickAnim", Builder.Ui("ClickAnim", p).AddComponent<Animator>()).Fill();
    }

    // Pause: continue, collectables, settings, help, quit (with its confirmation); each line reacts to the mouse.
    static PauseScreenUI Pause(Transform p)
    {
        var g = Panel("Pause", p, 0, false);
        // The five option texts are created in this order. amountOptions is 5 to match, and each
        // option's index in the array is the index its OptionScreenButton receives later.
        var opts = new[] { "Continue", "Collectables", "Settings", "Help", "Quit" }.Select(n => T(g.transform, n)).ToArray();
        // The quit confirmation is a panel inside the pause panel. Scenes.YesNo returns its
        // confirmation component and hands back the yes and no texts through out parameters.
        var confirm = Panel("QuitPopup", g.transform, 0, false);
        var conf = Scenes.YesNo(confirm, out var yes, out var no);
        // The Save button is created apart from the five options, so it gets no
        // OptionScreenButton.
        T(Builder.Ui("Save", g.transform).Add<SaveButton>().transform, "Label", "Save");
        // Help and Settings are both built inside the pause panel. Only their CanvasGroups are
        // passed to PauseScreenUI.
        var help = Help(g.transform);
        var settings = Settings(g.transform);
        // mainCamera and uiCamera are both set to MainCamera, and scene is set to the string
        // "Loader". The arrow is a text showing "▶".
        var ps = g.Add<PauseScreenUI>("mainCamera", MainCamera, "uiCamera", MainCamera, "title", T(g.transform, "Title"), "confirmText", T(confirm.transform, "Question"),
            "answerNoText", no, "answerYesText", yes, "confirmPopupGroup", confirm.GetComponent<CanvasGroup>(),
            "canvasGroup", g.GetComponent<CanvasGroup>(), "scene", "Loader", "helpCGroup", help.GetComponent<CanvasGroup>(), "settingsCGroup", settings.GetComponent<CanvasGroup>(),
            "confirmationClass", conf, "optionsSettings", Panel("SettingsOptions", g.transform, 0, false).GetComponent<CanvasGroup>(),
            "options", opts, "arrow", T(g.transform, "Arrow", "▶"), "notSelectedColor", Color.gray, "selectedColor", Color.white, "amountOptions", 5);
        // The mouse listeners are added after PauseScreenUI exists because each one needs it as
        // parentClass. For example, Help, at position 3 in opts, gets index 3.
        ps.Set("mouseListeners", opts.Select((o, i) => o.gameObject.Add<OptionScreenButton>("parentClass", ps, "index", i)).ToArray());
        return ps;
    }

    // The collectables: four panels of four slots (ids 1-16, the menu's 4x4 navigation) and the description of the selected one.
    static void Collectables(Transform p)
    {
        var g = Panel("Collectables", p, 0);
        var panel = Builder.Ui("Panel", g.transform, false);
        var grid = Builder.Ui("Grid", panel.transform);
        for (int i = 0; i < 16; i++)
        {
            // A new page is created every fourth slot, and the slots in between look their page up
            // by index. For example, i = 4 creates Page1, and i = 5 to 7 use GetChild(1). This
            // works only because the pages are the only children of Grid, created in order.
            var page = i % 4 == 0 ? Builder.Ui("Page" + i / 4, grid.transform).transform : grid.transform.GetChild(i / 4);
            // The slot names are numbered from 1, Collectable1 to Collectable16, while i runs from
            // 0.
            var s = Builder.Ui("Collectable" + (i + 1), page);
            s.Add<CollectableDescription>("bg", I(s.transform, "Background"), "icon", I(s.transform, "Icon"), "border", I(s.transform, "Border"), "rct", s.GetComponent<RectTransform>());
        }
        // The detail panel's RectTransform and CanvasGroup are both handed to CollectablesMenu.
        var det = Panel("Detail", panel.transform, 0);
        g.Add<CollectablesMenu>("gridPanel", grid.transform, "m_backButtonTxt", T(panel.transform, "Back"), "m_descriptionRct", det.GetComponent<RectTransform>(),
            "detailedName", T(det.transform, "Name"), "detailedImage", I(det.transform, "Image"), "detailedDescription", T(det.transform, "Description"),
            "detailedGroup", det.GetComponent<CanvasGroup>(), "amountUnlocked", T(panel.transform, "Amount"), "menuTitle", T(panel.transform, "Title"),
            "progressTitle", T(panel.transform, "Progress"), "panel", panel, "parentGroup", g.GetComponent<CanvasGroup>(), "btnTestText", T(panel.transform, "TestButton"));
    }

    // Help: three questions; the answer shows the keys in place of its button tags.
    static GameObject Help(Transform p)
    {
        var g = Panel("Help", p, 0, false);
        var list = Builder.Ui("Questions", g.transform);
        // These arrays are sized for the three questions and are filled in by the loop below.
        var bgs = new Image[3]; var titles = new Text[3]; var icons = new Image[3]; var glows = new GameObject[3];
        var box = Builder.Ui("Answer", g.transform);
        var answer = T(box.transform, "Text");
        // Keys is a local helper that creates two RectTransforms per controller layout, named n0
        // and n1, inside the answer box.
        RectTransform[] Keys(string n) => Enumerable.Range(0, 2).Select(i => Builder.Ui(n + i, box.transform, false).GetComponent<RectTransform>()).ToArray();
        // InsertImageInText is built before HelpUI so that it can be passed to HelpUI as
        // insertImageScript. It works on the same answer text that HelpUI shows as currentAnswer.
        var insert = box.Add<InsertImageInText>("textToInsert", answer, "canvas", Menus.GetComponent<Canvas>(), "rct", box.GetComponent<RectTransform>(),
            "xBoxButtons", Keys("XboxKey"), "ps4Buttons", Keys("Ps4Key"), "keyboardButtons", Keys("Key"), "screenSize", box.AddComponent<ScreenSize>(),
            "buttonsData", ButtonsData);
        // HelpUI is added before the loop because each question's MouseOverYellowSlot needs it as
        // parentClass.
        var help = g.AddComponent<HelpUI>();
        for (int i = 0; i < 3; i++)
        {
            bgs[i] = I(list.transform, "Question" + i);
            titles[i] = T(bgs[i].transform, "Title"); icons[i] = I(bgs[i].transform, "Icon"); glows[i] = Builder.Ui("Glow", bgs[i].transform, false);
            // Each question is given its index i, its background and its RectTransform, along with
            // the click and mouse-over sound indexes.
            bgs[i].gameObject.Add<MouseOverYellowSlot>("parentClass", help, "rct", bgs[i].rectTransform, "index", i, "bg", bgs[i], "clickSound", SoundManager.FxIndexes.CLICK,
                "mouseOverSound", SoundManager.FxIndexes.MOUSE_OVER);
        }
        help.Set("slotsBGs", bgs, "slotsTitles", titles, "slotsIcons", icons, "slotsGlows", glows, "selectedIcon", S("Help/selected"), "notSelectedIcon", S("Help/not_selected"),
            "slotsContainer", list.GetComponent<RectTransform>(), "scrollbar", Builder.Ui("Scrollbar", g.transform).AddComponent<Scrollbar>(), "currentImage", I(g.transform, "Image"),
            "title", T(g.transform, "Title"), "backButtonText", T(g.transform, "Back"), "currentTitle", T(box.transform, "Title"), "currentAnswer", answer,
            "m_descriptionBox", box.GetComponent<RectTransform>(), "insertImageScript", insert);
        return g;
    }

    // Settings: controls, graphics, sounds and language tabs (Tab switches), reset to defaults with its confirmation.
    static GameObject Settings(Transform p)
    {
        var g = Panel("Settings", p, 0, false);
        var ui = g.AddComponent<SettingsUI>();
        // names and ids are parallel: ids[t] lists the titlesIndex values for tab t. Its length,
        // 5, 6, 3 and 3, sets how many option rows that tab gets.
        string[] names = { "Controls", "Graphics", "Sounds", "Languages" };
        int[][] ids = { new[] { 140, 141, 142, 143, 144 }, new[] { 145, 146, 147, 148, 149, 150 }, new[] { 151, 152, 153 }, new[] { 154, 155, 156 } };
        var tabs = new SettingsTab[4];
        for (int t = 0; t < 4; t++)
        {
            // Only the Controls tab is created with true. Likewise, in the tabsArrows built at the
            // end, only the Controls arrow gets true.
            var c = Builder.Ui(names[t], g.transform, t == 0);
            // The tab component is picked by t in the same order as names: 0 Controls, 1 Graphics,
            // 2 Sounds, 3 Languages.
            tabs[t] = t == 0 ? c.AddComponent<ControlsTab>() : t == 1 ? c.AddComponent<GraphicsTab>() : t == 2 ? c.AddComponent<SoundsTab>() : c.AddComponent<LanguagesTab>();
            var n = ids[t].Length; var bgs = new Image[n]; var titles = new Text[n]; var juices = new SlotJuices[n];
            for (int i = 0; i < n; i++)
            {
                // The option rows are the first children added to a fresh tab object, so Option i
                // is child i. Row relies on this.
                bgs[i] = I(c.transform, "Option" + i); titles[i] = T(bgs[i].transform, "Title");
                // Each row gets one Juice object, held in a SlotJuices array, and a
                // MouseOverSettingsSlot that points back to its tab with the row index.
                juices[i] = bgs[i].gameObject.Add<SlotJuices>("m_slotJuices", new[] { Builder.Ui("Juice", bgs[i].transform, false) }, "m_Rect", bgs[i].rectTransform);
                bgs[i].gameObject.Add<MouseOverSettingsSlot>("parentClass", tabs[t], "index", i);
            }
            tabs[t].Set("slotsBGs", bgs, "slotsTitles", titles, "slotsJuices", juices, "titlesIndex", ids[t], "selectedTextColor", Color.white, "notSelectedTextColor", Color.gray);
        }
        Slider Slider(Transform o) => Builder.Ui("Slider", o).AddComponent<Slider>();
        // Toggle uses the row's Toggle image as the target graphic and its Check child as the
        // checkmark graphic.
        Toggle Toggle(Transform o) { var i = I(o, "Toggle"); var t = i.gameObject.AddComponent<Toggle>(); t.targetGraphic = i; t.graphic = I(i.transform, "Check"); return t; }
        // Percent adds a Percent object with a Text child under each listed row of the tab and
        // returns those objects in the order the row indexes were given.
        GameObject[] Percent(SettingsTab tab, params int[] slots) => slots.Select(i => { var x = Builder.Ui("Percent", tab.transform.GetChild(i), false); T(x.transform, "Text"); return x; }).ToArray();
        // Row(t, i) is child i of tab t. It is only valid for i below ids[t].Length, because later
        // children are not rows.
        Transform Row(int t, int i) => tabs[t].transform.GetChild(i);
        // Controls rows are: 0 and 1 the axis toggles, 2 horizontal sensitivity, 3 vertical
        // sensitivity, 4 controller type with left and right arrows. percentages holds rows 2 then
        // 3, and controllerNames holds three entries.
        tabs[0].Set("cameraYSensitivitySlider", Slider(Row(0, 3)), "cameraXSensitivitySlider", Slider(Row(0, 2)), "controllerType", T(Row(0, 4), "Value"), "percentages", Percent(tabs[0], 2, 3),
            "sensitivityInfo", T(tabs[0].transform, "Info"), "cameraAxisYToggle", Toggle(Row(0, 0)), "cameraAxisXToggle", Toggle(Row(0, 1)),
            "controllerNames", new[] { "Xbox", "PS4", "Keyboard" }, "controllerArrows", new[] { I(Row(0, 4), "Left"), I(Row(0, 4), "Right") }, "applyOject", Builder.Ui("Apply", tabs[0].transform));
        // The resolution confirmation is added to the Graphics tab after its six rows, so it does
        // not shift the Row indexes.
        var res = Panel("ResolutionPopup", tabs[1].transform, 0, false);
        var resConf = Scenes.YesNo(res, out var resYes, out var resNo);
        // Graphics rows are: 0 resolution, 1 full screen, 2 quality, 3 vsync, 4 fps, 5 shadows.
        // The resolution and quality arrows are passed twice, once as images and once as
        // transforms found by the names Left and Right.
        tabs[1].Set("fullScreenToggle", Toggle(Row(1, 1)), "vSyncToggle", Toggle(Row(1, 3)), "fpsToggle", Toggle(Row(1, 4)), "shadowsToggle", Toggle(Row(1, 5)),
            "popupConfirmationRes", res.GetComponent<CanvasGroup>(), "confirmationTitle", T(res.transform, "Question"), "yesConfirmation", resYes, "noConfirmation", resNo,
            "timer", T(res.transform, "Timer"), "applyObject", Builder.Ui("Apply", tabs[1].transform), "resolutionArrows", new[] { I(Row(1, 0), "Left"), I(Row(1, 0), "Right") },
            "qualityArrows", new[] { I(Row(1, 2), "Left"), I(Row(1, 2), "Right") }, "qualityText", T(Row(1, 2), "Value"), "resolutionText", T(Row(1, 0), "Value"),
            "selectedArrowColor", Color.yellow, "leftArrowResolution", Row(1, 0).Find("Left"), "rightArrowResolution", Row(1, 0).Find("Right"),
            "leftArrowQuality", Row(1, 2).Find("Left"), "rightArrowQuality", Row(1, 2).Find("Right"), "confirmationClass", resConf,
            "disabledSelectedSlotColor", Color.gray, "disabledSelectedToggleColor", Color.gray, "disabledNotSelectedSlotColor", Color.gray, "disabledTextColor", Color.gray,
            "vsyncJuicyAnim", Builder.Ui("VsyncJuice", Row(1, 3)), "enabledSlotColor", Color.white, "enabledToggleColor", Color.white, "enabledTextColor", Color.white);
        // Sounds rows 0, 1 and 2 are master, music and effects volume, and each row gets a
        // percentage text.
        tabs[2].Set("masterVolumeSlider", Slider(Row(2, 0)), "musicVolumeSlider", Slider(Row(2, 1)), "sfxVolumeSlider", Slider(Row(2, 2)), "percentages", Percent(tabs[2], 0, 1, 2));
        // The Languages tab gets one toggle per row, for its three rows.
        tabs[3].Set("ptToggle", Toggle(Row(3, 0)), "engToggle", Toggle(Row(3, 1)), "neToggle", Toggle(Row(3, 2)));
        // The reset confirmation is a panel inside the settings panel, with its own YesNo
        // component and texts.
        var popup = Panel("ResetPopup", g.transform, 0, false);
        var conf = Scenes.YesNo(popup, out var yes, out var no);
        // tabText and tabsArrows are derived from names, so they line up index by index with
        // tabContent.
        ui.Set("tabText", names.Select(n => T(g.transform, n + "Tab")).ToArray(), "tabsArrows", names.Select(n => Builder.Ui(n + "Arrow", g.transform, n == "Controls")).ToArray(),
            "tabContent", tabs, "selectedTextColor", Color.white, "notSelectedTextColor", Color.gray, "title", T(g.transform, "Title"),
            "applyButtonText", T(g.transform, "Apply"), "backButtonText", T(g.transform, "Back"), "defaultButtonText", T(g.transform, "Defaults"), "alternateTabsText", T(g.transform, "SwitchTabs"),
            "popupConfirmation", popup.GetComponent<CanvasGroup>(), "confirmationTitle", T(popup.transform, "Question"), "noConfirmationText", no, "yesConfirmationText", yes, "confirmationClass", conf);
        return g;
    }
}
