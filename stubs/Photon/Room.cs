// Stand-in for PUN's Room, RoomOptions and TypedLobby (a local room; the local player is its master client).
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class Room
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer> { PhotonNetwork.player };

    internal Room(RoomOptions options)
    {
        maxPlayers = options.maxPlayers;
        open = true;
        CustomProperties = options.customRoomProperties;
    }

    public int playerCount
    {
        get { return players.Count; }
    }

    public int maxPlayers { get; private set; }

    public bool open { get; set; }

    public Hashtable CustomProperties { get; private set; }
}

public class RoomOptions
{
    public Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
    public byte maxPlayers;
}

public class TypedLobby
{
    public LobbyType Type;
}
