// A stand-in for Unity's engine, not Unity itself: colliders as world-space axis-aligned boxes, the
// queries the game's scripts make, the character controller and perspective cameras.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal sealed class Bounds
    {
        public Vector3 min, max;

        public bool Intersects(Bounds o) => Overlap(o, 0) && Overlap(o, 1) && Overlap(o, 2);
        public bool Overlap(Bounds o, int axis) => min[axis] < o.max[axis] && o.min[axis] < max[axis];
        public bool Contains(Vector3 p) => Enumerable.Range(0, 3).All(a => min[a] <= p[a] && p[a] <= max[a]);
        public float SqrDistance(Vector3 p) => Enumerable.Range(0, 3).Sum(a => MathF.Pow(Math.Max(0, Math.Max(min[a] - p[a], p[a] - max[a])), 2));

        /// <summary>Where a ray from outside enters the box, by the slab method.</summary>
        public bool Enter(Vector3 origin, Vector3 direction, out float distance)
        {
            float near = 0, far = float.PositiveInfinity;
            for (int a = 0; a < 3; a++)
            {
                if (MathF.Abs(direction[a]) < 1e-7f) { if (origin[a] < min[a] || origin[a] > max[a]) { distance = 0; return false; } continue; }
                float t1 = (min[a] - origin[a]) / direction[a], t2 = (max[a] - origin[a]) / direction[a];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }

        public static Bounds Around(IEnumerable<Vector3> points)
        {
            var ps = points.ToList();
            return new Bounds
            {
                min = new Vector3(ps.Min(p => p.x), ps.Min(p => p.y), ps.Min(p => p.z)),
                max = new Vector3(ps.Max(p => p.x), ps.Max(p => p.y), ps.Max(p => p.z)),
            };
        }

        public static IEnumerable<Vector3> Corners(Vector3 half) =>
            from x in new[] { -1, 1 } from y in new[] { -1, 1 } from z in new[] { -1, 1 } select Vector3.Scale(half, new Vector3(x, y, z));
    }

    public abstract class Collider : Behaviour
    {
        public bool isTrigger;
        internal abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        /// <summary>
        /// Unity collides a BoxCollider as its oriented box; this stub uses the axis-aligned box
        /// around the eight transformed corners, so a rotated collider reaches further here than in
        /// Unity.
        /// </summary>
        internal override Bounds bounds => Bounds.Around(Bounds.Corners(size / 2).Select(c => transform.TransformPoint(center + c)));
    }

    /// <summary>An upright box of its radius and height, moved by Move and stopped by solid colliders.</summary>
    public class CharacterController : Collider
    {
        public float radius = 0.5f;
        public float height = 2;

        internal override Bounds bounds
        {
            get { var p = transform.position; var h = new Vector3(radius, height / 2, radius); return new Bounds { min = p - h, max = p + h }; }
        }

        /// <summary>Moves axis by axis, dropping the part of each move that would enter a solid collider.</summary>
        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            for (int a = 0; a < 3; a++)
            {
                var b = bounds;
                float d = motion[a];
                foreach (var c in Physics.Colliders(QueryTriggerInteraction.Ignore).Where(c => c != this))
                {
                    var o = c.bounds;
                    if (!Enumerable.Range(0, 3).All(k => k == a || b.Overlap(o, k))) continue;
                    // Unity's CharacterController is a capsule that slides along what it meets and
                    // climbs steps up to its stepOffset; here the box's move on each axis is only
                    // cut short at the nearest solid face ahead, with no step climbing.
                    if (d > 0 && o.min[a] >= b.max[a]) d = Math.Min(d, o.min[a] - b.max[a]);
                    if (d < 0 && o.max[a] <= b.min[a]) d = Math.Max(d, o.max[a] - b.min[a]);
                }
                var p = transform.position;
                p[a] += d;
                transform.position = p;
            }
        }
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public struct LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>Unity's built-in layers; a name the project never defined gives -1.</summary>
        public static int NameToLayer(string layerName) => Array.IndexOf(builtIn, layerName);
    }

    public static class Physics
    {
        /// <summary>Enabled colliders of active objects; triggers count unless left out, as by Unity's default.</summary>
        internal static IEnumerable<Collider> Colliders(QueryTriggerInteraction query, int layerMask = -1) =>
            Host.Components<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && query == QueryTriggerInteraction.Ignore));

        /// <summary>The nearest collider within maxDistance; one that holds the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
        {
            hitInfo = default;
            var dir = direction.normalized;
            foreach (var c in Colliders(QueryTriggerInteraction.UseGlobal, layerMask))
            {
                var b = c.bounds;
                if (!b.Contains(origin) && b.Enter(origin, dir, out float t) && t <= maxDistance && (hitInfo.collider == null || t < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = c, distance = t };
            }
            return hitInfo.collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = -1) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal) =>
            Colliders(query, layerMask).Where(c => c.bounds.SqrDistance(position) < radius * radius).ToArray();

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = -1, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal) =>
            OverlapSphere(position, radius, layerMask, query).Length > 0;

        /// <summary>Tested against the axis-aligned box around the oriented one.</summary>
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation)
        {
            var box = Bounds.Around(Bounds.Corners(halfExtents).Select(c => center + orientation * c));
            return Colliders(QueryTriggerInteraction.UseGlobal).Where(c => c.bounds.Intersects(box)).ToArray();
        }
    }

    /// <summary>A perspective camera of a fixed pixel size, looking down its forward axis.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        /// <summary>
        /// Fixed at 800 by 600 in this stub; in Unity these follow the screen or render target.
        /// </summary>
        public int pixelWidth => 800;
        public int pixelHeight => 600;

        float HalfHeight => MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float HalfWidth => HalfHeight * pixelWidth / pixelHeight;

        Vector3 Direction(Vector3 viewport) =>
            transform.rotation * new Vector3((2 * viewport.x - 1) * HalfWidth, (2 * viewport.y - 1) * HalfHeight, 1);

        /// <summary>
        /// Unity starts these rays on the near clipping plane; this stub starts them at the
        /// camera's position, in the same direction.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 viewport) => new(transform.position, Direction(viewport));
        public Ray ScreenPointToRay(Vector3 screen) => ViewportPointToRay(new Vector3(screen.x / pixelWidth, screen.y / pixelHeight, 0));
        public Vector3 ViewportToWorldPoint(Vector3 viewport) => transform.position + Direction(viewport) * viewport.z;

        public Vector3 WorldToViewportPoint(Vector3 world)
        {
            var l = Quaternion.Inverse(transform.rotation) * (world - transform.position);
            return new Vector3((l.x / (l.z * HalfWidth) + 1) / 2, (l.y / (l.z * HalfHeight) + 1) / 2, l.z);
        }
    }
}
