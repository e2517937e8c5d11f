/*
 * Runs the end-of-run screen. ShowEndGamePopup either restarts at once for low scores or shows the
 * popup. It then sets tutorial, new-best, notification and rating flags on the transition object
 * and starts it. HideEndGamePopup undoes that and returns to the MainGame scene type.
 * CheckShowScoreNotification fills three flags in _canShowNotificationFlags, and Update then calls
 * ShowScoreNotification every frame, which shows one pending notice whenever NotificationManager
 * has no children. Button handlers cover replay, home, leaderboards, screenshot, shop and login.
 * Replay, screenshot and both leaderboard handlers do nothing while the lucky wheel is rotating.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// End game pop up view and control
/// </summary>
public class EndGamePopup : MonoBehaviour
{


    #region Singleton
    /// <summary>
    /// Cached popup; Instance falls back to FindObjectOfType while this is null, and Awake assigns
    /// it from the first popup to wake.
    /// </summary>
    static EndGamePopup _instance;

    /// <summary>
    /// Return instance of EndGamePopup
    /// </summary>
    public static EndGamePopup Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<EndGamePopup>();
            }
            return _instance;
        }
    }
    #endregion

    #region Public attributes
    /// <summary>
    /// ratingPopupPrefab is instantiated by OnShowRatingPopup, and confirmPopupPrefab is spawned by
    /// OnShowConfirmPopup in front of the UI camera.
    /// </summary>
    [Header("Popup prefabs")]
    public GameObject ratingPopupPrefab;
    public GameObject confirmPopupPrefab;
    public GameObject luckyWheelPanel;
    public GameObject buttonPanel;
    public GameObject ignoreAnyTouchsPanel;
    /// <summary>
    /// Only the direct children of this transform are switched on and off by ShowEndGameBackground.
    /// </summary>
    public Transform endGameBackgroundCanvas;

    [Header("Attributes")]
    public Text scoreDisplay;
    public Text bestScoreDisplay;
    public GameObject newBestScoreDisplay;
    public GameObject facebookPanel;

    public float timeDelayShowButton = 0.5f;
    public float timeDelayShowFacebook = 0.1f;
    public LuckyWheelController luckyWheelControllerScript;
    /// <summary>
    /// Used by OnHomeButtonClick and OnShowFacebookLeaderboard; the show, hide and replay flags go
    /// through endgameTrasition below.
    /// </summary>
    public EndGameTransition endGameTransition;
    public Button replayButton;
    public Button takeScreenShotButton;
    public Button everyPlayButton;
    public EndGameTransition endgameTrasition;
    public GameObject fxLightingPSPrefab;
    public FireworkEffectController fireworkController;



    public GameObject doubleCoinsContainer;
    public FireworkEffectController uiEndGameFireWorkControllerScript;
    /// <summary>
    /// Added once to the popup's local y in Awake; with the default 44, a local y of -100 ends at
    /// -56.
    /// </summary>
    public float androidPadingPosition = 44f;
    
    #endregion
    #region Private attributes
    /// <summary>
    /// Facebook controller
    /// </summary>
    private Connect _facebookConnect;
   
    private FacebookPopupController _facebookPopupController;
    // Cache value
    private int _currentBestScore;
    /// <summary>
    /// -1 means no target read yet. CheckShowScoreNotification sets it from the last scoreTargets
    /// entry and HideEndGamePopup resets it. In CheckShowConfirmPopup the resulting negative
    /// distance is ignored.
    /// </summary>
    private int _targetFriendScore = -1;
    private bool _hasNewBest;
    /// <summary>
    /// Index 0 means a friend passed the best score, 1 means within 10 of the target friend score,
    /// and 2 means within 10 of the player's own best.
    /// </summary>
    private bool[] _canShowNotificationFlags = new bool[3];
    /// <summary>
    /// True while NotificationManager still holds a notice child at the last ShowScoreNotification
    /// call; read by AllNotificationDidFinishedShow.
    /// </summary>
    private bool _isNotificationShowing;
    private bool _isRatingShowing;
    #endregion

    #region Mono behaviour's methods
    /// <summary>
    /// The very first life cycle of game's app
    /// </summary>
    public void Awake()
    {
        // If instance is not assigned yet
        if (_instance == null)
        {
            _instance = this;
        }
        // Remain the only instance
        else if (this != _instance)
        {
            // A second popup destroys its own GameObject, but Destroy does not return, so the rest
            // of Awake still runs on it this frame.
            Destroy(gameObject);
        }

        replayButton.interactable = true;
        // Hides every background child, so no part of the end screen shows before ShowEndGamePopup
        // turns them on.
        ShowEndGameBackground(false);

        for (int i = 0; i < _canShowNotificationFlags.Length; i++)
        {
            _canShowNotificationFlags[i] = false;
        }
        _isNotificationShowing = false;
        _isRatingShowing = false;
        // Starting at 0 means the first active Update sees any nonzero high score as changed and
        // refreshes the best score text.
        _currentBestScore = 0;




        RectTransform endGameTransform = gameObject.GetSafeComponent<RectTransform>();
        Vector3 pos = endGameTransform.localPosition;
        pos.y += androidPadingPosition;
        endGameTransform.localPosition = pos;
    }

    private void OnDisable()
    {
    }

    public void Start()
    {
        // Stays null when facebookPanel has no FacebookPopupController; OnShowFacebookLeaderboard
        // checks for that before using it.
        _facebookPopupController = facebookPanel.GetComponent<FacebookPopupController>();
    }

    /// <summary>
    /// Update will be called every frame
    /// </summary>
    public void Update()
    {
        // The best score text is rebuilt only when GameManager.HighScore differs from the cache,
        // not every frame.
        if (gameObject.activeSelf)
        {
            if (_currentBestScore != GameManager.HighScore)
            {
                _currentBestScore = GameManager.HighScore;
                StringBuilder scoreBuilder = new StringBuilder();
                scoreBuilder.AppendFormat("{0}", _currentBestScore);
                bestScoreDisplay.text = scoreBuilder.ToString();
            }

            // Polled every frame while active; each call shows at most one notice and clears the
            // flag it consumed.
            ShowScoreNotification();
        }
    }
    #endregion

    #region Private helper methods
    private void ShowEndGameBackground(bool showBG)
    {
        for (int i = 0; i < endGameBackgroundCanvas.childCount; i++)
        {
            endGameBackgroundCanvas.GetChild(i).gameObject.SetActive(showBG);
        }
    }
    #endregion

    #region Public helper methods
    /// <summary>
    /// Shows the end game popup.
    /// </summary>
    public void ShowEndGamePopup(bool newBest)
    {
        // The scene type becomes EndGame even on the quick-replay path below.
        GameManager.Instance.sceneType = GameManager.SceneType.EndGame;

        ignoreAnyTouchsPanel.SetActive(false);
        // Call analystic
        AnalyticsManager.Instance.OnPlayerDiedOnObstacle();

        // Disable main game display
        MainGameDisplay.Instance.HideMainGameDisplay();
        // Runs of 5 points or fewer skip the popup and restart at once. For example, a score of 5
        // replays, while 6 shows the end screen.
        if (MainGameManager.Score <= 5)
            MainGameManager.Instance.ReplayGame();
        else
        {
            ShowEndGameBackground(true);
            // Activation has to come before CheckShowScoreNotification below, which returns false
            // while this object is inactive.
            _instance.gameObject.SetActive(true);
            _isRatingShowing = false;

            //cross fade mainGameBGM to endgameBGM
            MySoundManager.Instance.OnCrossFadeBGM(MySoundManager.BGMType.BGMEndGame, 2.0f, 1.0f);
            replayButton.interactable = true;

            // Update attributes

            _hasNewBest = newBest;
            // New bests are counted across runs. TryYourBest is reported only when the count
            // equals exactly 2, and every new best advances TryHander by one step.
            if (newBest)
            {
                GameManager.NumberOfNewBest++;
                if (GameManager.NumberOfNewBest == 2)
                {
                    // TRY YOUR BEST
                    GameCenterManager.Instance.ReportAchievement(GameCenterManager.AchievementType.TryYourBest);
                }

                // TRY HANDER
                GameCenterManager.Instance.ReportAchievementByStep(GameCenterManager.AchievementType.TryHander);
            }

            // Refreshed on every show, so the later handlers and CheckShowScoreNotification use
            // the current connect object.
            _facebookConnect = MainGameManager.Instance.fbConnect;
            facebookPanel.SetActive(false);

            endgameTrasition.NumberOfDead++;
            endgameTrasition.IsTutorial = TutorialManager.Instance.CheckAndPlayEndGameTutorial();
            endgameTrasition.IsNewBest = newBest;
            AchievementManager.Instance.IsNewBest = newBest;

            // When the tutorial check returns true, the new-best flags on the transition and
            // AchievementManager are cleared. _hasNewBest keeps the real value for notifications
            // and the confirm popup.
            if (endgameTrasition.IsTutorial)
            {
                endgameTrasition.IsNewBest = false;
                AchievementManager.Instance.IsNewBest = false;
            }

            // Both flags are computed before StartTransition, so the transition starts with them
            // already set.
            endgameTrasition.IsNotification = CheckShowScoreNotification();
            endgameTrasition.IsShowingRatingPopup = CheckShowRatingPopup();

            endgameTrasition.StartTransition();
            // The current banner is hidden before the end-game banner is shown.
            HZManager.Instance.HideBanner();
            HZManager.Instance.ShowBanner(MainGameManager.EndGameBannerTag);
            scoreDisplay.text = MainGameManager.Score.ToStringLookup();

            // Refreshing the cache here keeps the next Update from rebuilding the same text.
            _currentBestScore = GameManager.HighScore;

            StringBuilder scoreBuilder = new StringBuilder();
            scoreBuilder.AppendFormat("{0}", _currentBestScore);
            bestScoreDisplay.text = scoreBuilder.ToString();

            // The buttons stay hidden until EndGamePopupFadingFinished turns the panel on.
            buttonPanel.SetActive(false);

        }
    }

    /// <summary>
    /// Hides the end game popup.
    /// </summary>
    public void HideEndGamePopup()
    {
		
        GameManager.Instance.sceneType = GameManager.SceneType.MainGame;

        // _facebookConnect is still null if no ShowEndGamePopup call has reached its full path, so
        // it is fetched here before the cancel call.
        if (_facebookConnect == null)
        {
            _facebookConnect = MainGameManager.Instance.fbConnect;
        }
        _facebookConnect.OnCancelShareScreenshotEvent();

        //Reset Achievement
        AchievementManager.Instance.Init();


        endgameTrasition.OnExitEndGameTransition();
        buttonPanel.SetActive(false);
        HZManager.Instance.HideBanner();
        HZManager.Instance.ShowBanner(MainGameManager.MainGameBannerTag);
        MySoundManager.Instance.StopSFXSpinLuckyWheel();
        // Clearing the target makes CheckShowConfirmPopup ignore friend targets until the next
        // CheckShowScoreNotification.
        _targetFriendScore = -1;

        ShowEndGameBackground(false);
        _instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Callback event when user click on home button.
    /// </summary>
    public void OnHomeButtonClick()
    {
        // State is saved and a fade is started here. The scene load happens later, in GoHome, once
        // the fader reports fade-in finished.
        HZManager.Instance.DestroyBanner();
        HZManager.CanShowDoubleCoins = true;

        MainGameManager.Instance.DoubleCoinsPanel.Recycle();

        GameManager.IsLogedInFacebook = MainGameManager.Instance.fbConnect.IsConnected;

        UserDataHelper.SaveData();
        Destroy(fireworkController);

        // Turning off the end-game event system stops further taps from reaching buttons during
        // the fade.
        endGameTransition.eventSystemScipt.enabled = false;
        MySoundManager.Instance.PlaySFXTapButton();

        // Removing all listeners first leaves GoHome as the only callback, even after repeated
        // taps.
        FadingManager.Instance.curveFader.OnFadeInFinished.RemoveAllListeners();

        FadingManager.Instance.curveFader.OnFadeInFinished.AddListener(GoHome);

        FadingManager.Instance.blackOverlay.SetActive(true);
        FadingManager.Instance.curveFader.StartFading(0f, 255f, 1f, true);
    }



    private void GoHome()
    {
        GameManager.Instance.LoadScene(GameManager.SceneMainMenu);
        MySoundManager.Instance.OnCrossFadeBGM(MySoundManager.BGMType.BGMMainMenu, 1.0f, 1.0f);
    }

    /// <summary>
    /// Takes the screen shot.
    /// </summary>
    public void OnTakeScreenShot()
    {
        // Requires the wheel to exist and be idle. The wheel's OnHideEndGamePopUP runs before the
        // screenshot is posted.
        if (luckyWheelControllerScript != null && !luckyWheelControllerScript.IsRotating)
        {
            luckyWheelControllerScript.OnHideEndGamePopUP();
            _facebookConnect.OnPostScreenshot();
        }
    }
    /// <summary>
    /// Shows the game center leaderboard
    /// </summary>
    public void OnShowGameCenter()
    {
        if (luckyWheelControllerScript.IsRotating)
        {
            return;
        }

        MySoundManager.Instance.PlaySFXTapButton();
        GameCenterManager.Instance.ShowLeaderboard();
    }

    /// <summary>
    /// Shows the facebook leaderboard.
    /// </summary>
    public void OnShowFacebookLeaderboard()
    {
        if (luckyWheelControllerScript.IsRotating)
        {
            return;
        }
        // The leaderboard panel opens in every branch. The reachability and login checks only
        // decide what the connect object does first: a local board when offline, a reset when not
        // logged in, or a publish-permission request.
        GameManager.Instance.sceneType = GameManager.SceneType.LeaderBoard;
        endGameTransition.IsLeaderBoardOpened = true;

        MySoundManager.Instance.PlaySFXShowFriendLeaderboard();

        // No internet
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            _facebookConnect.ShowLocalLeaderboard();
        }
        // Internet reaching
        else
        {
            // Not logged in
            if (!_facebookConnect.IsConnected)
            {
                _facebookConnect.ResetLeaderboard();
            }
            // Have no publish permission
            else if (!_facebookConnect.HasPublishPermission())
            {
                _facebookConnect.AllowPublishPermission();
            }
            else
            {

            }
        }
        HZManager.Instance.HideBanner();

        endgameTrasition.StopNotifyingLeaderBoardButton();
        facebookPanel.SetActive(true);
        // Guards against a panel with no FacebookPopupController, as cached in Start.
        if (_facebookPopupController != null)
        {
            _facebookPopupController.SetOwnerTransform(_facebookConnect.transformOwner);
        }
        TutorialManager.Instance.PlayerTouchOnLeaderboardBtn();
    }

    public void OnCloseFacebookLeaderboard()
    {
        // The panel deactivates itself once PanelFadingHelper finishes fading it out.
        GameManager.Instance.sceneType = GameManager.SceneType.EndGame;
        MySoundManager.Instance.PlaySFXHideFriendLeaderboard();

        facebookPanel.GetComponent<PanelFadingHelper>().ClosePanel();
        HZManager.Instance.ShowBanner(MainGameManager.EndGameBannerTag);
    }


    /// <summary>
    /// Login facebook.
    /// </summary>
    public void OnLoginFacebook()
    {
        MySoundManager.Instance.PlaySFXTapButton();
        _facebookConnect.LoginFB();
        TutorialManager.Instance.PlayerTouchOnConnectBtn();
    }

    public void OnLogoutFacebook()
    {
        MySoundManager.Instance.PlaySFXTapButton();
        _facebookConnect.LogoutFB();
    }

    /// <summary>
    /// Replay this game.
    /// </summary>
    public void Replay()
    {
        // Ignored while the wheel spins. Input and firework taps are switched off before
        // branching, on both the confirm path and the replay path.
        if (luckyWheelControllerScript.IsRotating)
        {
            return;
        }
        endgameTrasition.DisableUserInput();
        uiEndGameFireWorkControllerScript.Interactable = false;

        MySoundManager.Instance.PlaySFXTapButton();

        // When the score ended close to the best or a friend target, the confirm popup is shown
        // instead of replaying.
        if (CheckShowConfirmPopup())
        {
            OnShowConfirmPopup();
        }
        else
        {
            HZManager.CanShowDoubleCoins = true;
            luckyWheelControllerScript.OnHideEndGamePopUP();
            MySoundManager.Instance.StopSFXSpinLuckyWheel();
            AchievementManager.Instance.OnExitAchevement();
            luckyWheelControllerScript.ExitLuckyWheel();

            endgameTrasition.StopNotifyingLeaderBoardButton();
            // Blocks a second tap on the replay button; Awake and ShowEndGamePopup make it
            // interactable again.
            replayButton.interactable = false;
            MainGameManager.Instance.ReplayGame();
        }
    }

    /// <summary>
    /// Opens the shop end game.
    /// </summary>
    public void OpenShopEndGame()
    {

        HZManager.Instance.HideBanner();

        ShopManager.Instance.ShowShopPopup();
    }

    public void DisableGiftPanel()
    {
    }

    public void ResetButtonFocusState()
    {
    }

    /// <summary>
    /// Does nothing while a rating popup is already up. Otherwise it shows one only while
    /// GameManager.RatingPopupShowed is false, and sets that flag when it does; OnCloseRatingPopup
    /// clears _isRatingShowing.
    /// </summary>
    public void OnShowRatingPopup()
    {
        // If rating popup already showed
        if (_isRatingShowing)
        {
            return;
        }

        // If rating popup has not been shown before
        if (!GameManager.RatingPopupShowed)
        {
            GameManager.RatingPopupShowed = true;

            // The popup is placed one unit along z from the UI camera's position.
            Vector3 pos = MainGameManager.Instance.UICanvas.worldCamera.transform.position;
            pos.z = pos.z + 1;

            Instantiate(ratingPopupPrefab, pos, Quaternion.identity);
            _isRatingShowing = true;
        }
    }

    public void OnShowConfirmPopup()
    {
        Vector3 pos = MainGameManager.Instance.UICanvas.worldCamera.transform.position;
        pos.z = pos.z + 1;

        confirmPopupPrefab.Spawn(pos);
    }

    public void OnCloseRatingPopup()
    {
        _isRatingShowing = false;
        endgameTrasition.IsShowingRatingPopup = false;
    }

    private bool CheckShowRatingPopup()
    {
        bool showRatingPopup = false;

        // All three conditions must hold: no earlier rating prompt, a score of at least 60 and at
        // least 5 new bests.
        if (!GameManager.RatingPopupShowed && MainGameManager.Score >= 60 && GameManager.NumberOfNewBest >= 5)
        {
            showRatingPopup = true;
        }
        return showRatingPopup;
    }

    private bool CheckShowConfirmPopup()
    {
        bool showConfirmPopup = false;

        // Negative distances (score past the mark, or a target of -1) become int.MaxValue, so the
        // nearer mark ahead decides. For example, best 50, target 45 and score 40 give distances
        // 10 and 5, so the minimum is 5 and the popup shows. Best 50, no target and score 30 give
        // MaxValue and 20, so it does not show.
        if (!_hasNewBest)
        {
            int distToTarget = _targetFriendScore - MainGameManager.Score;
            distToTarget = distToTarget >= 0 ? distToTarget : int.MaxValue;

            int distToBest = GameManager.HighScore - MainGameManager.Score;
            distToBest = distToBest >= 0 ? distToBest : int.MaxValue;

            int minDist = distToTarget < distToBest ? distToTarget : distToBest;

            if (minDist >= 0 && minDist <= 10)
            {
                showConfirmPopup = true;
            }
        }

        return showConfirmPopup;
    }

    public bool CheckShowScoreNotification()
    {
        // All flags are cleared first, so no flag from an earlier run carries over. The method
        // returns false while inactive or while a tutorial plays.
        for (int i = 0; i < _canShowNotificationFlags.Length; i++)
        {
            _canShowNotificationFlags[i] = false;
        }

        if (!gameObject.activeSelf || GameManager.TutorialPlaying)
        {
            return false;
        }

        // Check friend score
        if (_facebookConnect.IsConnected)
        {
            LeaderboardRecordData record = _facebookConnect.GetFriendInfoHasPassedYourBestScore();
            if (record != null)
            {
                _canShowNotificationFlags[0] = true;
            }
        }

        // Check target friend scores
        if (_facebookConnect.scoreTargets.Count > 0)
        {
            // Only the last scoreTargets entry is used, and userRecordDatas is read at that same
            // index, so both lists must reach it.
            int targetIndex = _facebookConnect.scoreTargets.Count - 1;
            _targetFriendScore = _facebookConnect.scoreTargets[targetIndex];
            if (MainGameManager.Score <= _targetFriendScore)
            {
                // The distance includes the one point needed to pass. A target of 100 and a score
                // of 92 give 9, which qualifies; a score of 89 gives 12, which does not.
                int distance = _targetFriendScore - MainGameManager.Score + 1;
                if (distance <= 10)
                {
                    LeaderboardRecordData record = _facebookConnect.userRecordDatas[targetIndex];
                    if (record != null)
                    {
                        _canShowNotificationFlags[1] = true;
                    }
                }
            }
        }

        // Check best scores
        if (!_hasNewBest && MainGameManager.Score > 0 && MainGameManager.Score <= GameManager.HighScore)
        {
            // The same +1 rule is applied against the player's own best: high score 40 and score
            // 31 give 10, which qualifies. A score of 0 never qualifies.
            int distance = GameManager.HighScore - MainGameManager.Score + 1;
            if (distance <= 10)
            {
                _canShowNotificationFlags[2] = true;
            }
        }

        if (_canShowNotificationFlags[0] ||
            _canShowNotificationFlags[1] ||
            _canShowNotificationFlags[2])
        { return true; }

        return false;
    }

    private void ShowScoreNotification()
    {
        // Only one notice at a time: while NotificationManager still has a child, nothing new is
        // shown.
        if (NotificationManager.Instance.transform.childCount == 0)
        {
            _isNotificationShowing = false;
            // FriendScore
            if (_canShowNotificationFlags[0])
            {
                // Each flag is cleared before its data is read again, so a notice whose record is
                // now null is dropped, not retried. The order friend-passed, then target, then
                // best sets the priority, and a shown notice returns, leaving the other flags for
                // later frames.
                _canShowNotificationFlags[0] = false;
                LeaderboardRecordData record = _facebookConnect.GetFriendInfoHasPassedYourBestScore();
                if (record != null)
                {
                    NotificationManager.Instance.OnShowNotificationFriendHasPassedYourScore(record.useravatar, record.username, record.score);
                    return;
                }
            }

            // Target friendScore
            if (_canShowNotificationFlags[1])
            {
                _canShowNotificationFlags[1] = false;
                // The last target is read again and the same +1 distance is recomputed for the
                // message.
                int targetIndex = _facebookConnect.scoreTargets.Count - 1;
                int targetScore = _facebookConnect.scoreTargets[targetIndex];
                if (MainGameManager.Score <= targetScore)
                {
                    LeaderboardRecordData record = _facebookConnect.userRecordDatas[targetIndex];
                    if (record != null)
                    {
                        int distance = targetScore - MainGameManager.Score + 1;
                        NotificationManager.Instance.OnShowNotificationLeftFriendScore(record.useravatar, record.username, record.score, distance);
                        return;
                    }
                }
            }

            // Check best scores
            if (_canShowNotificationFlags[2])
            {
                _canShowNotificationFlags[2] = false;
                int distance = GameManager.HighScore - MainGameManager.Score + 1;
                if (distance <= 10)
                {
                    NotificationManager.Instance.OnShowNotificationLeftYourBestScore(distance);
                    return;
                }
            }
        }
        else
        {
            _isNotificationShowing = true;
        }
    }

    public bool AllNotificationDidFinishedShow()
    {
        // True only when no flag is pending and no notice was on screen at the last
        // ShowScoreNotification call.
        return !(_canShowNotificationFlags[0] || _canShowNotificationFlags[1] || _canShowNotificationFlags[2] || _isNotificationShowing);
    }

    /// <summary>
    /// Hides the main camera, clears the obstacles and reveals the button panel that
    /// ShowEndGamePopup hid.
    /// </summary>
    public void EndGamePopupFadingFinished()
    {
        BackgroundManager.Instance.ShowMainCamera(false);
        MainGameManager.Instance.ClearAllCurrentObstacles();
        buttonPanel.SetActive(true);
    }
    #endregion
}
