// Stand-in for the Unity engine's 2D physics, not the engine itself: bodies, box colliders, their
// messages and the ray cast, written from the calls that src/ makes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;
        public float mass = 1f;
        internal Vector2 force;

        // Velocity += force / mass · Δt at the next step.
        public void AddForce(Vector2 force)
        {
            this.force += force;
        }
    }

    public class Collider2D : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);
        public Vector2 offset;

        // The world box, centre and half size, following the object's position and z rotation.
        internal (Vector2 centre, Vector2 half) World()
        {
            float angle = transform.angle;
            double radians = angle * Math.PI / 180;
            float cos = Math.Abs((float)Math.Cos(radians)), sin = Math.Abs((float)Math.Sin(radians));
            return (transform.position + Transform.Turn(offset, angle), new Vector2(cos * size.x + sin * size.y, sin * size.x + cos * size.y) / 2f);
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        private const float Gravity = -9.81f;
        private static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        private static HashSet<(BoxCollider2D, BoxCollider2D)> overlapping = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        private static List<BoxCollider2D> Colliders()
        {
            return Engine.objects.SelectMany(o => o.components).OfType<BoxCollider2D>().Where(c => c.enabled).ToList();
        }

        // The body that a collider belongs to: on its object, or on the nearest parent with one.
        private static Rigidbody2D Body(Component component)
        {
            for (Transform t = component.transform; t != null; t = t.parent)
            {
                var body = t.GetComponent<Rigidbody2D>();
                if (body != null) return body;
            }
            return null;
        }

        private static bool Dynamic(Rigidbody2D body) => body != null && !body.isKinematic;

        private static bool FrozenX(Rigidbody2D body) => (body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0;

        // How deep two boxes overlap on each axis; negative is the gap between them.
        private static Vector2 Depth(BoxCollider2D a, BoxCollider2D b)
        {
            var (ca, ha) = a.World();
            var (cb, hb) = b.World();
            return new Vector2(ha.x + hb.x - Math.Abs(ca.x - cb.x), ha.y + hb.y - Math.Abs(ca.y - cb.y));
        }

        private static bool Overlap(BoxCollider2D a, BoxCollider2D b, float by)
        {
            Vector2 depth = Depth(a, b);
            return depth.x > by && depth.y > by;
        }

        internal static void Step()
        {
            float dt = Time.deltaTime, cap = 0.3f / dt;
            List<BoxCollider2D> colliders = Colliders();
            var bodyOf = colliders.ToDictionary(c => c, c => Body(c));
            var bodies = Engine.objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(Dynamic).ToList();
            foreach (var body in bodies)
            {
                Vector2 v = body.velocity + body.force / body.mass * dt + new Vector2(0f, Gravity * dt);
                body.force = Vector2.zero;
                if (FrozenX(body)) v.x = 0f;
                float speed = (float)Math.Sqrt(v.x * v.x + v.y * v.y);
                body.velocity = speed > cap ? v * (cap / speed) : v;
                body.transform.position += (Vector3)(body.velocity * dt);
            }

            // Bodies that never move sideways settle first, then the lower before the higher; each is
            // pushed out of the colliders without a dynamic body or with one that has settled.
            var settled = new HashSet<Rigidbody2D>();
            foreach (var body in bodies.OrderBy(b => FrozenX(b) ? 0 : 1).ThenBy(b => b.transform.position.y))
            {
                var solid = colliders.Where(c => !c.isTrigger && bodyOf[c] != body && (!Dynamic(bodyOf[c]) || settled.Contains(bodyOf[c]))).ToList();
                foreach (var own in colliders.Where(c => !c.isTrigger && bodyOf[c] == body))
                {
                    // The deepest first, so that a body never snags at the seam between two tiles.
                    foreach (var other in solid.Where(o => Overlap(own, o, 1e-5f)).OrderByDescending(o => Depth(own, o).x * Depth(own, o).y).ToList())
                    {
                        PushOut(body, own, other, solid);
                    }
                }
                settled.Add(body);
            }

            var nowTouching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            var nowOverlapping = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (bodyOf[a] != null && bodyOf[a] == bodyOf[b]) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (Overlap(a, b, 0f)) nowOverlapping.Add((a, b));
                    }
                    else if ((Dynamic(bodyOf[a]) || Dynamic(bodyOf[b])) && Overlap(a, b, -0.005f))
                    {
                        nowTouching.Add((a, b));
                    }
                }
            }
            Notify(ref touching, nowTouching, "OnCollision", c => new Collision2D { gameObject = c.gameObject });
            Notify(ref overlapping, nowOverlapping, "OnTrigger", c => c);
        }

        // Out of the other collider the shorter way, unless the body never moves sideways or that
        // way runs into another collider that it would have to leave sideways too; that part of its
        // velocity becomes 0.
        private static void PushOut(Rigidbody2D body, BoxCollider2D own, BoxCollider2D other, List<BoxCollider2D> solid)
        {
            Vector2 depth = Depth(own, other);
            if (depth.x <= 1e-5f || depth.y <= 1e-5f) return;
            Vector2 away = own.World().centre - other.World().centre;
            Vector3 start = body.transform.position;
            if (depth.x < depth.y && !FrozenX(body))
            {
                body.transform.position = start + new Vector3(Math.Sign(away.x) * depth.x, 0f, 0f);
                if (!solid.Any(o => o != other && Overlap(own, o, 1e-5f) && Depth(own, o).x < Depth(own, o).y))
                {
                    body.velocity.x = 0f;
                    return;
                }
            }
            body.transform.position = start + new Vector3(0f, away.y < 0f ? -depth.y : depth.y, 0f);
            body.velocity.y = 0f;
        }

        // Exit for the pairs that parted or whose collider was disabled, Enter for the new ones,
        // Stay for all, each to the behaviours of both objects.
        private static void Notify(ref HashSet<(BoxCollider2D, BoxCollider2D)> before, HashSet<(BoxCollider2D, BoxCollider2D)> now, string message, Func<BoxCollider2D, object> arg)
        {
            foreach (var (a, b) in before.Where(p => !now.Contains(p) && p.Item1.live && p.Item2.live))
            {
                Engine.Send(a.gameObject, message + "Exit2D", arg(b));
                Engine.Send(b.gameObject, message + "Exit2D", arg(a));
            }
            foreach (var (a, b) in now)
            {
                if (!before.Contains((a, b)))
                {
                    Engine.Send(a.gameObject, message + "Enter2D", arg(b));
                    Engine.Send(b.gameObject, message + "Enter2D", arg(a));
                }
                Engine.Send(a.gameObject, message + "Stay2D", arg(b));
                Engine.Send(b.gameObject, message + "Stay2D", arg(a));
            }
            before = now;
        }

        // The nearest enabled collider that the ray meets, also one that it starts in.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (var collider in Colliders())
            {
                var (centre, half) = collider.World();
                float enter = 0f, leave = distance;
                if (Slab(origin.x - centre.x, direction.x, half.x, ref enter, ref leave) && Slab(origin.y - centre.y, direction.y, half.y, ref enter, ref leave) && enter < nearest)
                {
                    nearest = enter;
                    hit.collider = collider;
                }
            }
            return hit;
        }

        // Narrows [enter, leave] to where the ray is within half of the centre on one axis.
        private static bool Slab(float from, float direction, float half, ref float enter, ref float leave)
        {
            if (Math.Abs(direction) < 1e-9f) return Math.Abs(from) <= half;
            float t1 = (-half - from) / direction, t2 = (half - from) / direction;
            enter = Math.Max(enter, Math.Min(t1, t2));
            leave = Math.Min(leave, Math.Max(t1, t2));
            return enter <= leave;
        }
    }
}
