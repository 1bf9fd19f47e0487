// Stand-in for the Unity engine's 2D and 3D physics: bodies move by their velocity, colliders keep them
// from passing through each other and report the step where two first touch. No gravity, friction,
// bounce or rotation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum ForceMode { Force, Impulse }
    public enum RigidbodyConstraints2D { None = 0, FreezeAll = 7 }

    interface IBody
    {
        Vector3 Velocity { get; set; }
        float InverseMass { get; }
        void Step(float dt);
    }

    public sealed class Rigidbody2D : Component, IBody
    {
        Vector2 force;
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public RigidbodyConstraints2D constraints { get; set; }
        /// <summary>
        /// Only the exact FreezeAll value freezes the body; any other mix of flags, such as
        /// freezing a single axis, acts as None here, unlike Unity, which freezes each flagged
        /// axis.
        /// </summary>
        bool Frozen => constraints == RigidbodyConstraints2D.FreezeAll;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += Frozen ? Vector2.zero : force / mass;
            }
            else
            {
                this.force += force;
            }
        }

        /// <summary>As AddForce in Force mode: the stand-in gives no torque.</summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position) => AddForce(force);

        Vector3 IBody.Velocity { get => velocity; set => velocity = value; }
        float IBody.InverseMass => Frozen ? 0f : 1f / mass;

        void IBody.Step(float dt)
        {
            velocity = Frozen ? Vector2.zero : (velocity + force / mass * dt) / (1f + drag * dt);
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public sealed class Rigidbody : Component, IBody
    {
        Vector3 force;
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse)
            {
                velocity += force / mass;
            }
            else
            {
                this.force += force;
            }
        }

        Vector3 IBody.Velocity { get => velocity; set => velocity = value; }
        float IBody.InverseMass => 1f / mass;

        void IBody.Step(float dt)
        {
            velocity = (velocity + force / mass * dt) / (1f + drag * dt);
            force = Vector3.zero;
            transform.position += velocity * dt;
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();

        /// <summary>How far c lies outside this collider (negative inside), with the nearest point of
        /// it and the direction from there toward c.</summary>
        internal abstract float Gap(Vector2 c, out Vector2 point, out Vector2 normal);
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;

        internal override float Gap(Vector2 c, out Vector2 point, out Vector2 normal)
        {
            normal = Physics2D.Direction(c - (Vector2)transform.position, Vector2.up);
            point = (Vector2)transform.position + normal * radius;
            return Vector2.Distance(c, transform.position) - radius;
        }
    }

    /// <summary>An open chain: the last point is not joined back to the first.</summary>
    public sealed class EdgeCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        internal override float Gap(Vector2 c, out Vector2 point, out Vector2 normal)
        {
            float gap = float.MaxValue;
            point = normal = Vector2.up;
            Vector3 o = transform.position;
            Quaternion r = transform.rotation;
            for (int i = 1; i < points.Length; i++)
            {
                Vector2 a = o + r * points[i - 1], ab = (Vector2)(o + r * points[i]) - a;
                Vector2 q = a + ab * (ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(c - a, ab) / ab.sqrMagnitude) : 0f);
                if (Vector2.Distance(c, q) < gap)
                {
                    gap = Vector2.Distance(c, q);
                    point = q;
                    normal = Physics2D.Direction(c - q, Physics2D.Direction(new Vector2(-ab.y, ab.x), Vector2.up));
                }
            }
            return gap;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal abstract float Gap(Vector3 c, out Vector3 point, out Vector3 normal);
    }

    public sealed class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;

        internal override float Gap(Vector3 c, out Vector3 point, out Vector3 normal)
        {
            Vector3 d = c - transform.position;
            normal = d.magnitude > 1e-5f ? d / d.magnitude : Vector3.up;
            point = transform.position + normal * radius;
            return d.magnitude - radius;
        }
    }

    /// <summary>normal points from the other collider toward the one receiving the contact.</summary>
    public struct ContactPoint2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject { get; internal set; }
        public ContactPoint2D[] contacts { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get; internal set; }
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5 };

        /// <summary>Any name but the built-in ones gets the next free number from 8 when first asked.</summary>
        public static int NameToLayer(string layerName)
        {
            // An unknown name gets a new layer number instead of -1, which is what Unity returns
            // for a name that no layer has.
            if (!layers.TryGetValue(layerName, out int layer))
            {
                layers[layerName] = layer = Mathf.Max(7, layers.Values.Max()) + 1;
            }
            return layer;
        }
    }

    /// <summary>Steps 2D and 3D alike. A pair that touched stays touching within a small slop, so a body
    /// resting against another doesn't touch anew each step.</summary>
    public static class Physics2D
    {
        const float Slop = 0.001f;
        static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
        {
            return Live<Collider2D>().FirstOrDefault(c => c.enabled && (layerMask & 1 << c.gameObject.layer) != 0 && c.Gap(point, out _, out _) <= radius);
        }

        internal static Vector2 Direction(Vector2 d, Vector2 fallback) => d.magnitude > 1e-5f ? d / d.magnitude : fallback;

        static List<T> Live<T>() => Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToList();

        internal static void Step(float dt)
        {
            foreach (IBody body in Live<IBody>())
            {
                body.Step(dt);
            }
            // Trigger colliders are left out of the step entirely, so they neither block bodies
            // nor get OnTriggerEnter2D or OnTriggerEnter, unlike Unity, which sends those
            // messages.
            List<Component> shapes = Live<Component>().Where(c => c is Collider2D c2 ? c2.enabled && !c2.isTrigger : c is Collider c3 && c3.enabled && !c3.isTrigger).ToList();
            HashSet<(Component, Component)> was = touching;
            touching = new HashSet<(Component, Component)>();
            var enters = new List<(Component, Component, Vector3, Vector3)>();
            for (int i = 0; i < shapes.Count; i++)
            {
                for (int j = i + 1; j < shapes.Count; j++)
                {
                    Component a = shapes[i], b = shapes[j];
                    if (!(a is CircleCollider2D || a is SphereCollider))
                    {
                        (a, b) = (b, a);
                    }
                    IBody ba = Body(a), bb = Body(b);
                    float ia = ba?.InverseMass ?? 0f, ib = bb?.InverseMass ?? 0f;
                    bool old = was.Contains((a, b)) || was.Contains((b, a));
                    if (ia + ib <= 0f || a.gameObject == b.gameObject || (ba != null && ba == bb) || !Probe(a, b, out float depth, out Vector3 point, out Vector3 n) || depth < (old ? -Slop : 0f))
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    float shift = Mathf.Max(depth, 0f) / (ia + ib);
                    float closing = Mathf.Min(Vector3.Dot(Velocity(ba, ia) - Velocity(bb, ib), n) / (ia + ib), 0f);
                    Push(ba, ia, n * shift, -n * closing);
                    Push(bb, ib, -n * shift, n * closing);
                    if (!old)
                    {
                        enters.Add((a, b, point - n * shift * ib, n));
                    }
                }
            }
            // Only the enter message is ever sent; unlike Unity, there is no OnCollisionStay or
            // OnCollisionExit, in 2D or 3D.
            foreach ((Component a, Component b, Vector3 point, Vector3 n) in enters)
            {
                Send(a, b, point, n);
                Send(b, a, point, -n);
            }
        }

        static IBody Body(Component c) => c is Collider2D c2 ? c2.attachedRigidbody : c.GetComponent<Rigidbody>();
        static Vector3 Velocity(IBody body, float inverseMass) => inverseMass > 0f ? body.Velocity : Vector3.zero;

        /// <summary>Moves a movable body by its share of the separation and of the closing velocity.</summary>
        static void Push(IBody body, float inverseMass, Vector3 shift, Vector3 kick)
        {
            if (inverseMass > 0f)
            {
                ((Component)body).transform.position += shift * inverseMass;
                body.Velocity += kick * inverseMass;
            }
        }

        /// <summary>Depth of round a into b, the touching point on b and the normal from b toward a.</summary>
        static bool Probe(Component a, Component b, out float depth, out Vector3 point, out Vector3 normal)
        {
            depth = 0f;
            point = normal = Vector3.zero;
            if (a is CircleCollider2D circle && b is Collider2D other)
            {
                depth = circle.radius - other.Gap(circle.transform.position, out Vector2 p, out Vector2 n);
                point = p;
                normal = n;
                return true;
            }
            if (a is SphereCollider sphere && b is Collider other3)
            {
                depth = sphere.radius - other3.Gap(sphere.transform.position, out point, out normal);
                return true;
            }
            return false;
        }

        static void Send(Component self, Component other, Vector3 point, Vector3 normal)
        {
            if (!self.gameObject.activeInHierarchy)
            {
                return;
            }
            object hit = other is Collider2D c2
                ? new Collision2D { collider = c2, gameObject = c2.gameObject, contacts = new[] { new ContactPoint2D { point = point, normal = normal } } }
                : new Collision { collider = (Collider)other, gameObject = other.gameObject, contacts = new[] { new ContactPoint { point = point, normal = normal } } };
            foreach (Behaviour behaviour in self.gameObject.GetComponents<Behaviour>())
            {
                Engine.Call(behaviour, hit is Collision2D ? "OnCollisionEnter2D" : "OnCollisionEnter", hit);
            }
        }
    }
}
