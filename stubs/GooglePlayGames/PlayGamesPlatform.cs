// Stand-in for Google Play Games (GooglePlayGames): PlayGamesPlatform is the local social platform
// (stubs/SocialPlatforms) plus incremental achievements and the leaderboard UI call; not the real plugin.
namespace GooglePlayGames
{
    using System;
    using System.Collections.Generic;
    using GooglePlayGames.BasicApi;
    using UnityEngine;
    using UnityEngine.SocialPlatforms;

    public class PlayGamesPlatform : Local
    {
        private static PlayGamesPlatform _instance;

        /// <summary>
        /// Steps added to each incremental achievement.
        /// </summary>
        private readonly Dictionary<string, int> _steps = new Dictionary<string, int>();

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new PlayGamesPlatform();
                }
                return _instance;
            }
        }

        /// <summary>A fresh start signs nobody in and forgets the scores kept in memory.</summary>
        internal static void ResetStatics()
        {
            _instance = null;
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public string GetUserDisplayName()
        {
            return localUser.authenticated ? localUser.userName : string.Empty;
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            if (!localUser.authenticated)
            {
                Done(callback, false);
                return;
            }
            int old;
            _steps.TryGetValue(achievementID, out old);
            // Steps are only summed in memory here, while the plugin sends them to the server.
            _steps[achievementID] = old + steps;
            Debug.Log("PlayGames: achievement " + achievementID + " incremented by " + steps + " to " + _steps[achievementID] + " steps.");
            Done(callback, true);
        }

        public void ShowLeaderboardUI(string leaderboardId, LeaderboardTimeSpan span, Action<UIStatus> callback)
        {
            // This stub only logs, while the plugin opens the leaderboard screen; the callback
            // gets Valid at once if signed in, else NotAuthorized.
            Debug.Log("PlayGames: the leaderboard UI was asked for (" + leaderboardId + ", " + span + ").");
            if (callback != null)
            {
                callback(localUser.authenticated ? UIStatus.Valid : UIStatus.NotAuthorized);
            }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3,
    }

    public enum UIStatus
    {
        Valid = 1,
        InternalError = -2,
        NotAuthorized = -3,
        UserClosedUI = -6,
    }
}
