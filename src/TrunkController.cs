/*
 * Manages cargo slots made of TrunkItem children. PutNext stores an object in the first empty
 * active slot and returns that slot, or null when all are full. GetCargo takes cargo back only
 * from an active, occupied slot.
 */
using UnityEngine;

public class TrunkController : MonoBehaviour
{
    public TrunkItem[] Items
    {
        get
        {
            // Items skips inactive slots while AllItems includes them; both search the hierarchy
            // again on every access.
            return GetComponentsInChildren<TrunkItem>();
        }
    }

    public TrunkItem[] AllItems
    {
        get
        {
            return GetComponentsInChildren<TrunkItem>(true);
        }
    }

    public TrunkItem PutNext(GameObject cargoObject)
    {
        foreach (TrunkItem item in Items)
        {
            if (item.Empty)
            {
                return item.Put(cargoObject);
            }
        }

        return null;
    }

    public GameObject GetCargo(TrunkItem from, Transform to)
    {
        if (from.isActiveAndEnabled && !from.Empty)
            return from.Get(to);

        return null;
    }
}
