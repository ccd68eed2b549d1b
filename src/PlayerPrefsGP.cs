/*
 * On enable, calls LoadUserData when the user is already authenticated, or first starts a Play
 * Games connection when the singleton exists with autoConnect on.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

[System.Serializable]
public class PlayerPrefsGP : MonoBehaviour
{
    private void OnEnable()
    {
        if (Social.localUser.authenticated)
            LoadUserData();
        else if (PlayGamesInstance.Instance && PlayGamesInstance.Instance.autoConnect)
        {
            PlayGamesInstance.Instance.Connect();
            LoadUserData();
        }
    }

    private void OnDisable()
    {
    }
    
    private bool LoadUserData()
    {
        return true;
    }
}
