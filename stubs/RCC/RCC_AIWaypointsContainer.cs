// Stand-in for Realistic Car Controller's RCC_AIWaypointsContainer (the list of waypoints the AI drives along).
using System.Collections.Generic;
using UnityEngine;

public class RCC_AIWaypointsContainer : MonoBehaviour
{
    public List<Transform> waypoints = new List<Transform>();
}
