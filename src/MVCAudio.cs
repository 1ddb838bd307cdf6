/*
 * Plays music, sound effects and looping dialogue through one persistent AudioController, whose
 * static methods all go through its single instance. Music plays on globalAudioSource with a
 * fade-in. A temporary track remembers the interrupted clip and its position so that
 * StopTemporaryMusic can resume it. Effect volume is master times effects times half the requested
 * volume, and PlaySfxForceSilence mutes every other AudioSource while one effect plays.
 * PlayRandomAudio fires a random clip from a named group at random intervals, and the static
 * isFading and isPlayingSilent flags are shared across all of these paths.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using System;

public class PlayRandomAudio : MonoBehaviour
{
    public string groupName;
    public float minTime, maxTime;
    /// <summary>
    /// Seconds left until the next random effect. It is redrawn between minTime and maxTime each
    /// time an effect fires.
    /// </summary>
    float counter;

    void Start()
    {
        counter = UnityEngine.Random.Range(minTime, maxTime);
    }

    void Update()
    {
        counter -= Time.deltaTime;
        if (counter <= 0)
        {
            counter = UnityEngine.Random.Range(minTime, maxTime);
            // Passes this object's position, so the clip plays at that point unless the object
            // sits exactly at the origin.
            AudioController.PlayRandomSfx(groupName, transform.position);
        }
    }
}

public class AudioController : MonoBehaviour
{
    public AudioSource globalAudioSource;
    public AudioSource dialogueAudioSource;
    public AudioClip[] musics;
    public AudioClip[] effects;
    public RandomAudioGroup[] randomAudioGroups;
    AudioClip previousAudio;
    static float previousPosition;

    public float fadeDuration = 3;
    public float dialogueLoopInterval = 5;

    static bool isFading;
    static bool isPlayingSilent;

    static AudioController instance;

    [Serializable]
    public struct RandomAudioGroup
    {
        public string name;
        public AudioClip[] clips;
    }

    /// <summary>
    /// Keeps the first controller alive across scene loads. A later duplicate destroys only its
    /// component and leaves its GameObject in place.
    /// </summary>
    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
    void Start()
    {
        globalAudioSource.loop = true;
        dialogueAudioSource.loop = false;
    }

    /// <summary>
    /// Returns early while a forced-silence effect is playing. Single throws unless exactly one
    /// group has this name. The integer Random.Range excludes its upper bound, so any index from 0
    /// to Length-1 can be picked.
    /// </summary>
    public static void PlayRandomSfx(string groupName, Vector3 position = default, float volume = 1)
    {
        if (isPlayingSilent)
        {
            return;
        }

        var group = instance.randomAudioGroups.Single(x => x.name == groupName);
        var rnd = UnityEngine.Random.Range(0, group.clips.Length);
        var clip = group.clips[rnd];
        PlaySfx(clip, position, volume);
    }

    public static void PlaySfx(int id, Vector3 position = default, float volume = 1)
    {
        PlaySfx(instance.effects[id], position, volume);
    }

    public static void PlaySfx(string name, Vector3 position = default, float volume = 1)
    {
        try
        {
            PlaySfx(instance.effects.Single(x => x.name == name), position, volume);
        }
        catch (Exception)
        {
            print("Audio not found: " + name);
        }
    }

    public static void PlaySfx(AudioClip clip, Vector3 position = default, float volume = 1)
    {
        // For example, master 0.8, effects 0.5 and volume 1 give 0.8 * 0.5 * 0.5 * 1 = 0.2.
        var newVolume = SaveLoadManager.LoadMasterVolume() * SaveLoadManager.LoadFXVolume() * 0.5f * volume;
        // Vector3.zero, which is also the default, plays a non-positional one-shot on the global
        // source. Any other position plays the clip through a temporary source at that point.
        if (position == Vector3.zero)
        {
            instance.globalAudioSource.PlayOneShot(clip, newVolume);
        }
        else
        {
            AudioSource.PlayClipAtPoint(clip, position, newVolume);
        }
    }
    public static void PlaySfxForceSilence(string name, float volume = 1)
    {
        instance.StartCoroutine(PlaySfxForceSilenceRoutine(name, volume));
    }

    static IEnumerator PlaySfxForceSilenceRoutine(string name, float volume = 1)
    {
        var audioSources = FindObjectsOfType<AudioSource>();
        var previousVolume = new float[audioSources.Length];
        isPlayingSilent = true;

        for (int i = 0; i < audioSources.Length; i++)
        {
            previousVolume[i] = audioSources[i].volume;
            if (audioSources[i] != instance.globalAudioSource)
            {
                audioSources[i].volume = 0;
            }
        }
        PlaySfx(name, volume: volume);
        // The wait ends after the summed length of every effect with this name, or earlier if the
        // global source stops. The check runs every half second.
        float end = Time.time + instance.effects.Where(x => x.name == name).Sum(x => x.length);

        while (instance.globalAudioSource.isPlaying && Time.time < end)
        {
            yield return new WaitForSeconds(0.5f);
        }

        // Sources destroyed during the wait are skipped. Sources created in the meantime are never
        // touched.
        for (int i = 0; i < audioSources.Length; i++)
        {
            if (audioSources[i] != null)
            {
                audioSources[i].volume = previousVolume[i];
            }
        }

        isPlayingSilent = false;
    }

    public static void PlayDialog(AudioClip clip)
    {
        instance.dialogueAudioSource.volume = SaveLoadManager.LoadMasterVolume();
        instance.dialogueAudioSource.clip = clip;

        // Each call starts another loop coroutine. An older loop exits once it notices that the
        // clip has changed, after its current wait.
        instance.StartCoroutine(instance.DialogueLoop());
    }

    IEnumerator DialogueLoop()
    {
        var currentClip = instance.dialogueAudioSource.clip;
        // Replays the clip with dialogueLoopInterval seconds between plays until StopDialogue or
        // another PlayDialog changes the clip.
        while (currentClip == instance.dialogueAudioSource.clip)
        {
            instance.dialogueAudioSource.Play();
            while (instance.dialogueAudioSource.isPlaying)
            {
                yield return new WaitForSeconds(0.5f);
            }

            yield return new WaitForSeconds(dialogueLoopInterval);
        }


    }

    public static void StopDialogue()
    {
        instance.dialogueAudioSource.Stop();
        instance.dialogueAudioSource.clip = null;
    }

    public static void PlayMusic(string name, bool fade = false, float volume = 1)
    {
        var clip = instance.musics.Single(x => x.name == name);
        PlayMusic(clip, fade, volume);
    }

    public static void PlayMusic(int id, bool fade = false, float volume = 1)
    {
        var clip = instance.musics[id];
        PlayMusic(clip, fade, volume);
    }
    public static void PlayMusic(AudioClip clip, bool fade = false, float volume = 1)
    {
        // Asking for the clip that is already set leaves playback and volume untouched.
        if (instance.globalAudioSource.clip != clip)
        {
            instance.globalAudioSource.Stop();
            instance.globalAudioSource.clip = clip;
            instance.globalAudioSource.volume = SaveLoadManager.LoadMasterVolume() * 
                                                SaveLoadManager.LoadMusicVolume() * volume;

            instance.globalAudioSource.Play();

            // Starts from silence and climbs to the volume just computed. It is skipped if another
            // fade is running.
            FadeIn(instance.globalAudioSource, instance.globalAudioSource.volume);
        }

    }

    public static void PlayTemporaryMusic(string name, float volume = 1)
    {
        var clip = instance.musics.Single(x => x.name == name);
        PlayTemporaryMusic(clip);
    }

    public static void PlayTemporaryMusic(AudioClip clip, bool fade = false, float volume = 1)
    {
        // Only the first interruption is remembered. While previousAudio is set, later temporary
        // tracks do not overwrite it, so StopTemporaryMusic returns to the original music.
        if (instance.globalAudioSource.isPlaying && instance.previousAudio == null && instance.globalAudioSource.clip != clip)
        {
            instance.previousAudio = instance.globalAudioSource.clip;
            previousPosition = instance.globalAudioSource.time;
        }
        PlayMusic(clip, fade, volume);
    }

    public static void StopTemporaryMusic(bool fadeout = false)
    {
        instance.StartCoroutine(StopTemporaryMusicRoutine(fadeout));
    }

    static IEnumerator StopTemporaryMusicRoutine(bool fadeout)
    {
        if (fadeout)
        {
            // FadeOut returns null if a fade is already running, and yielding null just waits one
            // frame.
            yield return FadeOut(instance.globalAudioSource, instance.globalAudioSource.volume);
        }

        instance.globalAudioSource.Stop();

        if (instance.previousAudio != null)
        {
            print($"Returning to: {instance.previousAudio} at position {previousPosition}");
            // PlayMusic starts the clip from the beginning, so the saved position is applied
            // afterwards to resume playback.
            PlayMusic(instance.previousAudio);
            instance.globalAudioSource.time = previousPosition;
            instance.previousAudio = null;
            previousPosition = 0;
        }
        else
        {
            instance.globalAudioSource.clip = null;
        }
    }

    //Fade
    static void FadeIn(AudioSource audiosource, float maxVolume = 1)
    {
        if (!isFading)
            instance.StartCoroutine(instance.FadeRoutine(audiosource, 1, maxVolume));
    }
    static Coroutine FadeOut(AudioSource audiosource, float maxVolume = 1)
    {
        if (!isFading)
            return instance.StartCoroutine(instance.FadeRoutine(audiosource, -1, maxVolume));
        else
            return null;
    }

    /// <summary>
    /// A fadeType of 1 ramps from 0 up to maxVolume, and -1 ramps from maxVolume down, each over
    /// fadeDuration seconds. For example, maxVolume 0.6 with fadeDuration 3 changes the volume by
    /// 0.2 per second. At the end the volume returns to its value before the fade.
    /// </summary>
    IEnumerator FadeRoutine(AudioSource audioSource, int fadeType, float maxVolume = 1)
    {
        float initialVolume = audioSource.volume;
        isFading = true;

        audioSource.volume = fadeType == 1 ? 0 : maxVolume;

        float counter = fadeDuration;
        while (counter > 0)
        {
            counter -= Time.deltaTime;
            audioSource.volume += (maxVolume / fadeDuration) * (Time.deltaTime) * fadeType;
            yield return null;
        }

        audioSource.volume = initialVolume;
        isFading = false;
    }
}
