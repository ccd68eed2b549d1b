/*
 * Room game modes, with UNDEFINED as the zero default value.
 */
using UnityEngine;

public enum RoomType {
    UNDEFINED,
    FREE_RIDE,
    SPRINT_RACE,
    LAP_RACE,
    PURSUIT,
    TIME_TRIAL,
    GENERIC
}
