/*
 * Trigger whose Free flag is true while no collider on a masked layer is inside. Colliders that
 * enter are tracked in a list.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetworkTrigger : ColliderTrigger
{

	public LayerMask mask;

	private List<Collider> collisions = new List<Collider>();

	public bool Free { get; private set; }

	void Awake() {
		Free = true;
	}

	protected override void OnTriggerEnter (Collider c)
	{
		base.OnTriggerEnter (c);
		if(Utilities.IsMaskContainsLayer(mask, c.gameObject.layer)) {
			collisions.Add(c);
			Free = false;
		}
	}

	protected override void OnTriggerExit (Collider c)
	{
		base.OnTriggerExit (c);
		if(Utilities.IsMaskContainsLayer(mask, c.gameObject.layer) && collisions.Contains(c)) {
			collisions.Remove(c);
			// Becomes free only when the last tracked collider leaves. OnTriggerStay marks it busy
			// again while any collider remains.
			Free = collisions.Count == 0;
		}
	}

	protected override void OnTriggerStay (Collider c)
	{
		base.OnTriggerStay (c);
		if(Utilities.IsMaskContainsLayer(mask, c.gameObject.layer))
			Free = false;
	}
}
