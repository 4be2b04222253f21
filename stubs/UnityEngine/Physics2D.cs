// Stand-in for Unity's 2D physics, plain: bodies move by their velocity (and gravity), overlapping colliders get
// trigger/collision enter, stay and exit messages. No collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, gravityScale = 1, mass = 1;
        public RigidbodyType2D bodyType;
        public bool simulated = true, freezeRotation;
        bool _sleeping;
        public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public bool IsSleeping() { return _sleeping; }
        public void Sleep() { _sleeping = true; }
        public void WakeUp() { _sleeping = false; }

        internal void Step(float dt)
        {
            if (!simulated || _sleeping || bodyType == RigidbodyType2D.Static) return;
            if (bodyType == RigidbodyType2D.Dynamic) velocity += Physics2D.gravity * gravityScale * dt;
            var p = transform.position;
            transform.position = new Vector3(p.x + velocity.x * dt, p.y + velocity.y * dt, p.z);
            if (angularVelocity != 0 && !freezeRotation) transform.Rotate(0, 0, angularVelocity * dt);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
        protected virtual Vector2 LocalSize { get { return Vector2.one; } }
        public Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                var size = LocalSize;
                return new Bounds(transform.TransformPoint(offset), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }
        /// <summary>
        /// The point is tested against the axis-aligned bounding box, so circles and polygons count
        /// as filled boxes and rotation is ignored; Unity tests the collider's actual shape.
        /// </summary>
        public bool OverlapPoint(Vector2 p) { return bounds.Contains(new Vector3(p.x, p.y, bounds.center.z)); }
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        protected override Vector2 LocalSize { get { return size; } }
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        protected override Vector2 LocalSize { get { return new Vector2(radius * 2, radius * 2); } }
    }
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, 0.5f) };
        protected override Vector2 LocalSize
        {
            get { return new Vector2(points.Max(p => p.x) - points.Min(p => p.x), points.Max(p => p.y) - points.Min(p => p.y)); }
        }
    }

    public class PointEffector2D : Behaviour { }

    /// <summary>3D physics: the scene has no 3D colliders, so a ray hits nothing.</summary>
    public static class Physics
    {
        public static bool Raycast(Ray ray) { return false; }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static readonly HashSet<(Collider2D, Collider2D)> _touching = new HashSet<(Collider2D, Collider2D)>();

        static IEnumerable<Collider2D> Colliders()
        {
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled);
        }

        internal static void Clear() { _touching.Clear(); }

        internal static void Step(float dt)
        {
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>()) rb.Step(dt);
            var cs = Colliders().ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cs.Count; i++)
                for (int j = i + 1; j < cs.Count; j++)
                {
                    var a = cs[i]; var b = cs[j];
                    if (a.gameObject == b.gameObject || (a.attachedRigidbody == null && b.attachedRigidbody == null)) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            foreach (var p in now) Send(p, _touching.Contains(p) ? "Stay" : "Enter");
            foreach (var p in _touching.Where(p => !now.Contains(p)).ToList()) if (p.Item1 && p.Item2) Send(p, "Exit");
            _touching.Clear();
            _touching.UnionWith(now);
        }

        static void Send((Collider2D, Collider2D) p, string phase)
        {
            var (a, b) = p;
            if (a.isTrigger || b.isTrigger)
            {
                if (a) EngineLoop.SendMessageAll(a.gameObject, "OnTrigger" + phase + "2D", b);
                if (b && a) EngineLoop.SendMessageAll(b.gameObject, "OnTrigger" + phase + "2D", a);
            }
            else
            {
                if (a) EngineLoop.SendMessageAll(a.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = b });
                if (b && a) EngineLoop.SendMessageAll(b.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = a });
            }
        }

        /// <summary>The topmost (nearest the camera, last made) collider's object under a screen point.</summary>
        internal static GameObject ObjectAt(Camera cam, Vector3 screen)
        {
            if (cam == null) return null;
            var hit = Raycast(cam.ScreenToWorldPoint(screen), Vector2.zero);
            return hit.collider != null ? hit.collider.gameObject : null;
        }

        /// <summary>
        /// The direction is ignored: only enabled colliders whose bounding box contains the origin
        /// are hit, the one with the lowest z first and then the one with the highest instance ID,
        /// and the hit point is the origin itself. Unity instead casts along the direction and
        /// reports the first collider met.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            var hit = Colliders().Where(c => c.OverlapPoint(origin)).OrderBy(c => c.transform.position.z).ThenByDescending(c => c.GetInstanceID()).FirstOrDefault();
            return new RaycastHit2D { collider = hit, point = origin };
        }
        public static Collider2D OverlapPoint(Vector2 p) { return Raycast(p, Vector2.zero).collider; }
    }
}
