/*
 * Persists the selected car, nickname and charity bonus in PlayerPrefs through static properties,
 * and converts a snapshot of them to and from JSON with JsonUtility. Save writes an instance's
 * fields back to the prefs.
 */
using UnityEngine;
public class GameState {
    public string defaultCar, nickname;
    public float charityBonus;

    /// <summary>
    /// Private, so snapshots are created only inside the class, through Serialize.
    /// </summary>
    GameState() {
        defaultCar = DefaultCar;
        nickname = Nickname;
        charityBonus = CharityBonus;
    }

    public static string DefaultCar {
        get { return PlayerPrefs.GetString("player_car"); }
        set { PlayerPrefs.SetString("player_car", value); }
    }

    public static string Nickname {
        get { return PlayerPrefs.GetString("player_nickname", "Player"); }
        set { PlayerPrefs.SetString("player_nickname", value); }
    }

    public static float CharityBonus {
        // The prefs key is the string's hash code as text, not the literal name; a missing key
        // reads as 0.
        get { return PlayerPrefs.GetFloat("charity_bonus".GetHashCode().ToString()); }
        set { PlayerPrefs.SetFloat("charity_bonus".GetHashCode().ToString(), value); }
    }

    public void Save() {
        DefaultCar = defaultCar;
        Nickname = nickname;
        CharityBonus = charityBonus;
    }

    public static string Serialize() {
        return JsonUtility.ToJson(new GameState());
    }

    public static GameState Deserialize(string json) {
        return JsonUtility.FromJson<GameState>(json);
    }
}
