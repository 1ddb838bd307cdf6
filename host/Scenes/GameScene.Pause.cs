// Pause, help, settings and the treasure notice in the game scene: what their panels (GameScene.Menus.cs, Panels.cs)
// leave to wire: the key images of the help answers, the settings' clickable tabs, toggles and arrows under the names
// the tabs test, the notice's animation.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class GameScene
{
    static void BuildPause()
    {
        var pause = Menus.Find("Pause");
        // the button images of <b=0> (interact) and <b=1> (menu) per controller
        var answer = pause.GetComponentInChildren<HelpUI>(true).transform.Find("Answer");
        foreach (var k in new[] { new[] { "XboxKey", "A", "Back" }, new[] { "Ps4Key", "Cross", "Touchpad" }, new[] { "Key", "E", "Tab" } })
            for (int i = 0; i < 2; i++) T(answer.Find(k[0] + i), "Label", k[i + 1]);

        var ui = pause.GetComponentInChildren<SettingsUI>(true);
        var s = ui.transform;
        string[] tabs = { "Controls", "Graphics", "Sounds", "Languages" };
        for (int i = 0; i < 4; i++) { int t = i; s.Find(tabs[i] + "Tab").gameObject.AddComponent<Button>().onClick.AddListener(() => ui.SelectTab(t)); }
        Transform Row(int t, int i) => s.Find(tabs[t]).GetChild(i);
        Toggle Toggle(Transform row, string name, UnityAction<Toggle> check)
        {
            var t = row.Find("Toggle").GetComponent<Toggle>();
            t.name = name;
            t.onValueChanged.AddListener(_ => check(t));
            return t;
        }
        void Arrows(Transform row, UnityAction<RectTransform> click)
        {
            foreach (var n in new[] { "Left", "Right" })
            {
                var a = row.Find(n);
                a.name = n + "Arrow";
                a.gameObject.AddComponent<Button>().onClick.AddListener(() => click((RectTransform)a));
            }
        }
        var controls = s.Find("Controls").GetComponent<ControlsTab>();
        Toggle(Row(0, 0), "invertYToggle", controls.Check);
        Toggle(Row(0, 1), "invertXToggle", controls.Check);
        Arrows(Row(0, 4), controls.MouseClickArrowController);
        T(s.Find("Controls/Apply"), "Label", "Space: apply");
        var graphics = s.Find("Graphics").GetComponent<GraphicsTab>();
        string[] graphicsToggles = { null, "fullScreenToggle", null, "vSyncToggle", "fpsToggle", "shadowsToggle" };
        for (int i = 1; i < 6; i++) if (graphicsToggles[i] != null) Toggle(Row(1, i), graphicsToggles[i], graphics.Check);
        // a click is a press and a release: one step
        Arrows(Row(1, 0), a => { graphics.ClickArrowResolution(a); graphics.MouseUpArrow(); });
        Arrows(Row(1, 2), a => { graphics.ClickArrowQuality(a); graphics.MouseUpArrow(); });
        T(s.Find("Graphics/Apply"), "Label", "Space: apply");
        var langs = s.Find("Languages").GetComponent<LanguagesTab>();
        var group = langs.gameObject.AddComponent<ToggleGroup>();
        for (int i = 0; i < 3; i++) Toggle(Row(3, i), (i + 1).ToString(), langs.Check).group = group;

        // the treasure notice: its animation lets the keys in when it ends
        var panel = Hud.Find("TreasurePanel").gameObject;
        panel.AddComponent<AllowCollectablePopupInteraction>();
        panel.GetComponent<Animator>().AddClip(new AnimClip { Name = "Animate", Length = 0.5f, Parameter = "animate", Events = { (0.5f, "AllowInteraction", null) } });
    }
}
