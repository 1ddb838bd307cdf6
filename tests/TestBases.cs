// What the tests share: a fresh game in its own save folder (HostTest), with a new game started (GameTest).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public abstract class HostTest : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "host-test-" + Guid.NewGuid().ToString("N"));
    public const string Opening = "key E\nwait 3.5\nkey E\nwait 3.5\nkey E\nwait 3\n", NewGame = "key E\nwait 6.5\nclick Slot0\nwait 6.5\n" + Opening;
    public const string SaveAndLoad = "key Escape\nwait 1\nclick Save\nclick Quit\nwait 1\nclick Yes\nwait 5\nclick Slot0\nwait 6.5\n";

    protected HostTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        Host.Boot();
    }
    public void Dispose() => Directory.Delete(dir, true);

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    // Runs a step on a system whose numbers take a decimal comma.
    public static void CommaDecimals(Action step)
    {
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("pt-BR");
        try { step(); } finally { CultureInfo.CurrentCulture = culture; }
    }
    protected static void GiveTools() { EquipsManager.instance.EnableEquipment(0); EquipsManager.instance.EnableEquipment(1); }
}

public abstract class GameTest : HostTest
{
    protected GameTest() => Host.Run(NewGame);
}
