// Stand-in for the Unity engine (UnityEngine): plain C# 2D bodies, box triggers and ray casts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public bool simulated = true;
        bool sleeping;

        public void WakeUp() { sleeping = false; }
        public void Sleep() { sleeping = true; }
        public bool IsSleeping() { return sleeping; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D r = t.GetComponent<Rigidbody2D>();
                    if (r != null) return r;
                }
                return null;
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal Physics2D.Box GetBox()
        {
            float sx = 1f, sy = 1f;
            for (Transform t = transform; t != null; t = t.parent) { sx *= t.localScale.x; sy *= t.localScale.y; }
            Vector3 r = transform.right, u = transform.up, p = transform.position;
            Physics2D.Box b;
            b.u = new Vector2(r.x, r.y);
            b.v = new Vector2(u.x, u.y);
            b.c = new Vector2(p.x, p.y) + b.u * (offset.x * sx) + b.v * (offset.y * sy);
            b.hx = MathF.Abs(size.x * sx) / 2f;
            b.hy = MathF.Abs(size.y * sy) / 2f;
            return b;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
    }

    public static class Physics2D
    {
        internal struct Box
        {
            public Vector2 c, u, v;
            public float hx, hy;
            public float R(Vector2 n) { return hx * MathF.Abs(Vector2.Dot(u, n)) + hy * MathF.Abs(Vector2.Dot(v, n)); }
        }

        static List<(BoxCollider2D a, BoxCollider2D b)> pairs = new List<(BoxCollider2D, BoxCollider2D)>();

        /// <summary>
        /// Bodies move only by their own velocity. No gravity is applied and overlapping colliders
        /// are never pushed apart, unlike Unity, where dynamic bodies fall and solid colliders
        /// collide.
        /// </summary>
        public static void Step(float deltaTime)
        {
            foreach (Rigidbody2D r in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!r.simulated || r.isKinematic || r.IsSleeping()) continue;
                r.transform.position += new Vector3(r.velocity.x, r.velocity.y, 0f) * deltaTime;
                r.transform.Rotate(new Vector3(0f, 0f, r.angularVelocity * deltaTime), Space.World);
            }
            List<BoxCollider2D> cs = Colliders();
            int n = cs.Count;
            Box[] boxes = new Box[n];
            Rigidbody2D[] bodies = new Rigidbody2D[n];
            for (int i = 0; i < n; i++) { boxes[i] = cs[i].GetBox(); bodies[i] = cs[i].attachedRigidbody; }
            var now = new List<(BoxCollider2D a, BoxCollider2D b)>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                    if ((object)bodies[i] != bodies[j] && (Simulated(bodies[i]) || Simulated(bodies[j])) && Overlap(boxes[i], boxes[j]))
                        now.Add((cs[i], cs[j]));
            var old = pairs;
            pairs = now;
            // Every overlapping pair is sent OnTriggerEnter2D, even when neither collider is a
            // trigger. Unity would send OnCollisionEnter2D to such a pair instead.
            foreach (var p in now)
                if (!Has(old, p.a, p.b)) { Send(p.a, p.b, "OnTriggerEnter2D"); Send(p.b, p.a, "OnTriggerEnter2D"); }
            foreach (var p in old)
                if (!Has(now, p.a, p.b)) { Send(p.a, p.b, "OnTriggerExit2D"); Send(p.b, p.a, "OnTriggerExit2D"); }
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D hit = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (BoxCollider2D c in Colliders())
            {
                if (c.gameObject.layer == 2) continue;
                Box b = c.GetBox();
                Vector2 d = origin - b.c;
                float lo = 0f, hi = float.PositiveInfinity;
                if (!Slab(Vector2.Dot(d, b.u), Vector2.Dot(dir, b.u), b.hx, ref lo, ref hi)
                    || !Slab(Vector2.Dot(d, b.v), Vector2.Dot(dir, b.v), b.hy, ref lo, ref hi) || lo >= best) continue;
                best = lo;
                hit.collider = c;
                hit.distance = lo;
                hit.point = origin + dir * lo;
            }
            return hit;
        }

        /// <summary>
        /// Only enabled BoxCollider2D components are seen, so any other collider shape takes no
        /// part in contacts or ray casts, unlike Unity.
        /// </summary>
        static List<BoxCollider2D> Colliders()
        {
            var l = new List<BoxCollider2D>();
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
                if (c.enabled && c is BoxCollider2D b) l.Add(b);
            return l;
        }

        static bool Simulated(Rigidbody2D r) { return r != null && r.simulated; }

        static bool Overlap(Box a, Box b)
        {
            Vector2 d = b.c - a.c;
            foreach (Vector2 n in new[] { a.u, a.v, b.u, b.v })
                if (MathF.Abs(Vector2.Dot(d, n)) > a.R(n) + b.R(n)) return false;
            return true;
        }

        static bool Slab(float o, float d, float h, ref float lo, ref float hi)
        {
            if (MathF.Abs(d) < 1e-9f) return MathF.Abs(o) <= h;
            float t1 = (-h - o) / d, t2 = (h - o) / d;
            lo = MathF.Max(lo, MathF.Min(t1, t2));
            hi = MathF.Min(hi, MathF.Max(t1, t2));
            return lo <= hi;
        }

        static bool Has(List<(BoxCollider2D a, BoxCollider2D b)> l, BoxCollider2D a, BoxCollider2D b)
        {
            foreach (var p in l)
                if ((object)p.a == a && (object)p.b == b || (object)p.a == b && (object)p.b == a) return true;
            return false;
        }

        static void Send(Collider2D to, Collider2D other, string message)
        {
            if (to != null && to.gameObject.activeInHierarchy) to.gameObject.SendMessage(message, other);
        }
    }
}
