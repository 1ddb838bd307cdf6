// Stand-in glue (packages): clears DOTween's and Steam's state when the stand-in engine resets.
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
    static class PackageHooks
    {
#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void Init()
        {
            Engine.Resetting += DG.Tweening.DOTween.Reset;
            Engine.Resetting += Steamworks.SteamAPI.Reset;
        }
    }
}
