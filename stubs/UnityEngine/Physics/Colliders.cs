// Stand-in for Unity's colliders (Collider, BoxCollider, SphereCollider, WheelCollider): world-space boxes and spheres, no physics engine.
using System;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        internal Rigidbody body;
        internal Vector3 worldCenter;
        internal Vector3 worldExtents;
        internal float worldRadius;

        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal virtual bool Measure()
        {
            return false;
        }

        internal bool Near(Vector3 point, float radius)
        {
            if (worldRadius >= 0f)
            {
                return (worldCenter - point).magnitude < worldRadius + radius;
            }
            Vector3 offset = point - worldCenter;
            Vector3 closest = worldCenter + new Vector3(Clamp(offset.x, worldExtents.x), Clamp(offset.y, worldExtents.y), Clamp(offset.z, worldExtents.z));
            return (point - closest).magnitude < radius;
        }

        internal bool Cast(Vector3 origin, Vector3 direction, out float distance)
        {
            if (worldRadius >= 0f)
            {
                Vector3 fromCenter = origin - worldCenter;
                float along = Vector3.Dot(fromCenter, direction);
                float outside = Vector3.Dot(fromCenter, fromCenter) - worldRadius * worldRadius;
                float discriminant = along * along - outside;
                distance = -along - (float)Math.Sqrt(Math.Max(discriminant, 0f));
                return outside > 0f && discriminant >= 0f && distance >= 0f;
            }
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            bool hit = Slab(origin.x, direction.x, worldCenter.x, worldExtents.x, ref near, ref far)
                && Slab(origin.y, direction.y, worldCenter.y, worldExtents.y, ref near, ref far)
                && Slab(origin.z, direction.z, worldCenter.z, worldExtents.z, ref near, ref far);
            distance = near;
            return hit && near >= 0f;
        }

        static bool Slab(float origin, float direction, float center, float extent, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1e-8f)
            {
                return Math.Abs(origin - center) <= extent;
            }
            float t1 = (center - extent - origin) / direction, t2 = (center + extent - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        static float Clamp(float value, float extent)
        {
            return Math.Max(-extent, Math.Min(extent, value));
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override bool Measure()
        {
            Vector3 scale = transform.lossyScale;
            Quaternion rotation = transform.rotation;
            Vector3 half = Vector3.Scale(size, scale) * 0.5f;
            // Rotated boxes are measured as the world-axis-aligned box around their corners, so a
            // rotated box reaches further than Unity's oriented BoxCollider.
            Vector3 ax = rotation * new Vector3(half.x, 0f, 0f), ay = rotation * new Vector3(0f, half.y, 0f), az = rotation * new Vector3(0f, 0f, half.z);
            worldCenter = transform.TransformPoint(center);
            worldExtents = new Vector3(
                Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            worldRadius = -1f;
            return true;
        }
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override bool Measure()
        {
            Vector3 scale = transform.lossyScale;
            worldCenter = transform.TransformPoint(center);
            worldRadius = Math.Abs(radius) * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
            worldExtents = new Vector3(worldRadius, worldRadius, worldRadius);
            return true;
        }
    }

    public sealed class WheelCollider : Collider
    {
        /// <summary>
        /// Has no setter and stays 0, unlike Unity, where the wheel radius can be set.
        /// </summary>
        public float radius { get; }
        public float suspensionDistance { get; set; }
        public JointSpring suspensionSpring { get; set; }
        public float motorTorque { get; set; }

        /// <summary>
        /// Always reports no ground contact and an empty hit. Unity returns true and fills the hit
        /// while the wheel touches ground.
        /// </summary>
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit();
            return false;
        }
    }

    public struct WheelHit
    {
        public Vector3 point { get; }
    }

    public struct JointSpring
    {
        public float spring;
        public float damper;
    }
}
