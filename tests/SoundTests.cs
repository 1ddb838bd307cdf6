// Sound and music: themes and their cross-fades, ambient emitters, the settings' volumes; emitters' mute, forced silence.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class SoundTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "sound-test-" + Guid.NewGuid().ToString("N"));
    const string ToCutscene = "key E\nwait 6.5\nclick Slot0\nwait 6.5\n", Opening = "key E\nwait 3.5\nkey E\nwait 3.5\nkey E\nwait 3\n";

    public SoundTests() { Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir); Host.Boot(); }
    public void Dispose() { if (Directory.Exists(dir)) Directory.Delete(dir, true); }
    static AudioSource Source(string name) => GameObject.Find(name).GetComponent<AudioSource>();

    [Fact]
    public void ThemesCrossFadeDialogueMusicAmbientZoneAndSettingsVolumes()
    {
        Host.Run(ToCutscene);
        var sm = SoundManager.instance;
        Assert.True(sm.secondAudioSource.isPlaying && sm.secondAudioSource.clip.name == "cutscene_theme" && !sm.audioSource.isPlaying);
        Host.Run(Opening);
        Assert.True(sm.audioSource.isPlaying && sm.audioSource.clip.name == "tema" && !sm.secondAudioSource.isPlaying);
        Assert.Equal(SoundManager.DEFAULT_MUSIC_VOLUME * SoundManager.DEFAULT_MASTER_VOLUME, sm.audioSource.volume, 3);
        Host.Run("goto Firmina\nkey E\nwait 1");
        Assert.Equal("dialogo", Source("GlobalAudio").clip.name);
        Assert.Contains("Returning to: Opening", Host.Run("key Escape\nwait 2"));
        Assert.Contains("[Audio] BirdsZone: birds_a", Host.Run("goto BirdsZone\nwait 5"));
        Host.Run("key Escape\nwait 1\nclick Settings\nwait 1\nkey Tab\nwait 0.5\nkey Tab\nwait 0.5\nhold A 0.5\nkey S\nhold A 0.5\nkey Escape\nwait 1\nkey Escape\nwait 1");
        Assert.InRange(SaveLoadManager.LoadMasterVolume(), 0.1f, 0.5f);
        Assert.InRange(SaveLoadManager.LoadMusicVolume(), 0.05f, 0.4f);
        Assert.Equal(SaveLoadManager.LoadMasterVolume() * SaveLoadManager.LoadMusicVolume(), sm.audioSource.volume, 3);
    }

    // Emitters fade out while paused and back to the effects volume after; a zone's emitter stops when the player leaves.
    [Fact]
    public void EmittersMuteWhilePausedAndStopOutsideTheirZone()
    {
        Host.Run(ToCutscene + Opening + "goto BirdsZone\nwait 5");
        var birds = Source("BirdsZone");
        Assert.Equal(SoundManager.DEFAULT_FX_VOLUME, birds.volume, 3);
        Host.Run("key Escape\nwait 1.5");
        Assert.Equal(0f, birds.volume);
        Host.Run("key Escape\nwait 1.5");
        Assert.Equal(SoundManager.DEFAULT_FX_VOLUME, birds.volume, 3);
        var o = Host.Run("hold S 4\nwait 8");
        Assert.Contains("Will stop playing", o);
        Assert.False(birds.isPlaying);
        Assert.DoesNotContain("BirdsZone: birds", o.Substring(o.IndexOf("Will stop playing")));
    }

    // Forced silence (the death sound) mutes every other source and holds random effects back while it sounds, then gives the
    // volumes back, also while music loops on the same source (the opening's, right after it); an effect that is not in the
    // list is reported.
    [Fact]
    public void ForcedSilenceMutesOthersThenRestoresThem()
    {
        Host.Run(ToCutscene + Opening);
        Assert.True(Source("GlobalAudio").isPlaying && Source("GlobalAudio").loop);
        var theme = SoundManager.instance.audioSource;
        float v = theme.volume;
        var o = Capture(() => { AudioController.PlaySfxForceSilence("tela_morte"); Engine.Step(); AudioController.PlayRandomSfx("cacua"); AudioController.PlaySfx("nao_existe"); });
        Assert.Equal(0f, theme.volume);
        Assert.Contains("[Audio] GlobalAudio: tela_morte", o);
        Assert.DoesNotContain("cacua", o);
        Assert.Contains("Audio not found: nao_existe", o);
        Host.Run("wait 2");
        Assert.Equal(v, theme.volume);
        Assert.Contains("cacua", Capture(() => AudioController.PlayRandomSfx("cacua")));
    }

    static string Capture(Action a)
    {
        var sb = new System.Text.StringBuilder(); var old = Host.Out;
        Host.Out = s => sb.AppendLine(s);
        try { a(); } finally { Host.Out = old; }
        return sb.ToString();
    }
}
