// Settings through the host: each tab with the keys and the mouse, reset, kept for the next start; the rules they rest on.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the pause menu's settings screen by keyboard and mouse, and checks where each choice
/// lands: PlayerPrefs keys, InputController, TranslationManager, QualitySettings, Screen and
/// SoundManager. In the scripts, S and W move between rows, A and D step a row's value, E toggles
/// or confirms, Space applies, and Tab moves to the next tab. Resolution changes pass through a
/// confirmation popup, and reset passes through its own popup. One test boots the host again, so
/// its final checks pass only on stored values.
/// </summary>
public class SettingsTests : GameTest
{
    /// <summary>
    /// Open takes the game from play into the settings screen; every test starts with it.
    /// </summary>
    const string Open = "key Escape\nwait 1\nclick Settings\nwait 1\n";
    static GameManager.States State => GameManager.instance.GetState();

    [Fact]
    public void EachTabChangesItsSettingsKeptForTheNextStart()
    {
        // E toggles invert Y on the first row. Four S presses reach Option4, the controller row,
        // where D picks PS4 and Space applies it.
        var o = Host.Run(Open + "key E\nwait 0.1\nkey S\nwait 0.1\nkey S\nwait 0.1\nkey S\nwait 0.1\nkey S\nwait 0.1\nkey D\nwait 0.5\nkey Space\nwait 0.1\nscreen");
        Assert.Contains("invertYToggle: on", o);
        Assert.Contains("Option4/Value: PS4", o);
        Assert.Equal(-1, PlayerPrefs.GetInt("InvAxisY"));
        Assert.Equal(InputController.PS4_CONTROLLER, PlayerPrefs.GetInt("ControllerType"));
        Assert.Equal(InputController.PS4_CONTROLLER, InputController.GetControllerType());

        // A lowers the resolution and Space opens the keep popup. After 3 s its countdown reads
        // 13, and E keeps 1600 wide. Then two S presses and A set the quality row to Medium, which
        // is level 4.
        o = Host.Run("key Tab\nwait 0.5\nkey A\nwait 0.5\nkey Space\nwait 3\nscreen\nkey E\nwait 1\nkey S\nwait 0.1\nkey S\nwait 0.1\nkey A\nwait 0.5\nscreen");
        Assert.Contains("ResolutionPopup/Question: Keep this resolution?", o);
        Assert.Contains("ResolutionPopup/Timer: 13", o);
        Assert.Equal(GameManager.States.SETTINGS_MENU, State);
        Assert.Equal(1600, Screen.width);
        Assert.Contains("Option2/Value: Medium", o);
        Assert.Equal(4, QualitySettings.GetQualityLevel());

        // Holding A for half a second brings master volume into 0.2 to 0.3. The theme source's
        // volume must equal theme times master.
        Host.Run("click SoundsTab\nwait 0.3\nhold A 0.5");
        var theme = SoundManager.instance.transform.Find("Theme").GetComponent<AudioSource>();
        Assert.InRange(SoundManager.instance.GetMasterVolume(), 0.2f, 0.3f);
        Assert.Equal(SoundManager.instance.GetThemeVolume() * SoundManager.instance.GetMasterVolume(), theme.volume, 3);

        // E on the third language row picks Spanish, and the open pause texts switch at once.
        o = Host.Run("key Tab\nwait 0.5\nkey S\nwait 0.1\nkey S\nwait 0.1\nkey E\nwait 0.3\nscreen");
        Assert.Contains("Settings/Title: Ajustes", o);
        Assert.Contains("Pause/Quit: Salir", o);
        Host.Run("key Escape\nwait 1");
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("MasterVolume"), 2);

        // Booting again keeps the same data directory, so slot 1's new game must pick up every
        // stored setting.
        Host.Boot();
        o = Host.Run("key E\nwait 6.5\nscreen\nclick Slot1\nwait 6.5\nkey E\nwait 3.5\nkey E\nwait 3.5\nkey E\nwait 3");
        Assert.Contains("Slots/Title: Elige una partida", o);
        Assert.Equal(0.25f, SoundManager.instance.GetMasterVolume(), 2);
        Assert.Equal(-1, SaveLoadManager.LoadInvertedYAxis());
        Assert.Equal(InputController.PS4_CONTROLLER, InputController.GetControllerType());
        Assert.Equal(1600, Screen.width);
        Assert.Equal(4, QualitySettings.GetQualityLevel());
    }

    // A resolution is applied only through the popup: No and the countdown go back; an unapplied choice or controller
    // is dropped on leaving its row; the FPS limit turns V-Sync off and locks it.
    [Fact]
    public void ResolutionRevertsAndUnappliedChoicesAreDropped()
    {
        // D picks PS4 without Space, and W leaves the row. ControllerType stays unset, which reads
        // as the -1 fallback.
        Host.Run(Open + "key S\nwait 0.1\nkey S\nwait 0.1\nkey S\nwait 0.1\nkey S\nwait 0.1\nkey D\nwait 0.5\nkey W\nwait 0.1");
        Assert.Equal(-1, PlayerPrefs.GetInt("ControllerType", -1));
        var o = Host.Run("key S\nwait 0.1\nscreen");
        Assert.Contains("Option4/Value: Xbox", o);
        // In the popup, D moves to No and E picks it, so the width returns to 1920.
        Host.Run("click GraphicsTab\nwait 0.3\nkey A\nwait 0.5\nkey Space\nwait 1\nkey D\nwait 0.1\nkey E\nwait 1");
        Assert.Equal(1920, Screen.width);
        // A 16.5-second wait outlasts the countdown, which also reverts the resolution and stays
        // in settings.
        Host.Run("key A\nwait 0.5\nkey Space\nwait 16.5");
        Assert.Equal(1920, Screen.width);
        Assert.Equal(GameManager.States.SETTINGS_MENU, State);
        // S leaves the resolution row unapplied, so it shows 1920x1080 again. Space on the next
        // row sets the FPS limit, which switches V-Sync off.
        o = Host.Run("key A\nwait 0.5\nkey S\nwait 0.1\nkey Space\nwait 1\nscreen");
        Assert.Contains("Option0/Value: 1920x1080", o);
        Assert.DoesNotContain("ResolutionPopup", o);
        Assert.Contains("vSyncToggle: off", o);
        Assert.Equal(0, QualitySettings.vSyncCount);
        // While the limit is set, E further down leaves vSyncCount at 0.
        Host.Run("key S\nwait 0.1\nkey S\nwait 0.1\nkey E\nwait 0.1");
        Assert.Equal(0, QualitySettings.vSyncCount);
        Host.Run("key S\nwait 0.1\nkey E\nwait 0.1\nkey W\nwait 0.1\nkey E\nwait 0.1");
        // Clearing the limit restores Unity's -1 target frame rate and turns V-Sync back on.
        Assert.Equal(-1, Application.targetFrameRate);
        Assert.Equal(1, QualitySettings.vSyncCount);
    }

    // The mouse: tabs, toggles (language ones as a group), arrows; reset asks first (Escape keeps everything); after a
    // reset at the highest resolution, a lower one applied stays when the settings open again.
    [Fact]
    public void MouseChangesRowsAndResetAsksFirst()
    {
        var o = Host.Run(Open + "click invertXToggle\nclick LanguagesTab\nclick 3\nclick 2\nscreen");
        Assert.Equal(-1, PlayerPrefs.GetInt("InvAxisX"));
        Assert.Equal(TranslationManager.LANG_ENG, TranslationManager.language);
        // Language toggles act as a group, so clicking option 2 turns option 3 off.
        Assert.Contains("Option2/3: off", o);
        Assert.Contains("Option1/2: on", o);
        o = Host.Run("click GraphicsTab\nclick shadowsToggle\nclick LeftArrow\nwait 0.5\nscreen");
        Assert.Equal(ShadowQuality.Disable, QualitySettings.shadows);
        Assert.Contains("Option0/Value: 1600x900", o);
        // Escape closes the reset popup without resetting, so InvAxisX stays -1.
        o = Host.Run("key Delete\nwait 1\nscreen\nkey Escape\nwait 1");
        Assert.Contains("ResetPopup/Question: Reset all settings to their defaults?", o);
        Assert.Equal(-1, PlayerPrefs.GetInt("InvAxisX"));
        Host.Run("key Delete\nwait 1\nkey E\nwait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("InvAxisX"));
        Assert.Equal(0, PlayerPrefs.GetInt("DisableShadows"));
        Assert.Equal(GameManager.States.SETTINGS_MENU, State);
        Assert.Equal(1920, Screen.width);
        // After a reset to 1920, a lower resolution confirmed through the popup must survive
        // reopening the settings.
        Host.Run("key Delete\nwait 1\nkey E\nwait 1\nclick LeftArrow\nwait 0.5\nkey Space\nwait 3\nkey E\nwait 1");
        Assert.Equal(1600, Screen.width);
        Host.Run("key Escape\nwait 1\nclick Settings\nwait 1\nclick GraphicsTab\nwait 1");
        Assert.Equal(1600, Screen.width);
    }
}
