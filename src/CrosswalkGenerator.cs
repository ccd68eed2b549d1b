/*
 * Empty component whose only effect is requiring an OffMeshLink on its object.
 */
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(OffMeshLink))]
public class CrosswalkGenerator : MonoBehaviour
{
}
