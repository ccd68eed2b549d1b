/*
 * Marker whose transform CarManager uses as a garage spawn point.
 */
using UnityEngine;

public class GarageSpawnPlace : MonoBehaviour
{

}
