// Stand-in for the Unity engine (UnityEngine): the frame loop and the bookkeeping of live objects.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public static bool inFrame;
        internal static int hold, pendingScene = -1;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Component> comps = new List<Component>();
        internal static List<(MonoBehaviour behaviour, string methodName, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();
        const float eps = 1e-4f;

        public static void Frame(float deltaTime)
        {
            inFrame = true;
            try
            {
                Time.deltaTime = deltaTime;
                Time.time += deltaTime;
                Time.frameCount++;
                StartNew();
                // Only Update is sent each frame. FixedUpdate and LateUpdate are never called,
                // unlike Unity.
                foreach (var c in comps.ToArray())
                    if (c.didStart && Live(c)) Send(c, "Update");
                foreach (var i in invokes.Where(i => i.time <= Time.time + eps).OrderBy(i => i.time).ToList())
                    if (invokes.Remove(i)) Send(i.behaviour, i.methodName);
                foreach (var c in routines.ToArray())
                    if (!c.done && c.frame < Time.frameCount && c.resumeTime <= Time.time + eps && (c.waitingFor == null || c.waitingFor.done)) Step(c);
                DG.Tweening.DOTween.Step(deltaTime);
                GoogleMobileAds.Api.AdBase.Step();
                // As in the engine, a script made earlier in the frame starts before the physics step can reach it.
                StartNew();
                Physics2D.Step(deltaTime);
                for (int i = 0; i < destroys.Count; i++)
                    if (destroys[i].time <= Time.time + eps)
                    {
                        var o = destroys[i].obj;
                        destroys.RemoveAt(i--);
                        DestroyNow(o);
                    }
                // A scene requested during a frame loads at the end of that same frame. Unity
                // finishes such a load in the next frame.
                if (pendingScene >= 0)
                {
                    int s = pendingScene;
                    pendingScene = -1;
                    SceneManagement.SceneManager.Load(s);
                }
            }
            finally
            {
                inFrame = false;
                Input.keys.Clear();
            }
        }

        static void StartNew()
        {
            foreach (var c in comps.ToArray())
                if (!c.didStart && c.didAwake && Live(c))
                {
                    c.didStart = true;
                    Send(c, "Start");
                }
        }

        static bool Live(Component c) => !c.destroyed && c.Enabled && c.gameObject.activeInHierarchy;

        internal static MethodInfo Find(Type t, string n, int argc)
        {
            if (!cache.TryGetValue((t, n, argc), out var m))
            {
                for (var b = t; m == null && b != null; b = b.BaseType)
                    m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == n && x.GetParameters().Length == argc);
                cache[(t, n, argc)] = m;
            }
            return m;
        }

        internal static bool Send(object o, string n, object arg = null, bool one = false)
        {
            var m = Find(o.GetType(), n, one ? 1 : 0);
            if (m == null) return false;
            try { m.Invoke(o, one ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Console.Out.WriteLine(e.InnerException); }
            return true;
        }

        internal static void Step(Coroutine c)
        {
            bool more = false;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Console.Out.WriteLine(e); }
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                routines.Remove(c);
                return;
            }
            var y = c.routine.Current;
            c.frame = Time.frameCount;
            c.waitingFor = y as Coroutine;
            // Only WaitForSeconds and another Coroutine delay a routine. Any other yielded value,
            // including a custom yield instruction such as WaitUntil, resumes on the next frame,
            // where Unity would keep waiting.
            c.resumeTime = y is WaitForSeconds s ? Time.time + s.seconds : 0;
        }

        internal static void WakeComp(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.didAwake)
            {
                c.didAwake = true;
                Send(c, "Awake");
            }
            if (!c.didEnable && c.Enabled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.didEnable = true;
                Send(c, "OnEnable");
            }
        }

        internal static void Off(Component c)
        {
            if (!c.didEnable) return;
            c.didEnable = false;
            Send(c, "OnDisable");
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) g.Sleep();
                var p = g.transform.par;
                Kill(g);
                p?.kids.Remove(g.transform);
                g.transform.par = null;
            }
            else if (o is Component c)
            {
                if (c is Transform) return;
                Off(c);
                KillComp(c);
                c.gameObject.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Kill(GameObject g)
        {
            foreach (var c in g.comps.ToArray()) KillComp(c);
            foreach (var k in g.transform.kids.ToArray()) Kill(k.gameObject);
            g.destroyed = true;
            objects.Remove(g);
        }

        static void KillComp(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour m)
            {
                m.CancelInvoke();
                m.StopAllCoroutines();
            }
            if (c.didAwake) Send(c, "OnDestroy");
            c.destroyed = true;
            comps.Remove(c);
        }
    }
}
