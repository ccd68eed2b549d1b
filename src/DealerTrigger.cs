/*
 * Forwards trigger enter and exit to the parent DealerSpawnPlace, only for colliders whose layer
 * is in mask; the parent is looked up each time the component is enabled.
 */
using UnityEngine;

[RequireComponent ( typeof ( Collider ) )]
public class DealerTrigger : MonoBehaviour
{
	public LayerMask mask = 0;
	DealerSpawnPlace dealerPlace;

	void OnEnable ()
	{
		dealerPlace = GetComponentInParent<DealerSpawnPlace> ();
	}

	void OnTriggerEnter ( Collider c )
	{
		if (Utilities.IsMaskContainsLayer ( mask, c.gameObject.layer ))
			dealerPlace.OnEnter ();
	}

	void OnTriggerExit ( Collider c )
	{
		if (Utilities.IsMaskContainsLayer ( mask, c.gameObject.layer ))
			dealerPlace.OnExit ();
	}
}
