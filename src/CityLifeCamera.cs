/*
 * Tracks which colliders on the mask lie in a sphere near its transform, re-querying every half
 * second. It raises onExit for colliders that dropped out and onEnter for new ones. The public
 * colliders list holds the set from the last query, and other code may edit it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class CityLifeCamera : MonoBehaviour
{
    private const float UPDATE_TIME = .5f;

    public float radius;
    public LayerMask mask;

    /// <summary>
    /// colliders in radius
    /// </summary>
    public List<Collider> colliders = new List<Collider>();

    public event ColliderDelegate onEnter, onExit;

    void OnEnable()
    {
        // Made kinematic so the required Rigidbody neither falls nor gets pushed around.
        GetComponent<Rigidbody>().isKinematic = true;

        StartCoroutine(UpdateColliders());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    IEnumerator UpdateColliders()
    {
        List<Collider> deleteColliders = new List<Collider>();
        List<Collider> interactiveColliders = new List<Collider>();

        while (true)
        {
            // The sphere is centred half a radius ahead, so with radius 50 it reaches 75 units
            // forward and 25 units back.
            interactiveColliders = new List<Collider>(Physics.OverlapSphere(transform.position + transform.forward * radius / 2, radius, mask));
            deleteColliders.Clear();

            //find colliders that need to remove
            foreach (Collider c in this.colliders)
            {
                if (!interactiveColliders.Contains(c))
                {
                    if (onExit != null)
                    {
                        onExit(c);
                    }

                    deleteColliders.Add(c);
                }
            }

            //remove colliders
            foreach (Collider c in deleteColliders)
            {
                colliders.Remove(c);
            }

            //find new colliders
            foreach (Collider c in interactiveColliders)
            {
                if (!colliders.Contains(c))
                {
                    colliders.Add(c);

                    if (onEnter != null)
                    {
                        onEnter(c);
                    }
                }
            }

            yield return new WaitForSeconds(UPDATE_TIME);
        }
    }

    public delegate void ColliderDelegate(Collider c);
}
