/*
 * Runs the end-of-round screen as a chain of steps. StartTransition hides the lucky wheel and
 * either animates the score in or, in a tutorial, shows everything at once. The public
 * On...Finished methods then continue the chain: after the best score comes a notification wait, a
 * rating popup wait, the lucky wheel fade-in or an achievement check, chosen by flags that other
 * code sets. Once achievements or the wheel finish, the UI buttons fade in and a coroutine polls
 * whether the leaderboard badge should show. Independently, Update steps the displayed spin count
 * toward GameManager.NumberOfSpin, and the reward methods add spins behind the shared screen dim.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class EndGameTransition : MonoBehaviour
{
    /// <summary>
    /// Polling intervals, in seconds, for CheckFacebookConnecting and CheckForRatingFinished.
    /// </summary>
    private const float FacebookConnectDelayTime = 0.2f;
    private const float CheckingRatingDelay = 0.2f;
    /// <summary>
    /// Gift ids matched by the switch in PlayAdsGift; they are const so they can serve as case
    /// labels.
    /// </summary>
    private const string UnityAdsReward = "UnityAdsReward";
    private const string TutorialLuckyWheelReward = "TutorialLuckyWheelReward";

    public int maxCrossPromotionShow = 5;
    public GameObject luckyWheelPanel;
    public int maxNumberOfDead = 3;
    public int scoreThreshold = 20;
    public CurveScaler scoreScaler;
    public CurveFader scoreFader;
    public CurveScaler bestScoreScaler;
    public CurveScaler bestScoreImageScaler;
    public CurveFader bestScroreFader;
    public CurveFader bestScoreImageFader;
    public CurveFader luckyWheelFader;
    public GameObject luckyWheelButton;
    public GameObject luckyWheelButtonCover;
    public GameObject luckyWheelAdsButton;
    public GameObject luckyWheelAdsButtonCover;
    /// <summary>
    /// Every element must carry a CurveFader, CurveScaler, Button and Image, because Awake caches
    /// them into four parallel arrays indexed like this one.
    /// </summary>
    public GameObject[] uiButtonReference;
    private CurveFader[] _uiButtonCurveFader;
    private CurveScaler[] _uiButtonCurveScaler;
    private UnityEngine.UI.Button[] _uiButtonScript;
    private UnityEngine.UI.Image[] _uiButtonImage;
    [HideInInspector]
    public AdsGift adsGiftScript;
    private ItemPlus20 _itemPlus20Script;
    public LuckyWheelController luckyWheelController;
    public EndGamePopup endGamePopup;
    public GameObject notificationLeaderBoardObject;
    public GameObject crossPromotionPanel;
    public LuckyWheelItemsReferences lwItemReferences;
    private bool _isTutorial;
    private bool _isTutorialLuckyWheel;
    private bool _isNewBest;
    private bool _isNotification;
    private int _numberOfDead;
    public HeartObjectScript heartObjectScript;
    public GameObject leaderBoardPanel;
    private bool _isShowingRatingPopup;
    private bool _isLeaderBoardOpened;
    [HideInInspector]
    public GameObject adsGift;
    public GameObject itemPlus20;
    private bool _isInternetConnected = false;
    /// <summary>
    /// Last count written to the two spin texts; Update rewrites the texts only when
    /// _currentNumberOfSpin differs from it.
    /// </summary>
    private int _oldNumberOfSpin;
    /// <summary>
    /// Count currently displayed, which LerpNumberOfSpin moves one step at a time toward
    /// GameManager.NumberOfSpin.
    /// </summary>
    private int _currentNumberOfSpin;
    /// <summary>
    /// True while LerpNumberOfSpin runs, so Update starts at most one copy of it.
    /// </summary>
    private bool _isLerpingNumberOfSpin;
    public Text numberOfTurnText;
    public Text iconSpinText;
    public GameObject numberOfSpinPanel;
    public int numberOfSpinLuckyWheelTutorialReward = 10;
    public int numberOfSpinFacebookConnectedReward = 10;
    /// <summary>
    /// When set, silences the next count-down step and is then cleared by LerpNumberOfSpin.
    /// </summary>
    private bool _skipChangedSpinSound;
    /// <summary>
    /// While false, Update does nothing, so the spin count neither animates nor refreshes;
    /// PlayAdsGift clears it and the reward callbacks set it again.
    /// </summary>
    private bool _allowSpinAnimation = true;
    public FollowerScript followerScript;
    public EventSystem eventSystemScipt;
    public GameObject replayButton;
    public GameObject leaderBoardButton;
    public GameObject takeScreenButton;
    public GameObject likeButton;
    public GameObject homeButton;
    public GameObject shopButton;
    public GameObject gameCenterButton;
    public GameObject giftRespondButton;
    public Animator giftRespondAnimator;
    private Button _gameCenterButtonScript;
    public float smoothTime = 0.05f;
    public RectTransform leaderBoardButtonContainer;
    public RectTransform tvosShopButtonRectTransform;
    public RectTransform tvosGameCenterButtonRectTransform;

    [HideInInspector]
    public GameObject giftPanel;
    [HideInInspector]
    public GiftPanelController giftPanelController;
    [HideInInspector]
    public Canvas giftCanvas;

    [HideInInspector]
    public ButtonFocusController buttonFocusController;
    [HideInInspector]
    public GameObject buttonFocusObject;
    public GameObject buttonFocusContainer;
    public GameObject mainGameButtonFocusContainer;
    public Sprite restartButtonHighlightedSprite;
    public Sprite leaderBoardButtonHighlightedSprite;
    public Sprite takeScreenButtonHighlightedSprite;
    public Sprite likeButtonHighlightedSprite;
    public Sprite homeButtonHighlightedSprite;
    public Sprite shopButtonHighlightedSprite;
    public Sprite gameCenterButtonHighlightedSprite;
    public Sprite googlePlayButtonHighlightSprite;

    public Sprite googlePlayButtonNormalSprite;
    public Sprite gameCenterButtonNormalSprite;

    public static readonly string TakeScreenButtonName = "TakeScreenButton";

    public static readonly string LeaderBoardButtonName = "LeaderboardButton";

    public static readonly string LikeButtonName = "LikeButton";

    public static readonly string HomeButtonName = "HomeButton";

    public ShopNotification shopNotificatonScript;

    public bool IsLeaderBoardOpened
    {
        get
        {
            return _isLeaderBoardOpened;
        }
        set
        {
            _isLeaderBoardOpened = value;
        }
    }

    public bool IsTutorial
    {
        get
        {
            return _isTutorial;
        }
        set
        {
            _isTutorial = value;
        }
    }

    public bool IsTutorialLuckyWheel
    {
        get
        {
            return _isTutorialLuckyWheel;
        }
        set
        {
            _isTutorialLuckyWheel = value;
        }
    }

    public bool IsNotification
    {
        get
        {
            return _isNotification;
        }
        set
        {
            _isNotification = value;
        }
    }

    public int NumberOfDead
    {
        get
        {
            return _numberOfDead;
        }
        set
        {
            _numberOfDead = value;
        }
    }

    public bool IsShowingRatingPopup
    {
        get
        {
            return _isShowingRatingPopup;
        }
        set
        {
            _isShowingRatingPopup = value;
        }
    }

    public bool IsInternetConnected
    {
        get
        {
            return _isInternetConnected;
        }
        set
        {
            _isInternetConnected = value;
        }
    }

    public bool AllowSpinAnimation
    {
        get
        {
            return _allowSpinAnimation;
        }
        set
        {
            _allowSpinAnimation = value;
        }
    }

    public int CurrentNumberOfSpin
    {
        get
        {
            return _currentNumberOfSpin;
        }
        set
        {
            _currentNumberOfSpin = value;
        }
    }

    public bool IsLerpingNumberOfSpin
    {
        get
        {
            return _isLerpingNumberOfSpin;
        }
        set
        {
            _isLerpingNumberOfSpin = value;
        }
    }

    public bool SkipChangedSpinSound
    {
        get
        {
            return _skipChangedSpinSound;
        }
        set
        {
            _skipChangedSpinSound = value;
        }
    }

    public bool IsNewBest
    {
        get
        {
            return _isNewBest;
        }
        // Setting true also re-enables spin animation and reports the current score as the user's
        // best.
        set
        {
            _isNewBest = value;
            if (_isNewBest)
            {
                _allowSpinAnimation = true;
                AnalyticsManager.Instance.SendUserBestScore(MainGameManager.Score);
            }
        }
    }

    /// <summary>
    /// The parallel arrays must be filled here before OnEnable runs, because OnEnable indexes
    /// _uiButtonCurveFader directly.
    /// </summary>
    private void Awake()
    {
        _uiButtonCurveFader = new CurveFader[uiButtonReference.Length];
        _uiButtonCurveScaler = new CurveScaler[uiButtonReference.Length];
        _uiButtonScript = new UnityEngine.UI.Button[uiButtonReference.Length];
        _uiButtonImage = new UnityEngine.UI.Image[uiButtonReference.Length];

        for (int i = 0; i < uiButtonReference.Length; i++)
        {
            _uiButtonCurveFader[i] = uiButtonReference[i].GetComponent<CurveFader>();
            _uiButtonCurveScaler[i] = uiButtonReference[i].GetComponent<CurveScaler>();
            _uiButtonScript[i] = uiButtonReference[i].GetComponent<UnityEngine.UI.Button>();
            _uiButtonImage[i] = uiButtonReference[i].GetComponent<UnityEngine.UI.Image>();
        }

        _itemPlus20Script = itemPlus20.GetComponent<ItemPlus20>();
        _gameCenterButtonScript = gameCenterButton.GetComponent<Button>();

        // The game center button is given the Google Play sprites for both its normal and pressed
        // states.
        _gameCenterButtonScript.SetSpriteState(SpriteSwapButtonController.ButtonState.Normal, googlePlayButtonNormalSprite);
        _gameCenterButtonScript.SetSpriteState(SpriteSwapButtonController.ButtonState.Pressed, googlePlayButtonHighlightSprite);
    }

	private void Start ()
	{
        // Reassigns the field to the Text component on its own object.
        numberOfTurnText = numberOfTurnText.GetComponent<Text>();
        // Zero means that on the first frame Update rewrites both texts whenever the current count
        // is nonzero.
        _oldNumberOfSpin = 0;
        _currentNumberOfSpin = GameManager.NumberOfSpin;
    }

	/// <summary>
	/// Resets per-showing state each time the screen is enabled: hides every animated element and
	/// snaps the spin count to the stored value without animating.
	/// </summary>
	private void OnEnable()
	{
        _isTutorialLuckyWheel = false;
        for (int i = 0; i < _uiButtonCurveFader.Length; i++)
        {
            _uiButtonCurveFader[i].SetVisible(false);
        }
        scoreFader.SetVisible(false);
        bestScroreFader.SetVisible(false);
        bestScoreImageFader.SetVisible(false);
        luckyWheelFader.SetVisible(false);
        _allowSpinAnimation = true;
        // Cleared here because OnDisable can stop LerpNumberOfSpin partway, which would otherwise
        // leave the flag stuck true and block every later count animation.
        _isLerpingNumberOfSpin = false;
        _currentNumberOfSpin = GameManager.NumberOfSpin;
        numberOfTurnText.text = _currentNumberOfSpin.ToStringLookup();
        iconSpinText.text = _currentNumberOfSpin.ToStringLookup();
        // The follower is placed by digit count, so 9 spins gives 1 and 12 gives 2.
        int noDigit = _currentNumberOfSpin.ToStringLookup().Length;
        followerScript.Relocate(noDigit);
        shopNotificatonScript.HideNotification();
	}

    private void OnDisable()
    {
        // Also ends the leaderboard polling and the rating wait, so a disabled screen leaves none
        // of its coroutines running.
        StopAllCoroutines();
    }

    public void ResetFocusButtonState()
    {
    }

    /// <summary>
    /// Entry point of the sequence. Buttons are hidden and the wheel is locked until a later step
    /// re-enables them.
    /// </summary>
    public void StartTransition()
    {
        luckyWheelController.AllowUserInput = false;
        luckyWheelButton.SetActive(false);
        luckyWheelAdsButton.SetActive(false);
        luckyWheelPanel.SetActive(false);
        AchievementManager.Instance.Init();

        // With spins left the free-spin cover shows; at zero the ads cover shows instead.
        if (GameManager.NumberOfSpin > 0)
        {
            luckyWheelButtonCover.SetActive(true);
            luckyWheelAdsButtonCover.SetActive(false);
        }
        else
        {
            luckyWheelButtonCover.SetActive(false);
            luckyWheelAdsButtonCover.SetActive(true);
        }

        // Outside a tutorial, input stays disabled and the score animates; the rest of the chain
        // continues from OnScoreTransitionFinished.
        if (!_isTutorial)
        {
            DisableUserInput();
            MySoundManager.Instance.PlaySFXScoreAppear();
            scoreScaler.StartScaleAction();
            scoreFader.StartFading(0f, 255f, 1.0f, true);
        }
        else
        {
            // In the lucky wheel tutorial, input is left as it is, and ShowForTutorial will not
            // reveal the UI buttons.
            if (TutorialManager.Instance.TutorialLuckyWheelPlaying)
            {
                _isTutorialLuckyWheel = true;
                heartObjectScript.TutorialLuckyWheel = true;
                AchievementManager.Instance.ResetUiCanvasSortingLayer();
            }
            else
            {
                EnableUserInput();
            }
            ShowForTutorial();
        }
    }

    public void OnScoreTransitionFinished()
    {
        MySoundManager.Instance.PlaySFXScoreAppear();
        bestScoreScaler.StartScaleAction();
        bestScroreFader.StartFading(0f, 255f, 1.0f, true);
        bestScoreImageScaler.StartScaleAction();
        bestScoreImageFader.StartFading(0f, 255f, 1.0f, true);
    }

    /// <summary>
    /// Branches are checked in order. If both a rating popup and a new best are pending, the rating
    /// popup runs first and OnRatingFinished then performs the achievement check.
    /// </summary>
    public void OnBestScoreTransitionFinished()
    {
        // Unity cannot start coroutines on an inactive object, so the step is skipped once the
        // screen has been hidden.
        if (!gameObject.activeSelf) return;
        if (_isNotification)
        {
            StartCoroutine("CheckNotificationFinishing");
        }
        else if (!_isNewBest && !_isShowingRatingPopup)
        {
            luckyWheelPanel.SetActive(true);
            luckyWheelController.AllowUserInput = false;
            luckyWheelFader.StartFading(0f, 255f, 0.5f, true);
        }
        else if (_isShowingRatingPopup)
        {
            endGamePopup.OnShowRatingPopup();
            StartCoroutine("CheckForRatingFinished");
        }
        else if (_isNewBest)
        {
            AchievementManager.Instance.AchievementCheck(_isNewBest, _isTutorial);
        }
    }

    public void OnAchivementFinished()
    {
        FadeInUIButton();
        // The leaderboard badge polling starts one second after the buttons begin fading in.
        Invoke("CheckNotificationLeaderBoard", 1f);
        shopNotificatonScript.ShowNotification();
    }

    public void OnLuckyWheelTransitionFinished()
    {
        // The wheel's free or ads button is chosen by the same spin count test that
        // StartTransition used for the covers.
        if (GameManager.NumberOfSpin > 0)
        {
            luckyWheelButton.SetActive(true);
        }
        else
        {
            luckyWheelAdsButton.SetActive(true);
        }
        luckyWheelController.StartCircleBlink();
        luckyWheelController.AllowUserInput = true;
        Invoke("CheckNotificationLeaderBoard", 1f);
    }

    public void FadeInUIButton()
    {
        // Stays null until Awake has run, so calls made before then do nothing.
        if (_uiButtonCurveFader == null)
        {
            return;
        }
        // Input comes back 0.1s later. Only buttons whose objects are active fade in, but
        // EnableUserInput still turns on every button.
        Invoke("EnableUserInput", 0.1f);
        for (int i = 0; i < uiButtonReference.Length; i++)
        {
            if (uiButtonReference[i].activeSelf)
            {
                _uiButtonCurveFader[i].StartFading(0f, 255f, 0.5f, true);
                _uiButtonCurveScaler[i].StartScaleAction();
            }
        }
    }

    public void OnExitEndGameTransition()
    {
        StopAllCoroutines();
        notificationLeaderBoardObject.SetActive(false);
        _isLeaderBoardOpened = false;
        // If either fader object is already inactive or there are no buttons, only the
        // notification state is reset and nothing else is hidden.
        if (!luckyWheelFader.gameObject.activeSelf ||
            !scoreFader.gameObject.activeSelf ||
            uiButtonReference == null)
        {
            return;
        }
        luckyWheelFader.SetVisible(false);
        luckyWheelButton.SetActive(false);
        luckyWheelAdsButton.SetActive(true);
        scoreFader.SetVisible(false);
        bestScroreFader.SetVisible(false);
        bestScoreImageFader.SetVisible(false);
        for (int i = 0; i < uiButtonReference.Length; i++)
        {
            _uiButtonCurveFader[i].SetVisible(false);
            // The scaler is reset so that the next FadeInUIButton replays its scale animation from
            // the start.
            _uiButtonCurveScaler[i].Reset();
        }
    }

    /// <summary>
    /// Shows the end screen immediately with no animation, with the wheel button chosen by the
    /// remaining spins.
    /// </summary>
    private void ShowForTutorial()
    {
        luckyWheelPanel.SetActive(true);
        luckyWheelController.AllowUserInput = true;
        luckyWheelFader.SetVisible(true);
        if (GameManager.NumberOfSpin > 0)
        {
            luckyWheelButton.SetActive(true);
            luckyWheelAdsButton.SetActive(false);
        }
        else
        {
            luckyWheelButton.SetActive(false);
            luckyWheelAdsButton.SetActive(true);
        }
        scoreFader.SetVisible(true);
        bestScroreFader.SetVisible(true);
        bestScoreImageFader.SetVisible(true);
        if(!_isTutorialLuckyWheel)
        {
            for (int i = 0; i < uiButtonReference.Length; i++)
            {            
                _uiButtonCurveFader[i].SetVisible(true);
            }
        }
    }
    
    /// <summary>
    /// Same branches as OnBestScoreTransitionFinished without the notification case; it runs once
    /// CheckNotificationFinishing sees every notification done.
    /// </summary>
    public void OnNotificationFinished()
    {
        if (!gameObject.activeSelf) return;
        if (!_isNewBest && !_isShowingRatingPopup)
        {
            luckyWheelPanel.SetActive(true);
            luckyWheelController.AllowUserInput = false;
            luckyWheelFader.StartFading(0f, 255f, 0.5f, true);
        }
        else if (_isShowingRatingPopup)
        {
            endGamePopup.OnShowRatingPopup();
            StartCoroutine("CheckForRatingFinished");
        }
        else if (_isNewBest)
        {
            AchievementManager.Instance.AchievementCheck(_isNewBest, _isTutorial);
        }
    }

    private IEnumerator CheckNotificationFinishing()
    {
        var isNotificationFinished = false;
        while (!isNotificationFinished)
        {
            // Polled once per frame, with no timeout.
            isNotificationFinished = endGamePopup.AllNotificationDidFinishedShow();
            yield return null;
        }

        OnNotificationFinished();
    }

    public void EnableUserInput()
    {
        // While the wheel spins nothing is enabled, so a later call is needed once it stops.
        if (!luckyWheelController.IsRotating)
        {
            for (int i = 0; i < uiButtonReference.Length; i++)
            {
                _uiButtonScript[i].interactable = true;
                _uiButtonImage[i].raycastTarget = true;
            }
        }
    }

    public void DisableUserInput()
    {
        for (int i = 0; i < uiButtonReference.Length; i++)
        {
            _uiButtonScript[i].interactable = false;
            _uiButtonImage[i].raycastTarget = false;
        }
    }

    public void StartNotifyingLeaderBoardButton()
    {
        notificationLeaderBoardObject.SetActive(true);
    }

    public void StopNotifyingLeaderBoardButton()
    {
        notificationLeaderBoardObject.SetActive(false);
    }

    public void OnCrossPromotionFinished()
    {
        crossPromotionPanel.SetActive(false);
        luckyWheelPanel.SetActive(true);
        luckyWheelController.AllowUserInput = false;
        luckyWheelFader.StartFading(0f, 255f, 0.5f, true);
    }

    private void CheckNotificationLeaderBoard()
    {
        // Same inactive-object guard as the other coroutine starters, since this runs from an
        // Invoke that can fire after the screen is hidden.
        if (!gameObject.activeSelf) return;
        StartCoroutine("CheckFacebookConnecting");
    }

    /// <summary>
    /// Loops every 0.2s until stopped by OnExitEndGameTransition or OnDisable.
    /// </summary>
    private IEnumerator CheckFacebookConnecting()
    {
        var waitTime = new WaitForSeconds(FacebookConnectDelayTime);
        while (true)
        {
            // The badge is wanted when the rank changed and the leaderboard has not been opened
            // yet, or when a leaderboard spin claim is nonzero. It shows only while the
            // leaderboard panel is closed, the wheel is not rotating and the wheel reports
            // CanFadeInUIButton.
            if (((MainGameManager.Instance.fbConnect.HasChangeRank() && 
                !_isLeaderBoardOpened) || GameManager.ClaimSpinOnLeaderboard != 0))
            {
                if (!leaderBoardPanel.activeSelf && !luckyWheelController.IsRotating && luckyWheelController.CanFadeInUIButton)
                {
                    notificationLeaderBoardObject.SetActive(true);
                }
                else
                {
                    notificationLeaderBoardObject.SetActive(false);
                }
            }
            else
            {
                notificationLeaderBoardObject.SetActive(false);
            }
            yield return waitTime;
        }
    }

    private IEnumerator CheckForRatingFinished()
    {
        var waitTime = new WaitForSeconds(CheckingRatingDelay);
        // Waits until other code clears IsShowingRatingPopup; it then shows the wheel or runs
        // achievements according to IsNewBest.
        while (_isShowingRatingPopup)
        {
            yield return waitTime;
        }
        OnRatingFinished();
    }

    private void OnRatingFinished()
    {
        if (!_isNewBest)
        {
            luckyWheelPanel.SetActive(true);
            luckyWheelController.AllowUserInput = false;
            luckyWheelFader.StartFading(0f, 255f, 0.5f, true);
        }
        else if (_isNewBest)
        {
            AchievementManager.Instance.AchievementCheck(_isNewBest, _isTutorial);
        }
    }

    /// <summary>
    /// First step of the Facebook reward sequence: lock input, dim the screen to 200 over 1s, and
    /// grant the reward after 1s. OnRewardFacebookConnected later undims the screen and reopens the
    /// leaderboard.
    /// </summary>
    public void OnFacebookConnected()
    {
        if (luckyWheelController.gameObject.activeSelf && !_isNewBest)
        {
            luckyWheelController.AllowUserInput = false;
        }
        DisableUserInput();
        endGamePopup.OnCloseFacebookLeaderboard();
        // The shared fader may still hold listeners from other code, such as the menu StartGame
        // hook in FadingManager.StartFadeIn, so they are cleared to keep this dim from triggering
        // them.
        FadingManager.Instance.curveFader.OnFadeInFinished.RemoveAllListeners();
        FadingManager.Instance.curveFader.StartFading(0f, 200f, 1f, true);
        Invoke("PlayFacebookConnectedReward", 1f);
    }

    private void PlayFacebookConnectedReward()
    {
        PlayAdsGift(UnityAdsReward);
    }

    private void PlayTutorialLuckyWheelReward()
    {
        PlayAdsGift(TutorialLuckyWheelReward);
    }

    /// <summary>
    /// Adds the spins for the given gift, flags the matching reward on both gift scripts and saves.
    /// Spin animation is switched off so the new total does not count up behind the gift. An id
    /// that matches no case adds no spins, but the gift is still shown.
    /// </summary>
    private void PlayAdsGift(string giftId)
    {
        MySoundManager.Instance.PlaySFXAdsGift();
        _allowSpinAnimation = false;
        switch (giftId)
        {
            case UnityAdsReward:
                GameManager.NumberOfSpin += numberOfSpinFacebookConnectedReward;
                adsGiftScript.rewardFacebookConnected = true;
                _itemPlus20Script.rewardFacebookConnected = true;
                adsGift.SetActive(true);
                break;
            case TutorialLuckyWheelReward:
                GameManager.NumberOfSpin += numberOfSpinLuckyWheelTutorialReward;
                adsGiftScript.rewardTutorialLuckyWheel = true;
                _itemPlus20Script.rewardTutorialLuckyWheel = true;
                adsGift.SetActive(true);
                break;
        }
        adsGiftScript.ShowNormalGift();
        UserDataHelper.SaveData();
    }
    
    /// <summary>
    /// Undims the screen from 200 back to 0 and lets the spin count animate up to the new total;
    /// the leaderboard reopens 0.5s later.
    /// </summary>
    public void OnRewardFacebookConnected()
    {
        _allowSpinAnimation = true;
        FadingManager.Instance.curveFader.OnFadeOutFinished.RemoveAllListeners();
        FadingManager.Instance.curveFader.StartFading(200f, 0f, 1f, false);
        Invoke("ReOpenLeaderBoard", 0.5f);
    }

    /// <summary>
    /// Same undim as the Facebook reward, but play then resumes through the tutorial revival
    /// instead of the leaderboard.
    /// </summary>
    public void OnRewardTutorialLuckyWheel()
    {
        _allowSpinAnimation = true;
        FadingManager.Instance.curveFader.OnFadeOutFinished.RemoveAllListeners();
        FadingManager.Instance.curveFader.StartFading(200f, 0f, 1f, false);
        TutorialManager.Instance.PlayRevival();
    }

    private void ReOpenLeaderBoard()
    {
        endGamePopup.OnShowFacebookLeaderboard();
        // The wheel is unlocked again only on the same condition under which OnFacebookConnected
        // locked it.
        if (luckyWheelController.gameObject.activeSelf && !_isNewBest)
        {
            luckyWheelController.AllowUserInput = true;
        }
        EnableUserInput();
    }

    /// <summary>
    /// Tutorial counterpart of OnFacebookConnected: dim the screen, then grant the tutorial spins
    /// after 1s.
    /// </summary>
    public void OnTutorialLuckyWheelFinished()
    {
        FadingManager.Instance.curveFader.OnFadeInFinished.RemoveAllListeners();
        FadingManager.Instance.curveFader.StartFading(0f, 200f, 1f, true);
        Invoke("PlayTutorialLuckyWheelReward", 1f);
    }

    private void Update()
    {
        if (!_allowSpinAnimation)
            return;

        // For example, with 7 displayed and 10 stored, the coroutine shows 8, 9 and 10, one step
        // each 0.05s, and each step is written to the texts by the block below on the next frame.
        if (_currentNumberOfSpin != GameManager.NumberOfSpin && !_isLerpingNumberOfSpin)
        {
            StartCoroutine("LerpNumberOfSpin");
        }

        var spinNumberObject = numberOfTurnText.gameObject;

        if (GameManager.NumberOfSpin > 0)
        {
            if (!spinNumberObject.activeSelf)
            {
                spinNumberObject.SetActive(true);
            }
        }
        else
        {
            // At zero spins the count label is hidden.
            spinNumberObject.SetActive(false);
        }

        if (_oldNumberOfSpin != _currentNumberOfSpin)
        {
            _oldNumberOfSpin = _currentNumberOfSpin;

            numberOfTurnText.text = _currentNumberOfSpin.ToStringLookup();
            iconSpinText.text = _currentNumberOfSpin.ToStringLookup();
        }
    }

    /// <summary>
    /// Moves the displayed count by one each smoothTime seconds, playing the count-up or count-down
    /// sound on each step. The loop re-reads GameManager.NumberOfSpin every step, so changes made
    /// while it runs are followed.
    /// </summary>
    private IEnumerator LerpNumberOfSpin()
    {
        _isLerpingNumberOfSpin = true;
        var wait = new WaitForSeconds(smoothTime);
        while (_currentNumberOfSpin != GameManager.NumberOfSpin)
        {
            if (_currentNumberOfSpin < GameManager.NumberOfSpin)
            {
                MySoundManager.Instance.PlaySFXLuckyWheelCountUp();
                _currentNumberOfSpin++;
            }
            else if (_currentNumberOfSpin > GameManager.NumberOfSpin)
            {
                if (!_skipChangedSpinSound)
                {
                    MySoundManager.Instance.PlaySFXLuckyWheelCountDown();
                }
                else
                {
                    _skipChangedSpinSound = false;
                }
                _currentNumberOfSpin--;
            }
            // The wheel is told about each step only when there is no new best score.
            if (!_isNewBest)
            {
                luckyWheelController.OnNumberOfSpinChange();
            }
            // The follower is moved each step because the width changes at digit boundaries, for
            // example going from 9 to 10.
            var noDigits = _currentNumberOfSpin.ToStringLookup().Length;
            followerScript.Relocate(noDigits);
            yield return wait;
        }
        _isLerpingNumberOfSpin = false;
    }
}
