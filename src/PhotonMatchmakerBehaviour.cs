/*
 * Base behaviour that drives Photon matchmaking and turns Photon callbacks into
 * MatchmakerEventType notifications for subclasses. A join request is kept in temporary fields.
 * When already in a room, the client leaves first and retries after returning to the master.
 * Otherwise it tries a random room matching the type and map, and creates one if none is found.
 * Joining a room, or failing to, clears the stored request.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class PhotonMatchmakerBehaviour : Photon.PunBehaviour
{
	/// <summary>
	/// Static, so one wrapper is built on first use and shared by every instance.
	/// </summary>
	private static PhotonPlayerHolder mPlayer = null;

	protected PhotonPlayerHolder CurrentPlayer {
        get {
            if (mPlayer == null) {
                mPlayer = PhotonPlayerHolder.With(PhotonNetwork.player);
            }
            return mPlayer;
        }
    }

	private RoomType tempRoomType;
	private string tempRoomMap;
	private byte tempMaxPlayers;

    /// <summary>
    /// Subclasses override this to receive events. arg is null for events that carry no payload.
    /// </summary>
    protected virtual void OnMatchmakerEvent<T>(MatchmakerEventType e, T arg) {
    }
    protected void OnMatchmakerEvent(MatchmakerEventType e) {
        OnMatchmakerEvent<object>(e, null);
    }

    protected void Connect(string version = "1.0") {
        PhotonNetwork.ConnectUsingSettings(version);
    }

    protected void Disconnect() {
        PhotonNetwork.Disconnect();
    }

	/// <summary>
	/// Free ride always uses the fixed player cap from PhotonMatchmaker.
	/// </summary>
	protected virtual void JoinFreeRide(string mapId = PhotonMatchmaker.MAP_PROPERTY_UNDEFINED) {
		JoinRace(RoomType.FREE_RIDE, mapId, PhotonMatchmaker.FREE_RIDE_PLAYERS_COUNT);
	}

    protected virtual void JoinRace(RoomType type, string mapId = PhotonMatchmaker.MAP_PROPERTY_UNDEFINED, byte maxPlayers = PhotonMatchmaker.MAX_PLAYERS_NO_LIMIT) {
        Debug.Log("Joining race " + type + " map " + mapId);

		tempRoomType = type;
		tempRoomMap = mapId;
		tempMaxPlayers = maxPlayers;

		// After leaving, the client returns to the master server, and OnConnectedToMaster then
		// repeats this join with the stored request.
		if(PhotonNetwork.inRoom) {
			OnMatchmakerEvent(MatchmakerEventType.SWITCH_ROOM_STARTED);
			PhotonNetwork.LeaveRoom();
		} else {
			// Matches rooms by their type and map properties and by the expected max player count.
			PhotonNetwork.JoinRandomRoom(PhotonMatchmaker.GenerateRoomProperties(type, mapId), maxPlayers, MatchmakingMode.RandomMatching, PhotonMatchmaker.Lobby, null);
		}
    }

	protected virtual void CreateRace(RoomType type, string mapId = PhotonMatchmaker.MAP_PROPERTY_UNDEFINED, byte maxPlayers = PhotonMatchmaker.MAX_PLAYERS_NO_LIMIT) {
		Debug.Log("Creating race " + type + " map " + mapId);

		tempRoomType = type;
		tempRoomMap = mapId;
		tempMaxPlayers = maxPlayers;

		// A null name lets the server name the room.
		PhotonNetwork.CreateRoom(null, PhotonMatchmaker.GenerateRoomOptions(type, mapId, maxPlayers), PhotonMatchmaker.Lobby);
	}

	public override void OnJoinedRoom()
	{
		Debug.Log("Room joined");

		// Clears the request so that a later return to the master does not rejoin.
		tempRoomType = RoomType.UNDEFINED;
		tempRoomMap = PhotonMatchmaker.MAP_PROPERTY_UNDEFINED;
		tempMaxPlayers = PhotonMatchmaker.MAX_PLAYERS_NO_LIMIT;

		OnMatchmakerEvent(MatchmakerEventType.ROOM_JOINED);
	}

	public override void OnLeftRoom ()
	{
		Debug.Log("Left room");
	}

	public override void OnConnectedToMaster()
	{
		Debug.Log ("Connected to master");

        OnMatchmakerEvent(MatchmakerEventType.CONNECTED);

		// With no stored request, for example on the first connect, this path raises
		// FAIL_TO_JOIN_ROOM right after CONNECTED.
		if (tempRoomType != RoomType.UNDEFINED) {
			JoinRace(tempRoomType, tempRoomMap, tempMaxPlayers);
		} else {
			Debug.Log ("Failed to join room. Empty temp state! Exit matchmaker.");
			tempRoomType = RoomType.UNDEFINED;
			tempRoomMap = PhotonMatchmaker.MAP_PROPERTY_UNDEFINED;
			tempMaxPlayers = PhotonMatchmaker.MAX_PLAYERS_NO_LIMIT;
			OnMatchmakerEvent(MatchmakerEventType.FAIL_TO_JOIN_ROOM);
		}
	}

	public override void OnConnectionFail (DisconnectCause cause)
	{
		base.OnConnectionFail (cause);

        OnMatchmakerEvent<DisconnectCause>(MatchmakerEventType.CONNECTION_LOST, cause);

        Debug.Log ("Connection fail");
	}

	public override void OnDisconnectedFromPhoton ()
	{
		base.OnDisconnectedFromPhoton ();

		Debug.Log ("Disconnected");

        OnMatchmakerEvent(MatchmakerEventType.DISCONNECTED);
	}

	public override void OnPhotonRandomJoinFailed (object[] codeAndMsg)
	{
		// If no room matches, the same request falls back to creating a room. CreateRace copies
		// the request before the reset below clears it, so a later reconnect does not retry.
		if (tempRoomType != RoomType.UNDEFINED) {
			Debug.Log ("Failed to join room. " + tempRoomType + " map " + tempRoomMap);
			CreateRace(tempRoomType, tempRoomMap, tempMaxPlayers);
		} else {
			Debug.Log ("Failed to join room. Empty temp state! Exit matchmaker.");
			OnMatchmakerEvent(MatchmakerEventType.FAIL_TO_JOIN_ROOM);
		}
		tempRoomType = RoomType.UNDEFINED;
		tempRoomMap = PhotonMatchmaker.MAP_PROPERTY_UNDEFINED;
		tempMaxPlayers = PhotonMatchmaker.MAX_PLAYERS_NO_LIMIT;
	}

	public override void OnPhotonCreateRoomFailed (object[] codeAndMsg)
	{
		Debug.Log("Failed to create room. Exit matchmaker.");
		// No retry is made here, and the stored request stays as CreateRace left it.
		OnMatchmakerEvent(MatchmakerEventType.FAIL_TO_CREATE_ROOM);
	}

	public override void OnPhotonPlayerConnected (PhotonPlayer newPlayer)
	{
		Debug.Log("Player connected "+newPlayer.name);
		OnMatchmakerEvent<PhotonPlayer>(MatchmakerEventType.PLAYER_CONNECTED, newPlayer);
	}

	public override void OnPhotonPlayerDisconnected (PhotonPlayer otherPlayer)
	{
		Debug.Log("Player disconnected "+otherPlayer.name);
		OnMatchmakerEvent<PhotonPlayer>(MatchmakerEventType.PLAYER_DISCONNECTED, otherPlayer);
	}

}
