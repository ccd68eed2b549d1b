/*
 * Estimates how far a car has travelled around the waypoint loop, using its AI controller.
 * Completed segment lengths are added up, plus progress into the current segment. Leaderboards
 * sort by that total.
 */
using UnityEngine;

public class RaceCar : MonoBehaviour
{
    public bool isPlayerCar, Finished;
    public RCC_AIWaypointsContainer waypoints;
    public RCC_AICarController aiController;
    public RCC_CarControllerV3 car;
    public BaseRacer racer;
    private Transform self;

    private int waypointsPassed;
    private float distanceToNextWaypoint;
    private float passedDistance;
    private float totalWaypointsPassedDistance;

    protected virtual void OnEnable()
    {
        aiController = GetComponent<RCC_AICarController>();

        if (aiController)
        {
            waypoints = aiController.waypointsContainer;
            // Starting at -1 makes the first Update see a change in the passed count and measure
            // the first segment.
            waypointsPassed = -1;
        }

        car = GetComponent<RCC_CarControllerV3>();
        self = transform;
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void Update()
    {
        if (aiController)
        {
            if (waypointsPassed != aiController.totalWaypointPassed)
            {
                waypointsPassed = aiController.totalWaypointPassed;
                // Adds the finished segment's length before measuring the next one; on the first
                // change distanceToNextWaypoint is still 0.
                totalWaypointsPassedDistance += distanceToNextWaypoint;
                distanceToNextWaypoint = CalculateDistanceToNextWaypoint();
            }

            passedDistance = CalculatePassedDistance();
        }
    }

    private float CalculateDistanceToNextWaypoint()
    {
        // Length of the segment ending at the current waypoint; adding Count keeps the previous
        // index non-negative, so with 8 waypoints and current 0 it measures 7 to 0.
        return Utilities.Distance(
             waypoints.waypoints[(aiController.currentWaypoint + waypoints.waypoints.Count - 1) % waypoints.waypoints.Count].position,
             waypoints.waypoints[(aiController.currentWaypoint)].position);
    }

    private float CalculatePassedDistance()
    {
        // Segment length minus the straight-line distance still to go: a 50 m segment with 20 m
        // left gives 30 m.
        return distanceToNextWaypoint - Utilities.Distance(waypoints.waypoints[aiController.currentWaypoint].position, self.position);
    }

    public virtual float GetTotalPassedDistance()
    {
        return totalWaypointsPassedDistance + passedDistance;
    }
}
