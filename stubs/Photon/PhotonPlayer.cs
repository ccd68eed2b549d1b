// Stand-in for PUN's PhotonPlayer (id, local flag, nickname and custom properties).
using ExitGames.Client.Photon;
using UnityEngine;

public class PhotonPlayer
{
    internal PhotonPlayer(int id, bool isLocal, string name)
    {
        ID = id;
        this.isLocal = isLocal;
        NickName = name;
        CustomProperties = new Hashtable();
    }

    public int ID { get; private set; }

    public bool isLocal { get; private set; }

    public string NickName { get; set; }

    public string name
    {
        get { return NickName; }
    }

    public bool isMasterClient
    {
        get { return PhotonNetwork.inRoom && PhotonNetwork.room.master == this; }
    }

    public Hashtable CustomProperties { get; private set; }

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        foreach (var pair in propertiesToSet)
        {
            CustomProperties[pair.Key] = pair.Value;
        }
        if (PhotonNetwork.inRoom)
        {
            Host.SendToAll("OnPhotonPlayerPropertiesChanged", (object)new object[] { this, propertiesToSet });
        }
    }
}
