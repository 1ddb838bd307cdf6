// Scripts and cinematics through the host: the data's scripts (LoadScriptXML), the camera cinematics, camera
// effects, tips, tutorials, map marks, the scenery zones; what of them a save keeps.
using System;
using System.IO;
using System.Linq;
using System.Text;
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
    static Transform Cam => Camera.main.transform;
    static GameManager.States State => GameManager.instance.GetState();

    // The opening's script shows the walking tip; the viewpoint plays the panorama, which plays again when started again.
    [Fact]
    public void OpeningScriptThenPanoramaViewpointAndHeatZone()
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
        GameEvents.StartCinematic("panorama");
        Run("wait 1.5");
        Assert.True(CinematicCamera.instance.isPerformingCinematic);
        Assert.True(Cam.position.y > 5f);
        Run("wait 6");
        Assert.Equal(GameManager.States.Playing, State);
        o = Run("goto HotZone\nwait 1\nscreen\nkey E\nwait 1");
        Assert.Contains("FeedbackBox/Text: It's so hot here.", o);
        Assert.Equal(GameManager.States.Playing, State);
    }

    // The water quest's scripts as it is played: Firmina's first talk starts it (its script shows the pot's tip and marks
    // the well); her next line ends with the interaction tutorial (E closes it); filling the pot starts the goal whose
    // script blinks the well's mark; her thanks take the camera to a shot of her and back (also where numbers take a
    // decimal comma), and her last line can be closed at once; the quest's end starts the fire quest, whose script places
    // a mark for a second; the reward's button sets a dialogue variable; her next talk starts the tools quest, which fades
    // the screen out and in. None of it logs an error.
    [Fact]
    public void WaterQuestScriptsTipTutorialMarksCameraPrefabAndFade()
    {
        var o = Run(NewGame + "goto Firmina\nkey E\nwait 1.5\nkey E\nwait 1\nkey E\nwait 0.1\nkey E\nwait 0.1\nkey E\nwait 1\nscreen");
        Assert.Contains("ItemToolTip/Name: Empty pot", o);
        var mark = MinimapMarker.instance.marksParent.Find("poco");
        Assert.Equal("poco", mark.GetComponent<Image>().sprite.name);
        o = Run("wait 8\ngoto Roda\ngoto Firmina\nkey E\nwait 1.5\nkey E\nwait 2.5\nscreen");
        Assert.Equal(GameManager.States.TUTORIAL_UI, State);
        Assert.Contains("Tutorial1/Text: Press E to interact.", o);
        Run("key E\nwait 0.5");
        Assert.Equal(GameManager.States.Playing, State);
        Assert.False(TutorialSystem.instance.tutorialObjs[1].activeSelf);

        Run("goto Roda\nkey E\nwait 0.6");
        Assert.Equal(1, Inventory.GetItemQuantity(2001));
        Assert.False(mark.gameObject.activeSelf);
        Run("wait 1");
        Assert.True(mark.gameObject.activeSelf);

        HostTest.CommaDecimals(() => Run("wait 6\ngoto Firmina\nkey E\nwait 0.5"));
        Assert.Equal(CameraControlBradenor.Modes.CINEMATIC, CameraControlBradenor.instance.mode);
        Assert.Equal(new Vector3(0, 3, -5), Cam.position);
        Assert.InRange(Vector3.Angle(Cam.forward, new Vector3(-6, 1.5f, 6) - Cam.position), 0f, 0.5f);
        Run("wait 1.5");
        Assert.Equal(CameraControlBradenor.Modes.FOLLOW_TARGET, CameraControlBradenor.instance.mode);
        Assert.False(CinematicCamera.instance.isPerformingCinematic);
        Run("key E\nwait 0.1\nkey E\nwait 0.5");
        Assert.Equal(QuestManager.QuestStates.done, QuestManager.instance.GetQuestById(1).state);
        Assert.NotNull(GameObject.Find("Marca(Clone)"));
        Run("wait 1.1");
        Assert.Null(GameObject.Find("Marca(Clone)"));
        Run("wait 8\nclick Continue\nwait 2");
        Assert.Equal("1", SaveLoadManager.GetVariable("recompensa"));

        var fade = EffectsManagerFade();
        Run("goto Roda\ngoto Firmina\nkey E\nwait 1.5\nkey E\nwait 0.95");
        Assert.Equal(QuestManager.QuestStates.awake, QuestManager.instance.GetQuestById(4).state);
        Assert.True(fade.enabled && fade.color.a > 0.9f);
        Run("wait 1.5");
        Assert.False(fade.enabled);
        Assert.DoesNotContain("[Exception]", log.ToString());
        Assert.DoesNotContain("[Error]", log.ToString());
    }
    static Image EffectsManagerFade() => GameObject.Find("HUD").transform.Find("FadeGroup/Fade").GetComponent<Image>();

    // A place's name shows in the game's language when Cicera walks into it, once for a place the save keeps (also after
    // loading) and each time for one it doesn't; a respawn at the shrine shows its place again.
    [Fact]
    public void PlaceNamesShowOnEnteringOnceAndOnRespawn()
    {
        string Enter(string place) => Run($"goto Firmina\nwait 4.5\ngoto {place}\nwait 1.5\nscreen");
        Run("key Escape\nclick Spanish\nwait 7\nclick Slot0\nwait 6.5\nkey E\nwait 3.5\nkey E\nwait 3.5\nkey E\nwait 3\n");
        Assert.Contains("HUD/PlaceFound/Name: Aldea", Enter("Vila"));
        Assert.DoesNotContain("HUD/PlaceFound", Enter("Vila"));
        Assert.Contains("HUD/PlaceFound/Name: Sierra", Enter("Serra"));
        Assert.Contains("HUD/PlaceFound/Name: Sierra", Enter("Serra"));
        Run("goto Oratorio\nkey E\nwait 4\ngoto Firmina");
        PlayerData.instance.SetHydration(0.1f);
        Assert.Contains("HUD/PlaceFound/Name: Aldea", Run("wait 13\nscreen"));
        Run("key E\nwait 1\n" + SaveAndLoad);
        Assert.DoesNotContain("HUD/PlaceFound", Enter("Vila"));
    }

    // A tip and an item tip (shown by the water quest's script) show once per save game, also after loading it; the
    // vignette set by a script (also where numbers take a decimal comma) comes back with the save; an unknown effect
    // does nothing.
    [Fact]
    public void TipsShowOncePerSaveAndVignetteComesBackWithIt()
    {
        Run(NewGame + "goto Firmina\nkey E\nwait 1.5\nkey E\nwait 1\nkey E\nwait 0.1\nkey E\nwait 0.1\nkey E\nwait 8");
        HostTest.CommaDecimals(() => GameEvents.SetCameraEffectProperty("vignette", "intensity", "0.25"));
        GameEvents.SetCameraEffectProperty("bloom", "intensity", "1");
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
