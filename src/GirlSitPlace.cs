/*
 * Empty marker inside a car; GirlMission parents the seated girl to it.
 */
using UnityEngine;

public class GirlSitPlace : MonoBehaviour
{
}
