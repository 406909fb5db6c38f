// Stand-in for the Unity engine (UnityEngine): only what the game's scripts and the host use.
// Plain 2D physics: colliders (circle, axis-aligned box), kinematic rigidbodies and trigger enter/exit messages (exits also
// for a collider destroyed or deactivated inside a trigger, as with Physics2D.callbacksOnDisable on).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Collider2D : Behaviour
    {
        [SerializeField] bool m_IsTrigger;

        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }

        internal override void OnAttached() => Engine.colliders.Add(this);
    }

    /// <summary>World radius = radius * max(|lossyScale.x|, |lossyScale.y|), centred on the transform.</summary>
    public class CircleCollider2D : Collider2D
    {
        [SerializeField] float m_Radius = 0.5f;
        public float radius { get => m_Radius; set => m_Radius = value; }
    }

    /// <summary>World half-extents = size * |lossyScale| / 2, axis-aligned (rotation ignored), centred on the transform.</summary>
    public class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get => m_Size; set => m_Size = value; }
    }

    /// <summary>Moves by velocity * deltaTime and turns by angularVelocity * deltaTime each physics step; mass 1.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        /// <summary>Degrees per second.</summary>
        public float angularVelocity { get; set; }

        /// <summary>The z angle in degrees, reflected on the transform.</summary>
        public float rotation
        {
            get => transform.rotation.eulerAngles.z;
            set => transform.rotation = Quaternion.Euler(0f, 0f, value);
        }

        /// <summary>Sets the transform's position at once (z kept); nothing while Time.timeScale is 0.</summary>
        public void MovePosition(Vector2 position)
        {
            if (Time.timeScale == 0f) return;
            var p = transform.position;
            transform.position = new Vector3(position.x, position.y, p.z);
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;

        internal override void OnAttached() => Engine.bodies.Add(this);
    }

    static class PhysicsWorld
    {
        struct Shape { public Collider2D c; public Object body; public bool trigger, circle; public float x, y, r, hx, hy; }

        static List<(Collider2D, Collider2D)> previous = new List<(Collider2D, Collider2D)>();
        static HashSet<(long, long)> previousKeys = new HashSet<(long, long)>();
        static readonly List<Shape> shapes = new List<Shape>();

        internal static void Clear() { previous.Clear(); previousKeys.Clear(); }

        static bool Live(Collider2D c) => !c.destroyed && c.enabledFlag && !c.go.isAsset && c.go.activeInHierarchy;

        internal static void Step(float dt)
        {
            foreach (var rb in Engine.bodies.ToArray())
            {
                if (rb.destroyed || rb.go.isAsset || !rb.go.activeInHierarchy) continue;
                if (rb.velocity.x != 0f || rb.velocity.y != 0f) rb.transform.position += (Vector3)(rb.velocity * dt);
                if (rb.angularVelocity != 0f) rb.rotation += rb.angularVelocity * dt;
            }

            shapes.Clear();
            foreach (var c in Engine.colliders)
            {
                if (!Live(c)) continue;
                var t = c.transform;
                Vector3 p = t.position, s = t.lossyScale;
                var sh = new Shape { c = c, trigger = c.isTrigger, x = p.x, y = p.y };
                sh.body = (Object)c.GetComponentInParent<Rigidbody2D>() ?? c.go;
                if (c is CircleCollider2D cc) { sh.circle = true; sh.r = cc.radius * System.Math.Max(System.Math.Abs(s.x), System.Math.Abs(s.y)); }
                else if (c is BoxCollider2D bc) { sh.hx = bc.size.x * System.Math.Abs(s.x) / 2f; sh.hy = bc.size.y * System.Math.Abs(s.y) / 2f; }
                else continue;
                shapes.Add(sh);
            }

            var current = new List<(Collider2D, Collider2D)>();
            var currentKeys = new HashSet<(long, long)>();
            var enters = new List<(Collider2D, Collider2D)>();
            var all = shapes.ToArray();
            for (int i = 0; i < all.Length; i++)
            {
                ref Shape a = ref all[i];
                for (int j = i + 1; j < all.Length; j++)
                {
                    ref Shape b = ref all[j];
                    if (!a.trigger && !b.trigger) continue;
                    if (ReferenceEquals(a.body, b.body) || !Overlap(in a, in b)) continue;
                    var key = (a.c.id, b.c.id);
                    current.Add((a.c, b.c));
                    currentKeys.Add(key);
                    if (!previousKeys.Contains(key)) enters.Add((a.c, b.c));
                }
            }

            // Exits (pairs that stopped overlapping, or whose collider was destroyed or deactivated) to the live
            // colliders, then enters; in collider order.
            foreach (var (a, b) in previous)
                if (!currentKeys.Contains((a.id, b.id)))
                {
                    if (Live(a)) Send(a, Msg.OnTriggerExit2D, b);
                    if (Live(b)) Send(b, Msg.OnTriggerExit2D, a);
                }
            foreach (var (a, b) in enters)
            {
                if (!Live(a) || !Live(b)) { currentKeys.Remove((a.id, b.id)); current.Remove((a, b)); continue; }
                Send(a, Msg.OnTriggerEnter2D, b);
                Send(b, Msg.OnTriggerEnter2D, a);
            }
            previous = current;
            previousKeys = currentKeys;
        }

        // To every MonoBehaviour on the receiving collider's own GameObject.
        static void Send(Collider2D to, int msg, Collider2D other)
        {
            foreach (var c in to.go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Msg.Send(mb, msg, other);
        }

        static bool Overlap(in Shape a, in Shape b)
        {
            float dx = b.x - a.x, dy = b.y - a.y;
            if (a.circle && b.circle) { float r = a.r + b.r; return dx * dx + dy * dy < r * r; }
            if (!a.circle && !b.circle) return System.Math.Abs(dx) < a.hx + b.hx && System.Math.Abs(dy) < a.hy + b.hy;
            return a.circle ? CircleBox(in a, in b) : CircleBox(in b, in a);
        }

        static bool CircleBox(in Shape circle, in Shape box)
        {
            float cx = System.Math.Clamp(circle.x, box.x - box.hx, box.x + box.hx) - circle.x;
            float cy = System.Math.Clamp(circle.y, box.y - box.hy, box.y + box.hy) - circle.y;
            return cx * cx + cy * cy < circle.r * circle.r;
        }
    }
}
