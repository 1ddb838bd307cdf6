// Stand-in of DOTween (DG.Tweening): the DOTween entry points, the tween settings and the hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new();
        static DOTweenRunner runner;

        internal static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            tweens.Add(t);
            return t;
        }

        internal static void Reset() { tweens.Clear(); runner = null; }

        internal static void Tick(UpdateType type, float dt, float unscaledDt)
        {
            foreach (var t in tweens.ToArray())
                if (t.active && t.updateType == type)
                {
                    if (t.target is UnityEngine.Object o && o == null) t.active = t.playing = false;
                    else t.Tick(t.unscaled ? unscaledDt : dt);
                }
            tweens.RemoveAll(t => !t.active);
        }

        internal static Tweener Make<V>(DOGetter<V> getter, DOSetter<V> setter, V end, float duration, Func<V, V, float, V> lerp, Func<V, V, V> add)
        {
            var tw = new Tweener { duration = duration };
            V a = default, b = end;
            tw.startup = () => { a = getter(); b = tw.relative ? add(a, end) : end; };
            tw.apply = (e, loop) => setter(lerp(a, b, loop + e));
            return Add(tw);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) => Make(getter, setter, endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b);
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) => Make(getter, setter, endValue, duration, Vector2.LerpUnclamped, (a, b) => a + b);
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) => Make(getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) => Make(getter, setter, endValue, duration, Color.LerpUnclamped, (a, b) => a + b);
        public static Sequence Sequence() => Add(new Sequence());
        /// <summary>
        /// Does nothing here, so the recycling and safe-mode arguments have no effect. DOTween's
        /// Init applies these options.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null) { }

        static bool Has(Tween t, object o) => t.active && o != null && (Equals(t.target, o) || Equals(t.id, o));
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray()) if (Has(t, targetOrId)) { t.Kill(complete); n++; }
            return n;
        }
        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray()) if (Has(t, targetOrId) && t.loops >= 0) { t.backwards = false; t.Set(t.Full, withCallbacks); n++; }
            return n;
        }
        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray()) if (t.active) { t.Kill(complete); n++; }
            return n;
        }
        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false) => tweens.Exists(t => Has(t, targetOrId) && (!alsoCheckIfIsPlaying || t.playing));
    }

    class DOTweenRunner : MonoBehaviour
    {
        void Update() => DOTween.Tick(UpdateType.Normal, Time.deltaTime, Time.unscaledDeltaTime);
        void LateUpdate() => DOTween.Tick(UpdateType.Late, Time.deltaTime, Time.unscaledDeltaTime);
        void FixedUpdate() => DOTween.Tick(UpdateType.Fixed, Time.fixedDeltaTime, Time.fixedDeltaTime);
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The ease argument is ignored here, and a curve set earlier is dropped. DOTween shapes
        /// the tween's progress with the chosen ease.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.curve = null; return t; }
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { t.curve = animCurve; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = t.delayLeft = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween { t.updateType = updateType; t.unscaled = isIndependentUpdate; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = t.active; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
    }
}
