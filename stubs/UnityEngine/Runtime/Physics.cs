// Stand-in for Unity's UnityEngine.Physics, RaycastHit and Ray: queries over the enabled colliders of active objects, and trigger enter messages.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        // Collider pairs overlapping at the previous fixed step, for OnTriggerEnter.
        private static HashSet<ColliderPair> touching = new HashSet<ColliderPair>();

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            ColliderShape probe = ColliderShape.Capsule(position, position, radius);
            List<Collider> found = new List<Collider>();
            foreach (Collider c in LiveColliders(layerMask))
            {
                if (c.GetShape().Overlaps(probe))
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = Cast(origin, 0f, direction, maxDistance, layerMask, false);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layermask = DefaultRaycastLayers)
        {
            return Cast(origin, 0f, direction, maxDistance, layermask, false);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            return Cast(origin, radius, direction, maxDistance, layerMask, true);
        }

        // Hits sorted by distance. A ray ignores colliders it starts inside; a sphere cast reports them at distance 0.
        private static RaycastHit[] Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask, bool sweep)
        {
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            if (dir == Vector3.zero)
            {
                return hits.ToArray();
            }
            foreach (Collider c in LiveColliders(layerMask))
            {
                ColliderShape shape = c.GetShape();
                ColliderShape grown = shape.Inflate(radius);
                if (grown.Contains(origin))
                {
                    if (sweep)
                    {
                        // The point is the origin in this stub, while Unity gives the zero vector
                        // for colliders overlapping at the start of a sweep.
                        hits.Add(new RaycastHit { collider = c, distance = 0f, point = origin, normal = dir * -1f });
                    }
                    continue;
                }
                float t;
                Vector3 normal;
                if (grown.Ray(origin, dir, maxDistance, out t, out normal))
                {
                    Vector3 center = origin + dir * t;
                    hits.Add(new RaycastHit { collider = c, distance = t, normal = normal, point = shape.ClosestPoint(center) });
                }
            }
            // Sorted by distance here; Unity's RaycastAll and SphereCastAll return hits in no
            // defined order.
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        internal static List<Collider> LiveColliders(int layerMask)
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c != null && c.IsLive && (layerMask & (1 << c.gameObject.layer)) != 0)
                {
                    live.Add(c);
                }
            }
            return live;
        }

        // Runs once per fixed step: a trigger pair that starts overlapping sends OnTriggerEnter(other) to the
        // behaviours of both objects (disabled ones too, as Unity does). As in Unity, one of the two must move
        // by a body (here: a CharacterController on its object); colliders on one object never pair.
        internal static void StepTriggers()
        {
            List<Collider> live = LiveColliders(AllLayers);
            ColliderShape[] shapes = new ColliderShape[live.Count];
            bool[] bodies = new bool[live.Count];
            for (int i = 0; i < live.Count; i++)
            {
                shapes[i] = live[i].GetShape();
                bodies[i] = live[i].HasBody;
            }
            HashSet<ColliderPair> now = new HashSet<ColliderPair>();
            List<ColliderPair> entered = new List<ColliderPair>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (!(a.isTrigger || b.isTrigger) || !(bodies[i] || bodies[j]) || ReferenceEquals(a.gameObject, b.gameObject))
                    {
                        continue;
                    }
                    if (shapes[i].Overlaps(shapes[j]))
                    {
                        ColliderPair pair = new ColliderPair(a, b);
                        now.Add(pair);
                        if (!touching.Contains(pair))
                        {
                            entered.Add(pair);
                        }
                    }
                }
            }
            touching = now;
            foreach (ColliderPair pair in entered)
            {
                SendTrigger(pair.first, pair.second);
                SendTrigger(pair.second, pair.first);
            }
        }

        private static void SendTrigger(Collider receiver, Collider other)
        {
            if (receiver == null || other == null || receiver.gameObject == null)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in receiver.gameObject.GetComponents<MonoBehaviour>())
            {
                if (behaviour != null)
                {
                    Engine.Invoke(behaviour, "OnTriggerEnter", other);
                }
            }
        }

        private struct ColliderPair : System.IEquatable<ColliderPair>
        {
            public readonly Collider first;
            public readonly Collider second;

            public ColliderPair(Collider first, Collider second)
            {
                this.first = first;
                this.second = second;
            }

            public bool Equals(ColliderPair other)
            {
                return (ReferenceEquals(first, other.first) && ReferenceEquals(second, other.second))
                    || (ReferenceEquals(first, other.second) && ReferenceEquals(second, other.first));
            }

            public override int GetHashCode()
            {
                return RuntimeHelpers.GetHashCode(first) ^ RuntimeHelpers.GetHashCode(second);
            }
        }
    }
}
