// Stand-in of UnityEngine yield instructions, Coroutine and AsyncOperation (Unity engine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        double until = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        /// <summary>
        /// Waits on the engine's simulated unscaled clock, which advances 0.02 seconds per Step,
        /// whereas Unity's realtime wait measures wall-clock time; in both, timeScale has no
        /// effect.
        /// </summary>
        public override bool keepWaiting { get { if (until < 0) until = StandIn.Engine.unscaledTime + waitTime; if (StandIn.Engine.unscaledTime < until - 1e-6) return true; until = -1; return false; } }
    }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction { readonly Func<bool> p; public WaitUntil(Func<bool> predicate) { p = predicate; } public override bool keepWaiting => !p(); }
    public sealed class WaitWhile : CustomYieldInstruction { readonly Func<bool> p; public WaitWhile(Func<bool> predicate) { p = predicate; } public override bool keepWaiting => p(); }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal object wait;
        internal int frame;
        internal long seq;
        internal double until;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        Action<AsyncOperation> onCompleted;
        public event Action<AsyncOperation> completed { add { if (isDone) value(this); else onCompleted += value; } remove => onCompleted -= value; }
        internal void Finish() { isDone = true; progress = 1f; onCompleted?.Invoke(this); }
    }
}
