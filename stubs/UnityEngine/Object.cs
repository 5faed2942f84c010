// Stand-in for the Unity engine (UnityEngine): base objects, Instantiate copying as Unity serializes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool x = !a, y = !b;
            return x || y ? x && y : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0)
        {
            if (obj) PlayerLoop.destroys.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.gameObject;
            // Marks any object, child or not; Unity applies DontDestroyOnLoad only to root
            // objects.
            if (!(g is null)) g.keep = true;
        }

        public static T[] FindObjectsOfType<T>()
        {
            var r = new List<T>();
            foreach (var c in PlayerLoop.comps)
                if (c is T t && c.gameObject.activeInHierarchy) r.Add(t);
            return r.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // A ScriptableObject fails this cast, so only GameObjects and components can be copied
            // here; Unity's Instantiate clones any object.
            var s = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject g;
            PlayerLoop.hold++;
            try
            {
                g = Clone(s, parent, map);
                g.name += "(Clone)";
                if (parent is null)
                {
                    g.transform.localPosition = s.transform.position;
                    g.transform.localRotation = s.transform.rotation;
                }
                foreach (var p in map)
                    if (p.Key is Component c && !(c is Transform)) CopyFields(c, p.Value, map, 0);
            }
            finally { PlayerLoop.hold--; }
            if (PlayerLoop.hold == 0 && g.activeInHierarchy) g.Wake(true);
            return (T)map[original];
        }

        static GameObject Clone(GameObject s, Transform parent, Dictionary<Object, Object> map)
        {
            var st = s.transform;
            var g = new GameObject(s.name, st is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            var t = g.transform;
            g.tag = s.tag;
            g.layer = s.layer;
            g.self = s.self;
            t.SetParent(parent, false);
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            if (t is RectTransform r) r.sizeDelta = ((RectTransform)st).sizeDelta;
            map[s] = g;
            map[st] = t;
            foreach (var c in s.comps)
                if (!(c is Transform)) map[c] = g.AddComponent(c.GetType());
            foreach (var k in st.kids) Clone(k.gameObject, t, map);
            return g;
        }

        static void CopyFields(object s, object d, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(s.GetType())) f.SetValue(d, Copy(f.GetValue(s), map, depth));
            if (s is Behaviour b) ((Behaviour)d).en = b.en;
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // A null field stays null in the copy; Unity gives the clone an empty string, array,
            // list or serializable object.
            if (v == null || depth > 9) return v;
            if (v is Array a)
            {
                a = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return a;
            }
            var t = v.GetType();
            if (v is IList l && t.IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var x in l) n.Add(Copy(x, map, depth + 1));
                return n;
            }
            // A type Unity cannot serialize, such as Dictionary, is shared by reference here; a
            // Unity clone keeps its own initial value.
            if (!Deep(t)) return v;
            var d = Activator.CreateInstance(t, true);
            CopyFields(v, d, map, depth + 1);
            return d;
        }

        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        static bool Deep(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && t.Assembly != typeof(object).Assembly
            && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
            && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        internal static void Fill(object o, int depth)
        {
            foreach (var f in Fields(o.GetType()))
            {
                var t = f.FieldType;
                if (f.GetValue(o) != null) continue;
                object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
                    : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || Deep(t) && depth < 7 ? Activator.CreateInstance(t, true) : null;
                if (v == null) continue;
                f.SetValue(o, v);
                if (Deep(t)) Fill(v, depth + 1);
            }
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs here; Unity also calls Awake and OnEnable.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }
}
