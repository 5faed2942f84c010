// Stand-in for the Unity engine (UnityEngine): components, behaviours, Invoke and coroutines.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal bool didAwake, didEnable, didStart;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal virtual bool Enabled => true;

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool en = true;
        internal override bool Enabled => en;

        public bool enabled
        {
            get => en;
            set
            {
                if (en == value) return;
                en = value;
                if (!didAwake) return;
                if (value) PlayerLoop.WakeComp(this);
                else PlayerLoop.Off(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add((this, methodName, Time.time + time));
        public void CancelInvoke() => PlayerLoop.invokes.RemoveAll(i => ReferenceEquals(i.behaviour, this));
        public void CancelInvoke(string methodName) => PlayerLoop.invokes.RemoveAll(i => ReferenceEquals(i.behaviour, this) && i.methodName == methodName);

        public Coroutine StartCoroutine(string methodName) => Run(methodName, (IEnumerator)PlayerLoop.Find(GetType(), methodName, 0).Invoke(this, null));
        public Coroutine StartCoroutine(IEnumerator routine) => Run(null, routine);

        Coroutine Run(string methodName, IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { behaviour = this, methodName = methodName, routine = routine };
            PlayerLoop.routines.Add(c);
            PlayerLoop.Step(c);
            return c;
        }

        public void StopCoroutine(string methodName) => Stop(methodName);
        public void StopAllCoroutines() => Stop(null);

        void Stop(string methodName)
        {
            foreach (var c in PlayerLoop.routines.ToArray())
                if (ReferenceEquals(c.behaviour, this) && (methodName == null || c.methodName == methodName))
                {
                    c.done = true;
                    PlayerLoop.routines.Remove(c);
                }
        }

        public static void print(object message) => Debug.Log(message);
    }
}
