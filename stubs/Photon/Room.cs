// Stand-in for PUN's Room, RoomOptions and TypedLobby (a local room; the local player is its master client).
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;

public class Room
{
    internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
    internal readonly PhotonPlayer master;

    internal Room(string name, RoomOptions options, PhotonPlayer master)
    {
        this.name = name;
        maxPlayers = options.maxPlayers;
        open = true;
        CustomProperties = new Hashtable();
        if (options.customRoomProperties != null)
        {
            foreach (var pair in options.customRoomProperties)
            {
                CustomProperties[pair.Key] = pair.Value;
            }
        }
        this.master = master;
        players.Add(master);
    }

    public string name { get; private set; }

    public int playerCount
    {
        get { return players.Count; }
    }

    public int maxPlayers { get; private set; }

    public bool open { get; set; }

    public Hashtable CustomProperties { get; private set; }

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        foreach (var pair in propertiesToSet)
        {
            CustomProperties[pair.Key] = pair.Value;
        }
        Host.SendToAll("OnPhotonCustomRoomPropertiesChanged", propertiesToSet);
    }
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
