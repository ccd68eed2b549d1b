/*
 * Adds no members; its presence on an object is all it provides.
 */
using UnityEngine;

public class CarWheel : MonoBehaviour {

}
