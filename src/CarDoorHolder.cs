/*
 * Reads the required CarPart's type and any InteractiveCarPart on this object, fetching them on
 * every access.
 */
using UnityEngine;

[RequireComponent(typeof(CarPart))]
public class CarDoorHolder : MonoBehaviour 
{
    public CarPartType type 
    {
        get { return GetComponent<CarPart>().type; }
    }

    public InteractiveCarPart door 
    {
        get { return GetComponent<InteractiveCarPart>(); }
    }
}
