using System;
using UnityEngine;

/// <summary>
/// This class takes control of the <see cref="Application"/> the first launch time period 
/// that has occurred since the launch of <see cref="GameTimer"/>.
/// </summary>
public class GameTimer : MonoBehaviour {
    private static string PrefsTag { get { return "first_launch_date".GetHashCode().ToString(); } }

    /// <summary>
    /// Time has passed since the first <see cref="Application"/> launch.
    /// </summary>
    public static long TimeSinceFirstLaunch { get { return Now - FirstLaunchDate; } }
    /// <summary>
    /// Current time period.
    /// </summary>
    public static long Now { get { return DateTime.UtcNow.Ticks; } }
    /// <summary>
    /// Date of the first launch; stored in the <see cref="PlayerPrefs"/> when it
    /// doesn't exist yet.
    /// </summary>
    public static long FirstLaunchDate {
        get {
            if (!PlayerPrefs.HasKey(PrefsTag)) {
                ExtendedPrefs.SetLong(PrefsTag, Now);
                mFirstlaunchDate = Now;
            } else {
                mFirstlaunchDate = ExtendedPrefs.GetLong(PrefsTag);
            }
            return mFirstlaunchDate;
        }
    }
    

    private static long mFirstlaunchDate = 0;

    void Awake() {
        if (!PlayerPrefs.HasKey(PrefsTag)) {
            ExtendedPrefs.SetLong(PrefsTag, Now);
        }
    }
}
