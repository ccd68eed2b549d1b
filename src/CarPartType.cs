/*
 * Lists car parts: four doors, four windows, trunk, hood, gas tank, hopper.
 */
using UnityEngine;

[System.Serializable]
public enum CarPartType {
    DOOR_FL,
    DOOR_FR,
    DOOR_RL,
    DOOR_RR,
    TRUNK,
    HOOD,
    GAS_TANK,
    HOPPER,
    WINDOW_FL,
    WINDOW_FR,
    WINDOW_RL,
    WINDOW_RR
}
