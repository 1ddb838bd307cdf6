// Saving through the host: praying at the shrine saves and makes it the respawn point, the slot resumes there;
// the autosave; Y in the pause copies the save; the PlayerPrefs save (SaveManager, SceneLoader, DataManager,
// UserManager); the save testers (TesteSave, EraseData, ClearTesterSave).
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the game through Host.Run scripts of keys, clicks and waits, then checks what a save
/// leaves behind: the slot files under the persistent data path, the PlayerPrefs keys written by
/// SaveManager and DataManager, and the live singletons after slot 0 is loaded again. Values are
/// often changed directly on PlayerData, Inventory or DataManager right after a save, so that after
/// the reload only what was stored can show up. The SaveLoadManager save path and the older
/// PlayerPrefs path are tested separately.
/// </summary>
public class SavingTests : GameTest
{
    /// <summary>
    /// Quit goes from play to the slot menu without saving. QuitAndLoad then reopens slot 0, so
    /// every value read after it comes from the last save and not from the running session.
    /// </summary>
    const string Quit = "key Escape\nwait 1\nclick Quit\nwait 1\nclick Yes\nwait 5\n", QuitAndLoad = Quit + "click Slot0\nwait 6.5\n";
    static string Sav(string n) => Path.Combine(Application.persistentDataPath, n);
    static Vector3 Pos => PlayerControls.instance.transform.position;

    [Fact]
    public void PrayingSavesAndTheSlotResumesAtTheShrine()
    {
        // These values are set before praying so that the shrine's save holds them.
        Inventory.AddItem(1001, 2);
        PlayerData.instance.SetHunger(20);
        var o = Host.Run("goto Oratorio\nkey E\nwait 0.6\nscreen\nwait 3.5\nscreen");
        Assert.Contains("state: DoingAction", o);
        Assert.Equal("Oratorio", SaveLoadManager.GetActiveSaveSpotID());
        Assert.True(File.Exists(Sav("data0.sav")));
        // The reload is compared with hunger as it stood at the save, not with the 20 set before
        // the waits.
        float h = PlayerData.instance.hunger;
        // These changes come after the save, so the reload must drop them and give back 2 and h.
        Inventory.AddItem(1001, 3);
        PlayerData.instance.SetHunger(60);
        // Cicera is moved away before quitting, so landing at the shrine's spot (8, 0, -5.5) shows
        // she resumes there and not where she quit.
        Host.Run("goto Milho\n" + QuitAndLoad);
        Assert.Equal(new Vector3(8, 0, -5.5f), Pos);
        Assert.Equal(2, Inventory.GetItemQuantity(1001));
        Assert.Equal(h, PlayerData.instance.hunger, 0);
        Assert.True(DisplayStatsHUD.instance.hungerAlert.gameObject.activeSelf && PlayerData.instance.hydration > 90);
        Assert.Same(GameObject.Find("Oratorio").GetComponent<SaveSpot>(), SaveSpot.currentSaveSpot);
    }

    [Fact]
    public void AutosaveWhilePlayingKeepsWhereSheWas()
    {
        // The 30-second wait lets the autosave write data0.sav without any menu save.
        Host.Run("hold W 1\nwait 30");
        Assert.True(File.Exists(Sav("data0.sav")));
        var z = Pos.z;
        // The second walk is never saved, so the reload must put her back at the autosaved z,
        // compared to one decimal place.
        Host.Run("hold W 1\n" + QuitAndLoad);
        Assert.Equal(z, Pos.z, 1);
    }

    [Fact]
    public void YInThePauseCopiesTheSaveToPasteInAnotherSlot()
    {
        Host.Run("hold W 1\nkey Escape\nwait 1\nclick Save\nkey Y\nkey Escape\nwait 1");
        Assert.True(File.Exists(Sav("savecopy.sav")));
        Assert.Equal(PlayerPrefs.GetString("Slot0"), PlayerPrefs.GetString("CurrentSlotCopy"));
        var z = Pos.z;
        // After another unsaved walk, V over Slot2 pastes the copy. Loading Slot2 must land at the
        // copied z and not at the later one.
        var o = Host.Run("hold W 1\n" + Quit + "hover Slot2\nkey V\nscreen\nclick Slot2\nwait 6.5");
        Assert.DoesNotContain("Exception", o);
        Assert.Matches(@"Slot2/Info: \d\d/\d\d/\d{4}", o);
        Assert.Equal(z, Pos.z, 1);
    }

    // SaveManager writes its sections each minute under "<key><player>"; SceneLoader puts them back on the next load.
    [Fact]
    public void PrefsSaveKeepsEveryMinuteAndSceneLoaderRestores()
    {
        // Enabling PrefsSave starts the once-a-minute SaveManager write.
        GameScene.PrefsSave.SetActive(true);
        PlayerData.instance.SetHunger(70);
        // with a decimal comma the sections keep the point and read back the same
        CommaDecimals(() =>
        {
            Host.Run("hold W 1\nwait 60");
            // The 6\d field shows that the hunger set to 70 has dropped into the sixties by the
            // save. Under comma culture, the fields still use a point, with commas only between
            // fields.
            Assert.Matches(@"^0,6\d\.\d+,\d+\.\d+$", PlayerPrefs.GetString("PlayerData0"));
            Assert.Matches(@"^Game,0\.0x0\.0x\d\.\dx?,0,0$", PlayerPrefs.GetString("SceneState0"));
            float saved = DataManager.hunger, z = DataManager.playerPosition.z;
            // Load rereads PlayerPrefs, so the equal values prove a round trip under comma
            // culture.
            DataManager.Load();
            Assert.Equal(saved, DataManager.hunger);
            Assert.Equal(z, DataManager.playerPosition.z, 1);
        });
        float h = DataManager.hunger;
        var t = new System.TimeSpan(DataManager.hours, DataManager.minutes, DataManager.seconds);
        Host.Run(QuitAndLoad);
        Assert.Equal(h, PlayerData.instance.hunger, 0);
        // The restored clock must sit within 10 minutes after the saved hours:minutes:seconds.
        Assert.InRange((Clock.instance.dateTime.TimeOfDay - t).TotalMinutes, 0, 10);
        // With player 2, the keys end in 2. The inventory is stored as id,quantity pairs joined by
        // '/', so {3:2, 7:1} becomes "3,2/7,1".
        UserManager.SetCurrentPlayer(2);
        DataManager.SaveInventory(new Dictionary<int, int> { { 3, 2 }, { 7, 1 } });
        DataManager.SetVariable("a", "1");
        DataManager.SaveVariables();
        Assert.Equal("3,2/7,1", PlayerPrefs.GetString("Inventory2"));
        DataManager.Load();
        Assert.Equal(new Dictionary<int, int> { { 3, 2 }, { 7, 1 } }, DataManager.items);
        Assert.Equal("1", DataManager.GetVariable("a", ""));
    }

    [Fact]
    public void SaveTestersDoWhatTheySay()
    {
        // A copy of the named tester is activated, and the 0.1-second wait gives it a frame to
        // act.
        void Run(string n) { Object.Instantiate(GameScene.SaveTesters.transform.Find(n).gameObject).SetActive(true); Host.Run("wait 0.1"); }
        Host.Run("hold W 1");
        Run("TesteSave");
        Assert.Equal(Pos.z, SaveLoadManager.GetPlayerPosition().z, 1);
        Assert.True(File.Exists(Sav("data0.sav")));
        SaveLoadManager.SetVariable("firmina", "1");
        Run("EraseData");
        Assert.Equal("", SaveLoadManager.GetVariable("firmina"));
        Run("ClearTesterSave");
        // ClearTesterSave removes both the file and the Slot0 summary. It also resets V-Sync to
        // off and quality to the highest level.
        Assert.False(File.Exists(Sav("data0.sav")) || PlayerPrefs.HasKey("Slot0"));
        Assert.False(SaveLoadManager.LoadVSync());
        Assert.Equal(QualitySettings.names.Length - 1, QualitySettings.GetQualityLevel());
        Run("TesteSave");
        // After a fresh TesteSave, this second clear is expected to leave data0.sav in place.
        Run("ClearTesterSave");
        Assert.True(File.Exists(Sav("data0.sav")));
    }
}
