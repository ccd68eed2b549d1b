/*
 * Tags a spawned car object with the CarState entry it was made from.
 */
using UnityEngine;

public class CarStateHolder : MonoBehaviour 
{
    public CarState state;
}
