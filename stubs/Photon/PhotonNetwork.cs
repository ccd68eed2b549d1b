// Stand-in for PUN's PhotonNetwork (one local player, no server: callbacks sent to every script on the next frame).
using System;
using ExitGames.Client.Photon;
using UnityEngine;

public static class PhotonNetwork
{
    static PhotonRunner runner;
    static bool online;
    static Room current;
    static int lastPlayerID = 1;
    internal static PhotonPlayer spawnOwner;

    public static PhotonPlayer player { get; } = new PhotonPlayer(1, true, "");

    public static bool connected
    {
        get { return online && runner; }
    }

    public static bool inRoom
    {
        get { return connected && current != null; }
    }

    public static Room room
    {
        get { return inRoom ? current : null; }
    }

    public static PhotonPlayer[] playerList
    {
        get { return inRoom ? current.players.ToArray() : new[] { player }; }
    }

    public static void ConnectUsingSettings(string gameVersion)
    {
        online = true;
        current = null;
        Later(() => Host.SendToAll("OnConnectedToMaster"));
    }

    public static void Disconnect()
    {
        if (!connected)
        {
            return;
        }
        online = false;
        current = null;
        runner.StopAllCoroutines();
        Later(() => Host.SendToAll("OnDisconnectedFromPhoton"));
    }

    public static void LeaveRoom()
    {
        Later(() =>
        {
            current = null;
            Host.SendToAll("OnLeftRoom");
            Later(() => Host.SendToAll("OnConnectedToMaster"));
        });
    }

    /// <summary>
    /// Always reports failure with code 0 a frame later, even after a room was created; PUN would
    /// join a matching open room.
    /// </summary>
    public static void JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType, TypedLobby typedLobby, string sqlLobbyFilter)
    {
        Later(() => Host.SendToAll("OnPhotonRandomJoinFailed", (object)new object[] { (short)0, "no room" }));
    }

    public static void CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        Later(() =>
        {
            current = new Room(roomOptions);
            Host.SendToAll("OnCreatedRoom");
            Host.SendToAll("OnJoinedRoom");
        });
    }

    /// <summary>
    /// Not part of PUN: adds a fake remote player.
    /// </summary>
    public static PhotonPlayer AddRemotePlayer(string name)
    {
        PhotonPlayer other = new PhotonPlayer(++lastPlayerID, false, name);
        current.players.Add(other);
        Host.SendToAll("OnPhotonPlayerConnected", other);
        return other;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        return InstantiateRemote(player, prefabName, position, rotation);
    }

    public static GameObject InstantiateRemote(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation)
    {
        spawnOwner = owner;
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(prefabName), position, rotation);
        spawnOwner = null;
        foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
        {
            view.ownerPlayer = owner;
        }
        PhotonMessageInfo info = new PhotonMessageInfo(owner);
        foreach (UnityEngine.MonoBehaviour script in go.GetComponents<UnityEngine.MonoBehaviour>())
        {
            Host.Send(script, "OnPhotonInstantiate", info);
        }
        return go;
    }

    /// <summary>
    /// Target and encrypt are ignored: only this client's scripts on the view run the method, where
    /// PUN also sends it to the other clients the target names.
    /// </summary>
    public static void RPC(PhotonView view, string methodName, PhotonTargets target, bool encrypt, params object[] parameters)
    {
        view.RPC(methodName, parameters);
    }

    static void Later(Action action)
    {
        if (!runner)
        {
            GameObject go = new GameObject("PhotonMono");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<PhotonRunner>();
        }
        runner.StartCoroutine(NextFrame(action));
    }

    static System.Collections.IEnumerator NextFrame(Action action)
    {
        yield return null;
        action();
    }
}

class PhotonRunner : UnityEngine.MonoBehaviour
{
}
