// Stand-in of UnityEngine.Video (Unity engine): VideoPlayer and VideoClip; a video plays for its length, nothing is decoded.
using UnityEngine;

namespace UnityEngine.Video
{
    public enum VideoSource { VideoClip, Url }
    public enum VideoAudioOutputMode { None, AudioSource, Direct, APIOnly }

    public class VideoClip : Object
    {
        /// <summary>
        /// Settable, with defaults of 3 s and 30 fps; Unity's VideoClip reads both from the
        /// imported video and has no setters.
        /// </summary>
        public double length { get; set; } = 3;
        public double frameRate { get; set; } = 30;
    }

    // Prepare takes a frame (then prepareCompleted); Play prepares first if needed; playing advances time
    // by the game's deltaTime and at the clip's length (3 s without a clip) raises loopPointReached.
    public class VideoPlayer : MonoBehaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler prepareCompleted, loopPointReached;
        VideoClip m_clip;
        string m_url;
        bool preparing, wantPlay;
        public bool playOnAwake = true, isLooping;
        public VideoSource source;
        public VideoAudioOutputMode audioOutputMode = VideoAudioOutputMode.AudioSource;
        public RenderTexture targetTexture;
        public double time;
        public bool isPrepared { get; private set; }
        public bool isPlaying { get; private set; }
        public VideoClip clip { get => m_clip; set { m_clip = value; Clear(); } }
        public string url { get => m_url; set { m_url = value; Clear(); } }
        public double length => m_clip != null ? m_clip.length : 3;
        public long frame => (long)(time * (m_clip != null ? m_clip.frameRate : 30));
        public Texture texture => targetTexture;

        void Clear() { isPrepared = isPlaying = preparing = false; time = 0; }
        public void Prepare() { if (!isPrepared) preparing = true; }
        public void Play() { wantPlay = true; if (isPrepared) Begin(); else preparing = true; }
        public void Pause() { isPlaying = wantPlay = false; }
        public void Stop() { Clear(); wantPlay = false; }
        /// <summary>
        /// Ignores its arguments, as SetTargetAudioSource does; no audio is routed or played,
        /// unlike Unity.
        /// </summary>
        public void EnableAudioTrack(ushort trackIndex, bool enabled) { }
        public void SetTargetAudioSource(ushort trackIndex, AudioSource source) { }
        void Begin() => isPlaying = true;

        void Start() { if (playOnAwake) Play(); }
        void Update()
        {
            if (preparing)
            {
                preparing = false; isPrepared = true;
                prepareCompleted?.Invoke(this);
                if (wantPlay) Begin();
                return;
            }
            if (!isPlaying) return;
            time += Time.deltaTime;
            if (time < length) return;
            if (isLooping) time -= length; else { time = length; isPlaying = wantPlay = false; }
            loopPointReached?.Invoke(this);
        }
    }
}
