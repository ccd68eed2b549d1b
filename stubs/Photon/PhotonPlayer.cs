// Stand-in for PUN's PhotonPlayer (id, local flag, nickname and custom properties).
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    internal PhotonPlayer(int id, bool isLocal, string name)
    {
        ID = id;
        this.isLocal = isLocal;
        this.name = name;
        CustomProperties = new Hashtable();
    }

    public int ID { get; private set; }

    public bool isLocal { get; private set; }

    public string name { get; private set; }

    public bool isMasterClient
    {
        get { return isLocal && PhotonNetwork.inRoom; }
    }

    public Hashtable CustomProperties { get; private set; }

    /// <summary>
    /// A null value stays stored here; PUN removes such a key.
    /// </summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        foreach (var pair in propertiesToSet)
        {
            CustomProperties[pair.Key] = pair.Value;
        }
    }
}
