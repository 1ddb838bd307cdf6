using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class StreamVideo : MonoBehaviour
{
    private RawImage m_image;
    private VideoPlayer m_videoPlayer;
    private AudioSource m_audioSource;
    [SerializeField] private CanvasGroup m_canvasGroup;
    
    //Videos that will be played, one per language
    public VideoClip[] m_videoToPlay;

    [SerializeField] private float m_fadeSpeed = 1f;
    private WaitForSeconds m_waitTime;

    private void Start()
    {
        m_videoPlayer = GetComponent<VideoPlayer>();
        m_audioSource = GetComponent<AudioSource>();
        m_image = GetComponent<RawImage>();
    }

    public void StartPlayingVideo()
    {
        StartCoroutine(PlayVideo());
    }

    public void StopVideo()
    {
        if (m_videoPlayer.isPlaying)
        {
            m_videoPlayer.Pause();
        }

        m_canvasGroup.alpha = 0;
    }

    private IEnumerator PlayVideo()
    {        
        //Get the VideoPlayer and AudioSource of the GameObject
        m_videoPlayer = gameObject.GetComponent<VideoPlayer>();
        m_audioSource = gameObject.GetComponent<AudioSource>();
         
        //Avoid playonAwake
        m_videoPlayer.playOnAwake = false;
        m_audioSource.playOnAwake = false;
        
        //Pause audio
        m_audioSource.Pause();
        
        //Play from a VideoClip
        m_videoPlayer.source = VideoSource.VideoClip;
        
        //Set Audio Output to AudioSource
        m_videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
        
        //Assign the Audio from Video to AudioSource to be played
        m_videoPlayer.EnableAudioTrack(0, true);
        m_videoPlayer.SetTargetAudioSource(0, m_audioSource);

        // Current language and target video
        m_videoPlayer.clip = m_videoToPlay[TranslationManager.language - 1];
        
        //Prepare Video
        m_videoPlayer.Prepare();
        m_waitTime = new WaitForSeconds(1);

        //Wait until video is prepared
        while (!m_videoPlayer.isPrepared) {
            yield return m_waitTime;

        //Break out of the while loop after 1 second wait
            break;
        }
        m_image.texture = m_videoPlayer.texture;

        //Play First
        m_videoPlayer.Play();
        
        //Play Sound
        m_audioSource.Play();

        m_canvasGroup.DOFade(1, m_fadeSpeed);
        
        // This will not break unless the video was manually stopped or reach the end
        while (m_videoPlayer.isPlaying) {        
            yield return null;
        }
        
        StopVideo();

        GameEvents.EndPlayingVideo(gameObject.name);
    }
}
