// Pause and help through the host, and the menu rules they rest on.
using System;
using System.IO;
using UnityEngine.SceneManagement;
using Xunit;

public class PauseTests : GameTest
{
    /// <summary>
    /// The pause menu reports its state as StartMenu, so every pause check below compares against
    /// that value.
    /// </summary>
    static GameManager.States State => GameManager.instance.GetState();

    [Fact]
    public void PauseOpensEachScreenAndComesBackThenQuits()
    {
        var o = Host.Run("key Escape\nwait 1\nscreen");
        Assert.Equal(GameManager.States.StartMenu, State);
        Assert.Contains("Pause/Title: Paused", o);
        // Three S presses move from the first pause entry to the fourth, Help; the next test's two
        // W presses wrap from the top to that same entry, so the list has five entries with Quit
        // last.
        o = Host.Run("key S\nwait 0.1\nkey S\nwait 0.1\nkey S\nwait 0.1\nkey E\nwait 1\nscreen");
        Assert.Equal(GameManager.States.HELP_MENU, State);
        Assert.Matches(@"Answer/Title: How do I interact\?", o);
        // The " +" matches the gap left in the answer text where the key's label is drawn as its
        // own Key0 child.
        Assert.Matches(@"Answer/Text: Walk up to it and press +\.", o);
        Assert.Contains("Answer/Text/Key0/Label: E", o);
        // One S shows the next answer, whose key is Tab, and the previous Key0 label is gone.
        o = Host.Run("key S\nwait 0.3\nscreen");
        Assert.Contains("Answer/Text/Key1/Label: Tab", o);
        Assert.DoesNotContain("Key0/Label", o);
        Host.Run("key Escape\nwait 1\nclick Collectables\nwait 1");
        Assert.Equal(GameManager.States.COLLECTABLES_MENU, State);
        Host.Run("key Escape\nwait 1\nclick Settings\nwait 1");
        Assert.Equal(GameManager.States.SETTINGS_MENU, State);
        Host.Run("key Escape\nwait 1");
        Assert.Equal(GameManager.States.StartMenu, State);
        o = Host.Run("click Quit\nwait 1\nscreen\nclick No\nwait 1");
        Assert.Contains("QuitPopup/Question: Quit the game?", o);
        Assert.Equal(GameManager.States.StartMenu, State);
        Host.Run("click Continue\nwait 1");
        Assert.Equal(GameManager.States.Playing, State);
        Host.Run("key Escape\nwait 1\nclick Quit\nwait 1\nclick Yes\nwait 5");
        // Yes leaves the game scene for Loader within the five-second wait.
        Assert.Equal("Loader", SceneManager.GetActiveScene().name);
    }

    // The pause list wraps at both ends; help's list stops at its ends; Escape on the quit question answers No
    // even with Yes highlighted; Escape while the help fades in is ignored.
    [Fact]
    public void MenuListsWrapOrStopAndEscapeAnswersNo()
    {
        // W on the first entry wraps to the last one, Quit, which opens the popup.
        Host.Run("key Escape\nwait 1\nkey W\nwait 0.1\nkey E\nwait 1");
        Assert.Equal(GameManager.States.CONFIRM_EXIT_POPUP, State);
        // A highlights Yes, yet Escape still answers No, so the scene stays Game.
        Host.Run("key A\nwait 0.1\nkey Escape\nwait 1.5");
        Assert.Equal(GameManager.States.StartMenu, State);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        // The highlight is still on Quit, so S wraps to the first entry and E resumes play.
        Host.Run("key S\nwait 0.1\nkey E\nwait 1");
        Assert.Equal(GameManager.States.Playing, State);
        // This Escape comes 0.3 s after opening help, during its fade-in, so the state stays
        // HELP_MENU.
        Host.Run("key Escape\nwait 1\nkey W\nwait 0.1\nkey W\nwait 0.1\nkey E\nwait 0.3\nkey Escape\nwait 1");
        Assert.Equal(GameManager.States.HELP_MENU, State);
        var o = Host.Run("key W\nwait 0.1\nscreen\nkey S\nwait 0.1\nkey S\nwait 0.1\nkey S\nwait 0.1\nscreen");
        // The host echoes each command, so the text before the first "key S" is the screen after W
        // on the first answer.
        Assert.Contains("Answer/Title: How do I interact?", o.Substring(0, o.IndexOf("key S")));
        Assert.Contains("Answer/Title: How do I save?", o.Substring(o.LastIndexOf("screen")));
    }
}
