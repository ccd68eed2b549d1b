/*
 * Keeps up to count pickup items spawned at distinct random spawn points. A coroutine tops up the
 * active items from randomly chosen prefab pools and then sleeps for updateTimeMinutes. Each
 * item's pickup event deactivates it and frees its point for the next top-up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldPickup : MonoBehaviour
{
	private Points points;

	private PrefabPool[] pools = new PrefabPool[0];
	private Dictionary<WorldPickupItem, Transform> activeItems = new Dictionary<WorldPickupItem, Transform>();

	public GameObject[] prefabs = new GameObject[0];

	public int count = 1; //Count of the world pickups simultaniously there

	[Space] //How long does it take to respawn all items
	public float updateTimeMinutes = 60;

	private int ActiveItems
	{
		get { return activeItems.Count; }
	}

	private void Awake()
	{
		points = GetComponentInChildren<Points>();

		pools = PrefabPool.CreatePoolArray(prefabs);
	}

	private void OnEnable()
	{
		StartCoroutine(UpdatePickupItems());
	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}

	private IEnumerator UpdatePickupItems()
	{
		while (true)
		{
			// Capped by the number of points so the search below for a free point can finish:
			// count 5, 3 points and 1 active item gives 2 new items.
			int neededCount = Mathf.Min(count, points.points.Count) - ActiveItems;

			for (int i = 0; i < neededCount; i++)
			{
				Transform root = points.points[Random.Range(0, points.points.Count)];

				// Keeps rolling until it finds a point that no active item holds.
				while (activeItems.ContainsValue(root))
					root = points.points[Random.Range(0, points.points.Count)];

				activeItems.Add(CreateItem(root), root);
			}

			// Converts minutes to seconds, so 60 gives a 3600-second wait.
			yield return new WaitForSeconds(updateTimeMinutes * 60);
		}
	}

	private void Item_onItemPickedUp(WorldPickupItem item)
	{
		// Unsubscribing means a pooled object reused later carries only the single handler that
		// CreateItem adds.
		item.onItemPickedUp -= Item_onItemPickedUp;
		item.gameObject.SetActive(false);

		activeItems.Remove(item);
	}

	private WorldPickupItem CreateItem(Transform root)
	{
		GameObject instance = pools[Random.Range(0, pools.Length)].GetObject();
		instance.SetActive(true);

		WorldPickupItem item = instance.GetComponent<WorldPickupItem>();

		item.onItemPickedUp += Item_onItemPickedUp; ;

		// The item is placed at the point in world space before reparenting, so it keeps that pose
		// under this transform.
		instance.transform.SetPositionAndRotation(root.position, root.rotation);
		instance.transform.SetParent(transform);

		return item;
	}
}
