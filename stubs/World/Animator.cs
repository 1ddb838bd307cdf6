// Stand-in of UnityEngine.Animator and legacy Animation (Unity engine): parameters, states and the host's clip tables with their events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip; public float weight;
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public float normalizedTime, length;
        public int shortNameHash => Animator.StringToHash(name);
        public bool IsName(string n) => n == name || n == "Base Layer." + name;
        /// <summary>
        /// Always false in this stub, unlike Unity, which returns true when the current state
        /// carries the given tag.
        /// </summary>
        public bool IsTag(string tag) => false;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public AnimatorUpdateMode updateMode;
        readonly Dictionary<string, object> pars = new();
        readonly List<AnimClip> clips = new();
        static readonly Dictionary<int, string> names = new();
        string state; float time; bool started;

        public string DefaultState { get; set; }
        public void AddClip(AnimClip clip) => clips.Add(clip);
        AnimClip Clip => clips.FirstOrDefault(c => c.Name == state);

        public static int StringToHash(string name)
        {
            uint h = 2166136261; foreach (char ch in name ?? "") h = (h ^ ch) * 16777619;
            names[(int)h] = name; return (int)h;
        }

        public void SetBool(string name, bool value) => Set(name, value);
        public void SetFloat(string name, float value) => Set(name, value);
        public void SetInteger(string name, int value) => Set(name, value);
        public void SetTrigger(string name)
        {
            var c = clips.FirstOrDefault(x => x.Parameter == name && x.Value == null);
            if (c != null) Go(c.Name); else pars[name] = true;
        }
        public bool GetBool(string name) => pars.TryGetValue(name, out var v) && v is bool b && b;
        public float GetFloat(string name) => pars.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public int GetInteger(string name) => pars.TryGetValue(name, out var v) && v is int i ? i : 0;

        void Set(string name, object value)
        {
            pars[name] = value;
            var c = clips.FirstOrDefault(x => x.Parameter == name && (x.Value == null ? value is true : Equals(Convert.ChangeType(x.Value, value.GetType()), value)));
            if (c != null && c.Name != state) Go(c.Name);
        }

        void Go(string s, float normalizedTime = 0f)
        {
            // State changes take effect at once, so GetCurrentAnimatorStateInfo reports the new
            // state right away; in Unity the new state shows only after the next animator update.
            started = true; state = s; time = normalizedTime * (Clip?.Length ?? 1f);
        }

        /// <summary>
        /// A missing normalized time restarts the state at zero here, while Unity keeps a state
        /// that is already playing at its current time.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
            Go(string.IsNullOrEmpty(stateName) ? Current : stateName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
            Play(stateNameHash == 0 ? null : names.GetValueOrDefault(stateNameHash), layer, normalizedTime);
        /// <summary>
        /// The transition duration is ignored, so the state switches at once instead of blending
        /// over the transition as in Unity.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) =>
            Play(stateName, layer, normalizedTimeOffset);
        public void Rebind() { pars.Clear(); started = false; time = 0; }

        string Current => started ? state : DefaultState;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (!started) Go(DefaultState);
            float len = Clip?.Length ?? 1f;
            return new AnimatorStateInfo { name = state, length = len, normalizedTime = time / len };
        }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var i = GetCurrentAnimatorStateInfo(layerIndex);
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = i.name ?? "", length = i.length }, weight = 1f } };
        }

        // AfterUpdate: an inactive object's animator is reset (as Unity does); the current clip advances, its events fire by name, its end leads to Next or the default state.
        internal void Advance()
        {
            if (!started) Go(DefaultState);
            float left = (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
            for (int guard = 0; guard < 100 && left > 0 && this != null && isActiveAndEnabled; guard++)
            {
                var c = Clip; if (c == null) { time += left; return; }
                float a = time, b = Mathf.Min(a + left, c.Length); string s = state;
                left -= b - a; time = b;
                foreach (var e in c.Events.OrderBy(e => e.time).ToList())
                    if ((a < e.time || a == 0 && e.time == 0) && e.time <= b && state == s) Engine.Send(gameObject, e.method, e.arg, e.arg != null, SendMessageOptions.RequireReceiver);
                if (state != s || b < c.Length) return;
                if (c.Loop) time = 0; else Go(c.Next ?? DefaultState);
            }
        }

        internal static void Step()
        {
            foreach (var a in Object.FindObjectsOfType<Animator>(true)) if (!a.gameObject.activeInHierarchy) a.Rebind(); else if (a.isActiveAndEnabled) a.Advance();
        }
    }

    public class Animation : Behaviour
    {
        string current;
        public bool isPlaying => current != null;
        public void CrossFade(string animation, float fadeLength = 0.3f) => current = animation;
    }
}

namespace UnityEngine.StandIn
{
    public class AnimClip
    {
        public string Name;
        public float Length = 1f;
        public bool Loop;
        public string Parameter;
        public object Value;
        public List<(float time, string method, object arg)> Events = new();
        public string Next;
    }
}
