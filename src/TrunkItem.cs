/*
 * One cargo slot that holds at most one object. Put parks the object at the slot, parents it there
 * and disables its colliders. Get moves the object to a target, parents it there, turns its
 * colliders back on and empties the slot.
 */
using UnityEngine;

public class TrunkItem : MonoBehaviour
{
    private GameObject item;

    public bool Empty
    {
        get
        {
            return item == null;
        }
    }

    public GameObject Get(Transform to)
    {
        if (item != null)
        {
            foreach (Collider colider in item.GetComponentsInChildren<Collider>(true))
            {
                colider.enabled = true;
            }

            item.transform.SetPositionAndRotation(to.position, to.rotation);
            item.transform.SetParent(to);
            GameObject result = item;
            // Clearing the reference marks the slot empty, so PutNext can use it again.
            item = null;
            return result;
        }

        return null;
    }

    public TrunkItem Put(GameObject item)
    {
        item.transform.SetPositionAndRotation(transform.position, transform.rotation);
        item.transform.SetParent(transform);
        this.item = item;

        // Colliders, including those on inactive children, stay off while the cargo is stored.
        foreach (Collider colider in item.GetComponentsInChildren<Collider>(true))
        {
            colider.enabled = false;
        }

        return this;
    }
}
