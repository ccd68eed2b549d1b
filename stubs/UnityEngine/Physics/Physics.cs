// Stand-in for Unity's physics queries and contact messages: bounds tests each fixed step, no simulation.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal RaycastHit(Collider collider, float distance, Vector3 point)
        {
            this.collider = collider;
            this.distance = distance;
            this.point = point;
        }

        public Collider collider { get; }
        public float distance { get; }
        public Vector3 point { get; }
    }

    public class Collision
    {
        internal Collision(Collider other, Rigidbody ownBody, Rigidbody otherBody)
        {
            collider = other;
            Vector3 relativeVelocity = Velocity(otherBody) - Velocity(ownBody);
            float otherMass = otherBody != null ? otherBody.mass : ownBody.mass;
            // The impulse is relative velocity times one body's mass, not the impulse Unity's
            // solver applied.
            impulse = relativeVelocity * otherMass;
        }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Vector3 impulse { get; }

        static Vector3 Velocity(Rigidbody body)
        {
            return body != null ? body.velocity : Vector3.zero;
        }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return OverlapSphere(position, radius, DefaultRaycastLayers);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Live(layerMask).FindAll(c => c.Near(position, radius)).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (RaycastHit hit in RaycastAll(origin, direction, maxDistance, layerMask))
            {
                if (!found || hit.distance < hitInfo.distance)
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layermask)
        {
            Vector3 unit = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Live(layermask))
            {
                float distance;
                if (c.Cast(origin, unit, out distance) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit(c, distance, origin + unit * distance));
                }
            }
            return hits.ToArray();
        }

        internal static List<Collider> Live(int layerMask)
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Measure())
                {
                    c.body = c.GetComponentInParent<Rigidbody>();
                    live.Add(c);
                }
            }
            return live;
        }

        internal static bool Valid(Collider c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

        internal static bool Touch(Collider a, Collider b)
        {
            if (b.worldRadius >= 0f)
            {
                return a.Near(b.worldCenter, b.worldRadius);
            }
            if (a.worldRadius >= 0f)
            {
                return b.Near(a.worldCenter, a.worldRadius);
            }
            Vector3 gap = a.worldCenter - b.worldCenter;
            return System.Math.Abs(gap.x) < a.worldExtents.x + b.worldExtents.x
                && System.Math.Abs(gap.y) < a.worldExtents.y + b.worldExtents.y
                && System.Math.Abs(gap.z) < a.worldExtents.z + b.worldExtents.z;
        }
    }

    public static partial class Host
    {
        static List<Collider[]> contacts = new List<Collider[]>();

        /// <summary>
        /// Unlike Unity, no gravity and no collision response are applied, so touching colliders
        /// pass through each other and only messages result.
        /// </summary>
        static partial void PhysicsStep()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.Advance(Time.fixedDeltaTime);
            }
            List<Collider> live = Physics.Live(-1);
            List<Collider[]> before = contacts;
            contacts = new List<Collider[]>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.body != b.body && Physics.Touch(a, b))
                    {
                        contacts.Add(new[] { a, b });
                    }
                }
            }
            foreach (Collider[] pair in contacts)
            {
                int known = before.FindIndex(p => ReferenceEquals(p[0], pair[0]) && ReferenceEquals(p[1], pair[1]) || ReferenceEquals(p[0], pair[1]) && ReferenceEquals(p[1], pair[0]));
                if (known >= 0)
                {
                    before.RemoveAt(known);
                }
                if (!Physics.Valid(pair[0]) || !Physics.Valid(pair[1]))
                {
                    continue;
                }
                if (pair[0].isTrigger || pair[1].isTrigger)
                {
                    Contact(pair[0], pair[1], known >= 0 ? "OnTriggerStay" : "OnTriggerEnter");
                }
                else if (known < 0)
                {
                    // Only OnCollisionEnter is sent. Unity also sends OnCollisionStay and
                    // OnCollisionExit, which this stub never does.
                    Tell(pair[0], "OnCollisionEnter", new Collision(pair[1], pair[0].body, pair[1].body));
                    Tell(pair[1], "OnCollisionEnter", new Collision(pair[0], pair[1].body, pair[0].body));
                }
            }
            foreach (Collider[] pair in before)
            {
                if (Physics.Valid(pair[0]) && Physics.Valid(pair[1]) && (pair[0].isTrigger || pair[1].isTrigger))
                {
                    Contact(pair[0], pair[1], "OnTriggerExit");
                }
            }
        }

        static void Contact(Collider a, Collider b, string message)
        {
            Tell(a, message, b);
            Tell(b, message, a);
        }

        static void Tell(Collider self, string message, object arg)
        {
            TellObject(self.gameObject, message, arg);
            if (self.body != null && self.body.gameObject != self.gameObject)
            {
                TellObject(self.body.gameObject, message, arg);
            }
        }

        static void TellObject(GameObject target, string message, object arg)
        {
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
            {
                Send(script, message, arg);
            }
        }
    }
}
