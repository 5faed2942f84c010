// Stand-in for the Unity engine (UnityEngine.Events): plain C# events.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] List<Delegate> calls;

        protected void Add(Delegate call) { (calls ??= new List<Delegate>()).Add(call); }
        protected void Remove(Delegate call) { calls?.Remove(call); }
        protected Delegate[] Calls() { return calls == null ? Array.Empty<Delegate>() : calls.ToArray(); }
        public void RemoveAllListeners() { calls = null; }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (UnityAction a in Calls()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Calls()) a(arg0); }
    }
}
