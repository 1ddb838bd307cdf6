/*
 * Plays a localized credits video and then a localized teaser video on one VideoPlayer, and
 * finally loads the scene named in sceneToLoad. The coroutine started in Start drives the whole
 * sequence, while Update lets any key skip the credits by jumping playback to the clip's end. Both
 * clip arrays are indexed by TranslationManager.language minus one, so language 1 picks element 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
public class CreditsController : MonoBehaviour {
    public VideoPlayer videoPlayer;
    public VideoClip[] credits;
    public VideoClip[] teasers;
    public string sceneToLoad;

    /// <summary>
    /// Set to -1 before any video plays, 0 during the credits and 1 during the teasers; only 0
    /// allows skipping.
    /// </summary>
    int currentVideo = -1;
    void Start() {
        StartCoroutine(VideoRoutine());
    }

    void Update() {
        if(currentVideo == 0 && Input.anyKeyDown) {
            videoPlayer.time = videoPlayer.length;
        }
    }

    IEnumerator VideoRoutine() {
        //Start playing music
        try {
            AudioController.PlayTemporaryMusic("banquinho", 1);
        } catch {
            print("AudioController not found, or music is missing.");
        }

        //Play credits
        videoPlayer.clip = credits[TranslationManager.language - 1];
        videoPlayer.Play();

        currentVideo = 0;

        // Polls once per second; requiring isPrepared keeps the loop from ending while the clip is
        // still loading and isPlaying is false.
        while(!videoPlayer.isPrepared || videoPlayer.isPlaying) {
            yield return new WaitForSeconds(1);
        }

        //Give credits achievement if not given yet
        if(SteamArida.Instance != null) {
            SteamArida.Instance.TestAchievement(SteamArida.AridaAchievement.CREDITS);
        }

        //Stop music
        try {
            AudioController.StopTemporaryMusic(false);
        } catch {
            print("AudioController not found.");
        }

        //Play teasers
        videoPlayer.Stop();
        videoPlayer.clip = teasers[TranslationManager.language - 1];
        videoPlayer.Play();

        currentVideo = 1;

        while(!videoPlayer.isPrepared || videoPlayer.isPlaying) {
            yield return new WaitForSeconds(1);
        }

        //Load main menu scene
        SceneManager.LoadScene(sceneToLoad);
    }
}
