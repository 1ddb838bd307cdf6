// Stand-in glue (Unity engine's own loop): hooks physics, animators, audio, agents and renderers into the stand-in frame, and puts the world settings back on reset.
using System.Runtime.CompilerServices;
using UnityEngine.AI;

namespace UnityEngine.StandIn
{
    static class WorldHooks
    {
#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void Init()
        {
            Engine.FixedStep += Physics.Step;
            Engine.AfterUpdate += Animator.Step;
            Engine.AfterUpdate += AudioSource.Step;
            Engine.AfterUpdate += NavMeshAgent.Step;
            Engine.EndOfFrame += Renderer.Step;
            Engine.Resetting += Reset;
        }
        static void Reset()
        {
            Physics.Reset(); AudioSource.LogPlays = true; AudioListener.volume = 1f;
            QualitySettings.level = PlayerPrefs.GetInt(QualitySettings.Key, 5); QualitySettings.vSyncCount = 1; QualitySettings.shadows = ShadowQuality.All;
            RenderSettings.fogColor = Color.gray; RenderSettings.fogDensity = 0.01f;
        }
    }
}
