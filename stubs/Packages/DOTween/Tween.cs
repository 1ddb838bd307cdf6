// Stand-in of DOTween (DG.Tweening): Tween, Tweener and Sequence, played over the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T x);
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }

    // Every ease runs linear, except an AnimationCurve given to SetEase.
    public abstract class Tween
    {
        public object id, target;
        internal float delay, delayLeft, duration, pos;
        internal int loops = 1;
        internal LoopType loopType;
        internal UpdateType updateType;
        internal bool active = true, playing = true, backwards, autoKill = true, relative, unscaled, started, complete, firing;
        internal AnimationCurve curve;
        internal Sequence parent;
        internal TweenCallback onComplete, onUpdate, onStart, onKill, onStepComplete;

        internal float Full => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal float Span => delay + duration * Math.Max(1, loops);
        internal abstract void Startup();
        internal abstract void Apply(float t, int loop);

        internal void Tick(float dt)
        {
            if (!playing) return;
            if (delayLeft > 0) { delayLeft -= dt; if (delayLeft > 0) return; dt = -delayLeft; delayLeft = 0; }
            Set(pos + (backwards ? -dt : dt), true);
        }

        int LoopAt(float p) => duration > 0 ? (int)Math.Min(p / duration, loops < 0 ? int.MaxValue : loops - 1) : 0;

        // Puts the tween at p seconds (delay excluded), applies the value and raises the callbacks passed.
        internal void Set(float p, bool fire)
        {
            if (!active) return;
            if (!started) { started = true; try { Startup(); } catch (Exception e) { Fail(e); return; } Call(onStart); }
            p = p > Full - 1e-4f ? Full : Mathf.Max(p, 0); // frame steps add up float error
            int before = LoopAt(pos), loop = LoopAt(p);
            pos = p;
            if (p < Full) complete = false;
            if (fire && !backwards) for (int i = before; i < loop; i++) Call(onStepComplete);
            float t = duration > 0 ? (p - loop * duration) / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            firing = fire;
            try { Apply(curve != null && curve.length > 0 ? curve.Evaluate(t) : t, loop); }
            catch (Exception e) { Fail(e); return; }
            if (fire) Call(onUpdate);
            if (p >= Full && !complete && !backwards)
            {
                complete = true;
                if (parent == null) playing = false;
                if (fire) { Call(onStepComplete); Call(onComplete); }
                if (autoKill && parent == null) Kill();
            }
            else if (p <= 0 && backwards && parent == null) playing = false;
        }

        internal static void Call(TweenCallback cb)
        {
            try { cb?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
        }

        // Safe mode: a tween whose getter/setter fails is killed; quietly when its target was destroyed.
        void Fail(Exception e)
        {
            if (!(target is UnityEngine.Object o && o == null)) Debug.LogWarning("[DOTween] tween killed: " + e.Message);
            active = playing = false;
        }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete && loops >= 0) { backwards = false; Set(Full, true); }
            if (!active) return;
            active = playing = false;
            Call(onKill);
        }
        public void Complete() { if (loops >= 0) { backwards = false; Set(Full, true); } }
        public void Restart(bool includeDelay = true) { backwards = false; Set(0, false); complete = false; delayLeft = includeDelay ? delay : 0; playing = true; }
        public void Rewind(bool includeDelay = true) { backwards = false; Set(0, false); complete = false; delayLeft = includeDelay ? delay : 0; playing = false; }
        public void PlayForward() { backwards = false; playing = true; }
        public void PlayBackwards() { backwards = true; playing = true; }
        public void Goto(float to, bool andPlay = false) { Set(to, true); if (active) playing = andPlay; }
        public bool IsActive() => active;
        public bool IsPlaying() => active && playing;
        public bool IsComplete() => active && complete;
        public CustomYieldInstruction WaitForCompletion() => new WaitUntil(() => !active || complete);
    }

    public class Tweener : Tween
    {
        internal Action startup;
        internal Action<float, int> apply;
        internal override void Startup() => startup?.Invoke();
        internal override void Apply(float t, int loop) => apply(t, loopType == LoopType.Incremental ? loop : 0);
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween t, TweenCallback cb)> items = new();
        float lastStart, last = -1;
        int lastLoop = -1;

        Sequence Add(float at, Tween t, TweenCallback cb)
        {
            if (t != null) { t.parent = this; DOTween.tweens.Remove(t); lastStart = at; duration = Math.Max(duration, at + t.Span); }
            else duration = Math.Max(duration, at);
            items.Add((at, t, cb));
            return this;
        }
        Sequence Shift(float by)
        {
            for (int i = 0; i < items.Count; i++) items[i] = (items[i].at + by, items[i].t, items[i].cb);
            duration += by;
            return this;
        }
        public Sequence Append(Tween t) => Add(duration, t, null);
        /// <summary>
        /// Starts at the start of the last added tween only, since callbacks and intervals leave
        /// lastStart alone; DOTween joins at the last tween, callback or interval.
        /// </summary>
        public Sequence Join(Tween t) => Add(lastStart, t, null);
        public Sequence Insert(float atPosition, Tween t) => Add(atPosition, t, null);
        public Sequence Prepend(Tween t) => Shift(t.Span).Add(0, t, null);
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence PrependInterval(float interval) => Shift(interval);
        public Sequence AppendCallback(TweenCallback callback) => Add(duration, null, callback);
        public Sequence PrependCallback(TweenCallback callback) => Add(0, null, callback);
        public Sequence InsertCallback(float atPosition, TweenCallback callback) => Add(atPosition, null, callback);

        internal override void Startup() { }
        internal override void Apply(float t, int loop)
        {
            if (loop != lastLoop)
            {
                if (lastLoop >= 0 && loopType != LoopType.Yoyo)
                {
                    Run(duration);
                    last = -1;
                    for (int i = items.Count - 1; i >= 0; i--) if (items[i].t != null) items[i].t.Set(0, false);
                }
                lastLoop = loop;
            }
            Run(t * duration);
        }
        void Run(float time)
        {
            foreach (var (at, t, cb) in items.ToArray())
            {
                if (t == null) { if (firing && (last < at && at <= time || time <= at && at < last)) Call(cb); }
                else if (t.started || time >= at + t.delay) t.Set(Mathf.Clamp(time - at - t.delay, 0, t.duration * Math.Max(1, t.loops)), firing);
            }
            last = firing || time > 0 ? time : -1;
        }
    }
}
