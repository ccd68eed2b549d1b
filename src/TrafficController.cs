/*
 * Spawns traffic cars: each new car takes the next road point after the one it spawned on, turns
 * to face that point when there is one, and has its max speed shifted by a random amount between
 * -1 and 1.
 */
using UnityEngine;

public class TrafficController : BaseCityLifeController
{
	protected override void OnEntityCreated(GameObject entity, Collider collider)
	{
		//set start road point
		TrafficRoadPoint startPoint = collider.GetComponent<TrafficRoadPoint> ();
		TrafficCar car = entity.GetComponent<TrafficCar> ();
		car.CurrentRoadPoint = startPoint.GetNextPoint ();

		//set look rotation
		if (car.CurrentRoadPoint != null)
		{
			entity.transform.LookAt (car.CurrentRoadPoint.transform);
		}

		//set speed
		car.maxCarSpeed += Random.Range (-1f, 1f);
	}

	protected override void OnDestroyEntity(GameObject entity, Collider collider)
	{
		
	}


}
