// Stand-in for Unity's UnityEngine.Events (UnityEvent, UnityAction) (plain replacement for the engine; not Unity's code).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Listeners added at run time; invoked in the order added, on a snapshot so listeners may add or remove others.
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] protected List<Delegate> listeners = new List<Delegate>();
        protected void Add(Delegate _d) { if (_d != null) listeners.Add(_d); }
        protected void Remove(Delegate _d) => listeners.RemoveAll(d => d.Equals(_d));
        public void RemoveAllListeners() => listeners.Clear();
        protected Delegate[] Snapshot() => listeners.ToArray();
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
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> d in Snapshot()) d(arg0); }
    }
}
