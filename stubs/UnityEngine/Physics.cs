// Stand-in of the Unity engine's physics: colliders as world-space axis-aligned boxes (rotation is
// ignored), rigidbodies, the character controller, raycasts, layers and the trigger and collision messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only None and Below exist here, so Move never reports the Sides or Above flags that Unity's
    /// enum also has.
    /// </summary>
    public enum CollisionFlags { None = 0, Below = 4 }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer >= 0) mask |= 1 << layer;
            }
            return mask;
        }

        public static int NameToLayer(string layerName)
        {
            foreach (var e in Physics.Layers()) if (e.Value == layerName) return e.Key;
            return -1;
        }
    }

    public abstract class Collider : Component
    {
        static long idCounter;
        internal readonly long id = ++idCounter;

        public bool enabled = true;
        public bool isTrigger;

        internal abstract Bounds LocalBox(Vector3 scale);

        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
                Bounds b = LocalBox(s);
                b.center += transform.position;
                return b;
            }
        }

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal bool Live => !destroyed && enabled && gameObject.InWorld && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Bounds LocalBox(Vector3 s) => new Bounds(Vector3.Scale(center, s), Vector3.Scale(size, s));
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        /// <summary>
        /// The sphere is taken as its bounding cube, so raycasts and contacts can hit its corners,
        /// where Unity's sphere would not.
        /// </summary>
        internal override Bounds LocalBox(Vector3 s) => new Bounds(Vector3.Scale(center, s), s * (2f * radius));
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        /// <summary>
        /// The capsule always stands along the local Y axis here, as Unity's direction setting is
        /// absent.
        /// </summary>
        internal override Bounds LocalBox(Vector3 s) => Physics.CapsuleBox(center, radius, height, s);
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        [NonSerialized] bool grounded;

        public bool isGrounded => grounded;

        internal override Bounds LocalBox(Vector3 s) => Physics.CapsuleBox(center, radius, height, s);

        public CollisionFlags Move(Vector3 motion)
        {
            if (!enabled || !gameObject.activeInHierarchy) return CollisionFlags.None;
            Bounds before = bounds;
            transform.position += motion;
            grounded = false;
            // Nothing blocks the move here: walls and ceilings are passed through, and only a
            // downward or level move is stopped, by snapping onto the highest top face below,
            // unlike Unity's controller, which slides along every collider it meets.
            if (motion.y > 0) return CollisionFlags.None;
            Bounds after = before;
            after.center += motion;
            float? top = Physics.Ground(this, before, after);
            if (top == null) return CollisionFlags.None;
            transform.position += new Vector3(0f, top.Value - after.min.y, 0f);
            grounded = true;
            return CollisionFlags.Below;
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        [NonSerialized] public Vector3 velocity;
        [NonSerialized] internal Vector3? target;

        public void MovePosition(Vector3 position) => target = position;

        /// <summary>A force (as ForceMode.Force) for one fixed step, falling off to 0 at the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            if (isKinematic) return;
            Vector3 d = transform.position - explosionPosition;
            float dist = d.magnitude;
            if (explosionRadius > 0 && dist > explosionRadius) return;
            float falloff = explosionRadius > 0 ? 1f - dist / explosionRadius : 1f;
            velocity += (dist > 1e-5f ? d / dist : Vector3.up) * (explosionForce * falloff * Time.fixedDeltaTime / Mathf.Max(mass, 1e-4f));
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider thisCollider;
        public Collider otherCollider;
    }

    public class Collision : IEnumerable
    {
        internal Collision(Collider other, ContactPoint contact)
        {
            collider = other;
            contacts = new[] { contact };
        }

        public Collider collider { get; }
        public ContactPoint[] contacts { get; }
        public GameObject gameObject => collider.gameObject;
        public IEnumerator GetEnumerator() => contacts.GetEnumerator();
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }

    public static partial class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        const float Touch = 0.01f;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static Dictionary<int, string> layers;
        static HashSet<(long, long)> pairs = new HashSet<(long, long)>();

        internal static Dictionary<int, string> Layers()
        {
            if (layers != null) return layers;
            // The built-in names match Unity's, but user layers come from a text file beside the
            // program instead of the project's Tag Manager.
            layers = new Dictionary<int, string> { [0] = "Default", [1] = "TransparentFX", [2] = "Ignore Raycast", [4] = "Water", [5] = "UI" };
            string file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
            if (!File.Exists(file)) { Debug.LogWarning("No layer settings at " + file); return layers; }
            foreach (var line in File.ReadAllLines(file))
            {
                var parts = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2 && int.TryParse(parts[0], out int n) && n >= 0 && n < 32) layers[n] = parts[1].Trim();
            }
            return layers;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            float len = direction.magnitude;
            if (len < 1e-8f) return false;
            Vector3 dir = direction / len;
            bool found = false;
            foreach (var c in Colliders())
            {
                // Triggers are always skipped here, while Unity's raycasts hit triggers by
                // default.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                if (!Slab(origin, dir, b.min, b.max, out float t, out Vector3 normal) || t < 0 || t > maxDistance) continue;
                if (found && t >= hitInfo.distance) continue;
                found = true;
                hitInfo = new RaycastHit { point = origin + dir * t, normal = normal, distance = t, collider = c };
            }
            return found;
        }

        // Entry distance of a ray into a box and the face it enters through; t < 0 when it starts inside.
        static bool Slab(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tmin, out Vector3 normal)
        {
            tmin = float.NegativeInfinity;
            normal = Vector3.zero;
            float tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = Axis(o, i), di = Axis(d, i), lo = Axis(min, i), hi = Axis(max, i);
                if (Mathf.Abs(di) < 1e-9f)
                {
                    if (oi < lo || oi > hi) return false;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; normal = Unit(i, -Mathf.Sign(di)); }
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax || tmax < 0) return false;
            }
            return true;
        }

        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
        static Vector3 Unit(int i, float s) => i == 0 ? new Vector3(s, 0, 0) : i == 1 ? new Vector3(0, s, 0) : new Vector3(0, 0, s);

        internal static bool Overlaps(Bounds a, Bounds b, float tol)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x + tol && bmin.x <= amax.x + tol && amin.y <= bmax.y + tol && bmin.y <= amax.y + tol
                && amin.z <= bmax.z + tol && bmin.z <= amax.z + tol;
        }

        internal static Bounds CapsuleBox(Vector3 center, float radius, float height, Vector3 s) =>
            new Bounds(Vector3.Scale(center, s), Vector3.Scale(new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius), s));

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (var g in Engine.World())
                if (g.activeInHierarchy)
                    foreach (var c in g.components)
                        if (c is Collider col && col.Live) list.Add(col);
            return list;
        }

        static bool SameRoot(Component a, Component b) => ReferenceEquals(a.transform.root, b.transform.root);

        // The highest top face the box lands on when moving from `before` to `after` (down or level).
        internal static float? Ground(Collider self, Bounds before, Bounds after)
        {
            float? best = null;
            foreach (var c in Colliders())
            {
                if (c == self || c.isTrigger || SameRoot(c, self)) continue;
                Bounds b = c.bounds;
                Vector3 min = b.min, max = b.max;
                if (after.min.x >= max.x || min.x >= after.max.x || after.min.z >= max.z || min.z >= after.max.z) continue;
                if (before.min.y >= max.y - Touch && after.min.y <= max.y + Touch && (best == null || max.y > best)) best = max.y;
            }
            return best;
        }

        static readonly Dictionary<Rigidbody, Vector3> moved = new Dictionary<Rigidbody, Vector3>(ReferenceEqualityComparer.Instance);

        internal static void Step()
        {
            moved.Clear();
            foreach (var g in Engine.World())
            {
                if (!g.activeInHierarchy) continue;
                foreach (var rb in g.components.OfType<Rigidbody>().ToList()) MoveBody(rb);
            }

            var cols = Colliders();
            var boxes = cols.ToDictionary(c => c.id, c => c.bounds);
            var dynamic = cols.Where(c => c is CharacterController || c.attachedRigidbody != null).ToList();
            var isDynamic = new HashSet<long>(dynamic.Select(c => c.id));
            var now = new HashSet<(long, long)>();
            var events = new List<(Collider a, Collider b, bool enter, ContactPoint contact)>();
            foreach (var a in dynamic)
                foreach (var b in cols)
                {
                    if (a == b || (isDynamic.Contains(b.id) && b.id < a.id) || SameRoot(a, b)) continue;
                    if (!Contact(a, boxes[a.id], b, boxes[b.id], out ContactPoint contact)) continue;
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    now.Add(key);
                    bool enter = !pairs.Contains(key);
                    if (enter || !(a.isTrigger || b.isTrigger)) events.Add((a, b, enter, contact));
                }
            pairs = now;

            foreach (var (a, b, enter, contact) in events)
            {
                if (!a.Live || !b.Live) { pairs.Remove(a.id < b.id ? (a.id, b.id) : (b.id, a.id)); continue; }
                // Only OnTriggerEnter is sent, and only once per new overlap; there is no
                // OnTriggerStay, OnTriggerExit or OnCollisionExit here, unlike Unity.
                if (a.isTrigger || b.isTrigger)
                {
                    Dispatch(a, "OnTriggerEnter", b);
                    Dispatch(b, "OnTriggerEnter", a);
                    continue;
                }
                string message = enter ? "OnCollisionEnter" : "OnCollisionStay";
                Dispatch(a, message, new Collision(b, contact));
                var back = new ContactPoint { point = contact.point, normal = -contact.normal, thisCollider = b, otherCollider = a };
                Dispatch(b, message, new Collision(a, back));
            }
        }

        static void MoveBody(Rigidbody rb)
        {
            Transform t = rb.transform;
            Vector3 start = t.position;
            if (rb.target.HasValue)
            {
                t.position = rb.target.Value;
                rb.target = null;
            }
            else if (!rb.isKinematic)
            {
                if (rb.useGravity) rb.velocity += gravity * Time.fixedDeltaTime;
                Vector3 step = rb.velocity * Time.fixedDeltaTime;
                var own = rb.GetComponents<Collider>().FirstOrDefault(c => c.Live && !c.isTrigger);
                Bounds before = own != null ? own.bounds : default;
                t.position = start + step;
                if (own != null && step.y <= 0)
                {
                    Bounds after = before;
                    after.center += step;
                    float? top = Ground(own, before, after);
                    if (top != null)
                    {
                        // Landing is the only response here: velocity drops to zero on a top face,
                        // and bodies otherwise pass through each other with no bounce, friction,
                        // drag or spin, unlike Unity's solver.
                        t.position += new Vector3(0f, top.Value - after.min.y, 0f);
                        rb.velocity = Vector3.zero;
                    }
                }
            }
            if (t.position != start) moved[rb] = t.position - start;
        }

        // Whether a (a dynamic collider) touches b this step. When the bodies' motion this step brought them
        // together (or swept a through b), the contact is where a first met b; otherwise the normal is the
        // axis of least penetration.
        static bool Contact(Collider a, Bounds ba, Collider b, Bounds bb, out ContactPoint contact)
        {
            contact = new ContactPoint { thisCollider = a, otherCollider = b };
            Vector3 normal = Vector3.up, rel = Delta(a) - Delta(b), start = ba.center - rel;
            if (rel.sqrMagnitude > 1e-10f && !Overlaps(new Bounds(start, ba.size), bb, Touch)
                && Slab(start, rel, bb.min - ba.extents, bb.max + ba.extents, out float t, out Vector3 face) && t >= 0 && t <= 1)
            {
                ba.center = start + rel * t;
                normal = face;
            }
            else if (Overlaps(ba, bb, Touch))
            {
                Vector3 amin = ba.min, amax = ba.max, bmin = bb.min, bmax = bb.max;
                float best = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float depth = Mathf.Min(Axis(amax, i), Axis(bmax, i)) - Mathf.Max(Axis(amin, i), Axis(bmin, i));
                    if (depth < best) { best = depth; normal = Unit(i, Axis(ba.center, i) >= Axis(bb.center, i) ? 1f : -1f); }
                }
            }
            else return false;
            Vector3 amn = ba.min, amx = ba.max, bmn = bb.min, bmx = bb.max;
            // A single contact at the centre of the boxes' overlap is given, where Unity reports
            // the actual contact points.
            contact.point = new Vector3(Mathf.Max(amn.x, bmn.x) + Mathf.Min(amx.x, bmx.x), Mathf.Max(amn.y, bmn.y) + Mathf.Min(amx.y, bmx.y),
                Mathf.Max(amn.z, bmn.z) + Mathf.Min(amx.z, bmx.z)) * 0.5f;
            contact.normal = normal;
            return true;
        }

        static Vector3 Delta(Collider c)
        {
            var rb = c.attachedRigidbody;
            return rb != null && moved.TryGetValue(rb, out var d) ? d : Vector3.zero;
        }

        // A collider's message goes to its own object's behaviours and to its rigidbody's object's.
        static void Dispatch(Collider c, string message, object arg)
        {
            var targets = new List<GameObject> { c.gameObject };
            var rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) targets.Add(rb.gameObject);
            foreach (var g in targets)
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (!mb.destroyed && mb.awoken && g.activeInHierarchy) Engine.Send(mb, message, arg);
        }

        internal static void ResetState()
        {
            pairs.Clear();
            moved.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }
    }
}
