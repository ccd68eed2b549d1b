/*
 * Events a matchmaker reports: room failures and joins, player changes, room switching and
 * connection changes.
 */
using UnityEngine;

public enum MatchmakerEventType {
    FAIL_TO_JOIN_ROOM,
    FAIL_TO_CREATE_ROOM,
    ROOM_JOINED,
    PLAYER_CONNECTED,
    PLAYER_DISCONNECTED,
    SWITCH_ROOM_STARTED,
    SWITCH_ROOM_FAIL,
    CONNECTED,
    DISCONNECTED,
    CONNECTION_LOST
}
