// Stand-in for the Google Play Games plugin's PlayGamesPlatform: keeps reported achievements and scores per id while signed in.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        public static bool DebugLogEnabled { get; set; }

        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        public readonly Dictionary<string, int> increments = new Dictionary<string, int>();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        readonly LocalUser user = new LocalUser();

        /// <summary>
        /// The plugin's Activate makes this platform Social.Active and returns it; here it only
        /// sets the local user.
        /// </summary>
        public static void Activate()
        {
            Social.localUser = Instance.user;
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Keep(achievements, achievementID, progress, callback);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Keep(scores, board, score, callback);
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            int done;
            increments.TryGetValue(achievementID, out done);
            Keep(increments, achievementID, done + steps, callback);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Social.shownUI.Add(leaderboardId);
        }

        public void SignOut()
        {
            user.authenticated = false;
        }

        /// <summary>
        /// Keeps values in memory instead of sending them.
        /// </summary>
        void Keep<T>(Dictionary<string, T> values, string id, T value, Action<bool> callback)
        {
            if (user.authenticated)
            {
                values[id] = value;
            }
            callback(user.authenticated);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
}
