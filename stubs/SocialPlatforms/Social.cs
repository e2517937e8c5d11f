// Stand-in for Unity's game-service API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local
// platform that signs in a local user and keeps scores and achievement progress in memory; not Unity's.
namespace UnityEngine
{
    using System;
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        private static ISocialPlatform _active;

        public static ISocialPlatform Active
        {
            get
            {
                if (_active == null)
                {
                    // This stub always falls back to the local platform, while Unity picks the
                    // device's own platform, such as Game Center on iOS, and uses Local only
                    // elsewhere.
                    _active = new Local();
                }
                return _active;
            }
            set
            {
                _active = value;
            }
        }

        /// <summary>A fresh start signs nobody in and forgets the scores kept in memory.</summary>
        internal static void ResetStatics()
        {
            _active = null;
        }

        public static ILocalUser localUser
        {
            get
            {
                return Active.localUser;
            }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            Active.LoadScores(leaderboardID, callback);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementID, progress, callback);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            Active.LoadAchievements(callback);
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    using System;
    using System.Collections.Generic;

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }

        void ReportScore(long score, string board, Action<bool> callback);

        void LoadScores(string leaderboardID, Action<IScore[]> callback);

        void ReportProgress(string achievementID, double progress, Action<bool> callback);

        void LoadAchievements(Action<IAchievement[]> callback);

        void ShowAchievementsUI();
    }

    public interface ILocalUser
    {
        string id { get; }

        string userName { get; }

        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }

        long value { get; }
    }

    public interface IAchievement
    {
        string id { get; }

        double percentCompleted { get; }
    }

    public class LocalUser : ILocalUser
    {
        public LocalUser(string id, string userName)
        {
            this.id = id;
            this.userName = userName;
        }

        public string id { get; private set; }

        public string userName { get; private set; }

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            if (callback != null)
            {
                callback(true);
            }
        }
    }

    public class Score : IScore
    {
        public Score(string userID, long value)
        {
            this.userID = userID;
            this.value = value;
        }

        public string userID { get; private set; }

        public long value { get; private set; }
    }

    public class Achievement : IAchievement
    {
        public Achievement(string id, double percentCompleted)
        {
            this.id = id;
            this.percentCompleted = percentCompleted;
        }

        public string id { get; private set; }

        public double percentCompleted { get; private set; }
    }

    /// <summary>
    /// The local platform: one local user, each leaderboard keeps every user's best score, each
    /// achievement its highest progress. Nothing but the local user reports, so the boards hold
    /// only what the game reported.
    /// </summary>
    public class Local : ISocialPlatform
    {
        private readonly LocalUser _localUser = new LocalUser("1", "Player");

        private readonly Dictionary<string, Dictionary<string, long>> _boards = new Dictionary<string, Dictionary<string, long>>();

        private readonly Dictionary<string, double> _achievements = new Dictionary<string, double>();

        public ILocalUser localUser
        {
            get
            {
                return _localUser;
            }
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!_localUser.authenticated)
            {
                Done(callback, false);
                return;
            }
            Dictionary<string, long> scores;
            if (!_boards.TryGetValue(board, out scores))
            {
                scores = new Dictionary<string, long>();
                _boards.Add(board, scores);
            }
            long best;
            if (!scores.TryGetValue(_localUser.id, out best) || score > best)
            {
                scores[_localUser.id] = score;
            }
            Debug.Log("Social: score " + score + " reported to the leaderboard " + board + ".");
            Done(callback, true);
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            List<IScore> list = new List<IScore>();
            Dictionary<string, long> scores;
            if (_localUser.authenticated && _boards.TryGetValue(leaderboardID, out scores))
            {
                foreach (KeyValuePair<string, long> pair in scores)
                {
                    list.Add(new Score(pair.Key, pair.Value));
                }
                list.Sort((a, b) => b.value.CompareTo(a.value));
            }
            if (callback != null)
            {
                callback(list.ToArray());
            }
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!_localUser.authenticated)
            {
                Done(callback, false);
                return;
            }
            double old;
            if (!_achievements.TryGetValue(achievementID, out old) || progress > old)
            {
                _achievements[achievementID] = progress;
            }
            Debug.Log("Social: achievement " + achievementID + " reported at " + progress + "%.");
            Done(callback, true);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            List<IAchievement> list = new List<IAchievement>();
            if (_localUser.authenticated)
            {
                foreach (KeyValuePair<string, double> pair in _achievements)
                {
                    list.Add(new Achievement(pair.Key, pair.Value));
                }
            }
            if (callback != null)
            {
                callback(list.ToArray());
            }
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Social: the achievements UI was asked for.");
        }

        protected static void Done(Action<bool> callback, bool success)
        {
            if (callback != null)
            {
                callback(success);
            }
        }
    }
}
