// Stand-in for Unity's Rigidbody and joints: plain state; a non-kinematic body moves by its velocity each fixed step.
using System;

namespace UnityEngine
{
    public enum RigidbodyInterpolation
    {
        None,
        Interpolate
    }

    public sealed class Rigidbody : Component
    {
        Vector3 force;

        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public Vector3 centerOfMass { get; set; }
        public bool isKinematic { get; set; }
        public bool freezeRotation { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public float mass { get; set; } = 1f;

        public void AddForce(Vector3 force)
        {
            this.force += force;
        }

        /// <summary>
        /// The position is ignored, so no torque results, unlike Unity.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            this.force += force;
        }

        internal void Advance(float dt)
        {
            if (!isKinematic)
            {
                // Unlike Unity's default, no gravity, drag or spin is applied.
                velocity += force * (dt / Math.Max(mass, 1e-7f));
                transform.position += velocity * dt;
            }
            force = Vector3.zero;
        }
    }

    public enum ConfigurableJointMotion
    {
        Locked,
        Limited,
        Free
    }

    /// <summary>
    /// Holds settings only; unlike Unity, it constrains no bodies.
    /// </summary>
    public class Joint : Component
    {
        public bool autoConfigureConnectedAnchor { get; set; } = true;
        public Vector3 connectedAnchor { get; set; }
        public Rigidbody connectedBody { get; set; }
    }

    public sealed class CharacterJoint : Joint
    {
        public bool enableProjection { get; set; }
    }

    public sealed class ConfigurableJoint : Joint
    {
        public ConfigurableJointMotion xMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion yMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion zMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularXMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularYMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularZMotion { get; set; } = ConfigurableJointMotion.Free;
    }
}
