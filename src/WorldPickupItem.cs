/*
 * Base for trigger pickups. A collider on a mask layer entering calls Pickup. Pickup records
 * static items in PlayerPrefs under the id plus "_picked_up", raises events and runs the
 * subclass's OnPickup. Static items already recorded as picked up deactivate in Awake, so they
 * stay gone across sessions.
 */
using UnityEngine;

public abstract class WorldPickupItem : ColliderTrigger
{
	public delegate void ItemDelegate(WorldPickupItem item);

	public event ItemDelegate onItemPickedUp;

	[HeaderAttribute("Pickup item")]
	public LayerMask mask;

	[Space]
	public bool isStatic = false;
	//If trigger doesn't changes on spawn, it is static. Otherwise, it is dynamic

	public string id;
	//Unique id required for static items

	public bool IsPickedUp
	{
		get
		{
			// Dynamic items never read as picked up and never write the flag, so their id is not
			// used here.
			if (!isStatic) return false;
			return PlayerPrefs.GetInt(string.Format("{0}_picked_up", id), 0) == 1;
		}

		set
		{
			if (isStatic)
				PlayerPrefs.SetInt(string.Format("{0}_picked_up", id), value ? 1 : 0);
		}
	}

	private void Awake()
	{
		if (IsPickedUp) gameObject.SetActive(false);
	}

	public void Pickup()
	{
		IsPickedUp = true;

		// The global event is raised only for static items.
		if (isStatic) GlobalEvents.OnWorldItemPickedUp(this);

		if (onItemPickedUp != null) onItemPickedUp(this);

		OnPickup();

		// Only static items hide themselves; dynamic ones depend on onItemPickedUp listeners such
		// as WorldPickup.
		if (isStatic) gameObject.SetActive(false);
	}

	protected override void OnTriggerEnter(Collider c)
	{
		base.OnTriggerEnter(c);

		if (Utilities.IsMaskContainsLayer(mask, c.gameObject.layer))
			Pickup();
	}

	public abstract void OnPickup();
}
