/*
 * Checkpoint trigger that raises onWaypointReached when a collider under the player's race car
 * enters; other cars are ignored.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RaceWaypoint : MonoBehaviour
{
    public Image arrow, finish;
    [Space]
    public LayerMask collisionMask;

    [Space]
    public UnityEvent onWaypointReached;

    private void OnTriggerEnter(Collider c)
    {
        RaceCar car = c.GetComponentInParent<RaceCar>();
        if (car && car.isPlayerCar)
        {
            onWaypointReached.Invoke();
        }
    }
}
