// Steam achievements through the Steam stand-in: set when the game's classes meet their conditions; saved counters reload.
using System;
using System.IO;
using Xunit;

public class SteamTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "steam-test-" + Guid.NewGuid().ToString("N"));
    const string Start = "key E\nwait 6.5\nclick Slot0\nwait 6.5\n", NewGame = Start + "key E\nwait 3.5\nkey E\nwait 3.5\nkey E\nwait 3\n",
        SaveAndQuit = "key Escape\nwait 1\nclick Save\nclick Quit\nwait 1\nclick Yes\nwait 5\n";

    public SteamTests() { Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir); Host.Boot(); }
    public void Dispose() { if (Directory.Exists(dir)) Directory.Delete(dir, true); }
    static bool Got(string a) { Steamworks.SteamUserStats.GetAchievement(a, out bool b); return b; }

    // Three knife uses (corn, beans, the basket), the grave and the pumpkin's hoe use before a save; after a new start the
    // grave is still unlocked, and after the load three more knife uses make the six of KNIFE_ON_FIRE, cassava and the
    // cacimba the three hoe uses of HOE_ON_FIRE.
    [Fact]
    public void GraveAndKnifeUsesCountAcrossASaveAndANewStart()
    {
        Host.Run(NewGame + "goto Firmina\nkey E\nwait 1\nkey Escape\nwait 2\ngoto Milho\nkey E\nwait 2\ngoto PeFeijao\nkey E\nwait 2\n" +
            "goto Canastra\nkey E\nwait 2\nkey E\nwait 2\nkey E\nwait 2\nkey E\nwait 3\nclick Continue\nwait 2\ngoto CovaTiao\nkey E\nwait 2\nkey E\nwait 1\ngoto PeJerimum\nkey E\nwait 3\n" + SaveAndQuit);
        Assert.True(Got("TIAO_GRAVE"));
        Assert.Equal(3, SaveLoadManager.GetInt("knife_on_fire"));
        Host.Boot();
        Host.Run(Start + "goto Mandacaru\nkey E\nwait 4\ngoto CoroaDeFrade\nkey E\nwait 2");
        Assert.True(Got("TIAO_GRAVE"));
        Assert.False(Got("KNIFE_ON_FIRE"));
        Host.Run("goto Catingueira\nkey E\nwait 4\ngoto Mandioca\nkey E\nwait 3");
        Assert.True(Got("KNIFE_ON_FIRE") && !Got("HOE_ON_FIRE"));
        Host.Run("goto Cacimba\nkey E\nwait 1");
        Assert.True(Got("HOE_ON_FIRE"));
    }

    // A source counts once (benches once in each phase, before and after the veil); a new game starts from zero.
    [Fact]
    public void EachSourceCountsOnceAndANewGameStartsFromZero()
    {
        Host.Run(NewGame);
        foreach (var s in new[] { "MILHO", "MILHO", "COROA", "FEIJAO", "MANDACARU", "CANASTRA" }) SteamArida.AddKnifeUse(s);
        foreach (var b in new[] { "Banco", "Banco", "Banco2" }) SteamArida.AddBenchBefore(b);
        SteamArida.AddBenchesAfter("Banco");
        Assert.False(Got("KNIFE_ON_FIRE") || Got("SEATS_BEFORE_DEATH"));
        SteamArida.AddBenchBefore("Banco3");
        Assert.True(Got("SEATS_BEFORE_DEATH") && !Got("SEATS_AFTER_DEATH"));
        Assert.Equal(1, SaveLoadManager.GetInt("beches_after"));
        Host.Run("key Escape\nwait 1\nclick Quit\nwait 1\nclick Yes\nwait 5\nclick Slot1\nwait 6.5");
        SteamArida.AddKnifeUse("CATINGUEIRA");
        Assert.False(Got("KNIFE_ON_FIRE"));
        Assert.Equal(1, SaveLoadManager.GetInt("knife_on_fire"));
    }
}
