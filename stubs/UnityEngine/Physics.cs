// Plain stand-in for part of Unity's scripting API (UnityEngine), written for this project from the game's calls: no rendering, no physics simulation.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // World-space axis-aligned box used for every collider.
    internal struct Box
    {
        public Vector3 min, max;
        public Box(Vector3 min, Vector3 max) { this.min = min; this.max = max; }
        public Vector3 center { get { return (min + max) * 0.5f; } }
        public bool Overlaps(Box b, float eps = 0f)
        {
            return min.x < b.max.x - eps && b.min.x < max.x - eps
                && min.y < b.max.y - eps && b.min.y < max.y - eps
                && min.z < b.max.z - eps && b.min.z < max.z - eps;
        }
        public Box Grow(float r) { var e = new Vector3(r, r, r); return new Box(min - e, max + e); }
        public Box Shift(Vector3 d) { return new Box(min + d, max + d); }

        // The axis-aligned box around a local box (center, half size) of a transform.
        public static Box Around(Transform t, Vector3 center, Vector3 half, bool rotate)
        {
            var c = t.TransformPoint(center);
            var s = t.lossyScale;
            var h = new Vector3(Math.Abs(half.x * s.x), Math.Abs(half.y * s.y), Math.Abs(half.z * s.z));
            if (rotate)
            {
                var r = t.rotation;
                var ax = r * new Vector3(h.x, 0, 0);
                var ay = r * new Vector3(0, h.y, 0);
                var az = r * new Vector3(0, 0, h.z);
                h = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            }
            return new Box(c - h, c + h);
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent) { var rb = t.go.rigidbody; if (rb != null) return rb; }
                return null;
            }
        }

        internal bool Live { get { return enabled && LiveActive; } }
        /// <summary>
        /// Every collider in this stub is an axis-aligned box, and the base class uses a rotated
        /// unit cube around its transform, whereas Unity tests each collider's real shape (sphere,
        /// capsule, mesh).
        /// </summary>
        internal virtual Box WorldBox() { return Box.Around(transform, Vector3.zero, Vector3.one * 0.5f, true); }
    }

    public class BoxCollider : Collider
    {
        /// <summary>
        /// Here center is fixed at zero and read-only, while Unity's BoxCollider.center can be set.
        /// </summary>
        public Vector3 center { get; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        internal override Box WorldBox() { return Box.Around(transform, center, size * 0.5f, true); }
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class ControllerColliderHit
    {
        public CharacterController controller { get; internal set; }
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    // An upright box of radius x height that never rotates; Move slides along the axes and stops at colliders.
    public class CharacterController : Collider
    {
        /// <summary>
        /// In this stub, radius, height, center and slopeLimit are fixed read-only values, and Move
        /// never reads slopeLimit; in Unity, scripts can set them and the controller uses the slope
        /// limit.
        /// </summary>
        public float radius { get; } = 0.5f;
        public float height { get; } = 2f;
        public Vector3 center { get; } = Vector3.zero;
        public float slopeLimit { get; } = 45f;
        public CollisionFlags collisionFlags { get; private set; }
        internal override Box WorldBox()
        {
            var s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
            float h = Math.Max(height * Math.Abs(s.y) * 0.5f, r);
            var c = transform.TransformPoint(center);
            return new Box(c - new Vector3(r, h, r), c + new Vector3(r, h, r));
        }

        const float Eps = 1e-4f;

        /// <summary>
        /// Move sweeps a box one axis at a time and does not climb steps or slopes, unlike Unity's
        /// capsule-shaped controller.
        /// </summary>
        public CollisionFlags Move(Vector3 motion)
        {
            var box = WorldBox();
            var others = new List<KeyValuePair<Collider, Box>>();
            foreach (var c in Engine.colliders)
            {
                if (c == this || c.isTrigger || !c.Live || c.transform.IsChildOf(transform)) continue;
                var b = c.WorldBox();
                if (b.Overlaps(box, Eps)) continue;   // already inside it: let the controller move out
                others.Add(new KeyValuePair<Collider, Box>(c, b));
            }
            var flags = CollisionFlags.None;
            var hits = new List<ControllerColliderHit>();
            var moved = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                int a = axis == 0 ? 0 : axis == 1 ? 2 : 1;   // x, then z, then y
                float d = motion[a];
                if (d == 0f) continue;
                Collider hit = null;
                float got = Sweep(box, a, d, others, ref hit);
                var step = Vector3.zero;
                step[a] = got;
                box = box.Shift(step);
                moved += step;
                if (hit == null) continue;
                var normal = Vector3.zero;
                normal[a] = d > 0 ? -1f : 1f;
                flags |= a != 1 ? CollisionFlags.Sides : d < 0 ? CollisionFlags.Below : CollisionFlags.Above;
                var point = box.center;
                point[a] = d > 0 ? box.max[a] : box.min[a];
                var hitBox = others.Find(kv => kv.Key == hit).Value;   // the contact lies on the collider hit
                for (int i = 0; i < 3; i++)
                    if (i != a) point[i] = Math.Min(Math.Max(point[i], hitBox.min[i]), hitBox.max[i]);
                hits.Add(new ControllerColliderHit { controller = this, collider = hit, point = point, normal = normal });
            }
            transform.position += moved;
            collisionFlags = flags;
            foreach (var h in hits)
                foreach (var c in go.comps.ToArray())
                    if (c is MonoBehaviour mb && mb.LiveEnabled) mb.Send(Msg.OnControllerColliderHit, h);
            return flags;
        }

        // How far the box can go along one axis before touching one of the others.
        static float Sweep(Box box, int a, float d, List<KeyValuePair<Collider, Box>> others, ref Collider hit)
        {
            int b1 = (a + 1) % 3, b2 = (a + 2) % 3;
            foreach (var kv in others)
            {
                var o = kv.Value;
                if (!(box.min[b1] < o.max[b1] - Eps && o.min[b1] < box.max[b1] - Eps && box.min[b2] < o.max[b2] - Eps && o.min[b2] < box.max[b2] - Eps)) continue;
                if (d > 0)
                {
                    float gap = o.min[a] - box.max[a];
                    if (gap >= -Eps && gap < d) { d = Math.Max(gap, 0f); hit = kv.Key; }
                }
                else
                {
                    float gap = o.max[a] - box.min[a];
                    if (gap <= Eps && gap > d) { d = Math.Min(gap, 0f); hit = kv.Key; }
                }
            }
            return d;
        }
    }

    public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }

    // Keeps its values; a non-kinematic body drifts by its velocity each fixed step (no gravity, no contacts).
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
        /// <summary>
        /// Mass is fixed at 1 and read-only here, while Unity's Rigidbody.mass can be set.
        /// </summary>
        public float mass { get; } = 1f;
        public Vector3 velocity { get; set; }
        /// <summary>
        /// Position can only be read in this stub, while Unity's Rigidbody.position can also be
        /// set.
        /// </summary>
        public Vector3 position { get { return transform.position; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { AddForce(transform.TransformDirection(force), mode); }
        public void MovePosition(Vector3 position) { transform.position = position; }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        internal Vector3 m_Point, m_Normal;
        internal float m_Distance;
        public Collider collider { get { return m_Collider; } }
        public Vector3 point { get { return m_Point; } }
        public Vector3 normal { get { return m_Normal; } }
        public float distance { get { return m_Distance; } }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
    }

    // Queries against the enabled colliders of active objects (trigger colliders included, as in Unity 4).
    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Cast(origin, direction, 0f, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
        {
            return Cast(origin, direction, 0f, out hitInfo, distance, DefaultRaycastLayers);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Cast(origin, direction, 0f, out hitInfo, distance, layerMask);
        }
        /// <summary>
        /// SphereCast here casts a ray against each box grown by the radius on every side, so the
        /// sphere acts like a cube at corners and edges, unlike Unity, which sweeps a real sphere.
        /// </summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Cast(origin, direction, radius, out hitInfo, distance, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var list = new List<Collider>();
            foreach (var c in Engine.colliders)
            {
                if (!c.Live || ((1 << c.go.layer) & layerMask) == 0) continue;
                var b = c.WorldBox();
                float dx = Math.Max(Math.Max(b.min.x - position.x, 0f), position.x - b.max.x);
                float dy = Math.Max(Math.Max(b.min.y - position.y, 0f), position.y - b.max.y);
                float dz = Math.Max(Math.Max(b.min.z - position.z, 0f), position.z - b.max.z);
                if (dx * dx + dy * dy + dz * dz <= radius * radius) list.Add(c);
            }
            return list.ToArray();
        }

        // A ray (or a box-inflated ray for SphereCast) against every box; a box that holds the origin is not hit.
        static bool Cast(Vector3 origin, Vector3 direction, float radius, out RaycastHit hit, float maxDistance, int mask)
        {
            hit = new RaycastHit();
            float len = direction.magnitude;
            if (len < 1e-9f) return false;
            var d = direction / len;
            float best = maxDistance;
            Collider bestC = null;
            int bestAxis = 0;
            foreach (var c in Engine.colliders)
            {
                if (!c.Live || ((1 << c.go.layer) & mask) == 0) continue;
                var b = c.WorldBox();
                if (radius > 0f) b = b.Grow(radius);
                if (Enter(origin, d, b, out float t, out int axis) && t <= best) { best = t; bestC = c; bestAxis = axis; }
            }
            if (bestC == null) return false;
            var normal = Vector3.zero;
            normal[bestAxis] = d[bestAxis] > 0 ? -1f : 1f;
            hit.m_Collider = bestC;
            hit.m_Normal = normal;
            hit.m_Point = origin + d * best - normal * radius;
            hit.m_Distance = best;
            return true;
        }

        static bool Enter(Vector3 o, Vector3 d, Box b, out float t, out int axis)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            t = 0;
            axis = 0;
            for (int a = 0; a < 3; a++)
            {
                if (Math.Abs(d[a]) < 1e-9f)
                {
                    if (o[a] < b.min[a] || o[a] > b.max[a]) return false;
                    continue;
                }
                float t1 = (b.min[a] - o[a]) / d[a], t2 = (b.max[a] - o[a]) / d[a];
                if (t1 > t2) { var s = t1; t1 = t2; t2 = s; }
                if (t1 > near) { near = t1; axis = a; }
                if (t2 < far) far = t2;
            }
            if (near > far || near < 0f) return false;
            t = near;
            return true;
        }

        // Trigger pairs of the last fixed step, by the two colliders' ids.
        static Dictionary<long, KeyValuePair<Collider, Collider>> pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();
        static Dictionary<long, KeyValuePair<Collider, Collider>> nextPairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        internal static void Clear() { pairs.Clear(); nextPairs.Clear(); }

        // One fixed step: bodies drift by their velocity, then OnTriggerEnter/Stay/Exit.
        // A pair is a trigger collider and another collider of a different object where one of the two
        // has a Rigidbody (on it or a parent) or is a CharacterController. A pair whose collider gets
        // disabled or deactivated is dropped without OnTriggerExit, as in Unity.
        internal static void FixedStep(float dt)
        {
            foreach (var rb in Engine.bodies.ToArray())
                if (!rb.isKinematic && rb.LiveActive && rb.velocity != Vector3.zero) rb.transform.position += rb.velocity * dt;

            var live = new List<Collider>();
            var rbs = new List<Rigidbody>();
            var bodied = new List<int>();
            var triggers = new List<int>();
            foreach (var c in Engine.colliders)
            {
                if (!c.Live) continue;
                var rb = c.attachedRigidbody;
                if (rb != null || c is CharacterController) bodied.Add(live.Count);
                if (c.isTrigger) triggers.Add(live.Count);
                live.Add(c);
                rbs.Add(rb);
            }
            var boxes = new Box?[live.Count];
            nextPairs.Clear();
            foreach (int i in triggers)
            {
                bool self = bodied.Contains(i);
                int n = self ? live.Count : bodied.Count;
                for (int k = 0; k < n; k++)
                {
                    int j = self ? k : bodied[k];
                    if (i == j || live[i].go == live[j].go) continue;
                    if (rbs[i] != null && rbs[i] == rbs[j]) continue;   // parts of one body
                    var bi = boxes[i] ?? (boxes[i] = live[i].WorldBox()).Value;
                    var bj = boxes[j] ?? (boxes[j] = live[j].WorldBox()).Value;
                    if (!bi.Overlaps(bj)) continue;
                    int a = Math.Min(live[i].id, live[j].id), b = Math.Max(live[i].id, live[j].id);
                    nextPairs[((long)a << 32) | (uint)b] = new KeyValuePair<Collider, Collider>(live[i], live[j]);
                }
            }
            foreach (var kv in nextPairs)
            {
                var msg = pairs.ContainsKey(kv.Key) ? Msg.OnTriggerStay : Msg.OnTriggerEnter;
                Deliver(kv.Value.Key, kv.Value.Value, msg);
            }
            foreach (var kv in pairs)
            {
                if (nextPairs.ContainsKey(kv.Key)) continue;
                var p = kv.Value;
                if (p.Key.Live && p.Value.Live) Deliver(p.Key, p.Value, Msg.OnTriggerExit);
            }
            var t = pairs; pairs = nextPairs; nextPairs = t;
        }

        static void Deliver(Collider a, Collider b, Msg msg)
        {
            Send(a.go, b, msg);
            Send(b.go, a, msg);
        }

        static void Send(GameObject g, Collider other, Msg msg)
        {
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour mb && mb.started && mb.LiveEnabled && mb.Has(msg)) mb.Send(msg, other);
        }
    }

    public enum ObstacleAvoidanceType
    {
        NoObstacleAvoidance = 0, LowQualityObstacleAvoidance = 1, HighQualityObstacleAvoidance = 4
    }

    // Walks straight (in the horizontal plane) to its destination at `speed`, stopping at `stoppingDistance`.
    public class NavMeshAgent : Behaviour
    {
        Vector3 dest;
        bool hasDest;
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        /// <summary>
        /// Tick never reads the avoidance setting in this stub, so it has no effect on movement.
        /// </summary>
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; } = ObstacleAvoidanceType.HighQualityObstacleAvoidance;
        /// <summary>
        /// Destination has only a setter here, while Unity's NavMeshAgent.destination can also be
        /// read.
        /// </summary>
        public Vector3 destination { set { SetDestination(value); } }

        /// <summary>
        /// No path is computed, and the call always returns true; Unity can return false when the
        /// request fails.
        /// </summary>
        public bool SetDestination(Vector3 target) { dest = target; hasDest = true; return true; }
        /// <summary>
        /// Move adds the offset with no limit, while Unity keeps the agent on the navmesh.
        /// </summary>
        public void Move(Vector3 offset) { if (LiveEnabled) transform.position += offset; }
        /// <summary>
        /// Empty body: the call does nothing in this stub.
        /// </summary>
        public void ActivateCurrentOffMeshLink(bool activated) { }

        internal void Tick(float dt)
        {
            if (!hasDest) return;
            var pos = transform.position;
            var to = new Vector3(dest.x - pos.x, 0f, dest.z - pos.z);
            float dist = to.magnitude;
            if (dist <= stoppingDistance || dist < 1e-5f) return;
            float step = Math.Min(speed * dt, dist - stoppingDistance);
            if (step <= 0f) return;
            var dir = to / dist;
            transform.position = pos + dir * step;
            transform.rotation = Quaternion.LookRotation(dir);
        }
    }

    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public static class NavMesh
    {
        // A straight path from source to target.
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int passableMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }

        // Unity's built-in navmesh layers; an unknown name gives -1.
        public static int GetNavMeshLayerFromName(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "Not Walkable": return 1;
                case "Jump": return 2;
                default: return -1;
            }
        }
    }
}
