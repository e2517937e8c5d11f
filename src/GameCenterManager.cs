/*
 * Connects the game to Google Play Games through Unity's Social API as a persistent singleton.
 * Init activates the platform, and LogIn authenticates; on success OnAuthenticated loads the
 * remote high score and achievement progress and reports the local high score, but only once for
 * each distinct user id. Achievements are mapped from the enum to id strings and step counts, and
 * their progress is cached in _achievementPercents, filled by LoadAchievements and updated after
 * each successful report so completed ones are skipped. ShowLeaderboard opens a popup prefab when
 * signed in, or a service-unavailable popup otherwise.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GameCenterManager : MonoBehaviour
{
    public enum AchievementType
    {
        WelcomeToTheShow,
        AGoodStart,
        ToTheSky,
        VeryFirstDie,
        FirstRevive,
        FireRing,
        HighJumpMaster,
        TryYourBest,
        TryHander,
        BeAStar,
        BeASuperstar,
        FireRingMaster,
        FireRingCrasher,
        FailFailFail,
        KeepTheShowGoing,
        DiedMore,
        /// <summary>
        /// The last member only counts the others and has no entry in either dictionary.
        /// </summary>
        AchievementTypeCount
    }

    [SerializeField] private GameObject unavailablePopupPrefab;
    [SerializeField] private GameObject gpgsPopupControllerPrefab;
    private GameObject gpgsPopupController;
    /// <summary>
    /// _achievementTypes maps each enum to its platform id, _achievementPercents caches progress
    /// from 0 to 100 by id, and _achievementTimes holds how many steps each achievement takes.
    /// </summary>
    private Dictionary<AchievementType, string> _achievementTypes;
    private Dictionary<string, double> _achievementPercents;
    private Dictionary<AchievementType, int> _achievementTimes;
    /// <summary>
    /// Left true by ShowLeaderboard when not signed in, so a later score report callback opens the
    /// leaderboard.
    /// </summary>
    private bool _isShowLeaderboard = false;

    /// <summary>
    /// Keeps the last remote score found; stays 0 until a load finds the local user.
    /// </summary>
    private long _userRemoteScore = 0;
    private string _leaderboardName = "Highest Score";
    private string _leaderboardID = "LEADERBOARD_ID";
    private string _achievementWelcomeToTheShow = "ACHIEVEMENT_ID_WELCOME_TO_THE_SHOW";
    private string _achievementAGoodStart = "ACHIEVEMENT_ID_A_GOOD_START";
    private string _achievementToTheSky = "ACHIEVEMENT_ID_TO_THE_SKY";
    private string _achievementVeryFirstDie = "ACHIEVEMENT_ID_VERY_FIRST_DIE";
    private string _achievementFirstRevive = "ACHIEVEMENT_ID_FIRST_REVIVE";
    private string _achievementFireRing = "ACHIEVEMENT_ID_FIRE_RING";
    private string _achievementHighJumpMaster = "ACHIEVEMENT_ID_HIGH_JUMP_MASTER";
    private string _achievementTryYourBest = "ACHIEVEMENT_ID_TRY_YOUR_BEST";
    private string _achievementTryHander = "ACHIEVEMENT_ID_TRY_HANDER";
    private string _achievementBeAStar = "ACHIEVEMENT_ID_BE_A_STAR";
    private string _achievementBeASuperstar = "ACHIEVEMENT_ID_BE_A_SUPERSTAR";
    private string _achievementFireRingMaster = "ACHIEVEMENT_ID_FIRE_RING_MASTER";
    private string _achievementFireRingCrasher = "ACHIEVEMENT_ID_FIRE_RING_CRASHER";
    private string _achievementFailFailFail = "ACHIEVEMENT_ID_FAIL_FAIL_FAIL";
    private string _achievementKeepTheShowGoing = "ACHIEVEMENT_ID_KEEP_THE_SHOW_GOING";
    private string _achievementDieMore = "ACHIEVEMENT_ID_DIED_MORE";
    /// <summary>
    /// Empty until the first sign-in; OnAuthenticated compares against it so the remote loads run
    /// once per user id.
    /// </summary>
    private string _localUserId = string.Empty;

    #region Singleton

    private static GameCenterManager _instance = null;
    public static GameCenterManager Instance
    {
        // Lazy lookup: if no instance has registered yet, one is found in the scene and marked to
        // persist across scene loads.
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameCenterManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public static bool IsLogged
    {
        get { return Social.localUser.authenticated;}
    }
    #endregion

    #region Mono
    /// <summary>
    /// The first instance registers and persists; a later duplicate destroys its own object.
    /// </summary>
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (this != _instance) Destroy(this.gameObject);

        CreateListAchievement();
    }
    #endregion
    
    #region Local Functions

    /// <summary>
    /// Each dictionary is built only while null, so a repeated call does not add keys twice, which
    /// Dictionary.Add would reject.
    /// </summary>
    private void CreateListAchievement()
    {
        _isShowLeaderboard = false;
        if (_achievementPercents == null)
        {
            _achievementPercents = new Dictionary<string, double>();
        }
        
        if (_achievementTypes == null)
        {
            _achievementTypes = new Dictionary<AchievementType, string>();
            _achievementTypes.Add(AchievementType.WelcomeToTheShow, _achievementWelcomeToTheShow);
            _achievementTypes.Add(AchievementType.AGoodStart, _achievementAGoodStart);
            _achievementTypes.Add(AchievementType.ToTheSky, _achievementToTheSky);
            _achievementTypes.Add(AchievementType.VeryFirstDie, _achievementVeryFirstDie);
            _achievementTypes.Add(AchievementType.FirstRevive, _achievementFirstRevive);
            _achievementTypes.Add(AchievementType.FireRing, _achievementFireRing);
            _achievementTypes.Add(AchievementType.HighJumpMaster, _achievementHighJumpMaster);
            _achievementTypes.Add(AchievementType.TryYourBest, _achievementTryYourBest);
            _achievementTypes.Add(AchievementType.TryHander, _achievementTryHander);
            _achievementTypes.Add(AchievementType.BeAStar, _achievementBeAStar);
            _achievementTypes.Add(AchievementType.BeASuperstar, _achievementBeASuperstar);
            _achievementTypes.Add(AchievementType.FireRingMaster, _achievementFireRingMaster);
            _achievementTypes.Add(AchievementType.FireRingCrasher, _achievementFireRingCrasher);
            _achievementTypes.Add(AchievementType.FailFailFail, _achievementFailFailFail);
            _achievementTypes.Add(AchievementType.KeepTheShowGoing, _achievementKeepTheShowGoing);
            _achievementTypes.Add(AchievementType.DiedMore, _achievementDieMore);
        }

        if (_achievementTimes == null)
        {
            _achievementTimes = new Dictionary<AchievementType, int>();
            // ReportAchievementByStep adds 100 divided by this count per step, e.g. HighJumpMaster
            // at 20 gains 5 percent each time.
            _achievementTimes.Add(AchievementType.WelcomeToTheShow, 1);
            _achievementTimes.Add(AchievementType.AGoodStart, 1);
            _achievementTimes.Add(AchievementType.ToTheSky, 1);
            _achievementTimes.Add(AchievementType.VeryFirstDie, 1);
            _achievementTimes.Add(AchievementType.FirstRevive, 1);
            _achievementTimes.Add(AchievementType.FireRing, 1);
            _achievementTimes.Add(AchievementType.HighJumpMaster, 20);
            _achievementTimes.Add(AchievementType.TryYourBest, 1);
            _achievementTimes.Add(AchievementType.TryHander, 10);
            _achievementTimes.Add(AchievementType.BeAStar, 1);
            _achievementTimes.Add(AchievementType.BeASuperstar, 1);
            _achievementTimes.Add(AchievementType.FireRingMaster, 15);
            _achievementTimes.Add(AchievementType.FireRingCrasher, 10);
            _achievementTimes.Add(AchievementType.FailFailFail, 50);
            _achievementTimes.Add(AchievementType.KeepTheShowGoing, 30);
            _achievementTimes.Add(AchievementType.DiedMore, 1000);
        }
    }

    public void ShowPopupServiceUnavailable()
    {
        GameObject popupPanel = Instantiate(unavailablePopupPrefab);
        // The popup is parented under this persistent object.
        popupPanel.transform.SetParent(this.transform);
    }

    private void OnAuthenticated()
    {
        // A repeated call for the same user does nothing, so ShowLeaderboard can call this every
        // time without reloading.
        if (!_localUserId.Equals(Social.localUser.id))
        {
            _localUserId = Social.localUser.id;
            LoadHighScoreRemote();
            LoadAchievementProgress();
            ReportScore(GameManager.HighScore);
        }
    }

    private int GetTimesWithType(AchievementType type)
    {
        // TryGetValue sets times to 0 when the type has no entry, overwriting the initial 1.
        int times = 1;
        _achievementTimes.TryGetValue(type, out times);
        return times;
    }
    
    #endregion

    #region Interface Function

    public void Init()
    {
        PlayGamesPlatform.Activate();
    }

    public void LogIn()
    {
        // On failure nothing happens; the callback acts only on success.
        Social.localUser.Authenticate(success => {
            if (success) {
                OnAuthenticated();
            }
        });
    }
    
    public string GetUserDisplayName()
    {
        string displayName = string.Empty;
        if (Social.localUser.authenticated)
        {
            displayName = PlayGamesPlatform.Instance.GetUserDisplayName();
        }

        return displayName;
    }
    
    public void ReportScore(long score)
    {
        // Nothing is reported without a leaderboard id or a signed-in user, and then
        // OnReportScoreHandle is not called either.
        if(string.IsNullOrEmpty(_leaderboardID))
            return;
        if (!Social.localUser.authenticated)
            return;
        
        Social.ReportScore(score, _leaderboardID, OnReportScoreHandle);
    }

    private void LoadAchievementProgress()
    {
        Social.LoadAchievements(OnLoadAchievementHandle);
    }
    
    private void OnLoadAchievementHandle(IAchievement[] listAchievements)
    {
        // An empty result keeps the previous cache; otherwise the cache is rebuilt from the loaded
        // list.
        if (listAchievements.Length > 0)
        {
            _achievementPercents.Clear();
            for (int i = 0; i < listAchievements.Length; i++)
            {
                IAchievement ach = listAchievements[i];
                _achievementPercents.Add(ach.id, ach.percentCompleted);
            }
        }
    }

    private void OnReportScoreHandle(bool success)
    {
        // A leaderboard request left pending from before sign-in is opened now; the flag is
        // cleared either way.
        if (_isShowLeaderboard)
        {
            ShowLeaderboard();
        }
        _isShowLeaderboard = false;
    }

    public void ShowLeaderboard()
    {
        // The flag is set first and cleared only when signed in, so the unavailable branch leaves
        // the request pending for OnReportScoreHandle.
        _isShowLeaderboard = true;
        if (Social.localUser.authenticated)
        {
            _isShowLeaderboard = false;
            OnAuthenticated();
            if (gpgsPopupController == null)
            {
                // The popup is created on first use and reused after that.
                gpgsPopupController = Instantiate(gpgsPopupControllerPrefab);
                gpgsPopupController.transform.SetParent(this.transform);
            }
            gpgsPopupController.SetActive(true);
        }
        else
        {
            ShowPopupServiceUnavailable();
        }
    }

    public void ReportAchievement(AchievementType achievementType)
    {
        if (!Social.localUser.authenticated)
            return;
        
        string achievementId = string.Empty;
        // An unmapped type leaves the id empty, whose cached progress reads as 0; an achievement
        // already at 100 in the cache is not reported again, and a mapped one is reported
        // complete, with the cache set to 100 on success.
        bool sussess = _achievementTypes.TryGetValue(achievementType, out achievementId);
        double progress = GetProgressRemote(achievementId);
        if (progress >= 100)
        {
            return;
        }
        
        if (sussess)
        {
            Social.ReportProgress(achievementId, 100, success =>
            {
                if (success)
                {
                    UpdateAchievementProgress(achievementId, 100);
                }
            });
        }
    }

    public void ReportAchievementByStep(AchievementType achievementType)
    {
        if (!Social.localUser.authenticated)
            return;

        string achievementId = string.Empty;
        if (_achievementTypes.TryGetValue(achievementType, out achievementId))
        {
            int times = GetTimesWithType(achievementType);
            // Per-step percent: TryHander with 10 steps gives 10, added to the cached progress
            // when there is one, so a cache of 30 becomes 40; the platform itself is incremented
            // by one step and the cache is updated only on success.
            double pecent = 100 / ((float)times);
            double progress = pecent;
            if (_achievementPercents != null)
            {
                double currentProgress = 0;
                if (_achievementPercents.TryGetValue(achievementId, out currentProgress))
                {
                    if (currentProgress >= 100)
                    {
                        return;
                    }
                    progress = currentProgress + pecent;
                }
            }

            if (_achievementTypes.TryGetValue(achievementType, out achievementId))
            {
                PlayGamesPlatform.Instance.IncrementAchievement(achievementId, 1, (bool success) =>
                {
                    if (success)
                    {
                        UpdateAchievementProgress(achievementId, progress);
                    }
                });
            }
        }
    }

    public void ShowAchievementUI()
    {
        Social.ShowAchievementsUI();
    }
    
    /// <summary>
    /// Relies on Init having made Play Games the active platform, since Social.Active is cast to
    /// PlayGamesPlatform.
    /// </summary>
    public void ShowLeaderboardUI()
    {
        ((PlayGamesPlatform) (Social.Active)).ShowLeaderboardUI(_leaderboardID, LeaderboardTimeSpan.AllTime, null);
    }
    #endregion

    #region Functions support
    /// <summary>
    /// Removing before adding replaces an existing entry, so one id never causes a duplicate-key
    /// error.
    /// </summary>
    private void UpdateAchievementProgress(string key, double newProgress)
    {
        if (_achievementPercents.ContainsKey(key))
        {
            _achievementPercents.Remove(key);
        }
        _achievementPercents.Add(key, newProgress);
    }
    
    /// <summary>
    /// An id missing from the cache reads as 0 progress.
    /// </summary>
    private double GetProgressRemote(string key)
    {
        double progress = 0;
        _achievementPercents.TryGetValue(key, out progress);
        return progress;
    }

    private void LoadHighScoreRemote()
    {
        Social.LoadScores(_leaderboardID, OnLoadHighScoreOnRemote);
    }
    
    private void OnLoadHighScoreOnRemote(IScore[] scores)
    {
        // Takes the first score whose user id matches; if none matches, the previous remote score
        // is kept.
        for (int i = 0; i < scores.Length; i++)
        {
            IScore current = scores[i];
            if (current.userID.Equals(_localUserId))
            {
                _userRemoteScore = current.value;
                break;
            }
        }
        
        // The local high score is only raised to the remote value, never lowered, and is saved
        // when it changes.
        if (GameManager.HighScore < _userRemoteScore)
        {
            GameManager.HighScore = (int)_userRemoteScore;
            UserDataHelper.SaveData();
        }
    }
    #endregion
}
