/*
 * Ragdoll bone helper that forwards its collisions to the parent Civilian. After a knockout, it
 * freezes its rigidbody once it slows to 0.5 or less.
 */
using UnityEngine;

public class CivilianRagdollPart : MonoBehaviour
{
    private Rigidbody rig;
    private Civilian civilian;

    void OnEnable()
    {
        rig = GetComponent<Rigidbody>();
        civilian = GetComponentInParent<Civilian>();
    }

    void FixedUpdate()
    {
        if (civilian.IsKnockedOut)
        {
            if (rig.velocity.magnitude <= .5f)
            {
                rig.isKinematic = true;

                // Disabling the component ends the per-step check.
                enabled = false;
            }
        }
    }

    void OnCollisionEnter(Collision c)
    {
        civilian.OnCollisionEnter(c);

        if (civilian.IsKnockedOut)
        {
            // Once the civilian is down, this bone stops colliding.
            GetComponent<Collider>().enabled = false;
        }
    }
}
