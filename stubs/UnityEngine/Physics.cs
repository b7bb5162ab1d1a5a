// Stand-in for the Unity engine: plain 2D physics (boxes, bodies, contacts, raycasts, layers), written from the game's callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }

        /// <summary>
        /// An unknown layer name gets a new layer number here and keeps it: at least 8, and one
        /// above the highest number so far. Unity's NameToLayer returns -1 for a layer that is not
        /// defined.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out int layer))
            {
                layer = Math.Max(8, layers.Values.Max() + 1);
                layers[layerName] = layer;
            }
            return layer;
        }

        /// <summary>
        /// An unknown name sets the bit of a newly made layer here, through NameToLayer, where
        /// Unity's GetMask leaves that name out.
        /// </summary>
        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
        }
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
                    Rigidbody2D body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal virtual Vector2 BoxSize
        {
            get { return Vector2.zero; }
        }

        internal bool Working
        {
            get { return enabled && Alive && owner.InScene && owner.activeInHierarchy; }
        }

        internal Vector2 Center
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return transform.position + transform.rotation * new Vector3(offset.x * s.x, offset.y * s.y, 0);
            }
        }

        internal Vector2 HalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(BoxSize.x * s.x) / 2, Math.Abs(BoxSize.y * s.y) / 2);
            }
        }

        internal float Angle
        {
            get { return transform.eulerAngles.z * Mathf.Deg2Rad; }
        }

        public Bounds bounds
        {
            get
            {
                Vector2 h = HalfSize;
                float c = Math.Abs(Mathf.Cos(Angle)), s = Math.Abs(Mathf.Sin(Angle));
                Vector2 e = new Vector2(c * h.x + s * h.y, s * h.x + c * h.y);
                return new Bounds(Center, new Vector3(e.x * 2, e.y * 2, 0));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 BoxSize
        {
            get { return size; }
        }
    }

    public enum RigidbodyConstraints2D
    {
        None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;
        public bool isKinematic;
        public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force)
        {
            if (isKinematic)
            {
                return;
            }
            velocity += force / mass * Time.fixedDeltaTime;
            Freeze();
        }

        internal void Freeze()
        {
            if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0)
            {
                velocity.x = 0;
            }
            if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0)
            {
                velocity.y = 0;
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }

        public Transform transform
        {
            get { return collider.transform; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public Vector2 point;
        public Vector2 normal;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        const float contactOffset = 0.02f, friction = 0.4f;

        static IEnumerable<Collider2D> Colliders()
        {
            return Host.components.OfType<Collider2D>().Where(c => c.Working).ToList();
        }

        static Vector2 Rotate(Vector2 v, float angle)
        {
            float c = Mathf.Cos(angle), s = Mathf.Sin(angle);
            return new Vector2(c * v.x - s * v.y, s * v.x + c * v.y);
        }

        // Ray against a turned box, in the box's own axes (slab test).
        static bool Cast(Collider2D box, Vector2 origin, Vector2 dir, out float distance, out Vector2 normal)
        {
            float angle = box.Angle;
            Vector2 o = Rotate(origin - box.Center, -angle), d = Rotate(dir, -angle), h = box.HalfSize;
            distance = 0;
            normal = -dir;
            if (Math.Abs(o.x) <= h.x && Math.Abs(o.y) <= h.y)
            {
                return true;
            }
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            Vector2 local = Vector2.zero;
            for (int axis = 0; axis < 2; axis++)
            {
                float oa = axis == 0 ? o.x : o.y, da = axis == 0 ? d.x : d.y, ha = axis == 0 ? h.x : h.y;
                if (Math.Abs(da) < 1e-9f)
                {
                    if (Math.Abs(oa) > ha)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-ha - oa) / da, t2 = (ha - oa) / da;
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    local = axis == 0 ? new Vector2(-Math.Sign(da), 0) : new Vector2(0, -Math.Sign(da));
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (near > far || near < 0)
            {
                return false;
            }
            distance = near;
            normal = Rotate(local, angle);
            return true;
        }

        /// <summary>
        /// The default mask of -1 takes in every layer here, Ignore Raycast included, while Unity's
        /// default, Physics2D.DefaultRaycastLayers, leaves that layer out.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
        {
            Vector2 dir = direction.normalized;
            RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & 1 << c.gameObject.layer) != 0 && Cast(c, origin, dir, out float d, out Vector2 n) && d <= distance && d < best.distance)
                {
                    best = new RaycastHit2D { collider = c, distance = d, normal = n, point = origin + dir * d };
                }
            }
            return best.collider == null ? new RaycastHit2D() : best;
        }

        /// <summary>
        /// As with Raycast, the default mask of -1 includes the Ignore Raycast layer, which Unity's
        /// default mask skips.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
        {
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0)
                {
                    continue;
                }
                Vector2 local = Rotate(point - c.Center, -c.Angle), h = c.HalfSize;
                Vector2 nearest = new Vector2(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y));
                if ((local - nearest).magnitude <= radius)
                {
                    return c;
                }
            }
            return null;
        }

        static float Gap(Bounds a, Bounds b)
        {
            return Math.Max(Math.Max(a.min.x - b.max.x, b.min.x - a.max.x), Math.Max(a.min.y - b.max.y, b.min.y - a.max.y));
        }

        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Colliders().ToList();
            foreach (Rigidbody2D body in Host.components.OfType<Rigidbody2D>().Where(b => b.Alive && b.owner.InScene && b.owner.activeInHierarchy).ToList())
            {
                if (!body.isKinematic)
                {
                    body.velocity += new Vector2(0, -9.81f) * body.gravityScale * dt;
                }
                body.Freeze();
                body.transform.position += (Vector3)(body.velocity * dt);
                if (!body.isKinematic)
                {
                    PushOut(body, colliders);
                }
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    // A pair counts as touching when its axis-aligned bounds come within the
                    // contact offset, not by the colliders' turned shapes as in Unity.
                    if ((ra != null || rb != null) && ra != rb && a.gameObject != b.gameObject && Gap(a.bounds, b.bounds) <= contactOffset)
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach ((Collider2D, Collider2D) pair in contacts.Where(p => !now.Contains(p)).ToList())
            {
                contacts.Remove(pair);
                Tell(pair.Item1, pair.Item2, "Exit");
            }
            foreach ((Collider2D, Collider2D) pair in now)
            {
                bool trigger = pair.Item1.isTrigger || pair.Item2.isTrigger;
                // A pair that stays in contact gets a Stay message only when one side is a
                // trigger, while Unity also sends OnCollisionStay2D on each step for solid
                // contacts that last.
                if (contacts.Add(pair))
                {
                    Tell(pair.Item1, pair.Item2, "Enter");
                }
                else if (trigger)
                {
                    Tell(pair.Item1, pair.Item2, "Stay");
                }
            }
        }

        // Pushes a body out of the solids it overlaps, and stops its motion into those it touches (within the contact
        // offset) before any collision message; the default friction (0.4) takes from its speed along the surface.
        static void PushOut(Rigidbody2D body, List<Collider2D> colliders)
        {
            foreach (Collider2D mine in colliders.Where(c => c.attachedRigidbody == body && !c.isTrigger))
            {
                foreach (Collider2D other in colliders.Where(c => !c.isTrigger && c.attachedRigidbody != body && c.Working))
                {
                    Bounds a = mine.bounds, b = other.bounds;
                    float dx = Math.Min(a.max.x - b.min.x, b.max.x - a.min.x);
                    float dy = Math.Min(a.max.y - b.min.y, b.max.y - a.min.y);
                    if (Math.Min(dx, dy) < -contactOffset || (body.constraints & (dy <= dx ? RigidbodyConstraints2D.FreezePositionY : RigidbodyConstraints2D.FreezePositionX)) != 0)
                    {
                        continue;
                    }
                    if (dy <= dx)
                    {
                        float sign = a.center.y >= b.center.y ? 1 : -1;
                        body.transform.position += new Vector3(0, Math.Max(dy, 0) * sign, 0);
                        if (body.velocity.y * sign < 0)
                        {
                            body.velocity.x = Rub(body.velocity.x, body.velocity.y);
                            body.velocity.y = 0;
                        }
                    }
                    else
                    {
                        float sign = a.center.x >= b.center.x ? 1 : -1;
                        body.transform.position += new Vector3(Math.Max(dx, 0) * sign, 0, 0);
                        if (body.velocity.x * sign < 0)
                        {
                            body.velocity.y = Rub(body.velocity.y, body.velocity.x);
                            body.velocity.x = 0;
                        }
                    }
                }
            }
        }

        // Friction takes 0.4 of the speed lost into a surface from the speed along it, down to rest.
        static float Rub(float along, float into)
        {
            return Math.Sign(along) * Math.Max(0, Math.Abs(along) - friction * Math.Abs(into));
        }

        static void Tell(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Notify(a, b, trigger, phase);
            Notify(b, a, trigger, phase);
        }

        // Sends the message to the collider's object and to its body's object.
        static void Notify(Collider2D self, Collider2D other, bool trigger, string phase)
        {
            if (!self.Alive)
            {
                return;
            }
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            object argument = trigger ? (object)other : new Collision2D { collider = other };
            List<GameObject> targets = new List<GameObject> { self.gameObject };
            Rigidbody2D body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
            {
                targets.Add(body.gameObject);
            }
            foreach (GameObject g in targets.Where(g => g.InScene && g.activeInHierarchy))
            {
                foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
                {
                    Host.Send(m, message, argument);
                }
            }
        }
    }
}
