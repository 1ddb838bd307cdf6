// Stand-in of UnityEngine.Rendering.PostProcessing (post-processing stack): volumes and profiles keep their settings' values.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Rendering.PostProcessing
{
    public class ParameterOverride<T>
    {
        public T value;
        public bool overrideState;
        public static implicit operator T(ParameterOverride<T> p) => p.value;
    }
    public class FloatParameter : ParameterOverride<float> { }

    public class PostProcessEffectSettings : ScriptableObject
    {
        public bool active = true;
    }
    public class ColorGrading : PostProcessEffectSettings
    {
        public FloatParameter saturation = new FloatParameter();
    }

    public class PostProcessProfile : ScriptableObject
    {
        public List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
        /// <summary>
        /// Adds a second effect even when one of type T is already present, where the
        /// post-processing stack throws InvalidOperationException.
        /// </summary>
        public T AddSettings<T>() where T : PostProcessEffectSettings { var s = CreateInstance<T>(); settings.Add(s); return s; }
        public bool HasSettings<T>() where T : PostProcessEffectSettings => settings.Exists(s => s is T);
        public T GetSetting<T>() where T : PostProcessEffectSettings => (T)settings.Find(s => s is T);
        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings { outSetting = GetSetting<T>(); return outSetting != null; }
    }

    public class PostProcessVolume : MonoBehaviour
    {
        PostProcessProfile m_profile;
        public PostProcessProfile profile { get => m_profile ??= ScriptableObject.CreateInstance<PostProcessProfile>(); set => m_profile = value; }
    }
}
