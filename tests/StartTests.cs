// The start through the host: title and language, save slots, walking and looking, and the slot rules they rest on.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the opening of the game from the title card: the language choice, the slot menu with its
/// copy, paste and delete keys, a new game through the opening cutscene, then walking and turning
/// the camera. The last two tests call SaveLoadManager directly to check the Slot&lt;n&gt; summary
/// string and the data&lt;n&gt;.sav file under dir. The assembly attribute turns off xunit
/// parallelism, since every test drives the one Host and the game's static instances.
/// </summary>
public class StartTests : HostTest
{
    const string ToSlots = "key E\nwait 6.5\n";

    [Fact]
    public void PressStartThenLanguageThenSlotsInThatLanguage()
    {
        // Escape on the title card opens the language choice. The later screens must already show
        // Spanish texts.
        var o = Host.Run("screen\nkey Escape\nhover Spanish\nclick Spanish\nwait 0.6\nscreen\nwait 6.5\nscreen");
        Assert.Contains("Press E to start", o);
        Assert.Contains("text MenuCanvas/Logo/Label", o);
        Assert.Contains("Slots/Title: Elige una partida", o);
        Assert.Contains("Slot0/Empty: VACÍO", o);
        Assert.Equal(TranslationManager.LANG_ESP, TranslationManager.language);
    }

    [Fact]
    public void NewGameSaveQuitAndLoadResumes()
    {
        // About 2 s after picking the slot, the loading screen shows; by 6.5 s the cutscene has
        // started.
        var o = Host.Run(ToSlots + "click Slot0\nwait 2.1\nscreen\nwait 4.4\nscreen");
        Assert.Contains("LoadingScreen/Label: Loading", o);
        Assert.Contains("state: Cutscene", o);
        // Three E presses end the opening cutscene. After a one-second walk, the game saves and
        // quits back to the Loader scene.
        o = Host.Run("key E\nwait 3.5\nkey E\nwait 3.5\nkey E\nwait 3\nhold W 1\nkey Escape\nwait 1\nclick Save\nclick Quit\nwait 1\nclick Yes\nwait 5\nscreen");
        Assert.Equal("Loader", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Matches(@"Slot0/Info: \d\d/\d\d/\d{4} \d\d:\d\d", o);
        Host.Run("click Slot0\nwait 6.5");
        Assert.Equal(GameManager.States.Playing, GameManager.instance.GetState());
        Assert.InRange(PlayerControls.instance.transform.position.z, 0.5f, 1f);
    }

    [Fact]
    public void CopyPasteAndDeleteFromTheSlotMenu()
    {
        Host.Run(NewGame + "key Escape\nwait 1\nclick Save\nclick Quit\nwait 1\nclick Yes\nwait 5");
        // C copies the hovered slot and V pastes it into the hovered Slot2.
        var o = Host.Run("hover Slot0\nkey C\nhover Slot2\nkey V\nscreen");
        Assert.Matches(@"Slot2/Info: \d\d/", o);
        // Tab asks to delete the hovered slot. No keeps it, and the later Yes empties it and
        // removes data2.sav.
        o = Host.Run("key Tab\nwait 1\nclick No\nwait 1\nscreen");
        Assert.Matches(@"Slot2/Info: \d\d/", o);
        o = Host.Run("key Tab\nwait 1\nclick Yes\nwait 1\nscreen");
        Assert.Contains("Slot2/Empty: EMPTY", o);
        Assert.False(File.Exists(Path.Combine(dir, "data2.sav")));
        o = Host.Run("key Escape\nwait 1\nscreen");
        Assert.Contains("TitleCard", o);
    }

    [Fact]
    public void WalkTurnLookAndFootsteps()
    {
        Host.Run(NewGame);
        var p = PlayerControls.instance.transform;
        var z0 = p.position.z;
        var o = Host.Run("hold W 2");
        Assert.True(p.position.z > 2f);
        Assert.Contains("[Audio] Sfx: footstep_ground", o);
        var z = p.position.z;
        Host.Run("wait 0.5");
        // Half a second after W is released, z holds to two decimals, so she stops without
        // drifting.
        Assert.Equal(z, p.position.z, 2);
        Assert.Contains("footstep_ground", Host.Run("hold LeftShift+W 2"));
        Assert.True(p.position.z - z > (z - z0) * 1.2f); // running goes clearly farther than the walk above
        Host.Run("hold D 1");
        Assert.InRange(p.eulerAngles.y, 45f, 135f);
        float yaw = Camera.main.transform.eulerAngles.y;
        // A horizontal mouse move of 90 must turn the camera's yaw by more than 45 degrees.
        Host.Run("mouse 90 0\nwait 1");
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(yaw, Camera.main.transform.eulerAngles.y)) > 45f);
    }

    // The slot summary is "quest|image|date|titles by language" and the slot shows the title in the current language.
    [Fact]
    public void SlotSummaryShowsQuestTitleInLanguageAndDate()
    {
        Host.Run(NewGame);
        SaveLoadManager.SetCurrentQuestName("Água", "q1", new System.Collections.Generic.List<string> { "Água", "Water", "Agua" });
        SaveLoadManager.Save();
        // The titles each end with ';'. With English chosen, the slot shows Water, the second
        // title.
        Assert.Matches(@"^Água\|q1\|\d\d/\d\d/\d{4} \d\d:\d\d\|Água;Water;Agua;$", PlayerPrefs.GetString("Slot0"));
        var o = Host.Run("key Escape\nwait 1\nclick Quit\nwait 1\nclick Yes\nwait 5\nscreen");
        Assert.Contains("Slot0/Quest: Water", o);
    }

    // Copy takes the slot's file and summary; paste writes both into another slot.
    [Fact]
    public void CopyAndPasteCarrySaveFileAndSummary()
    {
        Host.Run(NewGame + "hold W 1");
        SaveLoadManager.Save();
        // Copy keeps slot 0's summary and file. Paste returns true and writes a byte-identical
        // data3.sav, so loading slot 3 gives the same position.
        SaveLoadManager.CopyCurrentSlot("0");
        Assert.True(SaveLoadManager.PasteSaveInSlot("3"));
        Assert.Equal(PlayerPrefs.GetString("Slot0"), PlayerPrefs.GetString("Slot3"));
        Assert.Equal(File.ReadAllBytes(Path.Combine(dir, "data0.sav")), File.ReadAllBytes(Path.Combine(dir, "data3.sav")));
        SaveLoadManager.LoadSlot("3");
        Assert.InRange(SaveLoadManager.GetPlayerPosition().z, 0.5f, 1f);
    }
}
