/*
 * Plays background themes and sound effects through a singleton. Themes use two sources:
 * audioSource holds the default theme and secondAudioSource any other, and ChangeTheme crossfades
 * them by calling a fade method every changeThemeSpeed seconds until the target volume is reached.
 * Effects come from two pools of child AudioSources, one placed at this object and one at a world
 * position. PlaySFXThread activates a source, waits for the clip's length, then deactivates it and
 * returns it to its queue. The camera pool has a fixed size and drops sounds when empty, while the
 * emitter pool grows from audioSourcePrefab. Volumes are loaded from SaveLoadManager and
 * multiplied by masterVolume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Cast to int to index sfxList, so this order must match the order of the array.
    /// </summary>
    public enum FxIndexes
    {
        CLICK,
        MOUSE_OVER,
        DRAG,
        DROP,
        CRAFT_DONE,
        NEW_QUEST,
        NEW_RECIPE,
        MILK,
        CHANGE_SLOT,
        CHANGE_SLOT2,
        CLICK_SCROLLBAR,
        OPEN_MENU,
        CLOSE_MENU,
        OPEN_GATE,
        PUFF,
        GET_WATER,
        QUEST_COMPLETE,
        POPUP_TUTORIAL,
        OPEN_TUTORIAL,
        CLOSE_TUTORIAL,
        EQUIP_HOE,
        EQUIP_KNIFE,
        EQUIP_HAND,
        FEED_COW,
        MENU_NAV,
        SLOT_NAV,
        SUB_MENU_NAV,
        ITEM_OPTIONS,
        NAV_ITEM_OPTIONS,
        ITEM_CONFIRM,
        TOOL_TIP,
        QUEST_TRACKER,
        SEARCH_CHEST,
        LOW_HUNGER,
        LOW_THIRST,
        NEW_QUEST_GOAL,
        ORATORY,
        GOAT_POO,
        NONE
    }

    /// <summary>
    /// Mapped to clip arrays by the switch in GetRandomClip, not by position; NONE and any unmapped
    /// value give a null clip.
    /// </summary>
    public enum RandomFxIndexes
    {
        BIRDS_A,
        CUT,
        DIG,
        FOOTSTEP_GROUND,
        FOOTSTEP_GRASS,
        FOOTSTEP_BUSH,
        GOAT,
        COW,
        TWIGS,
        GRINDSTONE,
        ROCKS,
        MOV_AB_LEVE,
        MOV_TURN,
        DRINK,
        EAT,
        CRAFTING_PLACEMENT,
        CHICKEN,
        NONE,
        BIRDS_B,
        BIRDS_C
    }

    //SINGLETON
    public static SoundManager instance;

    [SerializeField] AudioClip defaultTheme;
    [SerializeField] AudioClip dialogueTheme;
    [SerializeField] bool playOnStart;
    /// <summary>
    /// Indexed by (int)FxIndexes.
    /// </summary>
    [SerializeField] AudioClip[] sfxList;

    /// <summary>
    /// Holds the sources that are free to play; a source leaves its queue while its coroutine runs
    /// and rejoins when the clip ends.
    /// </summary>
    public Queue<AudioSource> availableCameraASources;
    public Queue<AudioSource> availableEmittersASources;

    [SerializeField] Transform cameraASources;
    [SerializeField] Transform emittersASources;

    [SerializeField] GameObject audioSourcePrefab;
    GameObject temporaryWritingSound;

    public AudioSource audioSource;

    public AudioSource secondAudioSource;

    /// <summary>
    /// Sets the direction for whichever fade method is repeating: true moves volume up or toward
    /// the new theme, false moves it down or back toward the default theme.
    /// </summary>
    bool fadeIn;

    /// <summary>
    /// PlayTheme sets this while a non-default theme plays, and it is cleared only when a fade back
    /// to the default completes; PlayDefaultTheme and the volume setters branch on it.
    /// </summary>
    AudioSource currentFadingASource;

    /// <summary>
    /// Volume step per fade tick. With themeVolume 0.5 and masterVolume 1, a fade-in from 0 goes
    /// 0.07, 0.14 … 0.49, 0.56 and is clamped to 0.5 on the next tick, which takes about 2 seconds
    /// at 0.25 s per tick.
    /// </summary>
    const float FADE_SPEED = 0.07f;

    public AudioClip[] birdsASFX;
    public AudioClip[] birdsBSFX;
    public AudioClip[] birdsCSFX;
    public AudioClip[] goatsSFX;
    public AudioClip[] cowsSFX;
    public AudioClip[] cutSFX;
    public AudioClip[] digSFX;
    public AudioClip[] footstepGroundSFX;
    public AudioClip[] footstepGrassSFX;
    public AudioClip[] footstepBushSFX;
    public AudioClip[] grindstoneSFX;
    public AudioClip[] twigs;
    public AudioClip[] rocks;
    public AudioClip[] mov_Ab_Leve;
    public AudioClip[] mov_turn;
    public AudioClip[] drink;
    public AudioClip[] eat;
    public AudioClip[] craftingPlacement;
    public AudioClip[] chicken_sfx;

    public const float DEFAULT_MASTER_VOLUME = 0.7f;
    public const float DEFAULT_MUSIC_VOLUME = 0.6f;
    public const float DEFAULT_FX_VOLUME = 0.6f;
    
    public float masterVolume = 1;
    public float themeVolume = 0.5f;
    public float sfxVolume = 0.5f;

    bool loopBG = true;

    /// <summary>
    /// Seconds between fade ticks, passed to InvokeRepeating.
    /// </summary>
    float changeThemeSpeed = 0.25f;

    private void Awake()
    {
        //SINGLETON
        if (instance == null)
        {
            instance = this;

        } else if (instance != this)
        {
            Destroy(gameObject);
        }

        //POOLING
        availableCameraASources = new Queue<AudioSource>();
        if (cameraASources != null)
        {
            // Every child starts inactive and queued; PlaySFXThread activates a source only while
            // it plays.
            foreach (Transform a in cameraASources)
            {
                availableCameraASources.Enqueue(a.GetComponent<AudioSource>());
                a.gameObject.SetActive(false);
            }
        } else
        {
            // With no container the queue stays empty, so camera-pool effects are dropped.
            Debug.Log("Camera audio sources is null.");
        }

        availableEmittersASources = new Queue<AudioSource>();
        if (emittersASources != null)
        {
            foreach (Transform a in emittersASources)
            {
                availableEmittersASources.Enqueue(a.GetComponent<AudioSource>());
                a.gameObject.SetActive(false);
            }
        }
        else
        {
            print("Emitters audio sources is null.");
        }


        audioSource.clip = defaultTheme;

        // Scales the inspector volume once at startup; a later fade or volume setter replaces it.
        audioSource.volume *= DEFAULT_MASTER_VOLUME;
        audioSource.loop = loopBG;
        secondAudioSource.loop = loopBG;

        LoadVolumes();
        // The theme starts here only if the game is already in Playing; otherwise PlayDefaultTheme
        // has to be called later.
        if (GameManager.instance != null && GameManager.instance.GetState() == GameManager.States.Playing)
        {
            PlayDefaultTheme();
        }
    }

    //BGM & SFX

    public void LoadVolumes()
    {
        masterVolume = SaveLoadManager.LoadMasterVolume();
        themeVolume = SaveLoadManager.LoadMusicVolume();
        sfxVolume = SaveLoadManager.LoadFXVolume();
    }

    public void PlayRandom(RandomFxIndexes index, Vector3 pos, Transform audioParent = null)
    {
        PlaySFX(GetRandomClip(index), pos, audioParent);
    }

    public void PlayRandom(RandomFxIndexes index, Transform audioParent = null)
    {
        PlaySFX(GetRandomClip(index), audioParent);
    }

    AudioClip GetRandom(AudioClip[] aList)
    {
        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length-1;
        // an empty array makes it out of range.
        return aList[Random.Range(0, aList.Length)];
    }

    public AudioClip GetRandomClip(RandomFxIndexes index)
    {
        switch (index)
        {
            case RandomFxIndexes.BIRDS_A: return GetRandom(birdsASFX);
            case RandomFxIndexes.GOAT: return GetRandom(goatsSFX);
            case RandomFxIndexes.COW: return GetRandom(cowsSFX);
            case RandomFxIndexes.CUT: return GetRandom(cutSFX);
            case RandomFxIndexes.DIG: return GetRandom(digSFX);
            case RandomFxIndexes.FOOTSTEP_GROUND: return GetRandom(footstepGroundSFX);
            case RandomFxIndexes.FOOTSTEP_GRASS: return GetRandom(footstepGrassSFX);
            case RandomFxIndexes.FOOTSTEP_BUSH: return GetRandom(footstepBushSFX);
            case RandomFxIndexes.GRINDSTONE: return GetRandom(grindstoneSFX);
            case RandomFxIndexes.ROCKS: return GetRandom(rocks);
            case RandomFxIndexes.TWIGS: return GetRandom(twigs);
            case RandomFxIndexes.MOV_AB_LEVE: return GetRandom(mov_Ab_Leve);
            case RandomFxIndexes.MOV_TURN: return GetRandom(mov_turn);
            case RandomFxIndexes.DRINK: return GetRandom(drink);
            case RandomFxIndexes.EAT: return GetRandom(eat);
            case RandomFxIndexes.CRAFTING_PLACEMENT: return GetRandom(craftingPlacement);
            case RandomFxIndexes.CHICKEN: return GetRandom(chicken_sfx);
            case RandomFxIndexes.BIRDS_B: return GetRandom(birdsBSFX);
            case RandomFxIndexes.BIRDS_C: return GetRandom(birdsCSFX);
            default: return null;
        }

    }

    public IEnumerator PlaySFXThread(AudioSource auds, AudioClip audc, Vector3 pos, bool isEmitter)
    {
        // Volume is fixed when the effect starts, so later volume changes affect only effects
        // started afterwards.
        auds.volume = sfxVolume * masterVolume;
        auds.gameObject.SetActive(true);
        auds.gameObject.transform.position = pos;        
        auds.clip = audc;
        auds.Play();
        // The source is held for the clip's full length before it is stopped and recycled.
        yield return new WaitForSeconds(auds.clip.length);
        auds.Stop();
        auds.gameObject.SetActive(false);

        // isEmitter must match the queue the source came from, or sources end up in the wrong
        // pool.
        if (isEmitter)
        {
            availableEmittersASources.Enqueue(auds);
        } else
        {
            availableCameraASources.Enqueue(auds);
        }
    }

    



    private void StoreParentTransform(AudioSource aSource, Transform aParent)
    {
        if (aParent != null)
        {
            // A parent transform is recorded only when one is given, and the pooled object must
            // carry an AudioClipData component.
            aSource.GetComponent<AudioClipData>().SetAudioParent(aParent);
        }
    }


    public void PlaySFX(FxIndexes index, Vector3 pos, Transform audioParent = null)
    {
        AudioSource mySource = GetFreeEmmiterAudioSource();
        StoreParentTransform(mySource, audioParent);
        // Emitter effects always play, because the emitter pool grows on demand.
        StartCoroutine(PlaySFXThread(mySource, sfxList[(int)index], pos, true));
    }

    public void PlaySFX(FxIndexes index, Transform audioParent = null)
    {
        // Camera-pool effects play at this object's position; when every source is busy the sound
        // is skipped and only a log entry is made.
        if (availableCameraASources.Count > 0)
        {
            AudioSource mySource = availableCameraASources.Dequeue();
            StoreParentTransform(mySource, audioParent);
            StartCoroutine(PlaySFXThread(mySource, sfxList[(int)index], this.transform.position, false));
        }
        else
        {
            Debug.Log("Precisou de mais um audioSource");
        }
    }

    public void PlaySFX(AudioClip clip, Vector3 pos, Transform audioParent = null)
    {
        AudioSource mySource = GetFreeEmmiterAudioSource();
        StoreParentTransform(mySource, audioParent);
        StartCoroutine(PlaySFXThread(mySource, clip, pos, true));
    }

    AudioSource GetFreeEmmiterAudioSource()
    {
        if (availableEmittersASources.Count > 0)
        {
            return availableEmittersASources.Dequeue();
        } else
        {
            Debug.Log("Precisou de mais um audioSource");
            // The new source is parented under the emitter container and queued, and the recursive
            // call then dequeues it, so the recursion goes only one level deep.
            var oi = Instantiate(audioSourcePrefab);
            oi.transform.SetParent(emittersASources.transform);
            var oiSource = oi.GetComponent<AudioSource>();
            availableEmittersASources.Enqueue(oiSource);

            return GetFreeEmmiterAudioSource();
        }
    }



    public void PlaySFX(AudioClip clip, Transform audioParent = null)
    {
        if (availableCameraASources.Count > 0)
        {
            AudioSource mySource = availableCameraASources.Dequeue();
            StoreParentTransform(mySource, audioParent);
            StartCoroutine(PlaySFXThread(mySource, clip, this.transform.position, false));
        }
        else
        {
            Debug.Log("Precisou de mais um audioSource");
        }
    }

    public void PauseTheme()
    {
        audioSource.Pause();
    }

    public void PlayDefaultTheme()
    {
        // Play restarts the default clip at zero volume, and the fade that follows raises it.
        audioSource.volume = 0;
        audioSource.Play();
        secondAudioSource.loop = loopBG;
        // If another theme is playing, FadeToOtherTheme runs with fadeIn false to bring the
        // default back while lowering the other; otherwise the default simply fades in.
        if (currentFadingASource != null)
        {
            ChangeTheme(false, "FadeToOtherTheme");
        } else
        {
            ChangeTheme(true, "FadeDefaultTheme");
        }
        
    }

    public void PlayChoosenTheme( AudioClip clip, bool loop = true, bool changeLoop = false)
    {
        // The loop argument applies only when changeLoop is true; otherwise the source uses
        // loopBG.
        if (changeLoop)
        {
            secondAudioSource.loop = loop;
        } 
        else
        {
            secondAudioSource.loop = loopBG;
        }
        PlayTheme(clip);
    }

    public void PlayDialogueTheme()
    {
        secondAudioSource.loop = loopBG;
        print("PlayDialogueTheme");
        PlayTheme(dialogueTheme);
    }

    void PlayTheme(AudioClip clip)
    {
        // A null clip leaves the current theme untouched.
        if (clip != null)
        {
            // Non-default themes always play on secondAudioSource, starting at zero while the
            // default fades down beside it.
            currentFadingASource = secondAudioSource;
            currentFadingASource.clip = clip;
            currentFadingASource.volume = 0;
            currentFadingASource.Play();
            ChangeTheme(true, "FadeToOtherTheme");
        }
    }

    public void ChangeTheme(bool pFadeIn, string functioName)
    {
        fadeIn = pFadeIn;
        // The fade method is named by a string and runs from now, every changeThemeSpeed seconds,
        // until it calls CancelInvoke, which stops every invoke on this component.
        InvokeRepeating(functioName, 0, changeThemeSpeed);
    }

    void FadeDefaultTheme()
    {
        if (fadeIn)
        {
            if (audioSource.volume < themeVolume * masterVolume)
            {
                audioSource.volume += FADE_SPEED;
            } else
            {
                audioSource.volume = themeVolume * masterVolume;
                // Once the target is reached, the volume is clamped to the exact level and the
                // repeating stops.
                CancelInvoke();
            }
        } else
        {
            if (audioSource.volume >= FADE_SPEED)
            {
                audioSource.volume -= FADE_SPEED;
            }
            else
            {
                audioSource.volume = 0;
                CancelInvoke();
            }
        }
    }

    void FadeToOtherTheme()
    {
        if (fadeIn)
        {
            if (currentFadingASource.volume < themeVolume * masterVolume)
            {
                // Each tick lowers the default and raises the new theme by the same step; when the
                // new theme reaches its level, the default is stopped.
                audioSource.volume -= FADE_SPEED;
                currentFadingASource.volume += FADE_SPEED;
            }
            else
            {
                currentFadingASource.volume = themeVolume * masterVolume;
                audioSource.volume = 0;
                audioSource.Stop();
                CancelInvoke();
            }
        }
        else
        {
            if (audioSource.volume < themeVolume * masterVolume)
            {
                audioSource.volume += FADE_SPEED;
                currentFadingASource.volume -= FADE_SPEED;
            }
            else
            {
                audioSource.volume = themeVolume * masterVolume; 
                currentFadingASource.volume = 0;                
                currentFadingASource.Stop();
                CancelInvoke();
                // Clearing this marks the default theme as the only one playing.
                currentFadingASource = null;
            }
        }

        
    }

    public void SetThemeVolume(float newVolume)
    {
        themeVolume = newVolume;

        // Applies the new level right away to the default source and, while another theme is
        // active, to that source too.
        audioSource.volume = themeVolume * masterVolume;

        if (currentFadingASource != null)
        {
            currentFadingASource.volume = themeVolume * masterVolume;
        }
    }

    public void SetFXVolume (float newVolume)
    {
        // The value is only stored and takes effect at the next PlaySFXThread call.
        sfxVolume = newVolume;
    }

    public void SetMasterVolume(float newVolume)
    {
        masterVolume = newVolume;

        // Master volume scales themes right away; effects pick it up when they next start.
        audioSource.volume = themeVolume * masterVolume;

        if (currentFadingASource != null)
        {
            currentFadingASource.volume = themeVolume * masterVolume;
        }
    }

    public float GetThemeVolume()
    {
        return themeVolume;
    }

    public float GetFXVolume()
    {
        return sfxVolume;
    }

    public float GetMasterVolume()
    {
        return masterVolume;
    }

    

}
