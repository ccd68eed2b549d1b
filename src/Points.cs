/*
 * Holds a list of point transforms, which CivilianController turns into trigger spots.
 */
using System.Collections.Generic;
using UnityEngine;

public class Points : MonoBehaviour
{

    public List<Transform> points = new List<Transform>();
}
