// Stand-in for Unity's engine API, not Unity: plain 2D physics with axis-aligned boxes; contacts don't block.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Bodies only move by their velocity: there is no gravity here, while Unity's bodies fall
    /// under a gravityScale of 1 by default.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 half => new Vector2(0, 0);
        internal Vector2 center => (Vector2)transform.position + offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 half => size * 0.5f;
    }

    public class Collision2D
    {
        public Collision2D(GameObject gameObject) => this.gameObject = gameObject;
        public GameObject gameObject { get; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();

        // The nearest collider the ray crosses within the distance, triggers included, leaving out those that hold the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var hit = new RaycastHit2D();
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y), nearest = distance;
            if (length == 0) return hit;
            foreach (var c in Colliders())
            {
                var (x0, x1) = Slab(origin.x, direction.x / length, c.center.x, c.half.x);
                var (y0, y1) = Slab(origin.y, direction.y / length, c.center.y, c.half.y);
                float enter = Math.Max(x0, y0), exit = Math.Min(x1, y1);
                // The enter > 0 test drops colliders that hold the origin, which Unity reports by
                // default.
                if (enter > 0 && enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hit.collider = c;
                }
            }
            return hit;
        }

        static (float, float) Slab(float origin, float direction, float center, float half)
        {
            if (direction == 0) return Math.Abs(origin - center) <= half ? (float.NegativeInfinity, float.PositiveInfinity) : (1, 0);
            float a = (center - half - origin) / direction, b = (center + half - origin) / direction;
            return (Math.Min(a, b), Math.Max(a, b));
        }

        // Moves the bodies, then sends the contact messages of overlapping pairs under different roots, one side moving.
        internal static void Simulate()
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            var colliders = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.transform.root != b.transform.root && (Moves(a) || Moves(b))
                        && Math.Abs(a.center.x - b.center.x) < a.half.x + b.half.x && Math.Abs(a.center.y - b.center.y) < a.half.y + b.half.y)
                        now.Add((a, b));
                }
            foreach (var (a, b) in now)
            {
                bool trigger = a.isTrigger || b.isTrigger, fresh = !touching.Contains((a, b));
                if (trigger && fresh) Both(a, b, "OnTriggerEnter2D");
                if (trigger) Both(a, b, "OnTriggerStay2D");
                else if (fresh)
                {
                    Tell(a, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                    Tell(b, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                }
            }
            foreach (var (a, b) in touching.Where(pair => !now.Contains(pair)).ToList())
                if (a.isTrigger || b.isTrigger) Both(a, b, "OnTriggerExit2D");
            touching = now;
        }

        static bool Moves(Collider2D c) => c.GetComponentInParent<Rigidbody2D>() != null;

        static void Both(Collider2D a, Collider2D b, string message)
        {
            Tell(a, message, b);
            Tell(b, message, a);
        }

        static void Tell(Collider2D to, string message, object about)
        {
            if (!to.destroyed)
                foreach (var m in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Send(m, message, about);
        }
    }
}
