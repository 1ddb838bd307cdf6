// The sandstorm: a scene of its own (no game scene holds its two scripts; the host's extra scene after Title),
// Cicera walking into the wind (SandstormPlayerControls) and the camera behind her (SandstormCamera), her coordinates.
// The Loader's F11 scene picker (MultiSceneController, editor only) sets the scene that a save slot loads; in the editor
// the Loader and the game scene also show the DebugConsole (its log box opens with Show).
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Sandstorm()
    {
        Builder.Go("GameManager").Add<GameManager>("state", GameManager.States.Playing, "transientObjects", Builder.Go("TransientObjects"));
        var dir = Builder.Go("DirectionPoint").transform;
        var p = Builder.Go("Player");
        p.tag = "Player";
        p.AddComponent<Rigidbody>();
        p.Add<CapsuleCollider>("center", new Vector3(0, 0.9f, 0), "height", 1.8f, "radius", 0.3f);
        p.Add<SandstormPlayerControls>("referenceDirectionPoint", dir);
        Camera().gameObject.Add<SandstormCamera>("targetDirectionPoint", dir, "player", p.transform);
        Builder.Text(Builder.Canvas("SandstormCanvas").transform, "Coordinates").gameObject.AddComponent<PlayerCoordinates>();
    }

    // The scene picker: F11 opens it; a scene's entry is the dropdown's item (value = build index - 1), its choice goes to FadeAndLoad.
    public static void ScenePicker()
    {
        var canvas = GameObject.Find("MenuCanvas").transform;
        var window = Builder.Ui("MultiScene", canvas, false);
        var msc = canvas.gameObject.Add<MultiSceneController>("multiSceneWindow", window);
        var dd = Builder.Image(window.transform, "Scenes").gameObject.AddComponent<Dropdown>();
        dd.captionText = Builder.Text(dd.transform, "Label");
        var names = new[] { "Game", "Credits", "Cinematic", "Title", "Sandstorm" }; // build indexes 1-5, as Host.Boot adds them
        foreach (var n in names) dd.options.Add(new Dropdown.OptionData(n));
        dd.RefreshShownValue();
        dd.onValueChanged.AddListener(_ => msc.SetGameScene(dd));
        for (int i = 0; i < names.Length; i++) { int v = i; Builder.Button(window.transform, names[i], names[i], () => dd.value = v); }
        if (Application.isEditor) LogConsole(canvas);
    }

    public static void LogConsole(Transform canvas)
    {
        var log = Builder.Ui("DebugConsole", canvas);
        var box = Builder.Ui("LogBox", log.transform);
        var show = Builder.Button(log.transform, "ShowLog", "Show");
        var dc = log.Add<DebugConsole>("textContainer", Builder.Text(box.transform, "Log"), "textBox", box.GetComponent<RectTransform>(), "showText", show.GetComponentInChildren<Text>());
        show.onClick.AddListener(dc.ShowButton);
    }
}
