// Stand-in for the engine's (Unity 5) physics, kept plain: sphere, world-axis box and upright capsule colliders,
// rays and overlaps, trigger and collision messages, bodies moved by velocity with gravity and a floor, and
// navigation agents walking straight. No solver and no rotation physics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class PhysicMaterial : Object { }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public abstract class Collider : Component
    {
        [SerializeField] internal bool enabledFlag = true;
        public bool isTrigger;
        public PhysicMaterial material;
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public Rigidbody attachedRigidbody
        {
            get { foreach (GameObject g in gameObject.Up()) { var r = g.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        internal bool Live { get { return enabledFlag && !destroyed && gameObject.activeInHierarchy && !gameObject.isAsset; } }
        // the shape as a segment with a radius (sphere, capsule) or a world-axis box
        internal virtual bool IsBox { get { return false; } }
        internal Vector3 lo, hi; internal float r;
        internal abstract void Shape();
        internal float Distance(Vector3 p)
        {
            if (IsBox) { Vector3 c = Vector3.Max(lo, Vector3.Min(hi, p)); return (p - c).magnitude; }
            return (p - Closest(p)).magnitude - r;
        }
        internal Vector3 Closest(Vector3 p) { return new Vector3(lo.x, Mathf.Clamp(p.y, lo.y, hi.y), lo.z); }
        internal float Bottom { get { return IsBox ? lo.y : lo.y - r; } }
        internal float Top { get { return IsBox ? hi.y : hi.y + r; } }
        internal float Gap(Collider o)
        {
            if (IsBox && o.IsBox)
            {
                float d = 0;
                for (int i = 0; i < 3; i++) d = Math.Max(d, Math.Max(lo[i] - o.hi[i], o.lo[i] - hi[i]));
                return d;
            }
            if (IsBox) return o.Gap(this);
            if (!o.IsBox)
            {
                float dx = lo.x - o.lo.x, dz = lo.z - o.lo.z, dy = Math.Max(0, Math.Max(lo.y - o.hi.y, o.lo.y - hi.y));
                return (float)Math.Sqrt(dx * dx + dz * dz + dy * dy) - r - o.r;
            }
            float best = float.MaxValue;
            for (int i = 0; i <= 10; i++) best = Math.Min(best, o.Distance(new Vector3(lo.x, lo.y + (hi.y - lo.y) * i / 10f, lo.z)) - r);
            return best;
        }
        internal bool Ray(Vector3 o, Vector3 d, out float t, out Vector3 n)
        {
            t = 0; n = -d;
            if (IsBox)
            {
                float tmin = 0, tmax = float.MaxValue; int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                    float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
                    if (a > b) { float s = a; a = b; b = s; }
                    if (a > tmin) { tmin = a; axis = i; }
                    tmax = Math.Min(tmax, b);
                    if (tmin > tmax) return false;
                }
                t = tmin; n = Vector3.zero; if (axis >= 0) n[axis] = -Math.Sign(d[axis]);
                return true;
            }
            // march to the surface of the segment-with-radius (exact enough for spheres and upright capsules)
            float travelled = 0;
            for (int i = 0; i < 200; i++)
            {
                Vector3 p = o + d * travelled;
                float dist = Distance(p);
                if (dist < 1e-4f) { t = travelled; n = (p - Closest(p)).normalized; return true; }
                travelled += dist;
                if (travelled > 1e5f) return false;
            }
            return false;
        }
        protected float MaxScale { get { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override void Shape() { lo = hi = transform.TransformPoint(center); r = radius * MaxScale; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override bool IsBox { get { return true; } }
        /// <summary>
        /// The transform's rotation is not applied, so a rotated BoxCollider keeps its extents
        /// along world x, y and z. In Unity the box turns with the object.
        /// </summary>
        internal override void Shape()
        {
            Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(transform.lossyScale, size) / 2;
            s = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            lo = c - s; hi = c + s;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        internal override void Shape()
        {
            Vector3 c = transform.TransformPoint(center), s = transform.lossyScale;
            r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
            float half = Math.Max(0, height * Math.Abs(s.y) / 2 - r);
            lo = c - Vector3.up * half; hi = c + Vector3.up * half;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, drag, angularDrag = 0.05f;
        public bool useGravity = true, isKinematic, freezeRotation;
        [NonSerialized] internal bool moved;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += f * Time.fixedDeltaTime / mass; break;
                case ForceMode.Acceleration: velocity += f * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += f / mass; break;
                default: velocity += f; break;
            }
        }
        public void AddRelativeForce(Vector3 f) { AddForce(transform.TransformDirection(f)); }
        public void AddRelativeForce(Vector3 f, ForceMode mode) { AddForce(transform.TransformDirection(f), mode); }
        /// <summary>
        /// The point is ignored, so no torque is added and the body only gains velocity. Unity also
        /// spins the body when the point is off its centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 f, Vector3 p) { AddForce(f); }
        public void AddForceAtPosition(Vector3 f, Vector3 p, ForceMode mode) { AddForce(f, mode); }
        public void AddExplosionForce(float force, Vector3 at, float radius) { AddExplosionForce(force, at, radius, 0); }
        public void AddExplosionForce(float force, Vector3 at, float radius, float upwards)
        {
            Vector3 from = at - Vector3.up * upwards, d = position - from;
            float dist = Vector3.Distance(position, at);
            if (radius > 0 && dist > radius) return;
            AddForce(d.normalized * force * (radius > 0 ? 1 - dist / radius : 1));
        }
    }

    public class ContactPoint { public Vector3 point, normal; }
    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2), AllLayers = -1, IgnoreRaycastLayer = 1 << 2;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        public static bool queriesHitTriggers = true;
        static HashSet<Tuple<Collider, Collider>> triggerPairs = new HashSet<Tuple<Collider, Collider>>(), contactPairs = new HashSet<Tuple<Collider, Collider>>();
        internal static void Reset() { triggerPairs.Clear(); contactPairs.Clear(); gravity = new Vector3(0, -9.81f, 0); queriesHitTriggers = true; }

        static List<Collider> Live(int mask)
        {
            var list = new List<Collider>();
            foreach (GameObject g in Engine.objects)
                if (g.activeInHierarchy && (mask & (1 << g.layer)) != 0)
                    foreach (Component c in g.components) { Collider k = c as Collider; if (k != null && k.Live) { k.Shape(); list.Add(k); } }
            return list;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int mask) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, mask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray.origin, ray.direction, out hit, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int mask) { return Raycast(ray.origin, ray.direction, out hit, maxDistance, mask); }
        // nearest hit first; no hit on a collider the ray starts inside
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int mask)
        {
            hit = new RaycastHit();
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return false;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Live(mask))
            {
                if (c.isTrigger && !queriesHitTriggers) continue;
                if (c.Distance(origin) <= 0) continue;
                float t; Vector3 n;
                if (c.Ray(origin, d, out t, out n) && t <= best)
                {
                    best = t; found = true;
                    hit = new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c };
                }
            }
            return found;
        }
        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int mask)
        {
            return Live(mask).Where(c => (queriesHitTriggers || !c.isTrigger) && c.Distance(position) <= radius).ToArray();
        }

        internal static void Step(float dt)
        {
            var all = Live(AllLayers);
            foreach (GameObject g in Engine.objects.ToArray())
            {
                if (!g.activeInHierarchy) continue;
                Rigidbody rb = g.GetComponent<Rigidbody>();
                if (rb != null) Move(rb, all, dt);
                NavMeshAgent a = g.GetComponent<NavMeshAgent>();
                if (a != null && a.enabled) a.Walk(dt);
            }
            all = Live(AllLayers);
            var triggers = new HashSet<Tuple<Collider, Collider>>();
            var contacts = new HashSet<Tuple<Collider, Collider>>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra != null && ra == rb) continue;
                    var pair = Tuple.Create(a, b);
                    if (a.isTrigger || b.isTrigger)
                    {
                        if ((ra == null && rb == null) || a.Gap(b) > 0) continue;
                        triggers.Add(pair);
                        string m = triggerPairs.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                        Send(a, m, b); Send(b, m, a);
                    }
                    else if (a.Gap(b) <= 0.01f)
                    {
                        bool moving = (ra != null && !ra.isKinematic && ra.moved) || (rb != null && !rb.isKinematic && rb.moved);
                        if (!contactPairs.Contains(pair) && !moving) continue;
                        contacts.Add(pair);
                        // A pair that was already touching gets no further message. This stub
                        // never sends OnCollisionStay or OnCollisionExit, which Unity sends while
                        // contact lasts and when it ends.
                        if (contactPairs.Contains(pair)) continue;
                        Vector3 rel = (ra != null ? ra.velocity : Vector3.zero) - (rb != null ? rb.velocity : Vector3.zero);
                        // The single contact point is each object's own position and its normal is
                        // left zero. Unity reports points on the touching surfaces, with their
                        // normals.
                        Send(a, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = rel, contacts = new[] { new ContactPoint { point = a.transform.position } } });
                        Send(b, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = -rel, contacts = new[] { new ContactPoint { point = b.transform.position } } });
                    }
                }
            foreach (var p in triggerPairs)
                if (!triggers.Contains(p) && p.Item1.Live && p.Item2.Live) { Send(p.Item1, "OnTriggerExit", p.Item2); Send(p.Item2, "OnTriggerExit", p.Item1); }
            triggerPairs = triggers; contactPairs = contacts;
        }
        static void Send(Collider to, string message, object arg)
        {
            if (!to.Live) return;
            var targets = new List<GameObject> { to.gameObject };
            Rigidbody r = to.attachedRigidbody;
            if (r != null && r.gameObject != to.gameObject) targets.Add(r.gameObject);
            // Only enabled MonoBehaviours that are not destroyed get the message here. Unity also
            // sends trigger and collision messages to disabled MonoBehaviours.
            foreach (GameObject g in targets)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour && ((MonoBehaviour)c).enabledFlag && !c.destroyed) Engine.Message(c, message, arg);
        }
        // velocity and gravity; a falling body stops on the top of a non-trigger collider under it
        static void Move(Rigidbody rb, List<Collider> all, float dt)
        {
            rb.moved = false;
            if (rb.isKinematic) return;
            if (rb.useGravity) rb.velocity += gravity * dt;
            if (rb.drag > 0) rb.velocity *= Math.Max(0, 1 - rb.drag * dt);
            Vector3 step = rb.velocity * dt;
            if (step == Vector3.zero) return;
            var own = all.Where(c => !c.isTrigger && c.attachedRigidbody == rb).ToList();
            float bottom = own.Count > 0 ? own.Min(c => c.Bottom) : rb.position.y;
            rb.position += step;
            rb.moved = true;
            if (rb.velocity.y > 0) return;
            float newBottom = bottom + step.y, lift = float.MinValue;
            foreach (Collider c in all)
            {
                if (c.isTrigger || c.attachedRigidbody == rb) continue;
                float top = c.Top;
                if (top > bottom + 0.05f || top < newBottom - 0.001f) continue;
                bool under = own.Count == 0 ? c.Distance(new Vector3(rb.position.x, top, rb.position.z)) <= 0.01f
                    : own.Any(o => { o.Shape(); Vector3 p = o.IsBox ? (o.lo + o.hi) / 2 : o.lo; return c.Distance(new Vector3(p.x, top, p.z)) <= 0.01f; });
                if (under) lift = Math.Max(lift, top - newBottom);
            }
            if (lift > float.MinValue) { rb.position += Vector3.up * lift; rb.velocity = new Vector3(rb.velocity.x, 0, rb.velocity.z); }
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, stoppingDistance, angularSpeed = 120, acceleration = 8;
        public bool updateRotation = true;
        [NonSerialized] public bool hasPath;
        [NonSerialized] Vector3 destinationPoint;
        public Vector3 velocity;
        /// <summary>
        /// Any point is accepted and true is returned at once, with no NavMesh check. In Unity,
        /// SetDestination can return false when no path can be requested.
        /// </summary>
        public bool SetDestination(Vector3 target) { destinationPoint = target; hasPath = true; return true; }
        public void ResetPath() { hasPath = false; }
        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }
        internal void Walk(float dt)
        {
            if (!hasPath)
            {
                // with no path the agent brakes at its acceleration along the way it was going
                float v = velocity.magnitude, slowed = Math.Max(0, v - acceleration * dt);
                if (v <= 0) return;
                transform.position += velocity.normalized * ((v + slowed) / 2 * dt);
                velocity = velocity.normalized * slowed;
                return;
            }
            Vector3 to = Flat(destinationPoint - transform.position);
            float left = to.magnitude - stoppingDistance;
            if (left <= 0.001f) { velocity = Vector3.zero; return; }
            float move = Math.Min(speed * dt, left);
            // The agent takes full speed and faces the goal at once, so acceleration and
            // angularSpeed play no part while it has a path. In Unity it speeds up and turns at
            // those rates.
            velocity = to.normalized * speed;
            transform.position += to.normalized * move;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(to);
        }
    }
}
