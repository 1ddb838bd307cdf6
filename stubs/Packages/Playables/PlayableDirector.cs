// Stand-in of UnityEngine.Playables (Unity engine): a PlayableDirector plays its asset for the asset's duration, then stops.
using System;
using UnityEngine;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }
    public enum DirectorWrapMode { Hold, Loop, None }

    public class PlayableAsset : ScriptableObject
    {
        public virtual double duration { get; set; } = 3;
    }

    // Like Unity: playOnAwake plays when the component is enabled, disabling stops it. Time advances by
    // the game's deltaTime; at the end (3 s without an asset) it stops and raises stopped, or loops.
    public class PlayableDirector : MonoBehaviour
    {
        public event Action<PlayableDirector> played, paused, stopped;
        public PlayableAsset playableAsset;
        public bool playOnAwake = true;
        public DirectorWrapMode extrapolationMode = DirectorWrapMode.None;
        public double time;
        public PlayState state { get; private set; }
        public double duration => playableAsset != null ? playableAsset.duration : 3;

        public void Play() { state = PlayState.Playing; played?.Invoke(this); }
        public void Pause() { if (state != PlayState.Playing) return; state = PlayState.Paused; paused?.Invoke(this); }
        public void Stop() { bool was = state == PlayState.Playing || time > 0; state = PlayState.Paused; time = 0; if (was) stopped?.Invoke(this); }

        void OnEnable() { if (playOnAwake) { time = 0; Play(); } }
        void OnDisable() => Stop();
        void Update()
        {
            if (state != PlayState.Playing) return;
            time += Time.deltaTime;
            if (time < duration) return;
            if (extrapolationMode == DirectorWrapMode.Loop) time -= duration;
            else if (extrapolationMode == DirectorWrapMode.Hold) time = duration;
            else { time = duration; Stop(); }
        }
    }
}
