// Stand-in of UnityEngine.ParticleSystem (Unity engine): nothing is emitted; play state and module values are kept.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        /// <summary>
        /// Only a constant is kept, while Unity's curve also has modes for curves and for random
        /// values between two constants or curves.
        /// </summary>
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float c) => constant = c;
            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }
        public struct MainModule
        {
            internal ParticleSystem ps;
            public MinMaxCurve startSize { get => ps.startSize; set => ps.startSize = value; }
            public MinMaxCurve startLifetime { get => ps.startLifetime; set => ps.startLifetime = value; }
            public bool prewarm { get => ps.prewarm; set => ps.prewarm = value; }
        }
        MinMaxCurve startSize = 1f, startLifetime = 5f; bool prewarm, playing, paused;
        public MainModule main => new MainModule { ps = this };
        public bool isPlaying => playing && !paused;
        public void Play(bool withChildren = true) { playing = true; paused = false; }
        public void Stop(bool withChildren = true) { playing = paused = false; }
        public void Pause(bool withChildren = true) { if (playing) paused = true; }
        public void Clear(bool withChildren = true) { }
    }
}
