// Stand-in for Unity's 2D physics, kept plain: every collider is an axis-aligned box scaled by its
// object's scale (rotation is ignored); dynamic bodies get gravity and forces, stop against solid
// colliders axis by axis and are pushed out of a solid they were moved into; contacts send the
// trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        internal Vector2 force;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += f / mass;
            else force += f;
        }
    }

    public class ConstantForce2D : Behaviour
    {
        public Vector2 force;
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
                    Rigidbody2D rb = t.gameObject.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        internal virtual IEnumerable<Vector2> LocalPoints() { yield return offset; }

        internal (Vector2 min, Vector2 max) Bounds()
        {
            Vector3 pos = transform.position, s = transform.lossyScale;
            var pts = LocalPoints().Select(p => new Vector2(pos.x + p.x * Math.Abs(s.x), pos.y + p.y * Math.Abs(s.y))).ToList();
            return (new Vector2(pts.Min(p => p.x), pts.Min(p => p.y)), new Vector2(pts.Max(p => p.x), pts.Max(p => p.y)));
        }
        internal bool Usable => enabled && gameObject.activeInHierarchy && !destroyed;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override IEnumerable<Vector2> LocalPoints()
        {
            yield return offset - size / 2f;
            yield return offset + size / 2f;
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, 0.5f) };
        internal override IEnumerable<Vector2> LocalPoints() => points.Select(p => p + offset);
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };
        internal override IEnumerable<Vector2> LocalPoints() => points.Select(p => p + offset);
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>
        /// Layer names come from this fixed list, where Unity reads them from the project's layer
        /// settings; in both, a name that is not found gives -1.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Ground", "Player", "DoesntCollideWithPlayer" };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float Skin = 0.002f;
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static readonly Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignoredLayers.Add((layer1, layer2)); ignoredLayers.Add((layer2, layer1)); }
            else { ignoredLayers.Remove((layer1, layer2)); ignoredLayers.Remove((layer2, layer1)); }
        }

        internal static void Reset() => contacts.Clear();
        internal static void Forget(Component c)
        {
            foreach (var key in contacts.Keys.Where(k => k.Item1 == c || k.Item2 == c).ToList()) contacts.Remove(key);
        }

        static bool Touches(Collider2D a, Collider2D b) =>
            a.gameObject != b.gameObject && !ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));

        static bool Overlap((Vector2 min, Vector2 max) a, (Vector2 min, Vector2 max) b, float pad) =>
            a.min.x < b.max.x + pad && b.min.x < a.max.x + pad && a.min.y < b.max.y + pad && b.min.y < a.max.y + pad;

        internal static void Step(float dt)
        {
            List<Collider2D> all = Engine.Components.OfType<Collider2D>().Where(c => c.Usable).ToList();
            foreach (Rigidbody2D rb in Engine.Components.OfType<Rigidbody2D>().Where(r => r.gameObject.activeInHierarchy).ToList())
            {
                // Kinematic and static bodies are not moved at all here, so a kinematic body's
                // velocity has no effect, unlike Unity, which moves a kinematic body by its
                // velocity; any pending force on them is dropped.
                if (rb.bodyType != RigidbodyType2D.Dynamic) { rb.force = Vector2.zero; continue; }
                Vector2 f = rb.force;
                ConstantForce2D cf = rb.gameObject.GetComponent<ConstantForce2D>();
                if (cf != null && cf.enabled) f += cf.force;
                rb.velocity += (gravity * rb.gravityScale + f / rb.mass) * dt;
                rb.force = Vector2.zero;
                List<Collider2D> own = all.Where(c => !c.isTrigger && c.attachedRigidbody == rb).ToList();
                List<Collider2D> solids = all.Where(c => !c.isTrigger && c.attachedRigidbody != rb && own.Any(o => Touches(o, c))).ToList();
                PushOut(rb, own, solids);
                Vector3 p = rb.transform.position;
                float dx = Sweep(own, solids, rb.velocity.x * dt, 0);
                if (dx != rb.velocity.x * dt) rb.velocity.x = 0;
                rb.transform.position = p = new Vector3(p.x + dx, p.y, p.z);
                float dy = Sweep(own, solids, rb.velocity.y * dt, 1);
                if (dy != rb.velocity.y * dt) rb.velocity.y = 0;
                rb.transform.position = new Vector3(p.x, p.y + dy, p.z);
            }
            UpdateContacts(all);
        }

        // A body the game moved into a solid by its transform is pushed out the shortest way, and
        // stops moving into it.
        static void PushOut(Rigidbody2D rb, List<Collider2D> own, List<Collider2D> solids)
        {
            foreach (Collider2D o in own)
                foreach (Collider2D s in solids.Where(s => Touches(o, s)))
                {
                    var (a, b) = (o.Bounds(), s.Bounds());
                    if (!Overlap(a, b, -Skin)) continue;
                    float left = b.min.x - a.max.x, right = b.max.x - a.min.x, down = b.min.y - a.max.y, up = b.max.y - a.min.y;
                    float x = -left < right ? left : right, y = -down < up ? down : up;
                    Vector3 p = rb.transform.position;
                    if (Math.Abs(x) < Math.Abs(y))
                    {
                        rb.transform.position = new Vector3(p.x + x, p.y, p.z);
                        if (rb.velocity.x * x < 0) rb.velocity.x = 0;
                    }
                    else
                    {
                        rb.transform.position = new Vector3(p.x, p.y + y, p.z);
                        if (rb.velocity.y * y < 0) rb.velocity.y = 0;
                    }
                }
        }

        // How far the body's solid colliders may move along one axis before meeting another solid.
        static float Sweep(List<Collider2D> own, List<Collider2D> solids, float d, int axis)
        {
            if (d == 0f || own.Count == 0) return d;
            foreach (Collider2D o in own)
            {
                var a = o.Bounds();
                foreach (Collider2D s in solids.Where(s => Touches(o, s)))
                {
                    var b = s.Bounds();
                    float aMin = axis == 0 ? a.min.x : a.min.y, aMax = axis == 0 ? a.max.x : a.max.y;
                    float bMin = axis == 0 ? b.min.x : b.min.y, bMax = axis == 0 ? b.max.x : b.max.y;
                    float cMinA = axis == 0 ? a.min.y : a.min.x, cMaxA = axis == 0 ? a.max.y : a.max.x;
                    float cMinB = axis == 0 ? b.min.y : b.min.x, cMaxB = axis == 0 ? b.max.y : b.max.x;
                    if (!(cMinA < cMaxB - Skin && cMinB < cMaxA - Skin)) continue;
                    if (d > 0 && bMin >= aMax - Skin) d = Math.Min(d, Math.Max(0f, bMin - aMax));
                    if (d < 0 && bMax <= aMin + Skin) d = Math.Max(d, Math.Min(0f, bMax - aMin));
                }
            }
            return d;
        }

        // Moving bodies changes no collider's usability, so the step's list serves here too.
        static void UpdateContacts(List<Collider2D> all)
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            var bounds = all.ToDictionary(c => c, c => c.Bounds());
            foreach (Collider2D a in all.Where(c => c.attachedRigidbody != null))
                foreach (Collider2D b in all)
                {
                    if (a == b || a.attachedRigidbody == b.attachedRigidbody || !Touches(a, b)) continue;
                    if (!Overlap(bounds[a], bounds[b], a.isTrigger || b.isTrigger ? 0f : Skin * 5)) continue;
                    var key = Engine.Components.IndexOf(a) < Engine.Components.IndexOf(b) ? (a, b) : (b, a);
                    now.Add(key);
                }
            foreach (var key in contacts.Keys.Where(k => !now.Contains(k)).ToList())
            {
                bool trigger = contacts[key];
                contacts.Remove(key);
                Notify(key.Item1, key.Item2, trigger, false);
            }
            foreach (var key in now.Where(k => !contacts.ContainsKey(k)).ToList())
            {
                bool trigger = key.Item1.isTrigger || key.Item2.isTrigger;
                contacts[key] = trigger;
                Notify(key.Item1, key.Item2, trigger, true);
            }
        }

        static void Notify(Collider2D a, Collider2D b, bool trigger, bool enter)
        {
            string message = (trigger ? "OnTrigger" : "OnCollision") + (enter ? "Enter2D" : "Exit2D");
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                if (self.destroyed || other.destroyed) continue;
                object arg = trigger ? other : (object)new Collision2D { collider = other };
                Engine.SendToObject(self.gameObject, message, arg);
            }
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D { distance = float.MaxValue };
            float len = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            if (len == 0f) return new RaycastHit2D();
            Vector2 dir = direction / len;
            // Trigger colliders are never hit here, unlike Unity, where raycasts hit triggers
            // while Physics2D.queriesHitTriggers is true, as it is by default.
            foreach (Collider2D c in Engine.Components.OfType<Collider2D>().Where(c => c.Usable && !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0).ToList())
            {
                var (min, max) = c.Bounds();
                float tMin = 0f, tMax = distance;
                if (!Slab(origin.x, dir.x, min.x, max.x, ref tMin, ref tMax) || !Slab(origin.y, dir.y, min.y, max.y, ref tMin, ref tMax)) continue;
                if (tMin < best.distance) best = new RaycastHit2D { collider = c, distance = tMin };
            }
            return best.collider == null ? new RaycastHit2D() : best;
        }

        static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
        {
            if (Math.Abs(d) < 1e-8f) return o >= min && o <= max;
            float t1 = (min - o) / d, t2 = (max - o) / d;
            tMin = Math.Max(tMin, Math.Min(t1, t2));
            tMax = Math.Min(tMax, Math.Max(t1, t2));
            return tMin <= tMax;
        }

        public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results)
        {
            int n = 0;
            foreach (Collider2D c in Engine.Components.OfType<Collider2D>().Where(c => c.Usable).ToList())
            {
                var (min, max) = c.Bounds();
                if (n < results.Length && point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y) results[n++] = c;
            }
            return n;
        }
    }
}
