// Stand-in for Unity's navigation (UnityEngine.AI): an agent moves straight toward its destination, no nav mesh.
using System;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete,
        PathPartial,
        PathInvalid
    }

    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 destination;

        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }
        public float height { get; } = 2f;
        public int areaMask { get; set; } = -1;
        public Vector3 velocity { get; private set; }
        public Vector3 desiredVelocity { get; private set; }
        public bool hasPath { get; private set; }
        /// <summary>
        /// Fixed at false with no setter. Unity's isStopped can be set to halt the agent.
        /// </summary>
        public bool isStopped => false;
        public bool isPathStale => false;
        public bool isOnOffMeshLink => false;
        public bool isOnNavMesh => enabled && gameObject.activeInHierarchy;
        public NavMeshPathStatus pathStatus => NavMeshPathStatus.PathComplete;
        public float remainingDistance => hasPath ? Math.Max((destination - transform.position).magnitude - 1e-3f, 0f) : 0f;

        public void SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = isOnNavMesh;
        }

        /// <summary>
        /// Moves straight at full speed, ignoring acceleration, angularSpeed and areaMask, which
        /// Unity's agent applies along a nav mesh path.
        /// </summary>
        void Update()
        {
            Vector3 toTarget = hasPath ? destination - transform.position : Vector3.zero;
            float left = toTarget.magnitude - stoppingDistance;
            if (left <= 0f)
            {
                velocity = desiredVelocity = Vector3.zero;
                return;
            }
            desiredVelocity = toTarget.normalized * speed;
            Vector3 move = toTarget.normalized * Math.Min(speed * Time.deltaTime, left);
            velocity = Time.deltaTime > 0f ? move / Time.deltaTime : Vector3.zero;
            transform.position += move;
            Vector3 flat = new Vector3(move.x, 0f, move.z);
            if (flat.magnitude > 1e-5f)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
        }

        void OnDisable()
        {
            hasPath = false;
            velocity = desiredVelocity = Vector3.zero;
        }
    }

    public sealed class NavMeshObstacle : Behaviour
    {
    }

    public sealed class OffMeshLink : Behaviour
    {
    }
}
