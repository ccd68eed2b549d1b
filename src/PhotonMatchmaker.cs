/*
 * Matchmaking helpers. They build the custom property table that tags a room with a type and a
 * map, and wrap it into RoomOptions that expose both keys to the lobby. They also give shared
 * access to the lobby, the current room and the local player.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class PhotonMatchmaker
{
    internal const string ROOM_TYPE_PROPERTY = "room_type";
    internal const string ROOM_MAP_PROPERTY = "room_map";
	internal const string MAP_PROPERTY_UNDEFINED = "map_undefined";

	/// <summary>
	/// Passed to Photon as the max player count, where 0 means no limit.
	/// </summary>
	internal const int MAX_PLAYERS_NO_LIMIT = 0;

    public static Hashtable GenerateRoomProperties(RoomType roomType, string map) {
        Hashtable properties = new Hashtable();

        properties.Add(ROOM_TYPE_PROPERTY, roomType);
        properties.Add(ROOM_MAP_PROPERTY, map);

        return properties;
    }

	public static RoomOptions GenerateRoomOptions(RoomType type, string map, byte maxPlayers) {
		RoomOptions options = new RoomOptions();

		options.customRoomProperties = GenerateRoomProperties(type, map);
		// Exposing both keys to the lobby lets JoinRandomRoom filter rooms by type and map.
		options.customRoomPropertiesForLobby = new string[] { ROOM_TYPE_PROPERTY, ROOM_MAP_PROPERTY };
		options.maxPlayers = maxPlayers;

		return options;
	}

    public static TypedLobby Lobby {
        get {
            TypedLobby lobby = new TypedLobby();
            // Each get builds a new async random lobby object.
            lobby.Type = LobbyType.AsyncRandomLobby;
            return lobby;
        }
    }

    public static PhotonRoomHolder Room {
        get {
            // Null outside a room.
            return PhotonNetwork.inRoom ? PhotonRoomHolder.With(PhotonNetwork.room) : null;
        }
    }

    public static PhotonPlayerHolder Player {
        get {
			return PhotonNetwork.player != null ? PhotonPlayerHolder.With(PhotonNetwork.player) : null;
        }
    }

	public static byte FREE_RIDE_PLAYERS_COUNT = 20;
	public static string FREE_RIDE_MAP = "0000.Free_Ride";
}
