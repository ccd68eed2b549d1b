/*
 * A MapProjectable with no added behaviour, usable as its own component type.
 */
using UnityEngine;

public class PlaceMapProjectable : MapProjectable {}
