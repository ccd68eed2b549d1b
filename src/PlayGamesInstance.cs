/*
 * Persistent singleton that talks to Google Play Games through the Social API. The first instance
 * survives scene loads and may connect at once; later copies destroy themselves. Reporting calls
 * do nothing unless the local user is authenticated, while the Show calls first try to connect
 * when autoConnect is on and give up when it is off.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class PlayGamesInstance : PlayGamesBehaviour
{
    public delegate void AuthResultDelegate(bool result);
    /// <summary>
    /// Raised with the sign-in result after each Connect.
    /// </summary>
    public static event AuthResultDelegate onAuthResult;
    public static PlayGamesInstance Instance { get; protected set; }
    public bool autoConnect = true;

    private void Awake()
    {
        // A second copy removes its own game object so Instance stays the first one.
        if (Instance)
            Destroy(gameObject);
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
            Initialize();
        }
    }

    private bool Initialize()
    {
        if (autoConnect)
            Connect();
        // Returns autoConnect so the Show methods can tell whether a connection was attempted.
        return autoConnect;
    }

    public override void Connect()
    {
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        // The result arrives through this callback and is passed on to onAuthResult subscribers,
        // if any.
        Social.localUser.Authenticate((bool success) => {
            Debug.LogFormat("Connection to PlayGames result : {0}", success);
            if (onAuthResult != null)
            {
                onAuthResult(success);
            }
        });
    }

    public override void ReportProgress(string achievement, double progress)
    {
        if (Social.localUser.authenticated)
            PlayGamesPlatform.Instance.ReportProgress(achievement, progress, (bool success) => {
                Debug.LogFormat("Report progress {0} of achievement {1} - result:{2}", progress, achievement, success);
            });
    }

    public override void ReportScore(string board, long score)
    {
        if (Social.localUser.authenticated)
            PlayGamesPlatform.Instance.ReportScore(score, board, (bool success) => {
                Debug.LogFormat("Report score {0} of leaderboard {1} - result:{2}", score, board, success);
            });
    }

    public override void IncrementAchievement(string achievement, int steps = 1, int max = 0)
    {
        if (Social.localUser.authenticated)
            PlayGamesPlatform.Instance.IncrementAchievement(achievement, steps, (bool result) => {
                Debug.LogFormat("Increment achievement {0} on {1} step(s) - result:{2}", achievement, steps, result);
            });
    }

    public override void UnlockAchievement(string achievement)
    {
        if (Social.localUser.authenticated)
            PlayGamesPlatform.Instance.ReportProgress(achievement, 100f, (bool result) => {
                Debug.LogFormat("Unlock achievement {0} - result: {1}", achievement, result);
            });
    }

    public override void ShowAchievements()
    {
        // When not signed in, connects first if allowed, otherwise skips showing the UI.
        if (!Social.localUser.authenticated && !Initialize())
            return;
        Social.ShowAchievementsUI();
    }

    public override void ShowLeaderboard(string board)
    {
        if (!Social.localUser.authenticated && !Initialize())
            return;
        PlayGamesPlatform.Instance.ShowLeaderboardUI(board);
    }

    public override void ShowLeaderboards()
    {
        if (!Social.localUser.authenticated && !Initialize())
            return;
        Social.ShowLeaderboardUI();
    }

    public override void SignOut()
    {
        if (Social.localUser.authenticated)
            PlayGamesPlatform.Instance.SignOut();
    }
}
