// Stand-in for the Unity engine API (UnityEngine), written for this project: not Unity's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An axis-aligned box.</summary>
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public bool Intersects(Bounds other)
        {
            return min.x <= other.max.x && max.x >= other.min.x && min.y <= other.max.y && max.y >= other.min.y
                && min.z <= other.max.z && max.z >= other.min.z;
        }

        public bool Contains(Vector3 point)
        {
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y && point.z >= min.z && point.z <= max.z;
        }

        public Vector3 ClosestPoint(Vector3 point) { return Vector3.Max(min, Vector3.Min(max, point)); }

        public void Encapsulate(Vector3 point)
        {
            Vector3 lo = Vector3.Min(min, point), hi = Vector3.Max(max, point);
            center = (lo + hi) * 0.5f;
            extents = (hi - lo) * 0.5f;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    /// <summary>A shape in the world; its bounds follow its transform.</summary>
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds();
                Vector3 lo = local.min, hi = local.max;
                var world = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    world.Encapsulate(transform.TransformPoint(new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z)));
                }
                return world;
            }
        }

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal abstract Bounds LocalBounds();
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBounds() { return new Bounds(center, size); }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    /// <summary>A body's motion state: forces change its velocity; nothing integrates gravity here.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public bool isKinematic;
        public bool useGravity = true;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        public void MovePosition(Vector3 position) { transform.position = position; }

        public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
    }

    /// <summary>Trigger events from overlapping collider bounds, and overlap queries.</summary>
    public static class Physics
    {
        public const int AllLayers = -1;
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        private static List<Collider> LiveColliders()
        {
            return Engine.SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled && !c.destroyed).ToList();
        }

        internal static void Reset() { touching.Clear(); }

        internal static void Step()
        {
            List<Collider> live = LiveColliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            }
            foreach (var pair in now)
            {
                string message = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                Notify(pair, message);
            }
            foreach (var pair in touching)
            {
                if (!now.Contains(pair) && live.Contains(pair.Item1) && live.Contains(pair.Item2)) Notify(pair, "OnTriggerExit");
            }
            touching = now;
        }

        private static void Notify((Collider, Collider) pair, string message)
        {
            if (!pair.Item1.destroyed && !pair.Item2.destroyed) Engine.Send(pair.Item1.gameObject, message, pair.Item2);
            if (!pair.Item1.destroyed && !pair.Item2.destroyed) Engine.Send(pair.Item2.gameObject, message, pair.Item1);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }

        /// <summary>The colliders whose bounds come within radius of the position, on the layers of the mask.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return LiveColliders().Where(c => ((1 << c.gameObject.layer) & layerMask) != 0
                && (c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
        }
    }
}
