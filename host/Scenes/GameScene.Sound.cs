// Sound in the game scene: the cutscene theme the opening and Tião's house cross-fade to, the intro music's fade-out,
// ambient emitters (birds heard inside their zone, goats while in view, hens clucking now and then).
using UnityEngine;

public static partial class GameScene
{
    static void BuildSound()
    {
        foreach (var c in Object.FindObjectsOfType<Cutscene>(true))
            if (!c.name.StartsWith("Ending")) c.Set("m_cutsceneTheme", Builder.Clip("Audio/Music/cutscene_theme"));
        Builder.Go("IntroTheme").AddComponent<PlayIntroTheme>();
        // Birds: a zone (trigger) whose emitter plays while the player is in it, every 2-4 s.
        var birds = Builder.Go("BirdsZone", new Vector3(-20, 0, 20));
        birds.Add<SphereCollider>("isTrigger", true, "radius", 6f);
        var src = birds.AddComponent<AudioSource>(); src.playOnAwake = false;
        birds.Add<SoundEmitterImproved>("m_customAudioSource", birds.Add<CustomAudioSource>("m_audioSource", src), "m_SfxIndex", SoundManager.RandomFxIndexes.BIRDS_A,
            "m_minInterval", 2f, "m_maxInterval", 4f);
        // Goats behind the start: they bleat every 3-8 s while the camera sees them.
        var goats = Builder.Go("Goats", new Vector3(0, 0, -20));
        goats.AddComponent<MeshRenderer>();
        goats.Add<SoundEmitter>("sfxIndex", SoundManager.RandomFxIndexes.GOAT, "positionSound", goats.transform, "minRandomValue", 3f, "maxRandomValue", 8f);
        Builder.Go("Hens", new Vector3(15, 0, -10)).Add<PlayRandomAudio>("groupName", "galinhas", "minTime", 20f, "maxTime", 40f);
    }
}
