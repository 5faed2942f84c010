// Stand-in for the Unity engine (UnityEngine): game objects holding components, with Unity's life cycle.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> comps = new List<Component>();
        internal bool self = true, keep;
        public Transform transform { get; }
        /// <summary>
        /// Any string is accepted; Unity's tag setter throws for a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// No range check here; Unity accepts only layers 0 through 31.
        /// </summary>
        public int layer;

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            comps.Add(transform);
            PlayerLoop.comps.Add(transform);
            PlayerLoop.objects.Add(this);
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => !destroyed && self && (transform.par is null || transform.par.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (self == value) return;
            bool was = activeInHierarchy;
            self = value;
            if (was == activeInHierarchy) return;
            if (!value) Sleep();
            else if (PlayerLoop.hold == 0) Wake(true);
        }

        internal void Wake(bool deep)
        {
            foreach (var c in comps.ToArray()) PlayerLoop.WakeComp(c);
            if (deep)
                foreach (var k in transform.kids.ToArray())
                    if (k.gameObject.activeInHierarchy) k.gameObject.Wake(true);
        }

        internal void Sleep()
        {
            foreach (var c in comps.ToArray())
            {
                (c as MonoBehaviour)?.StopAllCoroutines();
                PlayerLoop.Off(c);
            }
            foreach (var k in transform.kids.ToArray())
                if (k.gameObject.self) k.gameObject.Sleep();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.gameObject = this;
            comps.Add(c);
            PlayerLoop.comps.Add(c);
            Fill(c, 0);
            if (PlayerLoop.hold == 0) PlayerLoop.WakeComp(c);
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

        /// <summary>
        /// A plain string compare; Unity also reports a tag that is not defined.
        /// </summary>
        public bool CompareTag(string tag) => this.tag == tag;

        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (var c in comps.ToArray())
                if (!c.destroyed && !PlayerLoop.Send(c, methodName, value, value != null)) PlayerLoop.Send(c, methodName, value, value == null);
        }
    }
}
