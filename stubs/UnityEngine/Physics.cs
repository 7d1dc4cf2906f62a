// Stand-in for Unity's physics and navigation, plain and small: bodies move by their velocity each
// fixed step, colliders meet by their bounds (trigger and collision messages), line casts and sphere
// overlaps test the bounds, a NavMeshAgent walks straight to its destination and a joint keeps the
// body it holds at its place behind the connected one. There is no gravity and no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, centerOfMass;
        public float mass = 1;
        public bool freezeRotation;
        public RigidbodyConstraints constraints;
    }

    public class Collider : Component
    {
        [SerializeField] bool enabledField = true;
        public bool isTrigger;

        // A collider taken out of play forgets its contacts, so it meets them anew when it is back.
        public bool enabled
        {
            get { return enabledField; }
            set { if (!value) Physics.Forget(this); enabledField = value; }
        }

        public float contactOffset = 0.01f;
        public Vector3 center;

        internal virtual Vector3 LocalSize { get { return Vector3.one; } }

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        public Bounds bounds
        {
            get
            {
                Vector3 e = LocalSize * 0.5f, min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        internal bool Takes { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalSize { get { return size; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2;
        /// <summary>
        /// The capsule always stands along local Y and counts as its bounding box here, while
        /// Unity's CapsuleCollider has a direction that picks the axis and tests the rounded shape.
        /// </summary>
        internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Mathf.Max(height, radius * 2), radius * 2); } }
    }

    public class WheelCollider : Collider { }

    public class ConfigurableJoint : Component
    {
        public Rigidbody connectedBody;
        public bool autoConfigureConnectedAnchor = true;
        internal Rigidbody heldBy;
        internal Vector3 offset;
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider otherCollider;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Collider collider;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() { touching.Clear(); }

        internal static void Forget(Collider c) { touching.RemoveWhere(p => p.Item1 == c || p.Item2 == c); }

        static T[] Each<T>() { return Engine.sceneObjects.ToArray().SelectMany(g => g.components.OfType<T>()).ToArray(); }

        static IEnumerable<Collider> All() { return Each<Collider>().Where(c => c.Takes && !(c is WheelCollider)); }

        internal static void Step(float dt)
        {
            foreach (var agent in Each<NavMeshAgent>()) agent.Step(dt);
            foreach (var body in Each<Rigidbody>())
                if (body.gameObject.activeInHierarchy && body.constraints != RigidbodyConstraints.FreezeAll) body.transform.position += body.velocity * dt;
            foreach (var joint in Each<ConfigurableJoint>())
            {
                var held = joint.connectedBody;
                if (!held || !joint.gameObject.activeInHierarchy) continue;
                if (joint.heldBy != held) { joint.heldBy = held; joint.offset = held.transform.InverseTransformPoint(joint.transform.position); }
                joint.transform.position = held.transform.TransformPoint(joint.offset);
                joint.transform.rotation = held.transform.rotation;
            }
            var colliders = All().ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null || ra == rb || !a.bounds.Intersects(b.bounds)) continue;
                    now.Add((a, b));
                    // Only Enter and Exit are sent here, while Unity also sends the Stay messages
                    // for each step a pair keeps touching.
                    if (!touching.Contains((a, b))) Meet(a, b, "Enter");
                }
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1.Takes && pair.Item2.Takes) Meet(pair.Item1, pair.Item2, "Exit");
            touching = now;
        }

        static void Meet(Collider a, Collider b, string phase)
        {
            if (a.isTrigger || b.isTrigger)
            {
                Tell(a, "OnTrigger" + phase, b);
                Tell(b, "OnTrigger" + phase, a);
                return;
            }
            Tell(a, "OnCollision" + phase, Hit(a, b));
            Tell(b, "OnCollision" + phase, Hit(b, a));
        }

        static Collision Hit(Collider me, Collider other)
        {
            Rigidbody mine = me.attachedRigidbody, theirs = other.attachedRigidbody;
            Vector3 point = other.ClosestPointOnBounds(me.bounds.center);
            // The single contact point is taken from the other collider's bounds nearest this
            // one's bounds centre, where Unity reports points of the actual contact.
            return new Collision
            {
                gameObject = theirs ? theirs.gameObject : other.gameObject,
                collider = other,
                relativeVelocity = (theirs ? theirs.velocity : Vector3.zero) - (mine ? mine.velocity : Vector3.zero),
                contacts = new[] { new ContactPoint { point = point, normal = (me.bounds.center - point).normalized, otherCollider = other } }
            };
        }

        static void Tell(Collider c, string message, object value)
        {
            var targets = new List<GameObject> { c.gameObject };
            var body = c.attachedRigidbody;
            if (body && body.gameObject != c.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
                foreach (var b in go.components.OfType<MonoBehaviour>().ToArray())
                    if (!b.destroyed && go.activeInHierarchy) Engine.Call(b, message, value);
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) { return Linecast(start, end, out _, layerMask); }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 d = end - start;
            float best = float.MaxValue;
            foreach (var c in All())
            {
                // Layer 2 is skipped even when layerMask names it, while in Unity only the default
                // mask leaves that layer out.
                if (c.gameObject.layer == 2 || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                if (b.Contains(start)) continue;
                float tmin = 0, tmax = 1;
                int axis = -1;
                bool miss = false;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    float o = k == 0 ? start.x : k == 1 ? start.y : start.z, v = k == 0 ? d.x : k == 1 ? d.y : d.z;
                    float lo = k == 0 ? b.min.x : k == 1 ? b.min.y : b.min.z, hi = k == 0 ? b.max.x : k == 1 ? b.max.y : b.max.z;
                    if (Mathf.Abs(v) < 1e-7f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > tmin) { tmin = t1; axis = k; }
                    tmax = Mathf.Min(tmax, t2);
                    miss = tmin > tmax;
                }
                if (miss || tmin >= best) continue;
                best = tmin;
                Vector3 n = Vector3.zero;
                if (axis == 0) n.x = d.x > 0 ? -1 : 1;
                if (axis == 1) n.y = d.y > 0 ? -1 : 1;
                if (axis == 2) n.z = d.z > 0 ? -1 : 1;
                hitInfo = new RaycastHit { point = start + d * tmin, normal = n, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            // Distance is measured to the bounds box rather than to the collider's shape as in
            // Unity, and there is no layer mask argument.
            return All().Where(c => Vector3.Distance(c.ClosestPointOnBounds(position), position) <= radius).ToArray();
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool updateRotation = true;
        public Vector3 destination;
        bool hasPath;

        /// <summary>
        /// Always returns true here, while Unity returns false when it cannot request a path, and
        /// Unity also eases the speed by acceleration.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        internal void Step(float dt)
        {
            if (!hasPath || !enabled || !gameObject.activeInHierarchy) return;
            Vector3 from = transform.position;
            transform.position = Vector3.MoveTowards(from, destination, speed * dt);
            Vector3 way = destination - from;
            way.y = 0;
            // The agent faces the way at once here, while Unity turns it at its angularSpeed.
            if (updateRotation && way.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(way);
        }
    }
}
