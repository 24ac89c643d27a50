// A plain stand-in for Unity, not Unity: plain physics.
// Bodies move by velocity each fixed step; colliders are world axis-aligned boxes (their bounds);
// overlaps are pushed apart along the axis of least overlap; contacts send the engine messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Each Step integrates the live bodies that are not kinematic. It then pushes them out of
    /// solid colliders that have no body, pushes bodies apart from one another in shares set by
    /// inverse mass, and pushes them out of the bodiless colliders once more. Next it lists the
    /// touching pairs that involve at least one body and compares them with the pairs kept from the
    /// previous step. That comparison queues trigger enter, stay and exit messages and collision
    /// enter messages. The new list is stored before any queued message is sent, and Reset clears
    /// ignored pairs, contacts, gravity and the trigger query setting.
    /// </summary>
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    [Flags]
    public enum RigidbodyConstraints
    {
        FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezeRotation = 112
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        bool m_Kinematic;

        // As in Unity, a body made kinematic stops: its velocities are cleared.
        public bool isKinematic
        {
            get { return m_Kinematic; }
            set
            {
                if (value)
                {
                    velocity = Vector3.zero;
                    angularVelocity = Vector3.zero;
                }
                m_Kinematic = value;
            }
        }
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        public float maxAngularVelocity = 7f;
        public float drag;
        public float angularDrag = 0.05f;
        float m_Mass = 1f;

        public float mass { get { return m_Mass; } set { m_Mass = Mathf.Max(value, 1e-7f); } }
        public Vector3 position { get { return transform.position; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic) velocity += Change(force, mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            angularVelocity = Vector3.ClampMagnitude(angularVelocity + Change(torque, mode), maxAngularVelocity);
        }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { AddTorque(transform.TransformDirection(torque), mode); }

        // The change of velocity one push makes; forces act over one fixed step.
        Vector3 Change(Vector3 v, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return v / m_Mass * Time.fixedDeltaTime;
                case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
                case ForceMode.Impulse: return v / m_Mass;
                default: return v;
            }
        }

        internal float InverseMass { get { return isKinematic ? 0f : 1f / m_Mass; } }

        // Zeroes the parts of a move along frozen axes.
        internal Vector3 Free(Vector3 move)
        {
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) move.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) move.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) move.z = 0;
            return move;
        }

        internal void Integrate(float dt)
        {
            if (useGravity) velocity += Physics.gravity * dt;
            if (drag > 0) velocity *= 1f / (1f + drag * dt);
            velocity = Free(velocity);
            transform.position += velocity * dt;

            Vector3 w = angularVelocity;
            if (angularDrag > 0) w *= 1f / (1f + angularDrag * dt);
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
            angularVelocity = w = Vector3.ClampMagnitude(w, maxAngularVelocity);
            float speed = w.magnitude;
            if (speed > 0) transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w / speed) * transform.rotation;
        }

        internal override string Describe() { return "rigidbody v=" + velocity + (isKinematic ? " kinematic" : ""); }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal override bool Live { get { return enabled && base.Live; } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        // Half the size along the collider's own axes, already scaled by the absolute scale.
        internal virtual Vector3 HalfSize(Vector3 scale) { return Vector3.zero; }

        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Vector3 s = t.lossyScale;
                s = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
                Vector3 h = HalfSize(s);
                Quaternion r = t.rotation;
                Vector3 ax = r * new Vector3(h.x, 0, 0), ay = r * new Vector3(0, h.y, 0), az = r * new Vector3(0, 0, h.z);
                Vector3 extents = new Vector3(
                    Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                    Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                    Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
                return new Bounds(t.TransformPoint(LocalCenter), extents * 2f);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 HalfSize(Vector3 scale) { return Vector3.Scale(size, scale) * 0.5f; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 HalfSize(Vector3 scale)
        {
            float r = Mathf.Abs(radius) * Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z));
            return new Vector3(r, r, r);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 HalfSize(Vector3 scale)
        {
            int a = Mathf.Clamp(direction, 0, 2);
            float across = 0;
            for (int i = 0; i < 3; i++) if (i != a) across = Mathf.Max(across, scale[i]);
            float r = Mathf.Abs(radius) * across;
            Vector3 h = new Vector3(r, r, r);
            h[a] = Mathf.Max(Mathf.Abs(height) * scale[a] * 0.5f, r);
            return h;
        }
    }

    // What one contact looks like to its receiver: everything here is about the other object.
    public class Collision
    {
        /// <summary>
        /// Only the other collider and its object are given, while Unity's Collision also carries
        /// contacts, relativeVelocity, impulse and rigidbody.
        /// </summary>
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
    }

    public struct RaycastHit
    {
        /// <summary>
        /// Only the normal is filled in, while Unity's RaycastHit also reports point, distance,
        /// collider and transform, and the distance Cast finds is not kept.
        /// </summary>
        public Vector3 normal { get; set; }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        static readonly Vector3 s_DefaultGravity = new Vector3(0f, -9.81f, 0f);
        public static Vector3 gravity = s_DefaultGravity;
        public static bool queriesHitTriggers = true;

        const float Penetration = 1e-5f;   // less overlap than this is touching, not overlapping
        const float ContactSlop = 1e-3f;   // bounds this close still touch, for messages
        const float RayTolerance = 1e-4f;  // a hit this far past maxDistance still counts

        // Unordered pairs of colliders, compared by reference so destroyed ones stay distinct.
        sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
        {
            public bool Equals((Collider, Collider) p, (Collider, Collider) q)
            {
                return (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2))
                    || (ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));
            }
            public int GetHashCode((Collider, Collider) p) { return RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2); }
        }
        static readonly HashSet<(Collider, Collider)> s_Ignored = new HashSet<(Collider, Collider)>(new PairComparer());
        // Pairs in contact after the last step, and whether each was a trigger contact.
        static Dictionary<(Collider, Collider), bool> s_Contacts = new Dictionary<(Collider, Collider), bool>(new PairComparer());

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ReferenceEquals(collider1, null) || ReferenceEquals(collider2, null)) return;
            if (ignore) s_Ignored.Add((collider1, collider2));
            else s_Ignored.Remove((collider1, collider2));
        }

        internal static void Reset()
        {
            s_Ignored.Clear();
            s_Contacts.Clear();
            gravity = s_DefaultGravity;
            queriesHitTriggers = true;
        }

        // ---- Queries ----

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, direction, 0f, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool SphereCast(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray.origin, ray.direction, radius, out _, maxDistance, layerMask, queryTriggerInteraction);
        }

        // A ray (or a sphere of the radius swept along it) against every collider's bounds; the nearest hit wins.
        static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hit, float maxDistance, int layerMask, QueryTriggerInteraction query)
        {
            hit = new RaycastHit();
            if (direction.sqrMagnitude < 1e-20f || maxDistance < 0) return false;
            Vector3 dir = direction.normalized;
            bool triggers = query == QueryTriggerInteraction.Collide || (query == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            float best = float.PositiveInfinity;
            foreach (Collider c in LiveColliders())
            {
                if (c.isTrigger && !triggers) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                // Casts test each collider's world bounding box, so a rotated box, a sphere or a
                // capsule is hit where its bounds are, unlike Unity, which hits the real shape.
                Bounds b = c.bounds;
                // Growing the bounds by the full diameter makes the swept sphere act as a box, so
                // it can hit near corners where Unity's sphere sweep would pass by.
                if (radius > 0) b.Expand(radius * 2f);
                if (!Enter(origin, dir, b, out float distance, out Vector3 normal)) continue;
                if (distance > maxDistance + RayTolerance || distance >= best) continue;
                best = distance;
                hit = new RaycastHit { normal = normal };
            }
            return best < float.PositiveInfinity;
        }

        // Where a ray enters a box, and the normal of the face it enters by; a ray starting inside enters nothing.
        static bool Enter(Vector3 o, Vector3 d, Bounds b, out float distance, out Vector3 normal)
        {
            distance = 0; normal = Vector3.zero;
            Vector3 lo = b.min, hi = b.max;
            float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity, side = 0;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i], s = -1;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1; }
                if (t1 > tEnter) { tEnter = t1; axis = i; side = s; }
                if (t2 < tExit) tExit = t2;
            }
            if (axis < 0 || tEnter > tExit || tEnter < 0) return false;
            distance = tEnter;
            normal[axis] = side;
            return true;
        }

        // ---- Simulation ----

        static List<Collider> LiveColliders() { return Object.FindObjectsOfType<Collider>().Where(c => c.Live).ToList(); }

        static bool Ignored(Collider a, Collider b) { return s_Ignored.Count > 0 && s_Ignored.Contains((a, b)); }

        // The smallest move of a out of b along one allowed axis, if they overlap by more than touching.
        static bool Separation(Bounds a, Bounds b, Rigidbody mover, out Vector3 push, out float depth)
        {
            // Overlaps are measured between world bounding boxes, so spheres and capsules are
            // pushed apart as boxes, unlike the rounded shapes Unity resolves.
            push = Vector3.zero; depth = float.PositiveInfinity;
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            Vector3 allowed = mover != null ? mover.Free(Vector3.one) : Vector3.one;
            for (int i = 0; i < 3; i++)
            {
                float up = bmax[i] - amin[i], down = amax[i] - bmin[i];
                if (up <= Penetration || down <= Penetration) { depth = 0; return false; }
                if (allowed[i] == 0) continue;
                float d = up < down ? up : -down;
                if (Mathf.Abs(d) < depth) { depth = Mathf.Abs(d); push = Vector3.zero; push[i] = d; }
            }
            return depth < float.PositiveInfinity;
        }

        // Stops a body moving into a surface; friction takes off sliding speed in step with how hard it pressed.
        static void RemoveApproach(Rigidbody rb, Vector3 n)
        {
            float into = Vector3.Dot(rb.velocity, n);
            if (into >= 0) return;
            rb.velocity -= n * into;
            Vector3 slide = rb.velocity - n * Vector3.Dot(rb.velocity, n);
            // Friction is always 0.6 of the removed speed and nothing bounces, while a Unity
            // collider takes friction and bounciness from its physic material.
            float loss = 0.6f * -into;
            rb.velocity -= slide.magnitude <= loss ? slide : slide.normalized * loss;
        }

        // Pushes each moving body out of the solid colliders that have no body, deepest contact first.
        static void SeparateFromStatic(List<Rigidbody> bodies, List<Collider> solids, Dictionary<Collider, Rigidbody> owner)
        {
            List<Collider> statics = solids.Where(c => owner[c] == null).ToList();
            foreach (Rigidbody rb in bodies)
            {
                if (rb.isKinematic) continue;
                List<Collider> own = solids.Where(c => ReferenceEquals(owner[c], rb)).ToList();
                for (int iteration = 0; iteration < 8; iteration++)
                {
                    Vector3 bestPush = Vector3.zero;
                    float bestDepth = 0;
                    foreach (Collider mine in own)
                        foreach (Collider other in statics)
                            if (!Ignored(mine, other) && Separation(mine.bounds, other.bounds, rb, out Vector3 push, out float depth) && depth > bestDepth)
                            { bestDepth = depth; bestPush = push; }
                    if (bestDepth == 0) break;
                    rb.transform.position += bestPush;
                    RemoveApproach(rb, bestPush.normalized);
                }
            }
        }

        // Pushes overlapping bodies apart, shared by inverse mass, and stops them closing in on each other.
        static void SeparateBodies(List<Collider> solids, Dictionary<Collider, Rigidbody> owner)
        {
            for (int i = 0; i < solids.Count; i++)
                for (int j = i + 1; j < solids.Count; j++)
                {
                    Collider a = solids[i], b = solids[j];
                    Rigidbody ra = owner[a], rb = owner[b];
                    if (ra == null || rb == null || ReferenceEquals(ra, rb) || Ignored(a, b)) continue;
                    float ia = ra.InverseMass, ib = rb.InverseMass;
                    if (ia + ib == 0) continue;
                    if (!Separation(a.bounds, b.bounds, null, out Vector3 push, out _)) continue;
                    ra.transform.position += ra.Free(push * (ia / (ia + ib)));
                    rb.transform.position -= rb.Free(push * (ib / (ia + ib)));
                    Vector3 n = push.normalized;
                    float closing = Vector3.Dot(ra.velocity - rb.velocity, n);
                    if (closing < 0)
                    {
                        // Contacts change only linear velocity, never angularVelocity, so unlike
                        // in Unity a collision never sets a body spinning.
                        float impulse = -closing / (ia + ib);
                        ra.velocity += ra.Free(n * (impulse * ia));
                        rb.velocity -= rb.Free(n * (impulse * ib));
                    }
                }
        }

        static bool Touching(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            for (int i = 0; i < 3; i++)
                if (amin[i] > bmax[i] + ContactSlop || bmin[i] > amax[i] + ContactSlop) return false;
            return true;
        }

        internal static void Step(float dt)
        {
            List<Rigidbody> bodies = Object.FindObjectsOfType<Rigidbody>().Where(r => r.Live).ToList();
            foreach (Rigidbody rb in bodies) if (!rb.isKinematic) rb.Integrate(dt);

            List<Collider> colliders = LiveColliders();
            var owner = new Dictionary<Collider, Rigidbody>();
            foreach (Collider c in colliders) owner[c] = c.attachedRigidbody;
            List<Collider> solids = colliders.Where(c => !c.isTrigger).ToList();
            SeparateFromStatic(bodies, solids, owner);
            SeparateBodies(solids, owner);
            SeparateFromStatic(bodies, solids, owner);

            // Which pairs touch now, and whether as triggers.
            var now = new Dictionary<(Collider, Collider), bool>(new PairComparer());
            var bounds = colliders.Select(c => c.bounds).ToList();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = owner[a], rb = owner[b];
                    if (ra == null && rb == null) continue;
                    if (ra != null && ReferenceEquals(ra, rb)) continue;
                    if (Ignored(a, b) || !Touching(bounds[i], bounds[j])) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic))) continue;
                    now[(a, b)] = trigger;
                }

            var messages = new List<(GameObject, string, object)>();
            foreach (var old in s_Contacts)
                if (old.Value && !now.ContainsKey(old.Key))
                {
                    messages.Add((old.Key.Item1.gameObject, "OnTriggerExit", old.Key.Item2));
                    messages.Add((old.Key.Item2.gameObject, "OnTriggerExit", old.Key.Item1));
                }
            foreach (var pair in now)
            {
                (Collider a, Collider b) = pair.Key;
                bool had = s_Contacts.ContainsKey(pair.Key);
                if (pair.Value)
                {
                    string message = had ? "OnTriggerStay" : "OnTriggerEnter";
                    messages.Add((a.gameObject, message, b));
                    messages.Add((b.gameObject, message, a));
                }
                else if (!had)
                {
                    // Solid contacts only ever send OnCollisionEnter, and a pair that stays in
                    // contact or parts sends nothing, where Unity would also send OnCollisionStay
                    // and OnCollisionExit.
                    messages.Add((a.gameObject, "OnCollisionEnter", new Collision { collider = b }));
                    messages.Add((b.gameObject, "OnCollisionEnter", new Collision { collider = a }));
                }
            }
            s_Contacts = now;
            foreach (var (target, message, arg) in messages)
                if (target) Engine.Message(target, message, arg);
        }
    }
}
