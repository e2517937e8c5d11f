// Stand-in for Unity's 2D physics (Physics2D, Rigidbody2D, Collider2D, BoxCollider2D, CircleCollider2D, Collision2D,
// RaycastHit2D): not the real engine (no Box2D). Colliders are boxes (or circles) from the transform; a falling body
// stops on top of a solid collider; overlapping pairs with a trigger and a body on one side get OnTriggerEnter2D/Exit2D; raycasts test the
// colliders' shapes. Also the 3D Rigidbody and Collider, declared only (nothing uses them).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        private static HashSet<(Collider2D, Collider2D)> _triggerPairs = new HashSet<(Collider2D, Collider2D)>();
        private static HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();

        internal static void ResetStatics()
        {
            gravity = new Vector2(0f, -9.81f);
            _triggerPairs = new HashSet<(Collider2D, Collider2D)>();
            _contacts = new HashSet<(Collider2D, Collider2D)>();
        }

        /// <summary>Moves the bodies, then sends the trigger messages for pairs that began or ended overlapping.</summary>
        public static void Simulate(float step)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body && !body.isKinematic) Fall(body, step);
            }
            // Contacts that have ended are dropped without any message, whereas Unity sends
            // OnCollisionExit2D to both sides when a contact ends.
            _contacts.RemoveWhere(pair => !Touching(pair.Item1, pair.Item2));
            UpdateTriggers();
        }

        /// <summary>The nearest collider (triggers too, as in Unity) on the layers of the mask that the ray meets within the distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t;
                Vector2 normal;
                if (c.Cast(origin, dir, distance, out t, out normal) && (best.collider == null || t < best.distance))
                {
                    best = new RaycastHit2D(c, origin + dir * t, normal, t);
                }
            }
            return best;
        }

        /// <summary>
        /// This does much less than Unity's solver: a dynamic body is only stopped when it lands on
        /// the top face of a solid collider while moving down. Sideways and upward overlaps are
        /// never resolved, and the whole velocity is zeroed, not just the part along the contact
        /// normal.
        /// </summary>
        private static void Fall(Rigidbody2D body, float step)
        {
            body.velocity += gravity * body.gravityScale * step;
            Vector2 move = body.velocity * step;
            Collider2D[] own = body.GetComponents<Collider2D>().Where(c => c.enabled && !c.isTrigger).ToArray();
            float[] bottoms = own.Select(c => c.bounds.min.y).ToArray();
            body.transform.position += (Vector3)move;
            if (move.y >= 0f) return;

            List<(Collider2D, Collider2D)> touched = new List<(Collider2D, Collider2D)>();
            foreach (Collider2D other in Object.FindObjectsOfType<Collider2D>())
            {
                if (!other.enabled || other.isTrigger || other.attachedRigidbody == body) continue;
                for (int i = 0; i < own.Length; i++)
                {
                    Bounds a = own[i].bounds, b = other.bounds;
                    if (!Overlap(a, b) || bottoms[i] < b.max.y - 0.001f) continue;
                    // It was above the other's top before moving: it lands there and stops.
                    body.transform.position += new Vector3(0f, b.max.y - a.min.y, 0f);
                    body.velocity = Vector2.zero;
                    touched.Add((own[i], other));
                }
            }
            foreach ((Collider2D mine, Collider2D other) in touched)
            {
                if (!_contacts.Add(Key(mine, other))) continue;
                // The Collision2D passed here carries only the other collider. Unity's also fills
                // in contact points and relative velocity, and Unity sends OnCollisionStay2D each
                // step while the contact lasts.
                mine.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other), SendMessageOptions.DontRequireReceiver);
                other.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(mine), SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>A contact lasts while a falling body rests on the other collider and both are still enabled.</summary>
        private static bool Touching(Collider2D a, Collider2D b)
        {
            if (!Live(a) || !Live(b)) return false;
            Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            if ((ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) return false;
            Bounds ba = a.bounds, bb = b.bounds;
            ba.extents += new Vector3(0.001f, 0.001f, 0f);
            return Overlap(ba, bb);
        }

        private static void UpdateTriggers()
        {
            Collider2D[] all = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            Bounds[] bounds = all.Select(c => c.bounds).ToArray();
            bool[] bodies = all.Select(c => c.attachedRigidbody != null).ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    // Only enter and exit are sent for trigger pairs. Unity also sends
                    // OnTriggerStay2D on every step while a pair keeps overlapping.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    // As in Unity, two colliders without a Rigidbody2D (static ones) send each other nothing.
                    if (!bodies[i] && !bodies[j]) continue;
                    if (a.gameObject == b.gameObject) continue;
                    if (!Overlaps(a, bounds[i], b, bounds[j])) continue;
                    (Collider2D, Collider2D) key = Key(a, b);
                    now.Add(key);
                    if (!_triggerPairs.Contains(key)) entered.Add(key);
                }
            }
            List<(Collider2D, Collider2D)> exited = _triggerPairs.Where(p => !now.Contains(p)).ToList();
            _triggerPairs = now;
            foreach ((Collider2D a, Collider2D b) in exited)
            {
                Send(a, "OnTriggerExit2D", b);
                Send(b, "OnTriggerExit2D", a);
            }
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                Send(a, "OnTriggerEnter2D", b);
                Send(b, "OnTriggerEnter2D", a);
            }
        }

        private static void Send(Collider2D to, string message, Collider2D other)
        {
            if (to) to.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        private static bool Live(Collider2D c)
        {
            return c && c.enabled && c.gameObject.activeInHierarchy;
        }

        private static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b)
        {
            return a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
        }

        private static bool Overlaps(Collider2D a, Bounds ba, Collider2D b, Bounds bb)
        {
            CircleCollider2D ca = a as CircleCollider2D, cb = b as CircleCollider2D;
            if (ca != null && cb != null)
            {
                float r = ca.WorldRadius + cb.WorldRadius;
                return ((Vector2)ba.center - (Vector2)bb.center).sqrMagnitude < r * r;
            }
            return Overlap(ba, bb);
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && a.max.x > b.min.x && a.min.y < b.max.y && a.max.y > b.min.y;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The world box around the collider (z from the transform, no depth).</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        /// <summary>Where a ray from the origin meets the shape within the distance; 0 when it starts inside.</summary>
        internal virtual bool Cast(Vector2 origin, Vector2 dir, float distance, out float t, out Vector2 normal)
        {
            Bounds b = bounds;
            Vector2 min = b.min, max = b.max;
            float near = 0f, far = distance;
            normal = -dir;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = origin[axis], d = dir[axis];
                if (Mathf.Abs(d) < 1e-9f)
                {
                    if (o < min[axis] || o > max[axis]) { t = 0f; return false; }
                    continue;
                }
                float t1 = (min[axis] - o) / d, t2 = (max[axis] - o) / d;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                if (t1 > near)
                {
                    near = t1;
                    normal = Vector2.zero;
                    normal[axis] = d > 0f ? -1f : 1f;
                }
                far = Mathf.Min(far, t2);
                if (near > far) { t = 0f; return false; }
            }
            t = near;
            return true;
        }

        /// <summary>The box of the four transformed corners of a local rectangle.</summary>
        internal Bounds WorldBox(Vector2 center, Vector2 size)
        {
            Vector2 lo = new Vector2(float.MaxValue, float.MaxValue), hi = new Vector2(float.MinValue, float.MinValue);
            for (int i = 0; i < 4; i++)
            {
                Vector2 corner = transform.TransformPoint(center + new Vector2((i & 1) == 0 ? -size.x : size.x, (i & 2) == 0 ? -size.y : size.y) * 0.5f);
                lo = new Vector2(Mathf.Min(lo.x, corner.x), Mathf.Min(lo.y, corner.y));
                hi = new Vector2(Mathf.Max(hi.x, corner.x), Mathf.Max(hi.y, corner.y));
            }
            return new Bounds(new Vector3((lo.x + hi.x) * 0.5f, (lo.y + hi.y) * 0.5f, transform.position.z), new Vector3(hi.x - lo.x, hi.y - lo.y, 0f));
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds { get { return WorldBox(offset, size); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
            }
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 c = transform.TransformPoint(offset);
                float r = WorldRadius;
                return new Bounds(c, new Vector3(2f * r, 2f * r, 0f));
            }
        }

        internal override bool Cast(Vector2 origin, Vector2 dir, float distance, out float t, out Vector2 normal)
        {
            Vector2 center = bounds.center;
            float r = WorldRadius;
            Vector2 m = origin - center;
            normal = -dir;
            t = 0f;
            float c = m.sqrMagnitude - r * r;
            if (c <= 0f) return true;
            float b = Vector2.Dot(m, dir);
            float disc = b * b - c;
            if (b > 0f || disc < 0f) return false;
            t = -b - Mathf.Sqrt(disc);
            if (t > distance) return false;
            normal = (origin + dir * t - center).normalized;
            return true;
        }
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D collider)
        {
            this.collider = collider;
        }

        /// <summary>The other side's collider, as the receiver sees it.</summary>
        public Collider2D collider { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        internal RaycastHit2D(Collider2D collider, Vector2 point, Vector2 normal, float distance)
        {
            this.collider = collider;
            this.point = point;
            this.normal = normal;
            this.distance = distance;
        }

        public Collider2D collider { get; private set; }
        public Vector2 point { get; private set; }
        public Vector2 normal { get; private set; }
        public float distance { get; private set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }

        public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
    }

    /// <summary>
    /// The body is empty here, unlike Unity's Rigidbody, which exposes mass, velocity and the rest
    /// of the 3D physics API.
    /// </summary>
    public class Rigidbody : Component
    {
    }

    /// <summary>
    /// The body is empty here, unlike Unity's Collider, which exposes bounds, isTrigger and the 3D
    /// raycast and contact members.
    /// </summary>
    public class Collider : Component
    {
    }
}
