// The developer tools through the host, in the editor's play mode (UNITY_EDITOR=1): the F7/F8 tools and their files,
// the frame counter, the torch and material keys, the coordinates, the log console (the Loader's, on deleting a slot), the cheat
// console's commands and history.
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test boots the game host with a new temporary persistent-data folder and the editor flag
/// set, drives it with scripted keys, clicks and typing, then checks both the text of the screen
/// dumps and the live objects. Both environment variables are set before Host.Boot so that the
/// booted game runs against them. Dispose clears the flag and deletes the folder, so no test sees
/// another's saves or settings files. NewGame is the common prefix that brings a test into play,
/// and Json reads back the files the tools write.
/// </summary>
public class DevToolsTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "host-test-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Starts a new game in slot 0, then presses E three times to pass the opening cutscene's
    /// pictures, ending in play.
    /// </summary>
    const string NewGame = "key E\nwait 6.5\nclick Slot0\nwait 6.5\nkey E\nwait 3.5\nkey E\nwait 3.5\nkey E\nwait 3\n";

    public DevToolsTests()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        Environment.SetEnvironmentVariable("UNITY_EDITOR", "1");
        Host.Boot();
    }
    public void Dispose()
    {
        Environment.SetEnvironmentVariable("UNITY_EDITOR", null);
        // Removes the folder together with every save and settings file the game wrote into it.
        Directory.Delete(dir, true);
    }
    static string Json(string name) => File.ReadAllText(Path.Combine(Application.persistentDataPath, name));

    [Fact]
    public void ToolsFromTheirKeys()
    {
        // The F7 and F8 tools each take a typed value and write it with their Save button. The
        // keys after F10 and the held W feed the frame counter, torch, material and coordinate
        // readouts checked below.
        var o = Host.Run(NewGame + "key F7\nhover SmoothMaxSpeed\nclick BaseDistance\ntype 6\nscreen\nclick SaveCamera\nkey F7\nkey F8\nclick IgniteSpeed\ntype 5\nclick SavePlayer\n" +
            "key F8\nkey F10\nkey 3\nkey 1\nkey 2\nhold W 1\nscreen");
        Assert.Contains("CameraTool/ToolTip/Text: BaseDistance", o);
        Assert.Contains("CameraTool/BaseDistance/Text: 6", o);
        Assert.Equal(6f, UnityEngine.Object.FindObjectOfType<CameraControlBradenor>().baseDistance);
        Assert.Equal("6", JsonDocument.Parse(Json("camera_settings.json")).RootElement.GetProperty("BaseDistance").GetString());
        Assert.Equal(5f, PlayerControls.instance.igniteSpeed);
        Assert.Equal("5", JsonDocument.Parse(Json("player_control_settings.json")).RootElement.GetProperty("IgniteSpeed").GetString());
        // A 20 ms frame gives 1000 / 20 = 50 frames per second.
        Assert.Contains("DevTools/FPS: 20.0 ms (50 fps)", o);
        Assert.True(PlayerControls.instance.isHoldingTorch);
        Assert.True(GameObject.Find("Torch").activeSelf);
        var r = GameObject.Find("Renderer0").GetComponent<Renderer>();
        var block = new MaterialPropertyBlock();
        r.GetPropertyBlock(block);
        // The shared material keeps yellow while the renderer's own property block holds green, so
        // the key changed only this renderer's override.
        Assert.Equal(Color.yellow, r.material.GetColor("_RimColor"));
        Assert.Equal(Color.green, block.GetColor("_RimColor"));
        // After a second of W only z has moved, and the pattern accepts a z from 1 up to just
        // under 4.
        Assert.Matches(@"DevTools/Coordinates: x: 0 / y: 0 / z: [1-3]\.\d+", o);
        // Saves, quits to the menu, deletes slot 0 with Tab and Yes, then opens the Loader's log
        // console.
        o = Host.Run("key Escape\nwait 1\nclick Save\nclick Quit\nwait 1\nclick Yes\nwait 5\nhover Slot0\nkey Tab\nwait 1\nclick Yes\nwait 1\nclick ShowLog\nscreen");
        Assert.Contains("MenuCanvas/DebugConsole/LogBox/Log: <b>1</b> <color=#ffffffff>Salvando no slot 0</color>", o);
        Assert.Contains("ShowLog/Text: Hide", o);
    }

    // Each command does its part or is answered; a 9th line clears the lines before it; Up and Down walk the last 9 commands.
    [Fact]
    public void ConsoleCommandsAnswersAndHistory()
    {
        var o = Host.Run(NewGame + "click CommandLine\ntype additem 1001 3\ntype addhunger -10\ntype addthirst x\ntype enablerecipe 2008\ntype disablerecipe 2003\n" +
            "type variable firmina 2\ntype setplayerspeed 2\ntype startquest 1\nscreen");
        Assert.Contains("state: GOD_CONSOLE", o);
        Assert.Contains("GodConsole/Output: additem 1001 3 / addhunger -10 / [invalid number <color=#ff00ffff>x</color>] / enablerecipe 2008 / disablerecipe 2003 / " +
            "variable firmina 2 / setplayerspeed 2 / startquest 1 /", o);
        Assert.Equal(3, Inventory.GetItemQuantity(1001));
        // addhunger -10 lowers hunger by ten, and the range leaves room for the drain while the
        // script runs.
        Assert.InRange(PlayerData.instance.hunger, 80f, 90.01f);
        var recipes = LoadCraftXML.instance.GetRecipes();
        Assert.True(recipes.Find(r => r.id == 2008).craftEnabled);
        Assert.False(recipes.Find(r => r.id == 2003).craftEnabled);
        Assert.Equal("2", SaveLoadManager.GetVariable("firmina"));
        Assert.Equal(2f, PlayerData.instance.globalSpeed);
        Assert.True(QuestManager.instance.HasActiveQuest());
        // These seven commands plus the earlier eight make fifteen lines, so the ninth line
        // cleared the output and only this batch shows.
        o = Host.Run("type emptyinventory\ntype disableallrecipes\ntype foo 1\ntype additem 9999 1\ntype additem 1001\ntype enablemenu 3\ntype variable x\nscreen\n" +
            "key UpArrow\nkey UpArrow\nscreen\nkey DownArrow\nkey DownArrow\nscreen");
        Assert.Equal(0, Inventory.GetItemQuantity(1001));
        Assert.Equal(0, LoadCraftXML.instance.CountUnlockedRecipes());
        Assert.Contains("GodConsole/Output: emptyinventory / disableallrecipes / [command <color=#ff00ffff>foo 1</color> not valid!] / [invalid item id <color=#ff00ffff>9999</color>] / " +
            "[missing item quantity!] / [menu id <color=#ff00ffff>3</color> not found.] / [missing variable value!] /", o);
        Assert.Contains("CommandLine/Text: enablemenu 3", o);
        // Up twice goes from the last command to enablemenu 3, and Down twice goes past the newest
        // entry, so variable x is no longer in the line.
        Assert.DoesNotContain("CommandLine/Text: variable x", o.Substring(o.LastIndexOf("-- screen")));
    }

    // A treasure's notice and a death take the console away until play resumes; death resets the stats at the console's shrine.
    [Fact]
    public void ConsoleComesBackWhenPlayResumes()
    {
        var o = Host.Run(NewGame + "click CommandLine\ntype enablecollectable 1\nwait 1\nscreen\nclick Continue\nwait 1\nscreen");
        Assert.Contains("state: COLLECTABLE_NOTIFICATION", o);
        Assert.Contains("TreasurePanel/Name: Rosary", o);
        // While the notice is up, no dump before Continue lists the command line as clickable.
        Assert.DoesNotMatch("clickable: .*CommandLine", o.Substring(0, o.IndexOf("click Continue")));
        Assert.Contains("state: GOD_CONSOLE", o.Substring(o.IndexOf("click Continue")));
        o = Host.Run("type die\nwait 1\nscreen\nkey Escape\nwait 1\nkey Escape\nwait 1\nscreen");
        // After death, hunger lies within half a point of 50, allowing for drain after the reset.
        Assert.InRange(PlayerData.instance.hunger, 49.5f, 50f);
        Assert.Equal("Oratorio", SaveSpot.currentSaveSpot.name);
        Assert.True(SaveLoadManager.GetHasPrayed());
        Assert.Contains("state: Playing", o);
        Assert.Contains("state: GOD_CONSOLE", o.Substring(o.LastIndexOf("-- screen")));
    }

    // A build (no editor): no cheat console, F10 and F11 do nothing; the F7 tool still opens.
    [Fact]
    public void OutsideTheEditorOnlyTheToolsRemain()
    {
        // Cleared after boot but before the script runs, so the menu and game already behave as a
        // build.
        Environment.SetEnvironmentVariable("UNITY_EDITOR", null);
        var o = Host.Run("key E\nwait 6.5\nkey F11\nscreen\nclick Slot0\nwait 6.5\nkey E\nwait 3.5\nkey E\nwait 3.5\nkey E\nwait 3\nkey F10\nkey F7\nscreen");
        Assert.DoesNotContain("MultiScene", o);
        Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.DoesNotContain("FPS", o);
        Assert.DoesNotContain("GodConsole", o);
        // Shows 4, not the 6 saved in the first test, since this test's folder holds no saved
        // camera settings.
        Assert.Contains("CameraTool/BaseDistance/Text: 4", o);
    }
}
