/*
 * Scene-placed proxy for the PlayGamesInstance singleton, letting scene objects call Play Games
 * features without holding the instance. Each override checks that PlayGamesInstance.Instance
 * exists and forwards the same arguments, so the instance's own authentication and connect rules
 * still apply; with no instance, every call does nothing.
 */
using UnityEngine;

public class PlayGamesInstanceHelper : PlayGamesBehaviour
{
    /// <summary>
    /// Leaderboard id used by the parameterless ShowLeaderboard.
    /// </summary>
    public string connectedLeaderboard;


    public override void Connect()
    {
        if (PlayGamesInstance.Instance)
            PlayGamesInstance.Instance.Connect();
    }

    /// <summary>
    /// Steps and max are passed through unchanged.
    /// </summary>
    public override void IncrementAchievement(string achievement, int steps = 1, int max = 0)
    {
        if (PlayGamesInstance.Instance)
            PlayGamesInstance.Instance.IncrementAchievement(achievement, steps, max);
    }

    public override void ReportProgress(string achievement, double progress)
    {
        if (PlayGamesInstance.Instance)
            PlayGamesInstance.Instance.ReportProgress(achievement, progress);
    }

    public override void ReportScore(string board, long score)
    {
        if (PlayGamesInstance.Instance)
            PlayGamesInstance.Instance.ReportScore(board, score);
    }

    public override void ShowAchievements()
    {
        if (PlayGamesInstance.Instance)
            PlayGamesInstance.Instance.ShowAchievements();
    }

    public override void ShowLeaderboard(string board)
    {
        if (PlayGamesInstance.Instance)
            PlayGamesInstance.Instance.ShowLeaderboard(board);
    }

    public void ShowLeaderboard()
    {
        // Goes through the same instance check as ShowLeaderboard(board).
        ShowLeaderboard(connectedLeaderboard);
    }

    public override void UnlockAchievement(string achievement)
    {
        if (PlayGamesInstance.Instance)
            PlayGamesInstance.Instance.UnlockAchievement(achievement);
    }

    public override void SignOut()
    {
        if (PlayGamesInstance.Instance)
            PlayGamesInstance.Instance.SignOut();
    }

    public override void ShowLeaderboards()
    {
        if (PlayGamesInstance.Instance)
            PlayGamesInstance.Instance.ShowLeaderboards();
    }
}
