// Stand-in for the Unity engine (UnityEngine): box colliders and ray casts against them. Not
// Unity's code; written from the calls that the game's scripts make.
using System;
using UnityHost;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size / 2; }

        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;

        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The world-space box around the eight transformed corners.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var corner = center + Vector3.Scale(size / 2, new Vector3(i % 2 * 2 - 1, i / 2 % 2 * 2 - 1, i / 4 * 2 - 1));
                    var p = transform.TransformPoint(corner);
                    min = new Vector3(MathF.Min(min.x, p.x), MathF.Min(min.y, p.y), MathF.Min(min.z, p.z));
                    max = new Vector3(MathF.Max(max.x, p.x), MathF.Max(max.y, p.y), MathF.Max(max.z, p.z));
                }
                return new Bounds((min + max) / 2, max - min);
            }
        }
    }

    public class Rigidbody : Component { }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity);
        }

        /// <summary>
        /// The nearest enabled collider of an active object within maxDistance; a collider that the
        /// ray starts inside is ignored.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            var dir = direction.normalized;
            // No layer mask is checked here, so colliders on the Ignore Raycast layer are hit too,
            // unlike Unity, whose default mask leaves that layer out.
            foreach (var collider in Host.FindAll<Collider>())
            {
                if (!collider.enabled) continue;
                var box = collider.bounds;
                float distance;
                // Each hit is tested against the axis-aligned bounds of the collider, so a rotated
                // BoxCollider is hit anywhere in its enclosing box, unlike Unity, which tests the
                // oriented box itself.
                if (Enter(origin, dir, box.min, box.max, out distance) && distance <= maxDistance
                    && (hitInfo.collider == null || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = collider, distance = distance, point = origin + dir * distance };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Raycast(start, end - start, out hitInfo, (end - start).magnitude);
        }

        static bool Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float distance)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            distance = 0;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (MathF.Abs(ds[i]) < 1e-8f)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return false;
                    continue;
                }
                float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            if (near > far || near < 0) return false;
            distance = near;
            return true;
        }
    }
}
