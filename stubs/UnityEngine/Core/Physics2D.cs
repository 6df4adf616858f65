// Plain stand-in for the Unity engine: a little 2D physics (bodies move by velocity, box overlaps send messages, queries).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodySleepMode2D { NeverSleep, StartAwake, StartAsleep }
    public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

    /// <summary>Moves its object by velocity each frame (kinematic too; no gravity).</summary>
    public class Rigidbody2D : Component
    {
        internal static readonly List<Rigidbody2D> all = new List<Rigidbody2D>();
        public Vector2 velocity;
        public bool isKinematic;
        public RigidbodySleepMode2D sleepMode = RigidbodySleepMode2D.StartAwake;
        public RigidbodyInterpolation2D interpolation;
        public Rigidbody2D() { all.Add(this); }
        /// <summary>A force over one default physics step (0.02 s); kinematic bodies ignore it.</summary>
        public void AddForce(Vector2 force) { if (!isKinematic) velocity += force * 0.02f; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => gameObject.GetComponentInParent<Rigidbody2D>(true);
        internal virtual bool Box(out Vector2 c, out Vector2 u, out Vector2 v) { c = transform.position; u = v = Vector2.zero; return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>World centre and half axes (scaled and rotated by the transform).</summary>
        internal override bool Box(out Vector2 c, out Vector2 u, out Vector2 v)
        {
            c = transform.TransformPoint(offset);
            u = transform.TransformVector(new Vector3(size.x / 2, 0));
            v = transform.TransformVector(new Vector3(0, size.y / 2));
            return true;
        }
        public Bounds bounds
        {
            get
            {
                Box(out var c, out var u, out var v);
                return new Bounds(c, new Vector3(2 * (Math.Abs(u.x) + Math.Abs(v.x)), 2 * (Math.Abs(u.y) + Math.Abs(v.y)), 0));
            }
        }
    }

    public class Collision2D
    {
        /// <summary>The other object's collider.</summary>
        public Collider2D collider { get; internal set; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~4;
        static readonly bool[,] ignore = new bool[32, 32];
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int a, int b, bool ignoreIt = true) { ignore[a, b] = ignore[b, a] = ignoreIt; }

        internal static void Reset() { Array.Clear(ignore); touching.Clear(); Rigidbody2D.all.Clear(); }

        static List<Collider2D> Colliders()
        {
            var l = new List<Collider2D>();
            foreach (var b in EngineHost.behaviours) if (b is Collider2D c && c.live && !c.dead) l.Add(c);
            return l;
        }

        /// <summary>Moves bodies, then sends enter messages for pairs that began to overlap this frame.</summary>
        internal static void Step()
        {
            Rigidbody2D.all.RemoveAll(r => r.dead);
            // Bodies only move by velocity and pass through each other, unlike Unity, which also
            // resolves collisions between non-trigger colliders.
            foreach (var r in Rigidbody2D.all.ToArray())
                if (!r.dead && r.gameObject.activeInHierarchy && !r.gameObject.IsAsset && r.velocity != Vector2.zero)
                    r.transform.position += (Vector3)(r.velocity * Time.deltaTime);
            var cs = Colliders();
            var rbs = cs.ConvertAll(c => c.attachedRigidbody);
            var boxes = cs.ConvertAll(c => c.Box(out var m, out var u, out var v) ? (m, u, v) : (m, Vector2.zero, Vector2.zero));
            var now = new HashSet<(Collider2D, Collider2D)>();
            var began = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    Collider2D a = cs[i], b = cs[j];
                    // Pairs where both bodies are kinematic still count and get
                    // OnCollisionEnter2D, unlike Unity, which by default gives no contacts between
                    // kinematic bodies.
                    if (rbs[i] == null && rbs[j] == null || rbs[i] == rbs[j] || ignore[a.gameObject.layer, b.gameObject.layer] || !Overlap(boxes[i], boxes[j])) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b))) began.Add((a, b));
                }
            touching.Clear(); touching.UnionWith(now);
            // Only enter messages are sent; there is no OnTriggerStay2D, OnTriggerExit2D,
            // OnCollisionStay2D or OnCollisionExit2D, unlike Unity, which also sends those.
            foreach (var (a, b) in began)
            {
                if (a.isTrigger || b.isTrigger) { Send(a, "OnTriggerEnter2D", b); Send(b, "OnTriggerEnter2D", a); }
                else { Send(a, "OnCollisionEnter2D", new Collision2D { collider = b }); Send(b, "OnCollisionEnter2D", new Collision2D { collider = a }); }
            }
        }

        /// <summary>Sent to every awake script on the collider's object, enabled or not, as the engine does;
        /// an object an earlier contact deactivated gets nothing.</summary>
        static void Send(Collider2D to, string msg, object arg)
        {
            if (!to || !to.gameObject.activeInHierarchy) return;
            foreach (var c in to.gameObject.comps.ToArray())
                if (c is MonoBehaviour m && m.awoken && !m.dead) m.Call(msg, arg);
        }

        static bool Overlap((Vector2, Vector2, Vector2) a, (Vector2, Vector2, Vector2) b)
        {
            var (ca, ua, va) = a; var (cb, ub, vb) = b;
            if (ua == Vector2.zero && va == Vector2.zero || ub == Vector2.zero && vb == Vector2.zero) return false;
            var d = cb - ca;
            foreach (var ax in new[] { ua, va, ub, vb })
            {
                var n = ax.normalized;
                if (n == Vector2.zero) continue;
                float r = Math.Abs(Vector2.Dot(ua, n)) + Math.Abs(Vector2.Dot(va, n)) + Math.Abs(Vector2.Dot(ub, n)) + Math.Abs(Vector2.Dot(vb, n));
                if (Math.Abs(Vector2.Dot(d, n)) > r) return false;
            }
            return true;
        }

        /// <summary>The nearest collider along the ray (one the ray starts in is hit at distance 0).</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hit = new RaycastHit2D();
            var dir = direction.normalized;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Box(out var cc, out var u, out var v)) continue;
                float t0 = 0, t1 = distance;
                foreach (var ax in new[] { u, v })
                {
                    float len = ax.magnitude;
                    if (len == 0) { t0 = 1; t1 = 0; break; }
                    var n = ax / len;
                    float p = Vector2.Dot(origin - cc, n), q = Vector2.Dot(dir, n);
                    if (Math.Abs(q) < 1e-9f) { if (Math.Abs(p) > len) { t0 = 1; t1 = 0; } continue; }
                    float ta = (-len - p) / q, tb = (len - p) / q;
                    t0 = Math.Max(t0, Math.Min(ta, tb)); t1 = Math.Min(t1, Math.Max(ta, tb));
                }
                if (t0 <= t1 && (hit.collider == null || t0 < hit.distance))
                    hit = new RaycastHit2D { collider = c, distance = t0, point = origin + dir * t0 };
            }
            return hit;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            var l = new List<Collider2D>();
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Box(out var cc, out var u, out var v)) continue;
                Vector2 d = point - cc, near = cc;
                foreach (var ax in new[] { u, v })
                {
                    float len = ax.magnitude;
                    if (len > 0) near += ax / len * Mathf.Clamp(Vector2.Dot(d, ax / len), -len, len);
                }
                if ((point - near).sqrMagnitude <= radius * radius) l.Add(c);
            }
            return l.ToArray();
        }
    }
}
