// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local user that signs in at once; UI shown is recorded.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public class LocalUser : ILocalUser
    {
        public string id { get; private set; }
        public Texture2D image { get; private set; }
        public bool authenticated { get; set; }

        public void Authenticate(Action<bool> callback)
        {
            // Never fails, whereas Unity's Authenticate can call back with false.
            authenticated = true;
            id = "local_user";
            image = new Texture2D(64, 64);
            callback(true);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; set; } = new LocalUser();
        public static readonly List<string> shownUI = new List<string>();

        public static void ShowAchievementsUI()
        {
            shownUI.Add("achievements");
        }

        public static void ShowLeaderboardUI()
        {
            shownUI.Add("leaderboards");
        }
    }
}
