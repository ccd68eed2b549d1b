/*
 * A road node that adds a small trigger sphere to itself and returns a random successor, or null
 * when it has none.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrafficRoadPoint : MonoBehaviour
{
    public List<TrafficRoadPoint> nextPoints = new List<TrafficRoadPoint>();

    void Awake()
    {
        SphereCollider sphere = gameObject.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = 0.3f;
    }

    public TrafficRoadPoint GetNextPoint()
    {
        if (nextPoints.Count > 0)
        {
            return nextPoints[Random.Range(0, nextPoints.Count)];
        }

        return null;
    }
}
