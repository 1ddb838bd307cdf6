// Survival and death through the host: game time and stats pass while playing and stop in menus; the HUD bars, the
// inventory's numbers, the alert icons and the colour follow; at 0 Cicera dies and comes back at the last shrine with
// her stats reset and her tools worn; M (DeathTest) kills her.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SurvivalTests : GameTest
{
    static PlayerData P => PlayerData.instance;
    static float Loss(string cmds = "wait 1") { float h = P.hunger; Host.Run(cmds); return h - P.hunger; }

    [Fact]
    public void TimeAndStatsPassWhilePlayingAndStopInMenus()
    {
        var t = Clock.instance.dateTime;
        var o = Host.Run("wait 30\nscreen\nkey Tab\nwait 1\nscreen");
        Assert.Contains("bar HUD/Stats/ThirstFill: 0.93", o);
        Assert.Contains("Inventory/Hunger: 93", o);
        Assert.Contains("Inventory/Thirst: 93", o);
        Assert.InRange((Clock.instance.dateTime - t).TotalMinutes, 29.9, 31);
        t = Clock.instance.dateTime;
        Assert.Equal(0f, Loss("wait 5"));
        Assert.Equal(t, Clock.instance.dateTime);
        Host.Run("key Escape\nwait 1\nkey Escape\nwait 1");
        Assert.Equal(GameManager.States.StartMenu, GameManager.instance.GetState());
        Assert.Equal(0f, Loss("wait 5"));
        Assert.True(Loss("key Escape\nwait 1") > 0f);
    }

    // Aridity multiplies the loss; under the alert marker she tires, an alert icon shows (and goes when the stat is
    // back above it); the colour fades from -10 saturation at full health to -60 at none, by the lower stat.
    [Fact]
    public void AridityTirednessAlertsAndColourFollowTheStats()
    {
        float l1 = Loss();
        P.SetCurrentEnviroment(PlayerData.EnviromentModifiers.ARIDITY_LEVEL_3);
        Assert.Equal(1.308f / 0.515f, Loss() / l1, 1);
        P.SetCurrentEnviroment(PlayerData.EnviromentModifiers.ARIDITY_LEVEL_4); // the fourth level loses as the third
        Assert.Equal(1.308f / 0.515f, Loss() / l1, 1);
        var grading = UnityEngine.Object.FindObjectOfType<UnityEngine.Rendering.PostProcessing.PostProcessVolume>()
            .profile.GetSetting<UnityEngine.Rendering.PostProcessing.ColorGrading>();
        Assert.InRange(grading.saturation.value, -10.1f, -10f);
        P.SetHydration(25.01f);
        Host.Run("wait 0.1");
        Assert.True(DisplayStatsHUD.instance.thirstAlert.gameObject.activeSelf);
        Assert.False(DisplayStatsHUD.instance.hungerAlert.gameObject.activeSelf);
        Assert.Equal(PlayerControls.instance.tiredRunSpeed, PlayerControls.instance.maximumRunSpeed);
        Assert.Equal(-35f, grading.saturation.value, 0);
        Host.Run("wait 1.5\nkey E\nwait 5");
        P.AddHydration(30);
        Host.Run("wait 0.1");
        Assert.False(DisplayStatsHUD.instance.thirstAlert.gameObject.activeSelf);
        Assert.NotEqual(PlayerControls.instance.tiredRunSpeed, PlayerControls.instance.maximumRunSpeed);
    }

    [Fact]
    public void DyingOfThirstRespawnsAtTheLastShrine()
    {
        // before any prayer: back at the scene's shrine
        P.SetHydration(0.1f);
        var o = Host.Run("wait 4.5\nwait 8.5\nkey E\nwait 1");
        Assert.DoesNotContain("Exception", o);
        Assert.Equal(new Vector3(8, 0, -5.5f), PlayerControls.instance.transform.position);
        Assert.Equal(GameManager.States.Playing, GameManager.instance.GetState());
        GiveTools();
        Host.Run("goto Oratorio\nkey E\nwait 4\ngoto Milho");
        P.SetHydration(0.1f);
        o = Host.Run("wait 4.5\nscreen");
        Assert.Contains("DeathScreen/Title: You passed out", o);
        Assert.Contains("DeathScreen/Cause: You fainted from thirst.", o);
        Assert.Equal(new Vector3(8, 0, -5.5f), PlayerControls.instance.transform.position);
        Assert.Equal(new[] { 50f, 50f }, new[] { P.hunger, P.hydration });
        Assert.Equal(50, SaveLoadManager.GetKnifeFill()); // worn by each of the two deaths
        Assert.True(SaveLoadManager.GetHasPrayed());
        o = Host.Run("wait 8.5\nscreen");
        Assert.DoesNotContain("DeathScreen", o);
        Assert.Contains("FeedbackBox/Text:", o);
        Host.Run("key E\nwait 1");
        Assert.Equal(GameManager.States.Playing, GameManager.instance.GetState());
        Assert.True(Loss() > 0f);
    }

    // M: stats back to their value after death, tools worn, the game saved as after praying.
    [Fact]
    public void DeathTestKeyKillsAndResets()
    {
        GiveTools();
        Host.Run("key M");
        Assert.Equal(new[] { 50f, 50f }, new[] { P.hunger, P.hydration });
        Assert.Equal(75, SaveLoadManager.GetHoeFill());
        Assert.True(SaveLoadManager.GetHasPrayed());
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "data0.sav")));
    }
}
