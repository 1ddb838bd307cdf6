// The engine's part: registers the scenes, runs the frames and turns the player's commands into input; prints the log and the screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Pointer = UnityEngine.StandIn.Pointer;

public static class Host
{
    /// <summary>
    /// Every line the host prints goes through Out; Run swaps it for a while to capture output.
    /// </summary>
    public static Action<string> Out = Console.WriteLine;
    /// <summary>
    /// Snapshot of the game's writable static fields, taken on the first boot; null until then.
    /// </summary>
    static List<(FieldInfo f, object v)> statics;

    // A fresh game: the stand-in and the game's statics as at start, the scenes registered, the first scene loaded.
    public static void Boot()
    {
        ResetStatics();
        Engine.Reset();
        // The lambda reads Out at each call, so engine log lines also land in whatever sink Run
        // has swapped in.
        Engine.LogSink = s => Out(s);
        // The Loader scene builds two parts in one load: Scenes.Loader, then Scenes.ScenePicker.
        Engine.AddScene("Loader", () => { Scenes.Loader(); Scenes.ScenePicker(); });
        Engine.AddScene("Game", GameScene.Build);
        Engine.AddScene("Credits", Scenes.Credits);
        Engine.AddScene("Cinematic", Scenes.Cinematic);
        Engine.AddScene("Title", Scenes.Title);
        Engine.AddScene("Sandstorm", Scenes.Sandstorm);
        // Shared assets are registered before the first scene is requested; Step then runs one
        // frame after the load.
        Scenes.Assets();
        SceneManager.LoadScene("Title");
        Engine.Step();
    }

    // Runs the commands (one a line) and returns what was printed.
    public static string Run(string commands)
    {
        var sb = new StringBuilder();
        var old = Out;
        Out = s => sb.AppendLine(s);
        // Lines are split on '\n' only; a trailing '\r' is removed by Trim in Exec. The finally
        // restores Out even when an exception Exec doesn't catch escapes.
        try { foreach (var l in commands.Split('\n')) if (!Exec(l)) break; }
        finally { Out = old; }
        return sb.ToString();
    }

    // One command; false when the game should stop.
    public static bool Exec(string line)
    {
        line = line.Trim();
        // Blank lines and '#' lines are skipped without an echo and never stop the run.
        if (line == "" || line.StartsWith("#")) return true;
        Out("> " + line);
        // A null separator splits on whitespace, and the count of 2 keeps the rest whole: "click
        // Start Button" gives cmd "click", arg "Start Button", and a holds "Start" and "Button".
        var p = line.Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        string cmd = p[0].ToLowerInvariant(), arg = p.Length > 1 ? p[1].Trim() : "";
        var a = arg.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Parsing uses the invariant culture, so "0.5" reads the same under any locale. A missing
        // argument throws IndexOutOfRange and bad text throws FormatException; both are printed
        // below as errors.
        float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
        try
        {
            switch (cmd)
            {
                case "key": InputFeed.Press(Key(a[0])); Engine.Step(); break;
                // Keys are joined by '+': "hold w+a 1.5" holds W and A for 1.5 s, releases both,
                // then runs one more frame.
                case "hold": { var ks = a[0].Split('+').Select(Key).ToList(); ks.ForEach(InputFeed.Hold); Engine.Run(F(1)); ks.ForEach(InputFeed.Release); Engine.Step(); break; }
                case "mouse": InputFeed.MouseMove(F(0), F(1)); Engine.Step(); break;
                case "scroll": InputFeed.Scroll(F(0)); Engine.Step(); break;
                // pointer events come in a frame's update, after the Start of what has just appeared
                case "click": Engine.Step(); Pointer.Click(Ui(arg)); Engine.Step(); break;
                case "hover": Engine.Step(); Pointer.Hover(Ui(arg)); Engine.Step(); break;
                case "type": if (!Pointer.Type(arg)) Out("error: no focused input field"); Engine.Step(); break;
                case "wait": Engine.Run(F(0)); break;
                case "goto": Goto(arg); Engine.Step(); break;
                case "screen": Screen(); break;
                case "quit": return false;
                default: Out("error: unknown command '" + cmd + "'"); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is KeyNotFoundException)
        {
            Out("error: " + e.Message);
        }
        // The loop goes on unless the engine has been asked to quit, so a command that quits the
        // game ends the run as well.
        return !Engine.QuitRequested;
    }

    static KeyCode Key(string name)
    {
        // A single digit maps to the top-row keys, e.g. "7" gives Alpha7.
        if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
        // Enum.TryParse also accepts numeric text, so int.TryParse rejects strings like "65" as
        // raw codes. Names match case-insensitively: "space" gives Space.
        if (Enum.TryParse(name, true, out KeyCode k) && !int.TryParse(name, out _)) return k;
        throw new ArgumentException("unknown key '" + name + "'");
    }

    static IEnumerable<GameObject> Live() => UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject);

    // Visible: active, under enabled canvases, no CanvasGroup up the chain at alpha 0, not scaled to nothing.
    static bool Visible(GameObject g, bool click)
    {
        // Set once any object up the chain, itself included, holds an enabled Canvas. Objects
        // under no canvas therefore never count as visible.
        bool canvas = false;
        for (var t = g.transform; t != null; t = t.parent)
        {
            if (t.localScale.x == 0f || t.localScale.y == 0f) return false; // scaled to nothing (DebugConsole hides its log so)
            foreach (var c in t.GetComponents<Canvas>()) { if (!c.enabled) return false; canvas = true; }
            // && binds tighter than ||: a group hides at alpha 0 or below, and for clicks also
            // when it doesn't block raycasts.
            foreach (var cg in t.GetComponents<CanvasGroup>()) if (cg.enabled && (cg.alpha <= 0f || click && !cg.blocksRaycasts)) return false;
        }
        return canvas;
    }
    /// <summary>
    /// An object counts when any enabled behaviour handles click, pointer down or pointer enter.
    /// Selectables count only while interactable.
    /// </summary>
    static bool Clickable(GameObject g) =>
        g.GetComponents<MonoBehaviour>().Any(m => m.enabled && (m is IPointerClickHandler || m is IPointerDownHandler || m is IPointerEnterHandler) && !(m is Selectable s && !s.interactable));

    static GameObject Ui(string name)
    {
        var all = Live().Where(g => g.name == name && Visible(g, true)).ToList();
        // Among the visible objects with that name, the first clickable one wins, else the first
        // visible one, in FindObjectsOfType order.
        var g = all.FirstOrDefault(Clickable) ?? all.FirstOrDefault();
        if (g == null) throw new ArgumentException("no active UI object named '" + name + "'");
        return g;
    }

    static void Goto(string name)
    {
        var pc = PlayerControls.instance;
        if (pc == null) throw new ArgumentException("no player in this scene");
        // Objects with a RectTransform are excluded, so a UI element with the same name is never
        // chosen as the target.
        var g = Live().FirstOrDefault(x => x.name == name && x.GetComponent<RectTransform>() == null);
        if (g == null) throw new ArgumentException("no world object named '" + name + "'");
        var to = g.transform.position;
        // Horizontal direction from the target to the player. Within 0.1 m (sqrMagnitude 0.01) it
        // falls back to Vector3.back. Example: player (0,0,0), target (0,0,5): dir (0,0,-1), so
        // the player lands at (0,0,3.8), facing the target at her own height.
        var from = pc.transform.position - to; from.y = 0;
        var dir = from.sqrMagnitude > 0.01f ? from.normalized : Vector3.back;
        pc.transform.position = to + dir * 1.2f;
        pc.transform.LookAt(new Vector3(to.x, pc.transform.position.y, to.z));
        // The ground placer runs after the move, so it sees the new position.
        if (pc.utilsGroundPlacer != null) pc.utilsGroundPlacer.Place();
    }

    static string Format(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", v.x, v.y, v.z);
    /// <summary>
    /// Builds the path by recursion: a label under Panel under Canvas prints as
    /// "Canvas/Panel/Label".
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    public static void Screen()
    {
        Out($"-- screen: scene {SceneManager.GetActiveScene().name}, {Time.time.ToString("0.00", CultureInfo.InvariantCulture)} s");
        if (GameManager.instance != null) Out("state: " + GameManager.instance.GetState());
        var pc = PlayerControls.instance;
        string Yaw(Transform t) => t.eulerAngles.y.ToString("0", CultureInfo.InvariantCulture);
        if (pc != null) Out($"player: {pc.name} at {Format(pc.transform.position)} facing {Yaw(pc.transform)}" + (Camera.main != null ? ", camera facing " + Yaw(Camera.main.transform) : ""));
        // Text is shown only when enabled, non-blank, not fully transparent and visible; it uses
        // the non-click test. Newlines print as " / ".
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Text>())
            if (t.enabled && t.text.Trim() != "" && t.color.a > 0f && Visible(t.gameObject, false))
                Out($"text {Path(t.transform)}: {t.text.Replace("\n", " / ")}");
        foreach (var i in UnityEngine.Object.FindObjectsOfType<Image>())
            if (i.type == Image.Type.Filled && i.enabled && Visible(i.gameObject, false))
                Out($"bar {Path(i.transform)}: {i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)}");
        foreach (var s in UnityEngine.Object.FindObjectsOfType<Selectable>())
            if ((s is Slider || s is Toggle) && s.enabled && Visible(s.gameObject, false))
                Out(s is Slider sl ? $"slider {Path(s.transform)}: {sl.value.ToString("0.00", CultureInfo.InvariantCulture)}" : $"toggle {Path(s.transform)}: {(((Toggle)s).isOn ? "on" : "off")}");
        // Uses the click test, so objects under groups that don't block raycasts are left out.
        var clicks = Live().Where(g => Clickable(g) && Visible(g, true)).Select(g => g.name).ToList();
        if (clicks.Count > 0) Out("clickable: " + string.Join(", ", clicks));
    }

    // The game keeps much in statics (singletons, events, flags): each boot puts them back as they were at the first.
    static void ResetStatics()
    {
        // Takes every type in the game's assembly, skipping open generic types, whose statics
        // can't be read.
        var types = typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters);
        if (statics == null)
        {
            statics = new List<(FieldInfo, object)>();
            foreach (var t in types)
            {
                // Running each static constructor first makes the fields hold their initial
                // values. A type whose constructor throws is skipped entirely.
                try { System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle); } catch { continue; }
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) statics.Add((f, Copy(f.GetValue(null))));
            }
            // The first call only records the snapshot: at that point the game is already in its
            // starting state.
            return;
        }
        // Later boots write fresh copies back, so changes the game makes never reach the snapshot
        // itself.
        foreach (var (f, v) in statics) f.SetValue(null, Copy(v));
    }
    static object Copy(object v) =>
        v is Array a ? a.Clone() : v is IList || v is IDictionary ? Activator.CreateInstance(v.GetType(), v) : v;
}
