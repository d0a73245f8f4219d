// Stand-in for Unity's UnityEngine.Collider family and CharacterController: simple shapes (capsule or box) in world space.
using System;

namespace UnityEngine
{
    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    public class Collider : Component
    {
        private bool colliderEnabled = true;

        static Collider()
        {
            EngineLeavesHooks.Attach();
        }

        public bool enabled
        {
            get { return colliderEnabled; }
            set { colliderEnabled = value; }
        }

        public bool isTrigger { get; set; }

        public Bounds bounds
        {
            // Computed from the shape even when the collider is disabled or its object inactive,
            // whereas Unity gives empty bounds in those cases.
            get { return GetShape().Bounds(); }
        }

        internal bool IsLive
        {
            get { return colliderEnabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        // A collider with a CharacterController on its object moves and so raises trigger messages.
        internal bool HasBody
        {
            get { return this is CharacterController || GetComponent<CharacterController>() != null; }
        }

        internal virtual ColliderShape GetShape()
        {
            return ColliderShape.Capsule(transform.position, transform.position, 0f);
        }

        // Capsule whose axis runs along the given local axis (0 = x, 1 = y, 2 = z) of the transform.
        internal ColliderShape CapsuleShape(Vector3 center, float radius, float height, int direction, bool upright)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 c = transform.TransformPoint(center);
            float axisScale = direction == 0 ? scale.x : direction == 2 ? scale.z : scale.y;
            float radiusScale = direction == 0 ? Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z))
                : direction == 2 ? Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y))
                : Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.z));
            float r = radius * radiusScale;
            float half = Mathf.Max(0f, height * Mathf.Abs(axisScale) / 2f - r);
            Vector3 axis = direction == 0 ? new Vector3(1, 0, 0) : direction == 2 ? new Vector3(0, 0, 1) : new Vector3(0, 1, 0);
            if (!upright)
            {
                axis = transform.rotation * axis;
            }
            return ColliderShape.Capsule(c - axis * half, c + axis * half, r);
        }
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override ColliderShape GetShape()
        {
            Vector3 scale = transform.lossyScale;
            Vector3 c = transform.TransformPoint(center);
            float s = Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
            return ColliderShape.Capsule(c, c, radius * s);
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1, 1, 1);

        // The rotated box is approximated by its world axis-aligned bounding box.
        internal override ColliderShape GetShape()
        {
            Vector3 scale = transform.lossyScale;
            Quaternion rot = transform.rotation;
            Vector3 c = transform.TransformPoint(center);
            Vector3 ax = rot * new Vector3(size.x * scale.x / 2f, 0, 0);
            Vector3 ay = rot * new Vector3(0, size.y * scale.y / 2f, 0);
            Vector3 az = rot * new Vector3(0, 0, size.z * scale.z / 2f);
            Vector3 ext = new Vector3(Mathf.Abs(ax.x) + Mathf.Abs(ay.x) + Mathf.Abs(az.x),
                Mathf.Abs(ax.y) + Mathf.Abs(ay.y) + Mathf.Abs(az.y),
                Mathf.Abs(ax.z) + Mathf.Abs(ay.z) + Mathf.Abs(az.z));
            // Because of this box, overlap tests near the corners of a rotated box come out true,
            // where Unity's oriented box would report no contact.
            return ColliderShape.Box(c - ext, c + ext);
        }
    }

    public sealed class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override ColliderShape GetShape()
        {
            return CapsuleShape(center, radius, height, direction, false);
        }
    }

    // Moves its transform straight by the motion asked for; the ground is everywhere and nothing blocks.
    public sealed class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 velocity { get; private set; }

        public bool isGrounded
        {
            // Always true in this stub. In Unity it tells whether the last Move touched something
            // below, so code that waits to land or to leave the ground never sees a change here.
            get { return true; }
        }

        // Axis by axis: a step that would run into a solid collider it did not touch before is not taken.
        public CollisionFlags Move(Vector3 motion)
        {
            Vector3 start = transform.position;
            CollisionFlags flags = CollisionFlags.None;
            ColliderShape[] solids = Physics.LiveColliders(Physics.AllLayers).FindAll(c => !c.isTrigger && !c.transform.IsChildOf(transform)).ConvertAll(c => c.GetShape()).ToArray();
            Vector3[] steps = { new Vector3(motion.x, 0f, 0f), new Vector3(0f, 0f, motion.z), new Vector3(0f, motion.y, 0f) };
            foreach (Vector3 step in steps)
            {
                if (step == Vector3.zero)
                {
                    continue;
                }
                ColliderShape before = GetShape();
                transform.position = transform.position + step;
                ColliderShape after = GetShape();
                if (Array.Exists(solids, solid => solid.Overlaps(after) && !solid.Overlaps(before)))
                {
                    // A blocked step is undone whole, so the controller stops short of the surface
                    // rather than reaching it and sliding along it as Unity's does. Slope limit,
                    // step offset and skin width play no part.
                    transform.position = transform.position - step;
                    // Flags are raised only for a refused step. A step that starts already
                    // overlapping a solid passes on and raises nothing, while Unity reports Below
                    // whenever a downward move touches ground.
                    flags |= step.y > 0f ? CollisionFlags.Above : step.y < 0f ? CollisionFlags.Below : CollisionFlags.Sides;
                }
            }
            velocity = Time.deltaTime > 0f ? (transform.position - start) * (1f / Time.deltaTime) : Vector3.zero;
            return flags;
        }

        public bool SimpleMove(Vector3 speed)
        {
            // No gravity is added and the result is always true, whereas Unity's SimpleMove
            // applies gravity and returns whether the controller is grounded.
            Move(new Vector3(speed.x, 0, speed.z) * Time.deltaTime);
            // Velocity becomes the requested horizontal speed even when Move was blocked. In Unity
            // it follows the movement actually made.
            velocity = new Vector3(speed.x, 0, speed.z);
            return true;
        }

        internal override ColliderShape GetShape()
        {
            return CapsuleShape(center, radius, height, 1, true);
        }
    }

    // World-space shape of a collider: a capsule (segment a-b with radius r; a sphere when a == b) or an axis-aligned box.
    internal struct ColliderShape
    {
        public bool isBox;
        public Vector3 a;
        public Vector3 b;
        public float r;
        public Vector3 min;
        public Vector3 max;

        public static ColliderShape Capsule(Vector3 a, Vector3 b, float r)
        {
            return new ColliderShape { a = a, b = b, r = r };
        }

        public static ColliderShape Box(Vector3 min, Vector3 max)
        {
            return new ColliderShape { isBox = true, min = min, max = max };
        }

        public Bounds Bounds()
        {
            Vector3 lo = isBox ? min : new Vector3(Mathf.Min(a.x, b.x) - r, Mathf.Min(a.y, b.y) - r, Mathf.Min(a.z, b.z) - r);
            Vector3 hi = isBox ? max : new Vector3(Mathf.Max(a.x, b.x) + r, Mathf.Max(a.y, b.y) + r, Mathf.Max(a.z, b.z) + r);
            return new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        // Grows the shape by d in every direction (a box stays a box, so its corners grow square).
        public ColliderShape Inflate(float d)
        {
            ColliderShape s = this;
            if (isBox)
            {
                s.min = min - new Vector3(d, d, d);
                s.max = max + new Vector3(d, d, d);
            }
            else
            {
                s.r = r + d;
            }
            return s;
        }

        public float Distance(Vector3 p)
        {
            if (isBox)
            {
                return (ClampToBox(p) - p).magnitude;
            }
            return (p - ClosestOnSegment(a, b, p)).magnitude - r;
        }

        public bool Contains(Vector3 p)
        {
            return Distance(p) <= 0f;
        }

        public bool Overlaps(ColliderShape o)
        {
            if (isBox && o.isBox)
            {
                return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
            }
            if (isBox)
            {
                return o.Overlaps(this);
            }
            if (o.isBox)
            {
                // Distance from a point on the segment to the box is convex along the segment.
                float lo = 0f, hi = 1f;
                for (int i = 0; i < 40; i++)
                {
                    float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                    if (o.Distance(Vector3.Lerp(a, b, m1)) <= o.Distance(Vector3.Lerp(a, b, m2)))
                    {
                        hi = m2;
                    }
                    else
                    {
                        lo = m1;
                    }
                }
                return o.Distance(Vector3.Lerp(a, b, (lo + hi) / 2f)) <= r;
            }
            return SegmentDistance(a, b, o.a, o.b) <= r + o.r;
        }

        // Ray (unit direction) against the shape from outside it; t is the distance to the entry point.
        public bool Ray(Vector3 origin, Vector3 dir, float maxDistance, out float t, out Vector3 normal)
        {
            t = float.PositiveInfinity;
            normal = Vector3.zero;
            if (isBox)
            {
                float tMin = 0f, tMax = maxDistance;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    float o = Get(origin, i), d = Get(dir, i), lo = Get(min, i), hi = Get(max, i);
                    if (Mathf.Abs(d) < 1e-8f)
                    {
                        if (o < lo || o > hi)
                        {
                            return false;
                        }
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    if (t1 > t2)
                    {
                        float tmp = t1; t1 = t2; t2 = tmp;
                    }
                    if (t1 > tMin)
                    {
                        tMin = t1;
                        axis = i;
                    }
                    tMax = Mathf.Min(tMax, t2);
                    if (tMin > tMax)
                    {
                        return false;
                    }
                }
                if (axis < 0)
                {
                    return false;
                }
                t = tMin;
                float sign = Get(dir, axis) > 0 ? -1f : 1f;
                normal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign);
                return true;
            }
            float best = float.PositiveInfinity;
            Vector3 bestNormal = Vector3.zero;
            float ts;
            if (SphereRay(a, origin, dir, out ts) && ts < best)
            {
                best = ts;
                bestNormal = (origin + dir * ts - a).normalized;
            }
            if (SphereRay(b, origin, dir, out ts) && ts < best)
            {
                best = ts;
                bestNormal = (origin + dir * ts - b).normalized;
            }
            Vector3 axisV = b - a;
            float dd = Vector3.Dot(axisV, axisV);
            if (dd > 1e-12f)
            {
                Vector3 m = origin - a;
                Vector3 w = m - axisV * (Vector3.Dot(m, axisV) / dd);
                Vector3 v = dir - axisV * (Vector3.Dot(dir, axisV) / dd);
                float qa = Vector3.Dot(v, v), qb = 2f * Vector3.Dot(w, v), qc = Vector3.Dot(w, w) - r * r;
                float disc = qb * qb - 4f * qa * qc;
                if (qa > 1e-12f && disc >= 0f)
                {
                    float tc = (-qb - Mathf.Sqrt(disc)) / (2f * qa);
                    float s = (Vector3.Dot(m, axisV) + tc * Vector3.Dot(dir, axisV)) / dd;
                    if (tc >= 0f && s >= 0f && s <= 1f && tc < best)
                    {
                        best = tc;
                        bestNormal = (origin + dir * tc - (a + axisV * s)).normalized;
                    }
                }
            }
            if (best > maxDistance)
            {
                return false;
            }
            t = best;
            normal = bestNormal;
            return true;
        }

        private bool SphereRay(Vector3 c, Vector3 origin, Vector3 dir, out float t)
        {
            Vector3 m = origin - c;
            float bq = Vector3.Dot(m, dir), cq = Vector3.Dot(m, m) - r * r;
            float disc = bq * bq - cq;
            t = -bq - Mathf.Sqrt(Mathf.Max(0f, disc));
            return disc >= 0f && t >= 0f;
        }

        private Vector3 ClampToBox(Vector3 p)
        {
            return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
        }

        public Vector3 ClosestPoint(Vector3 p)
        {
            if (isBox)
            {
                return ClampToBox(p);
            }
            Vector3 q = ClosestOnSegment(a, b, p);
            Vector3 d = p - q;
            float len = d.magnitude;
            return len <= r ? p : q + d * (r / len);
        }

        private static float Get(Vector3 v, int i)
        {
            return i == 0 ? v.x : i == 1 ? v.y : v.z;
        }

        private static Vector3 ClosestOnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float dd = Vector3.Dot(ab, ab);
            if (dd < 1e-12f)
            {
                return a;
            }
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / dd);
        }

        // Shortest distance between segments p1-q1 and p2-q2.
        private static float SegmentDistance(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, rr = p1 - p2;
            float aa = Vector3.Dot(d1, d1), ee = Vector3.Dot(d2, d2), ff = Vector3.Dot(d2, rr);
            float s, t;
            if (aa < 1e-12f && ee < 1e-12f)
            {
                return (p1 - p2).magnitude;
            }
            if (aa < 1e-12f)
            {
                s = 0f;
                t = Mathf.Clamp01(ff / ee);
            }
            else
            {
                float cc = Vector3.Dot(d1, rr);
                if (ee < 1e-12f)
                {
                    t = 0f;
                    s = Mathf.Clamp01(-cc / aa);
                }
                else
                {
                    float bb = Vector3.Dot(d1, d2), denom = aa * ee - bb * bb;
                    s = denom > 1e-12f ? Mathf.Clamp01((bb * ff - cc * ee) / denom) : 0f;
                    t = (bb * s + ff) / ee;
                    if (t < 0f)
                    {
                        t = 0f;
                        s = Mathf.Clamp01(-cc / aa);
                    }
                    else if (t > 1f)
                    {
                        t = 1f;
                        s = Mathf.Clamp01((bb - cc) / aa);
                    }
                }
            }
            return ((p1 + d1 * s) - (p2 + d2 * t)).magnitude;
        }
    }
}
