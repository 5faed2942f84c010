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
        /// <summary>
        /// Only listeners added in code exist here; Unity also calls those set in the Inspector.
        /// </summary>
        [NonSerialized] List<Delegate> calls;

        protected void Add(Delegate call) { (calls ??= new List<Delegate>()).Add(call); }
        protected Delegate[] Calls() { return calls == null ? Array.Empty<Delegate>() : calls.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void Invoke() { foreach (UnityAction a in Calls()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Calls()) a(arg0); }
    }
}
