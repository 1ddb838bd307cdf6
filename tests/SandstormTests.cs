// The sandstorm through the host: the Loader's scene picker (F11, editor) leads a slot into the Sandstorm scene, where
// Cicera walks into the wind with the keys (never back) and the camera follows behind her, tilted by the camera keys.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SandstormTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "host-test-" + Guid.NewGuid().ToString("N"));

    public SandstormTests()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        Environment.SetEnvironmentVariable("UNITY_EDITOR", "1");
        Host.Boot();
    }
    public void Dispose()
    {
        Environment.SetEnvironmentVariable("UNITY_EDITOR", null);
        Directory.Delete(dir, true);
    }

    [Fact]
    public void WalkIntoTheStormWithTheCameraBehind()
    {
        var o = Host.Run("key E\nwait 6.5\nkey F11\nclick Sandstorm\nclick Slot0\nwait 6.5\nhold W 2\nscreen\nwait 31");
        Assert.Contains("scene Sandstorm", o);
        Assert.DoesNotContain("Exception", o); // no auto-save outside the game scene
        Assert.Matches(@"Coordinates: x: 0 / y: 0 / z: 1\.9\d+ ", o);
        var p = GameObject.Find("Player").transform;
        var cam = Camera.main.transform;
        Assert.Equal(p.position + new Vector3(0, 0.8f, -0.5f), cam.position);
        Host.Run("hold S 1\nhold D 1");
        Assert.InRange(p.position.z, 2.2f, 2.3f);
        Assert.InRange(p.position.x, 0.9f, 1.1f);
        Assert.InRange(p.eulerAngles.y, 50f, 60f);
        Host.Run("hold UpArrow 1");
        Assert.InRange(cam.eulerAngles.x, 15f, 20f);
        Assert.Equal(p.position + new Vector3(0, 0.8f, -0.5f), cam.position);
    }
}
