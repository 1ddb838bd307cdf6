// Stand-in of UnityEngine.Events (Unity engine): UnityEvent and UnityAction; listeners run in the order added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);
    public delegate void UnityAction<T0, T1, T2>(T0 a, T1 b, T2 c);

    // Listeners are kept in a field that Instantiate copies (it copies every field of the stand-in's own types), like inspector wiring.
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<Delegate> m_Calls = new List<Delegate>();
        List<Delegate> Calls => m_Calls ??= new List<Delegate>();
        protected void Add(Delegate d) { if (d != null) Calls.Add(d); }
        protected void Remove(Delegate d) => Calls.Remove(d);
        protected Delegate[] Snapshot() => Calls.ToArray();
        public void RemoveAllListeners() => Calls.Clear();
        /// <summary>
        /// Always 0 in this stub; Unity counts the listeners set in the inspector, which
        /// AddListener never adds to.
        /// </summary>
        public int GetPersistentEventCount() => 0;
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (UnityAction d in Snapshot()) d(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 a) { foreach (UnityAction<T0> d in Snapshot()) d(a); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 a, T1 b) { foreach (UnityAction<T0, T1> d in Snapshot()) d(a, b); }
    }

    [Serializable]
    public class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1, T2> call) => Remove(call);
        public void Invoke(T0 a, T1 b, T2 c) { foreach (UnityAction<T0, T1, T2> d in Snapshot()) d(a, b, c); }
    }
}
