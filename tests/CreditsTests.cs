// Credits and ending: final fog → credits (a key skips) → ending video → subscribe form mailed through the
// replacement mail service → menu; the mail's error paths; GPTimer's play cap ends in the ending.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class CreditsTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "credits-test-" + Guid.NewGuid().ToString("N"));
    const string NewGame = "key E\nwait 6.5\nclick Slot0\nwait 6.5\nkey E\nwait 3.5\nkey E\nwait 3.5\nkey E\nwait 3\n";

    public CreditsTests()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        var listener = new TcpListener(IPAddress.Loopback, 0); listener.Start();
        Environment.SetEnvironmentVariable("SENDGRID_API_URL", $"http://localhost:{((IPEndPoint)listener.LocalEndpoint).Port}/v3/mail/send");
        listener.Stop();
        Host.Boot();
    }
    public void Dispose()
    {
        Environment.SetEnvironmentVariable("SENDGRID_API_URL", null);
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }
    static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void CreditsSkipThenEndingVideoSubscribeMailAndMenu()
    {
        Host.Run(NewGame + "goto NevoaFinal\nwait 4" + string.Concat(Enumerable.Repeat("\nkey E\nwait 3.5", 5)) + "\nkey E\nwait 1");
        Assert.Equal("Credits", Scene);
        var o = Host.Run("screen\nkey E\nwait 1.1");
        Assert.Contains("CreditsCanvas/Title: Credits", o);
        Assert.Contains("[Steam] achievement CREDITS set", o);
        Host.Run("wait 4\nclick Watch\nwait 1");
        Assert.Equal("Cinematic", Scene);
        Assert.Equal(0f, AudioListener.volume);
        Assert.False(GameObject.Find("SubscribeForm"));
        o = Host.Run("wait 3\nclick Email\ntype ana@example.com\nclick Send\nwait 1\nscreen");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Contains("[Mail] to team@game.example from EndGame Form <endgame@game.example>: Formulario de EndGame / Novo EndGame realizado por: ana@example.com", o);
        Assert.Contains("SendGrid — mail sent", o);
        Assert.Contains("Confirmation/Label: Thank you", o);
        Assert.Contains("MailChimp — Subscribe", o);
        Host.Run("click Back\nwait 1");
        Assert.Equal("Loader", Scene);
    }

    // With the mail service down the send fails and is logged, the thank-you still shows; an address that does not
    // parse is still mailed (the code mails before it checks) but is not subscribed.
    [Fact]
    public void MailServiceDownAndInvalidAddress()
    {
        SceneManager.LoadScene("Cinematic");
        Host.Run("wait 0.1");
        MailServer.Stop();
        var o = Host.Run("click Watch\nwait 4\nclick Email\ntype not an address\nclick Send\nwait 1\nscreen");
        Assert.Contains("SendGrid — error:", o);
        Assert.Contains("Confirmation/Label: Thank you", o);
        Assert.Contains("MailChimp — Invalid email", o);
        Assert.DoesNotContain("MailChimp — Subscribe", o);
    }

    // Past its 15 minutes of play, waited out, the timer fades the screen to black and raises the end of the game
    // once, which loads the ending (Cinematic).
    [Fact]
    public void PlayCapFadesOutAndEndsTheGame()
    {
        Host.Run(NewGame);
        int ended = 0;
        GameEvents.EndGameEvent += () => ended++;
        Host.Run("wait 880");
        Assert.Equal(("Game", 0), (Scene, ended));
        Host.Run("wait 30");
        Assert.Equal(("Cinematic", 1), (Scene, ended));
    }
}
