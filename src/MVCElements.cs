/*
 * Scene helpers: InteractiveParticle plays or stops a list of particle systems, and LightSource
 * flags the player as near a light through its trigger. MultiSceneController lets the editor pick
 * the next scene to load, and OnlineVideoPlayer streams a video from a URL while showing a loading
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class InteractiveParticle : MonoBehaviour
{
    public List<ParticleSystem> particle = new List<ParticleSystem>();

    public void SetParticleState(bool state)
    {
        for (int i = 0; i < particle.Count; i++)
        {
            if (state) { particle[i].Play(); }
            else { particle[i].Stop(); }
        }
    }
}

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(SphereCollider))]
public class LightSource : MonoBehaviour
{
    private void Awake()
    {
        GetComponent<SphereCollider>().isTrigger = true;
    }

    /// <summary>
    /// Records this source as the last one entered, so that leaving an older, overlapping light
    /// does not clear the flag.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<PlayerControls>() != null)
        {
            PlayerControls.instance.isNearLight = true;
            PlayerControls.instance.lastLightSource = this;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Only the most recently entered light can clear isNearLight.
        if (other.GetComponent<PlayerControls>() != null && PlayerControls.instance.lastLightSource == this)
        {
            PlayerControls.instance.isNearLight = false;
        }
    }
}

public class MultiSceneController : MonoBehaviour
{
    public GameObject multiSceneWindow;
    void Update()
    {
        // The scene window opens with F11 only when running in the editor.
        if (Application.isEditor)
        {
            if (Input.GetKeyDown(KeyCode.F11))
            {
                multiSceneWindow.SetActive(true);
            }
        }
    }

    public void SetGameScene(UnityEngine.UI.Dropdown dropdown)
    {
        // Dropdown values are shifted by one, so the first option (value 0) selects scene index 1.
        FindObjectOfType<FadeAndLoad>().sceneToLoad = dropdown.value + 1;
        multiSceneWindow.SetActive(false);
    }
}

public class OnlineVideoPlayer : MonoBehaviour
{
    public GameObject loading;
    public GameObject videoRenderer;

    public VideoPlayer videoPlayer;

    public AspectRatioFitter aspectRatio;

    public string url;

    public bool IsPlaying { get { return videoPlayer.isPlaying; } }

    private void Awake()
    {
        videoPlayer.loopPointReached += OnVideoEnd;
    }
    private void Start()
    {
        // Plays automatically only when a url was set in the inspector.
        if (url != string.Empty)
        { PlayFromURL(url); }
    }

    public Coroutine PlayFromGoogleDrive(string videoId)
    {
        // Builds a direct-download URL from the file id and plays it like any other URL.
        return PlayFromURL("https://drive.google.com/uc?export=download&id=" + videoId);
    }

    public Coroutine PlayFromURL(string videoURL)
    {
        gameObject.SetActive(true);
        return StartCoroutine(PlayFromURLRoutine(videoURL));
    }

    /// <summary>
    /// Shows the loading object until the player is prepared, then the renderer until playback
    /// stops, and then hides both through Stop.
    /// </summary>
    IEnumerator PlayFromURLRoutine(string videoURL)
    {
        videoPlayer.url = videoURL;
        videoPlayer.Play();

        loading.SetActive(true);
        videoRenderer.SetActive(false);
        while (!videoPlayer.isPrepared)
        {
            yield return null;
        }

        loading.SetActive(false);
        videoRenderer.SetActive(true);
        while (videoPlayer.isPlaying)
        {
            yield return null;
        }

        Stop();
    }

    public void Stop()
    {
        videoPlayer.Stop();
        loading.SetActive(false);
        videoRenderer.SetActive(false);
    }

    void OnVideoEnd(VideoPlayer source)
    {
    }
}
