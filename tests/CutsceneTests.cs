// Cutscenes through the host: the opening of a new game, the final fog's cutscene to the credits, Tião's house
// with its Cinemachine shot and the veil (in Spanish: its own pictures, the narration falls back to Portuguese),
// CutscenesManager's pictures with dialogue.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Utility;
using Xunit;

public class CutsceneTests : HostTest
{
    static GameManager.States State => GameManager.instance.GetState();

    [Fact]
    public void NewGameOpensWithItsCutsceneAndTheFinalFogLeadsToCredits()
    {
        var o = Host.Run("key E\nwait 6.5\nclick Slot0\nwait 6.5\nscreen\nkey E\nwait 3.5\nscreen");
        Assert.Contains("state: Cutscene", o);
        Assert.Contains("Opening_en/Picture1/Caption: Opening 1/3", o);
        Assert.Contains("Opening_en/Picture2/Caption: Opening 2/3", o);
        Host.Run("key E\nwait 3.5\nkey E\nwait 3");
        Assert.Equal(GameManager.States.Playing, State);
        Assert.True(Camera.main.enabled);
        var poem = UnityEngine.Object.FindObjectOfType<LastQuestPoemUI>();
        o = Host.Run("goto NevoaFinal\nwait 2\nscreen\nkey E\nwait 3\nkey E\nwait 3\nkey E\nwait 3\nkey E\nwait 3\nkey E\nwait 3\nscreen");
        Assert.Contains("Ending_en/Picture1/Caption: Ending 1/7", o);
        Assert.Contains("Ending_en/Picture6/Caption: Ending 6/7", o);
        Assert.False(poem.gameObject.activeSelf);
        Host.Run("key E\nwait 2");
        Assert.Equal("Credits", SceneManager.GetActiveScene().name);
    }

    // In Spanish the opening and Tião's house show their Spanish pictures with the Portuguese narration; the house's
    // cutscene ends in the Cinemachine shot (Cicera hidden, the clouds still), which gives the veil; the save keeps it
    // (saved from the pause menu, loaded after a restart).
    [Fact]
    public void TiaoHouseCutsceneInSpanishThenCinemachineShotGivesTheVeilKeptBySave()
    {
        var o = Host.Run("key Escape\nhover Spanish\nclick Spanish\nwait 7\nclick Slot0\nwait 6.5\nscreen\n" + Opening + "goto CasaTiao\nkey E\nwait 3\nscreen\n" + Opening.Replace("wait 3\n", "wait 1\n"));
        Assert.Contains("Opening_es/Picture1/Caption", o);
        Assert.Contains("DialogueAudio: Opening_pt_1", o);
        Assert.Contains("TiaoHouse_es/Picture1/Caption", o);
        var clouds = UnityEngine.Object.FindObjectOfType<AutoMoveAndRotate>();
        Assert.Equal(GameManager.States.MachinimaAction, State);
        Assert.False(PlayerControls.instance.transform.Find("Cicera").gameObject.activeSelf);
        Assert.False(clouds.enabled);
        Host.Run("wait 4");
        Assert.Equal(GameManager.States.Playing, State);
        Assert.True(PlayerControls.instance.transform.Find("Cicera").gameObject.activeSelf);
        Assert.True(clouds.enabled);
        Assert.True(PlayerAnimator.instance.HasVeil());
        Host.Run("wait 3\nkey Escape\nwait 1\nclick Save");
        Host.Boot();
        Host.Run("key E\nwait 6.5\nclick Slot0\nwait 6.5");
        Assert.Equal(GameManager.States.Playing, State);
        Assert.True(PlayerAnimator.instance.HasVeil());
    }

    // Pictures with a dialogue each: the dialogue's end shows the next picture; after the last the state set for the end
    // and the script after it (a tutorial, two seconds on); a second call while playing is refused; one skipped at once ends.
    // A cutscene ending in END_GAME loads the Cinematic scene.
    [Fact]
    public void PictureCutscenesWithDialogueEndInTheirState()
    {
        Host.Run("key E\nwait 6.5\nclick Slot0\nwait 6.5\n" + Opening + "wait 6");
        var cm = CutscenesManager.instance;
        cm.StartCutscene(new List<string> { "a", "b" }, new List<string> { "TriggerVillageExit", "Banco" }, false, GameManager.States.Playing, null, "", "tutorial");
        var o = Host.Run("wait 4\nscreen");
        cm.StartCutscene(new List<string> { "x" });
        Assert.Contains("DialogueBox/Text: I shouldn't go far without the veil.", o);
        Assert.Equal("a", cm.canvas.sprite.name);
        o = Host.Run("key E\nwait 5\nscreen");
        Assert.Equal("b", cm.canvas.sprite.name);
        Assert.Contains("DialogueBox/Text: So peaceful.", o);
        o = Host.Run("key E\nwait 8\nscreen");
        Assert.Equal(GameManager.States.TUTORIAL_UI, State);
        Assert.Contains("Tutorial1/Text", o);
        Assert.False(cm.canvas.enabled);
        Host.Run("key E\nwait 0.5");
        Assert.Equal(GameManager.States.Playing, State);
        // skipped while the background still darkens: it ends there, no picture comes up after
        cm.StartCutscene(new List<string> { "d" });
        Host.Run("wait 0.5");
        cm.ForceSkip();
        o = Host.Run("wait 3");
        Assert.DoesNotContain("Exception", o);
        Assert.False(cm.canvas.enabled);
        Assert.Equal(GameManager.States.Playing, State);

        cm.StartCutscene(new List<string> { "c" }, null, true, GameManager.States.END_GAME);
        Host.Run("wait 1");
        Assert.Equal(GameManager.States.Cutscene, State);
        cm.PassScreen();
        Host.Run("wait 1");
        Assert.Equal("Cinematic", SceneManager.GetActiveScene().name);
    }
}
