/*
 * The game's data on a Photon player, kept in the player's custom properties. Values set here
 * reach the properties on Save.
 */
using ExitGames.Client.Photon;

public class PhotonPlayerHolder
{
    /// <summary>
    /// Pending writes: the setters only fill this table, so the getters keep reading the player's
    /// current properties until Save runs. For example, Nickname still returns the old name right
    /// after it is set.
    /// </summary>
    Hashtable changes = new Hashtable();

    PhotonPlayerHolder(PhotonPlayer player)
    {
        Player = player;
    }

    public static PhotonPlayerHolder With(PhotonPlayer player)
    {
        return player != null ? new PhotonPlayerHolder(player) : null;
    }

    public PhotonPlayer Player { get; private set; }

    public string Nickname { get { return Get("nickname") as string; } set { changes["nickname"] = value; } }

    public string GooglePlayID { get { return Get("google_play_id") as string; } set { changes["google_play_id"] = value; } }

    public string Car { set { changes["car"] = value; } }

    public string TuningState { get { return Get("tuning_state") as string; } set { changes["tuning_state"] = value; } }

    /// <summary>
    /// A missing key, or a value stored as anything other than a float, reads as 0.
    /// </summary>
    public float PassedDistance { get { return Get("passed_distance") as float? ?? 0f; } set { changes["passed_distance"] = value; } }

    public void Save()
    {
        Player.SetCustomProperties(changes);
        // Save hands the filled table to the player and then starts a new one, so later setters
        // never touch the table just sent. Save with no changes still sends an empty table.
        changes = new Hashtable();
    }

    object Get(string key)
    {
        object value;
        Player.CustomProperties.TryGetValue(key, out value);
        return value;
    }
}
