/*
 * The game's data on a Photon player, kept in the player's custom properties. Values set here are
 * read back at once and reach the properties on Save.
 */
using ExitGames.Client.Photon;

public class PhotonPlayerHolder
{
    const string NICKNAME = "nickname";
    const string GOOGLE_PLAY_ID = "google_play_id";
    const string CAR = "car";
    const string TUNING_STATE = "tuning_state";
    const string PASSED_DISTANCE = "passed_distance";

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

    public string Nickname { get { return Get(NICKNAME) as string; } set { changes[NICKNAME] = value; } }

    public string GooglePlayID { get { return Get(GOOGLE_PLAY_ID) as string; } set { changes[GOOGLE_PLAY_ID] = value; } }

    public string Car { get { return Get(CAR) as string; } set { changes[CAR] = value; } }

    public string TuningState { get { return Get(TUNING_STATE) as string; } set { changes[TUNING_STATE] = value; } }

    public float PassedDistance
    {
        get
        {
            object value = Get(PASSED_DISTANCE);
            return value is float ? (float)value : 0f;
        }
        set { changes[PASSED_DISTANCE] = value; }
    }

    public void Save()
    {
        Hashtable saved = changes;
        changes = new Hashtable();
        Player.SetCustomProperties(saved);
    }

    object Get(string key)
    {
        if (changes.ContainsKey(key))
        {
            return changes[key];
        }
        return Player.CustomProperties != null && Player.CustomProperties.ContainsKey(key) ? Player.CustomProperties[key] : null;
    }
}
