// Stand-in for Realistic Car Controller's RCC_AICarController (steers its car straight at the next waypoint or the chase target).
using UnityEngine;
using UnityEngine.AI;

public class RCC_AICarController : MonoBehaviour
{
    public enum AIType
    {
        FollowWaypoints,
        ChasePlayer
    }

    const float PassRadius = 10f;

    public AIType _AIType;
    public RCC_AIWaypointsContainer waypointsContainer;
    public int currentWaypoint;
    public int lap;
    public int totalWaypointPassed;
    public NavMeshAgent navigator;
    /// <summary>
    /// Ray lengths, obstacle layers and smoothedSteer are unused here; RCC casts rays with them to
    /// steer around obstacles.
    /// </summary>
    public LayerMask obstacleLayers;
    public float wideRayLength;
    public float tightRayLength;
    public float sideRayLength;
    public bool smoothedSteer;
    public bool ControlCar = true;

    RCC_CarControllerV3 car;
    Transform chase;

    public Transform targetChase
    {
        get { return chase; }
        set
        {
            chase = value;
            if (value)
                navigator.SetDestination(value.position);
        }
    }

    void Awake()
    {
        car = GetComponent<RCC_CarControllerV3>();
        var holder = new GameObject("Navigator");
        holder.transform.SetParent(transform, false);
        navigator = holder.AddComponent<NavMeshAgent>();
        navigator.speed = 0f;
    }

    void FixedUpdate()
    {
        Transform target = _AIType == AIType.ChasePlayer ? chase : NextWaypoint();
        if (ControlCar)
            Drive(target);
    }

    Transform NextWaypoint()
    {
        if (!waypointsContainer || waypointsContainer.waypoints.Count == 0)
            return null;
        var waypoints = waypointsContainer.waypoints;
        if ((waypoints[currentWaypoint].position - transform.position).magnitude < PassRadius)
        {
            totalWaypointPassed++;
            if (++currentWaypoint >= waypoints.Count)
            {
                currentWaypoint = 0;
                lap++;
            }
        }
        return waypoints[currentWaypoint];
    }

    void Drive(Transform target)
    {
        car.canControl = true;
        if (!target)
        {
            car.gasInput = car.brakeInput = 0f;
            return;
        }
        Vector3 toTarget = target.position - transform.position;
        toTarget.y = 0f;
        float angle = 0f;
        if (toTarget.magnitude > .1f)
        {
            angle = Vector3.Angle(transform.forward, toTarget);
            // Turns the body directly rather than through steering input, unlike RCC, which steers
            // the wheels.
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(toTarget), Time.fixedDeltaTime * 5f);
        }
        car.gasInput = Mathf.Clamp01(1f - angle / 90f);
        car.brakeInput = angle > 60f && car.speed > 30f ? 1f : 0f;
    }
}
