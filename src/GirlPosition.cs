/*
 * Marker that pairs a girl pose with a trigger pose; GirlMission picks routes from these.
 */
using UnityEngine;

public class GirlPosition : MonoBehaviour
{
    public Transform girl;
    public Transform trigger;
}
