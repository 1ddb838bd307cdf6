// Stand-in of Unity's Standard Assets (UnityStandardAssets.ImageEffects, .Utility): camera effects that keep their values; nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float intensity, chromaticAberration, axialAberration, blur, blurSpread, luminanceDependency, blurDistance;
    }
    public class ColorCorrectionCurves : MonoBehaviour
    {
        public float saturation = 1;
    }
    public class DepthOfField : MonoBehaviour { }
}

namespace UnityStandardAssets.Utility
{
    public class AutoMoveAndRotate : MonoBehaviour { }
}
