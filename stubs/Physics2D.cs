// Stand-in for Unity's 2D physics: box and circle colliders as axis-aligned shapes, ray and circle casts,
// overlap tests, bodies with gravity that are pushed out of static solids, and trigger messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector2 offset;
        internal Vector2 Center => transform.TransformPoint(offset);
        public virtual Bounds bounds => new Bounds(Center, Vector3.zero);
        internal Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public override Bounds bounds
        {
            // Rotation is ignored: a turned box keeps its unturned extent, where Unity's bounds
            // grow to enclose the rotated box. Every query in this stub uses these axis-aligned
            // bounds.
            get => new Bounds(Center, transform.Scaled(size));
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        public override Bounds bounds => new Bounds(Center, Vector3.one * (2 * WorldRadius));
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point, normal;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float gravityScale = 1;
        public float linearVelocityX { get => linearVelocity.x; set => linearVelocity.x = value; }
        /// <summary>A force over one step, mass 1.</summary>
        public void AddForce(Vector2 force) => linearVelocity += force * Time.deltaTime;
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> All() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled);
        static IEnumerable<Collider2D> InMask(int mask) => All().Where(c => (mask & (1 << c.gameObject.layer)) != 0);

        /// <summary>Where a ray from o along unit d enters the box [min,max], with the face's normal; false if it misses or starts inside.</summary>
        static bool RayBox(Vector2 o, Vector2 d, Vector2 min, Vector2 max, out float t, out Vector2 n)
        {
            t = 0; n = Vector2.zero;
            // Unity, with the default Physics2D.queriesStartInColliders on, reports a collider
            // containing the origin as a hit at distance 0; here it is skipped, as in the circle
            // case in RayCircle.
            if (o.x > min.x && o.x < max.x && o.y > min.y && o.y < max.y) return false;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y, lo = axis == 0 ? min.x : min.y, hi = axis == 0 ? max.x : max.y;
                if (Mathf.Abs(da) < 1e-8f) { if (oa < lo || oa > hi) return false; continue; }
                float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
                float enter = Mathf.Min(t1, t2), exit = Mathf.Max(t1, t2);
                if (enter > near) { near = enter; n = axis == 0 ? new Vector2(-Mathf.Sign(da), 0) : new Vector2(0, -Mathf.Sign(da)); }
                far = Mathf.Min(far, exit);
            }
            t = near;
            return near <= far && near >= 0;
        }

        static bool RayCircle(Vector2 o, Vector2 d, Vector2 c, float r, out float t)
        {
            t = 0;
            var m = o - c;
            float b = Vector2.Dot(m, d), k = Vector2.Dot(m, m) - r * r;
            if (k < 0) return false;
            float disc = b * b - k;
            if (disc < 0) return false;
            t = -b - Mathf.Sqrt(disc);
            return t >= 0;
        }

        static RaycastHit2D Cast(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var d = direction.normalized;
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            if (d.magnitude == 0) return default;
            foreach (var c in InMask(layerMask))
            {
                float t; Vector2 n, point;
                if (c is CircleCollider2D circle)
                {
                    Vector2 centre = circle.Center;
                    if (!RayCircle(origin, d, centre, circle.WorldRadius + radius, out t)) continue;
                    n = (origin + d * t - centre).normalized;
                    point = centre + n * circle.WorldRadius;
                }
                else
                {
                    var b = c.bounds;
                    Vector2 grow = new Vector2(radius, radius);
                    if (!RayBox(origin, d, (Vector2)b.min - grow, (Vector2)b.max + grow, out t, out n)) continue;
                    point = origin + d * t - n * radius;
                }
                if (t <= distance && t < best.distance) best = new RaycastHit2D { collider = c, point = point, normal = n, distance = t };
            }
            return best.collider == null ? default : best;
        }

        /// <summary>
        /// The default mask -1 takes every layer, where Unity's default,
        /// Physics2D.DefaultRaycastLayers, leaves out the Ignore Raycast layer.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -1) =>
            Cast(origin, 0, direction, distance, layerMask);
        public static RaycastHit2D CircleCast(Vector2 origin, float radius, Vector2 direction, float distance = Mathf.Infinity, int layerMask = -1) =>
            Cast(origin, radius, direction, distance, layerMask);

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
        {
            foreach (var c in InMask(layerMask))
            {
                var b = c.bounds;
                if (c is CircleCollider2D circle) { if ((point - (Vector2)circle.Center).magnitude <= circle.WorldRadius + radius) return c; continue; }
                var nearest = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
                if ((point - nearest).magnitude <= radius) return c;
            }
            return null;
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (b is CircleCollider2D cb && !(a is CircleCollider2D)) return Overlap(b, a);
            if (a is CircleCollider2D ca)
            {
                if (b is CircleCollider2D cb2) return ((Vector2)ca.Center - (Vector2)cb2.Center).magnitude < ca.WorldRadius + cb2.WorldRadius;
                var bb = b.bounds; Vector2 p = ca.Center;
                var nearest = new Vector2(Mathf.Clamp(p.x, bb.min.x, bb.max.x), Mathf.Clamp(p.y, bb.min.y, bb.max.y));
                return (p - nearest).magnitude < ca.WorldRadius;
            }
            Bounds x = a.bounds, y = b.bounds;
            return x.min.x < y.max.x && y.min.x < x.max.x && x.min.y < y.max.y && y.min.y < x.max.y;
        }

        /// <summary>Moves the bodies, pushes them out of static solids, then sends trigger enter and exit messages.</summary>
        internal static void Step(float dt)
        {
            var colliders = All().ToList();
            var statics = colliders.Where(c => !c.isTrigger && c.attachedRigidbody == null).ToList();
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.linearVelocity += new Vector2(0, -9.81f * body.gravityScale * dt);
                body.transform.position += (Vector3)(body.linearVelocity * dt);
                // Solids are pushed out only from colliders with no Rigidbody2D, so two bodies
                // pass through each other. No OnCollisionEnter2D is sent, unlike Unity.
                foreach (var mine in colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body))
                    foreach (var wall in statics)
                    {
                        Bounds a = mine.bounds, w = wall.bounds;
                        float left = a.max.x - w.min.x, right = w.max.x - a.min.x, down = a.max.y - w.min.y, up = w.max.y - a.min.y;
                        if (left <= 0 || right <= 0 || down <= 0 || up <= 0) continue;
                        float dx = left < right ? -left : right, dy = down < up ? -down : up;
                        if (Mathf.Abs(dx) < Mathf.Abs(dy)) { body.transform.position += new Vector3(dx, 0, 0); body.linearVelocity.x = 0; }
                        else { body.transform.position += new Vector3(0, dy, 0); body.linearVelocity.y = 0; }
                    }
            }
            colliders = All().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // Any overlapping pair that includes a trigger is reported, even with no Rigidbody2D
            // on either side; Unity sends trigger messages only when at least one of the two has a
            // Rigidbody2D.
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if ((colliders[i].isTrigger || colliders[j].isTrigger) && Overlap(colliders[i], colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList()) Tell(pair, "OnTriggerExit2D");
            foreach (var pair in now.Where(p => !contacts.Contains(p)).ToList()) Tell(pair, "OnTriggerEnter2D");
            contacts.Clear();
            contacts.UnionWith(now);
        }

        static void Tell((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (!self.destroyed && self.gameObject.activeInHierarchy)
                    foreach (var m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                        if (m.enabled && !m.destroyed && self.gameObject.activeInHierarchy) Engine.Send(m, message, other);
        }
    }
}
