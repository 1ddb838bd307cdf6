// Scripts and cinematics (J11) through the host: the data's scripts (LoadScriptXML), the camera cinematics, camera
// effects, tips, tutorials, map marks, the scenery zones; what of them a save keeps.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class ScriptTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "host-test-" + Guid.NewGuid().ToString("N"));
    readonly StringBuilder log = new StringBuilder();
    const string NewGame = "key E\nwait 6.5\nclick Slot0\nwait 6.5\nkey E\nwait 3.5\nkey E\nwait 3.5\nkey E\nwait 3\n";
    const string SaveAndLoad = "key Escape\nwait 1\nclick Save\nclick Quit\nwait 1\nclick Yes\nwait 5\nclick Slot0\nwait 6.5\n";

    public ScriptTests()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        Host.Out = s => log.AppendLine(s);
        Host.Boot();
    }
    public void Dispose() { Host.Out = Console.WriteLine; Directory.Delete(dir, true); }

    string Run(string c) { var o = Host.Run(c); log.Append(o); return o; }
    string Script(string id, string then = "wait 0.1") { LoadScriptXML.instance.DoActions(id); return Run(then); }
    static Transform Cam => Camera.main.transform;
    static GameManager.States State => GameManager.instance.GetState();

    [Fact]
    public void J11_OpeningScriptThenPanoramaViewpointAndHeatZone()
    {
        var o = Run(NewGame + "screen");
        Assert.Contains("HUD/ToolTip/Text: Use W, A, S, D to walk.", o);
        Run("goto PanoramaTrigger\nwait 1.5");
        Assert.True(CinematicCamera.instance.isPerformingCinematic);
        Assert.Equal(CameraControlBradenor.Modes.CINEMATIC, CameraControlBradenor.instance.mode);
        Assert.True(Cam.position.y > 5f);
        Run("wait 6");
        Assert.False(CinematicCamera.instance.isPerformingCinematic);
        Assert.Equal(CameraControlBradenor.Modes.FOLLOW_TARGET, CameraControlBradenor.instance.mode);
        Assert.Equal(GameManager.States.Playing, State);
        Assert.InRange(Vector3.Distance(Cam.position, PlayerControls.instance.transform.position), 2f, 6f);
        o = Run("goto HotZone\nwait 1\nscreen\nkey E\nwait 1");
        Assert.Contains("FeedbackBox/Text: It's so hot here.", o);
        Assert.Equal(GameManager.States.Playing, State);
    }

    // Every script of the data runs in turn without an error (each action type it uses included).
    [Fact]
    public void EveryDataScriptRuns()
    {
        Run(NewGame);
        var doc = new XmlDocument();
        doc.LoadXml(Resources.Load<TextAsset>("XML/script").text);
        foreach (XmlElement g in doc.GetElementsByTagName("guide")) Script(g.GetAttribute("id"), "wait 2.5");
        Assert.DoesNotContain("[Exception]", log.ToString());
        Assert.DoesNotContain("[Error]", log.ToString());
    }

    [Fact]
    public void ScriptsShowAndHideTipsTutorialsMarksPrefabsAndFades()
    {
        Run(NewGame + "wait 6");
        var o = Script("q1_inicio", "wait 1\nscreen");
        Assert.Contains("ItemToolTip/Name: Empty pot", o);
        var mark = MinimapMarker.instance.marksParent.Find("poco");
        Assert.Equal("poco", mark.GetComponent<Image>().sprite.name);
        Script("marcas");
        Assert.False(mark.gameObject.activeSelf);
        Run("wait 1");
        Assert.True(mark.gameObject.activeSelf);

        o = Script("tutorial", "wait 1\nscreen");
        Assert.Equal(GameManager.States.TUTORIAL_UI, State);
        Assert.Contains("Tutorial1/Text: Press E to interact.", o);
        Run("key E\nwait 0.5");
        Assert.Equal(GameManager.States.Playing, State);
        Assert.False(TutorialSystem.instance.tutorialObjs[1].activeSelf);

        Script("prefab");
        Assert.NotNull(GameObject.Find("Marca(Clone)"));
        Run("wait 1.1");
        Assert.Null(GameObject.Find("Marca(Clone)"));

        var fade = EffectsManagerFade();
        Script("escuro", "wait 0.95");
        Assert.True(fade.enabled && fade.color.a > 0.9f);
        Run("wait 1.2");
        Assert.False(fade.enabled);
    }
    static Image EffectsManagerFade() => GameObject.Find("HUD").transform.Find("FadeGroup/Fade").GetComponent<Image>();

    [Fact]
    public void ScriptsMoveCameraPlayerAndNpcFocusAndChangeTheWorld()
    {
        Run(NewGame);
        Script("camera");
        Assert.Equal(CameraControlBradenor.Modes.CINEMATIC, CameraControlBradenor.instance.mode);
        Assert.Equal(new Vector3(0, 3, -5), Cam.position);
        Run("wait 1");
        Assert.Equal(CameraControlBradenor.Modes.FOLLOW_TARGET, CameraControlBradenor.instance.mode);
        Assert.False(CinematicCamera.instance.isPerformingCinematic);

        var grave = GameManager.instance.GetTransientObject("CovaTiao");
        var cc = Cam.GetComponent<ColorCorrectionCurves>();
        Script("foco", "wait 1.2");
        Assert.Equal(31, grave.layer);
        Assert.Equal(0f, cc.saturation);
        Assert.Equal(0.45f, Cam.GetComponent<VignetteAndChromaticAberration>().intensity, 3);
        Run("wait 2");
        Assert.Equal(0, grave.layer);
        Assert.Equal(1f, cc.saturation);
        Assert.Null(GameObject.Find("FocusCamera"));

        Script("cova");
        Assert.True(GameManager.instance.GetTransientObject("Galhos").activeSelf);
        Assert.False(SaveLoadManager.GetBool("Mandiocas_Disabled"));
        Assert.Contains("I left flowers on the grave.", Run("goto CovaTiao\nkey E\nwait 1\nscreen"));
        Run("key E\nwait 1");

        Script("banco_pos");
        Assert.Equal(new Vector3(0, 0, 2), PlayerControls.instance.transform.position);
        Assert.Equal(180f, PlayerControls.instance.transform.eulerAngles.y, 1);
        Script("firmina_anda");
        Assert.Equal(new Vector3(2, 0, 2), GameObject.Find("Firmina").transform.position);
        Script("veu");
        Assert.True(PlayerAnimator.instance.HasVeil());
        PlayerData.instance.AddHunger(-30);
        float hunger = PlayerData.instance.GetHunger();
        Script("presente", "wait 1");
        Assert.Equal(hunger + 10, PlayerData.instance.GetHunger(), 0);
        Assert.Equal(GameManager.States.COLLECTABLE_NOTIFICATION, State);
    }

    // A tip and an item tip show once per save game, also after loading it; the vignette set by a script comes back with
    // the save; an unknown effect or script id does nothing.
    [Fact]
    public void TipsShowOncePerSaveAndVignetteComesBackWithIt()
    {
        Run(NewGame + "wait 6");
        Script("q1_inicio", "wait 6");
        GameEvents.SetCameraEffectProperty("vignette", "intensity", "0.25");
        GameEvents.SetCameraEffectProperty("bloom", "intensity", "1");
        LoadScriptXML.instance.DoActions("nope");
        Run(SaveAndLoad);
        Assert.Equal(0.25f, Cam.GetComponent<VignetteAndChromaticAberration>().intensity, 3);
        ToolTipSystem.instance.NotifyToolTip("andar");
        ItemToolTip.instance.NotifyItemTooltip("2002", false);
        var o = Run("wait 1\nscreen");
        Assert.DoesNotContain("HUD/ToolTip/Text", o);
        Assert.DoesNotContain("HUD/ItemToolTip/Name", o);
        ToolTipSystem.instance.NotifyToolTip("fogo");
        Assert.Contains("HUD/ToolTip/Text", Run("wait 1\nscreen"));
    }

    // The scenery zones: the sand slows running until Cicera leaves, the rocks switch her animation while she is on
    // them, the dust zone starts her dust and the clear zone stops it.
    [Fact]
    public void SceneryZonesChangeSpeedAnimationAndDust()
    {
        Run(NewGame);
        var pc = PlayerControls.instance;
        float run = pc.maximumRunSpeed;
        Run("goto SandZone");
        Assert.Equal(2f, pc.maximumRunSpeed);
        Run("goto RockyZone");
        Assert.Equal(run, pc.maximumRunSpeed);
        Assert.True(pc.GetComponent<Animator>().GetBool("changeAnim"));
        var dust = pc.GetComponent<InteractiveParticle>().particle[0];
        Run("goto DustZone");
        Assert.False(pc.GetComponent<Animator>().GetBool("changeAnim"));
        Assert.True(dust.isPlaying);
        Run("goto ClearZone");
        Assert.False(dust.isPlaying);
    }
}
