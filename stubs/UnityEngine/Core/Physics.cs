// Stand-in for the engine's physics, plain: Rigidbody velocity moves its object each fixed step (unless
// kinematic; drag, constraints and the rest are kept as values), box and sphere colliders with axis-aligned
// bounds, trigger and collision messages when bounds start, keep and stop overlapping (one of the two
// carrying a Rigidbody), and Raycast against the nearest collider's bounds.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        [field: SerializeField] public Vector3 velocity { get; set; }
        [field: SerializeField] public Vector3 angularVelocity { get; set; }
        [field: SerializeField] public bool isKinematic { get; set; }
        [field: SerializeField] public bool useGravity { get; set; } = true;
        [field: SerializeField] public float mass { get; set; } = 1f;
        [field: SerializeField] public float drag { get; set; }
        [field: SerializeField] public float angularDrag { get; set; } = 0.05f;
        [field: SerializeField] public RigidbodyConstraints constraints { get; set; }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Intersects(Bounds b)
        {
            Vector3 a0 = min, a1 = max, b0 = b.min, b1 = b.max;
            return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z;
        }
    }

    public abstract class Collider : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        [field: SerializeField] public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        public abstract Bounds bounds { get; }

        internal static Bounds WorldBox(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 e = size * 0.5f, lo = Vector3.zero, hi = Vector3.zero;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                Vector3 w = t.TransformPoint(center + corner);
                lo = i == 0 ? w : Vector3.Min(lo, w);
                hi = i == 0 ? w : Vector3.Max(hi, w);
            }
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }
    }

    public class BoxCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds { get { return WorldBox(transform, center, size); } }
    }

    public class SphereCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public float radius { get; set; } = 0.5f;
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                // The sphere becomes a cube of side 2r, scaled by the largest absolute axis of
                // lossyScale, and overlap tests use that box. Unity tests the real sphere, so here
                // spheres touch diagonally sooner. For example, r 0.5 at centers (0,0,0) and
                // (0.9,0.9,0) overlap although they are about 1.27 apart.
                return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public Vector3 relativeVelocity { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Clear() { touching.Clear(); }

        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Loop.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Collider col && col.enabled && !col.destroyed) list.Add(col);
            return list;
        }

        internal static void Step(float dt)
        {
            foreach (GameObject go in Loop.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody rb = go.GetComponent<Rigidbody>();
                // Only velocity moves the body. Gravity is never added whatever useGravity says,
                // and drag, constraints and angularVelocity have no effect. Unity accelerates a
                // non-kinematic body by Physics.gravity when useGravity is set, and it holds
                // frozen axes still.
                if (rb != null && !rb.isKinematic && rb.velocity != Vector3.zero)
                    go.transform.position += rb.velocity * dt;
            }

            List<Collider> cols = LiveColliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null) continue;
                    if (ra != null && ra == rb) continue;
                    // Overlap is only reported: non-trigger colliders are never pushed apart,
                    // unlike under Unity's solver. A kinematic body against a static collider also
                    // gets OnCollision messages here, which Unity does not send.
                    if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            foreach (var pair in now)
                Send(pair.Item1, pair.Item2, touching.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in touching)
                if (!now.Contains(pair) && Alive(pair.Item1) && Alive(pair.Item2)) Send(pair.Item1, pair.Item2, "Exit");
            touching = now;
        }

        static bool Alive(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy; }

        static void Send(Collider a, Collider b, string phase)
        {
            if (!Alive(a) || !Alive(b)) return;
            if (a.isTrigger || b.isTrigger)
            {
                Deliver(a, "OnTrigger" + phase, b);
                Deliver(b, "OnTrigger" + phase, a);
            }
            else
            {
                Deliver(a, "OnCollision" + phase, MakeCollision(a, b));
                Deliver(b, "OnCollision" + phase, MakeCollision(b, a));
            }
        }

        static Collision MakeCollision(Collider self, Collider other)
        {
            Bounds x = self.bounds, y = other.bounds;
            Vector3 lo = Vector3.Max(x.min, y.min), hi = Vector3.Min(x.max, y.max);
            Vector3 rvSelf = self.attachedRigidbody != null ? self.attachedRigidbody.velocity : Vector3.zero;
            Vector3 rvOther = other.attachedRigidbody != null ? other.attachedRigidbody.velocity : Vector3.zero;
            Vector3 normal = (x.center - y.center).normalized;
            var contact = new ContactPoint { point = (lo + hi) * 0.5f, normal = normal, thisCollider = self, otherCollider = other };
            return new Collision { collider = other, relativeVelocity = rvOther - rvSelf, contacts = new[] { contact } };
        }

        // the message goes to the collider's object and, where another object carries its Rigidbody, to that one too
        static void Deliver(Collider self, string message, object arg)
        {
            var targets = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (GameObject go in targets)
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour m && m.awoken && !m.destroyed) Messages.Send(m, message, arg); // disabled scripts get them too, as in the engine
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            bool found = false;
            Vector3 dir = direction.normalized;
            foreach (Collider c in LiveColliders())
            {
                Bounds b = c.bounds;
                if (Slab(origin, dir, b.min, b.max, out float t) && t <= best)
                {
                    best = t; found = true;
                    // The normal is the reversed ray direction, not the surface normal Unity
                    // reports.
                    hitInfo = new RaycastHit { collider = c, distance = t, point = origin + dir * t, normal = -dir };
                }
            }
            return found;
        }

        static bool Slab(Vector3 o, Vector3 d, Vector3 lo, Vector3 hi, out float tHit)
        {
            // Because tmin starts at 0, a ray that begins inside a box hits it at distance 0.
            // Unity's Raycast does not detect a collider that contains the origin.
            float tmin = 0f, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float l = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, h = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
                if (Mathf.Abs(di) < 1e-9f) { if (oi < l || oi > h) { tHit = 0; return false; } continue; }
                float t1 = (l - oi) / di, t2 = (h - oi) / di;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) { tHit = 0; return false; }
            }
            tHit = tmin;
            return true;
        }
    }
}
