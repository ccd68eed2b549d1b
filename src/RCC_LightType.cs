/*
 * Kinds of vehicle lights: head, brake, reverse and indicator.
 */
using UnityEngine;

public enum RCC_LightType {
    HeadLight,
    BrakeLight,
    ReverseLight,
    Indicator
}
