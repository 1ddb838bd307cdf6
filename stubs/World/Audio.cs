// Stand-in of UnityEngine.AudioSource and AudioListener (Unity engine): nothing sounds; a source plays for its clip's length and logs each play.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public static bool LogPlays = true;
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend;
        public bool loop, mute, playOnAwake = true;
        public float time;
        bool playing, paused, wasLive; float oneShotLeft;
        public bool isPlaying => playing && !paused || oneShotLeft > 0;

        static void Log(string who, AudioClip c)
        {
            if (LogPlays) Engine.LogSink?.Invoke($"[Audio] {who}: {(c != null ? c.name : "")}");
        }
        static float Len(AudioClip c) => c != null ? c.length : 0f;

        bool Live => enabled && gameObject.activeInHierarchy;
        public void Play()
        {
            if (!Live) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = clip != null; paused = false; time = 0; wasLive = true; if (playing) Log(gameObject.name, clip);
        }
        public void PlayOneShot(AudioClip c, float volumeScale = 1f) { if (c == null) return; oneShotLeft = Mathf.Max(oneShotLeft, Len(c)); Log(gameObject.name, c); }
        public void Stop() { playing = paused = false; time = 0; wasLive |= Live; }
        public void Pause() => paused = true;
        public void UnPause() => paused = false;
        /// <summary>
        /// This only logs, while Unity also creates a temporary object at the position that plays
        /// the clip and is destroyed when the clip ends.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume = 1f) => Log("One shot audio", c);

        // AfterUpdate: playOnAwake when the source comes alive, and play time runs (unscaled, like sound).
        internal static void Step()
        {
            foreach (var s in Object.FindObjectsOfType<AudioSource>(true))
            {
                bool live = s.Live;
                if (live && !s.wasLive && s.playOnAwake) s.Play();
                s.wasLive = live;
                if (!live) { s.playing = false; continue; }
                float dt = Time.unscaledDeltaTime * Mathf.Abs(s.pitch);
                s.oneShotLeft -= dt;
                if (!s.playing || s.paused) continue;
                s.time += dt;
                if (s.time >= Len(s.clip)) { if (s.loop && Len(s.clip) > 0) s.time %= Len(s.clip); else s.Stop(); }
            }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }
}
