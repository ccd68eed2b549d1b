/*
 * Abstract set of leaderboard and achievement calls shared by PlayGamesInstance, which talks to
 * Google Play Games, and PlayGamesInstanceHelper, which forwards to that instance.
 */
using UnityEngine;

public abstract class PlayGamesBehaviour : MonoBehaviour
{
    public abstract void Connect();
    public abstract void ReportScore(string board, long score);
    public abstract void ReportProgress(string achievement, double progress);
    public abstract void IncrementAchievement(string achievement, int steps = 1, int max = 0);
    public abstract void UnlockAchievement(string achievement);
    public abstract void ShowLeaderboard(string board);
    public abstract void ShowLeaderboards();
    public abstract void ShowAchievements();
    public abstract void SignOut();
}
