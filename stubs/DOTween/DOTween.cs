// Stand-in for DOTween (DG.Tweening): small tweens advanced by the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using V4 = System.Numerics.Vector4;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InBounce, OutBounce }
    public enum LogBehaviour { ErrorsOnly }
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed, at;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, started, done, killed;
        internal TweenCallback onPlay, onComplete;

        public float Duration(bool includeLoops = true)
        {
            return !includeLoops ? duration : loops < 0 ? float.PositiveInfinity : duration * loops;
        }

        public void Kill(bool complete = false)
        {
            if (complete && !killed && loops >= 0) Goto(float.MaxValue);
            killed = true;
            DOTween.tweens.Remove(this);
        }

        // t: time since the tween was created, delay included.
        internal void Goto(float t)
        {
            t -= delay;
            if (!started)
            {
                if (t < 0) return;
                started = true;
                Begin();
                onPlay?.Invoke();
            }
            float n = duration > 0 ? Math.Max(t, 0) / duration : Math.Max(loops, 0);
            bool end = loops >= 0 && n >= loops;
            int loop = end ? loops - 1 : (int)n;
            float p = end ? 1 : n - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) p = 1 - p;
            Apply(Eased(p), loop);
            if (end && !done)
            {
                done = true;
                onComplete?.Invoke();
            }
        }

        float Eased(float p)
        {
            if (p <= 0 || p >= 1) return p <= 0 ? 0 : 1;
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InQuad: return p * p;
                case Ease.InOutQuad: return p < .5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p);
                case Ease.InBounce: return 1 - Bounce(1 - p);
                case Ease.OutBounce: return Bounce(p);
                default: return p * (2 - p);
            }
        }

        static float Bounce(float p)
        {
            if (p < 1 / 2.75f) return 7.5625f * p * p;
            if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + .75f; }
            if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + .9375f; }
            p -= 2.625f / 2.75f;
            return 7.5625f * p * p + .984375f;
        }

        internal virtual void Begin() { }
        internal virtual void Apply(float p, int loop) { }
    }

    public class Tweener : Tween
    {
        internal Func<V4> get;
        internal Action<V4> set;
        internal V4 start, end;
        internal int vibrato = -1;
        internal float elasticity;

        internal override void Begin()
        {
            start = get();
            if (relative && vibrato < 0) end += start;
        }

        internal override void Apply(float p, int loop)
        {
            if (vibrato >= 0)
            {
                // Punch: decaying oscillation around the start, back at the start when p is 1.
                float s = MathF.Sin(MathF.PI * p * (vibrato + 1));
                set(start + end * ((s < 0 ? s * elasticity : s) * (1 - p)));
                return;
            }
            V4 d = loopType == LoopType.Incremental ? (end - start) * loop : V4.Zero;
            set((start + d) * (1 - p) + (end + d) * p);
        }
    }

    public class Sequence : Tween
    {
        List<Tween> items = new List<Tween>();
        float last;

        internal Sequence() { ease = Ease.Linear; }

        public Sequence Append(Tween t) { return Insert(duration, t); }

        public Sequence Join(Tween t) { return Insert(last, t); }

        public Sequence Insert(float atPosition, Tween t)
        {
            DOTween.tweens.Remove(t);
            t.at = last = atPosition;
            items.Add(t);
            duration = Math.Max(duration, atPosition + t.delay + t.Duration());
            return this;
        }

        internal override void Apply(float p, int loop)
        {
            foreach (var t in items)
                if (!t.killed) t.Goto(p >= 1 ? float.MaxValue : p * duration - t.at);
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// Init ignores all its settings in this stub, while real DOTween applies them and sets
        /// itself up.
        /// </summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null) { }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            tweens.Add(s);
            return s;
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(null, () => V(getter()), v => setter(V3(v)), V(endValue), duration);
        }

        public static void Step(float deltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.Kill();
                    continue;
                }
                t.Goto(t.elapsed += deltaTime);
                if (t.done) t.Kill();
            }
        }

        internal static Tweener Add(object target, Func<V4> get, Action<V4> set, V4 end, float duration)
        {
            var t = new Tweener { target = target, get = get, set = set, end = end, duration = duration };
            tweens.Add(t);
            return t;
        }

        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (t.target == target && !t.killed)
                {
                    t.Kill(complete);
                    n++;
                }
            return n;
        }

        internal static V4 V(Vector3 v) { return new V4(v.x, v.y, v.z, 0); }

        internal static Vector3 V3(V4 v) { return new Vector3(v.X, v.Y, v.Z); }
    }

    public static class TweenExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        public static int DOComplete(this Component target) { return DOTween.Kill(target, true); }

        /// <summary>
        /// In this stub snapping is ignored here and in every other method that takes it, while
        /// real DOTween rounds the tweened values to whole numbers when snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(t, () => DOTween.V(t.position), v => t.position = DOTween.V3(v), DOTween.V(endValue), duration);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, () => t.position, p => t.position = p, 0, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, () => t.position, p => t.position = p, 1, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Axis(t, () => t.localPosition, p => t.localPosition = p, 0, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform t, float endValue, float duration)
        {
            return Axis(t, () => t.localScale, s => t.localScale = s, 1, endValue, duration);
        }

        /// <summary>
        /// The stub blends each Euler angle from the current eulerAngles on its own, so a turn from
        /// 350 to 10 goes back through 180, while real DOTween's default fast mode takes the
        /// shortest way round.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Add(t, () => DOTween.V(t.eulerAngles), v => t.eulerAngles = DOTween.V3(v), DOTween.V(endValue), duration);
        }

        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Punch(DOTween.Add(t, () => DOTween.V(t.localScale), v => t.localScale = DOTween.V3(v), DOTween.V(punch), duration), vibrato, elasticity);
        }

        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            return Punch(DOTween.Add(t, () => DOTween.V(t.localPosition), v => t.localPosition = DOTween.V3(v), DOTween.V(punch), duration), vibrato, elasticity);
        }

        public static Tweener DOColor(this Image image, Color endValue, float duration)
        {
            return DOTween.Add(image, () => C(image.color), v => image.color = new Color(v.X, v.Y, v.Z, v.W), C(endValue), duration);
        }

        static V4 C(Color c) { return new V4(c.r, c.g, c.b, c.a); }

        static Tweener Punch(Tweener t, int vibrato, float elasticity)
        {
            t.ease = Ease.Linear;
            t.vibrato = Math.Max(vibrato, 0);
            t.elasticity = Math.Clamp(elasticity, 0, 1);
            return t;
        }

        // Tweens one axis of a vector, leaving the others to whatever else moves them.
        static Tweener Axis(Transform t, Func<Vector3> get, Action<Vector3> set, int i, float endValue, float duration)
        {
            return DOTween.Add(t, () => new V4(DOTween.V(get())[i], 0, 0, 0), v =>
            {
                var p = DOTween.V(get());
                p[i] = v.X;
                set(DOTween.V3(p));
            }, new V4(endValue, 0, 0, 0), duration);
        }
    }
}
