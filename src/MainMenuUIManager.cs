/*
 * Runs the main menu as a scene singleton: the intro sequence, button state, the sound toggle and
 * interstitial display. On the first menu load of a session it waits out the engine splash screen,
 * fades out the black overlay and starts the game-name animation. The characters are released only
 * after the fade has finished and OnGameNameAppeared has been called; on later loads the fade
 * alone releases them. Their landing on the play button leads to ShowUIButton, which fades the
 * buttons in and enables input. Update polls GameManager and MySoundManager and mirrors their
 * state into the score text and button visibility.
 */
using System;
using System.Collections;
using LookUpTables;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script is to manage UI Of Main Menu.
/// </summary>
public class MainMenuUIManager : MonoBehaviour
{
    /// <summary>
    /// Seconds for the black overlay to fade from 255 to 0, used on both first and later loads.
    /// </summary>
    private const float gameNameTransitionTime = 0.8f;
    public SplashScreenScript splashScreenScript;
    public Animator gameNameAnimator;
    public CurveFader gameNameCurveFader;
    public GameObject bestScoreValue;
    /// <summary>
    /// Set on the first accepted PlayGame, so the tap sound, fade and music crossfade start only
    /// once.
    /// </summary>
    private bool _gameStarted;
    public GameObject soundButtonReference;
    public GameObject soundOffButtonReference;
    public GameObject playButtonReference;

    [HideInInspector] public Button playButtonScript;
    public GameObject gamecenterButton;
    public GameObject likeButton;
    public GameObject shopButton;
    public GameObject noAdsButton;
    [HideInInspector] public Button gamecenterButtonScript;
    public GameObject shopButtonReference;
    private Text _bestScoreValueText;
    private int _currentHighScore;
    /// <summary>
    /// _gameNameAppeared and _splashScreenFadeOutFinished must both be true before Update calls
    /// ShowCharacters.
    /// </summary>
    private bool _allowUserInput, _gameNameAppeared, _splashScreenFadeOutFinished;
    private bool _showedCharacter;
    public GameObject gameNameImage;
    public Rigidbody2D characterReference;
    public Button[] uiButton;
    public Button[] uiButtonTransition;
    /// <summary>
    /// Names of the uiButtonTransition objects, cached in Start and compared in ShowUIButton with
    /// the name constants below.
    /// </summary>
    private string[] _uiButtonTransitionNames;
    /// <summary>
    /// This array and the two after it are filled in Start with the same indices as
    /// uiButtonTransition.
    /// </summary>
    private CurveScaler[] uiButtonCurveScaler;
    private CurveFader[] uiButtonCurveFader;
    private Button[] uiButtonScript;
    [HideInInspector] public Button giftTouchArea;

    public GameObject tvosTooltipPrefab;
    public GameObject tvosGiftPrefabs;
    [HideInInspector] public TVOSGiftReferences tvosGiftReferences;

    [HideInInspector] public GiftPanelController giftPanelController;

    public Camera uiCamera;

    public GameObject buttonFucusPrefab;
    public ButtonFocusController buttonFocusController;
    public GameObject buttonFocusContainer;

    [Space(20)] public Sprite googlePlayButtonNormalSprite;

    public Sprite gameCenterButtonNormalSprite;
    public Sprite googlePlayButtonHighlightSprite;
    public Sprite gamecenterButtonHighlightedSprite;
    public Sprite soundButtonHighlightedSprite;
    public Sprite soundOffButtonHighlightedSprite;
    public Sprite likeButtonHighlightedSprite;
    public Sprite shopButtonHighlightedSprite;
    public Sprite noAdsHighlightedSprite;

    [Space(20)] public GameObject easyInputHelperObject;

    public MainMenuCharacterManager mainMenuCharacterManager;
    public CurveFader soundButtonFader;
    public CurveFader soundOffButtonFader;
    public CurveFader gamecenterButtonFader;

    public GameObject heyZapManager;
    /// <summary>
    /// Static, so the instance made by the first Awake is reused on later scene loads. Unity's ==
    /// null also reports a destroyed object as null, and in that case a new one is instantiated.
    /// </summary>
    private static GameObject _heyzapMangerInstance;
    /// <summary>
    /// Last NoAdsActive value seen, so Update changes the game center button only when that flag
    /// flips.
    /// </summary>
    private bool _noAdsState;
    public ShopNotification shopNotificationScript;

    public bool AllowUserInput
    {
        get { return _allowUserInput; }
        set { _allowUserInput = value; }
    }

    /// <summary>
    /// Reads the static first-play flag. Assigning has no effect; the flag is cleared only in
    /// OnSplashScreenFadeOutFinished.
    /// </summary>
    public bool FirstPlay
    {
        get { return _firstPlay; }
        set { }
    }

    //Stuffs
    private static MainMenuUIManager _instance;

    public static MainMenuUIManager Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        // The first manager becomes Instance and a later one destroys its GameObject. Destroy
        // takes effect at the end of the frame, so the rest of Awake still runs for the duplicate.
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        _bestScoreValueText = bestScoreValue.GetComponent<Text>();
        playButtonScript = playButtonReference.GetComponent<Button>();
        gamecenterButtonScript = gamecenterButton.GetComponent<Button>();

        // The game center button shows the Google Play sprites for its Normal and Pressed states.
        gamecenterButtonScript.SetSpriteState(SpriteSwapButtonController.ButtonState.Normal,
            googlePlayButtonNormalSprite);
        gamecenterButtonScript.SetSpriteState(SpriteSwapButtonController.ButtonState.Pressed,
            googlePlayButtonHighlightSprite);

        if (_heyzapMangerInstance == null)
        {
            _heyzapMangerInstance = Instantiate(heyZapManager);
        }

        _hasShowedInterstitial = false;
        _isInterstitialAvailable = false;
    }

    void OnLevelWasLoaded(int level)
    {
        // Each scene load shows only the sound button that matches the music state. Both are set
        // invisible so that ShowUIButton can fade the right one in.
        GameManager.Instance.sceneType = GameManager.SceneType.MainMenu;
        var musicOn = MySoundManager.Instance.MusicOn;
        soundButtonReference.SetActive(musicOn);
        soundOffButtonReference.SetActive(!musicOn);
        soundButtonFader.SetVisible(false);
        soundOffButtonFader.SetVisible(false);
        _noAdsState = GameManager.NoAdsActive;
        // The game center button is shown only while no-ads is active.
        gamecenterButton.SetActive(GameManager.NoAdsActive);
    }

    void OnDestroy()
    {
        // Only the registered instance clears the static, so destroying a duplicate leaves the
        // live singleton in place.
        if (_instance == this)
        {
            _instance = null;
        }
    }

    void Start()
    {
        // Static _firstPlay picks the path. The first load waits in the splash coroutine; later
        // loads show the game name image at once and start the fade here.
        if (_firstPlay)
        {
            gameNameImage.SetActive(false);
            StartCoroutine("WaitingForStartAnimation");
        }
        else
        {
            gameNameAnimator.gameObject.SetActive(false);
            gameNameImage.SetActive(true);
            // Clearing the listeners first leaves this manager's callback as the only one on the
            // shared fader, so each fade-out calls OnSplashScreenFadeOutFinished once.
            FadingManager.Instance.curveFader.OnFadeOutFinished.RemoveAllListeners();
            FadingManager.Instance.curveFader.OnFadeOutFinished.AddListener(OnSplashScreenFadeOutFinished);
            FadingManager.Instance.blackOverlay.SetActive(true);
            FadingManager.Instance.curveFader.SetVisible(true);
            FadingManager.Instance.curveFader.StartFading(255, 0, gameNameTransitionTime, isFadeIn: false);
        }

        // Cached so that Update rewrites the text only when the high score changes.
        _currentHighScore = GameManager.HighScore;
        _bestScoreValueText.text = _currentHighScore.ToStringLookup();

        gamecenterButton.SetActive(GameManager.NoAdsActive);

        uiButtonCurveScaler = new CurveScaler[uiButtonTransition.Length];
        uiButtonCurveFader = new CurveFader[uiButtonTransition.Length];
        uiButtonScript = new Button[uiButtonTransition.Length];
        _uiButtonTransitionNames = new string[uiButtonTransition.Length];
        // Each component is looked up once here, so ShowUIButton can reuse it by index.
        for (var i = 0; i < uiButtonTransition.Length; i++)
        {
            uiButtonCurveScaler[i] = uiButtonTransition[i].GetSafeComponent<CurveScaler>();
            uiButtonCurveFader[i] = uiButtonTransition[i].GetSafeComponent<CurveFader>();
            uiButtonScript[i] = uiButtonTransition[i].GetSafeComponent<Button>();
            _uiButtonTransitionNames[i] = uiButtonTransition[i].name;
        }

        shopNotificationScript.HideNotification();
    }

    void Update()
    {
        if (_currentHighScore != GameManager.HighScore)
        {
            _currentHighScore = GameManager.HighScore;
            _bestScoreValueText.text = _currentHighScore.ToStringLookup();
        }

        // On the first load this is where the characters are released, once both intro flags are
        // set; _showedCharacter stops repeat calls.
        if (!_showedCharacter && _gameNameAppeared && _splashScreenFadeOutFinished)
        {
            ShowCharacters();
        }

        if (_noAdsState != GameManager.NoAdsActive)
        {
            _noAdsState = GameManager.NoAdsActive;
            gamecenterButton.SetActive(_noAdsState);
        }

        // Once the interstitial event has fired, this call repeats every frame. An ad can
        // therefore still be shown later, when GameManager.OpenGameApp becomes true, and
        // _hasShowedInterstitial limits it to one.
        if (_isInterstitialAvailable)
        {
            DisplayInterstitialWhenAvailable(_landscapeOrientation);
        }
    }

    void ShowCharacters()
    {
        // Set first, so neither Update nor the fade callback releases the characters a second
        // time.
        _showedCharacter = true;
        // Turning off kinematic hands the character body to physics; its collision with the play
        // button is handled in PlayButtonScript.
        characterReference.isKinematic = false;
        MySoundManager.Instance.PlaySFXCharacterAppearCheering();
        gameNameCurveFader.QuickRolling();
    }

    public void PlayGame()
    {
        // Taps are ignored before ShowUIButton has enabled input, and after the first accepted
        // tap.
        if (!_allowUserInput) return;
        if (!_gameStarted)
        {
            // Forces a garbage collection, then makes the buttons non-interactable before the fade
            // starts.
            System.GC.Collect();
            DisableUserInput();

            _gameStarted = true;
            MySoundManager.Instance.PlaySFXTapButton();
            // Starts the fade to black; this method does not load the scene, StartGame does.
            FadingManager.Instance.StartFadeIn();
            MySoundManager.Instance.StopSFXCharacterAppearCheering(0.5f);
            MySoundManager.Instance.OnCrossFadeBGM(MySoundManager.BGMType.BGMMainGame, 0.5f);
        }
    }

    public void SwitchSoundOption()
    {
        var newMusicOnState = MySoundManager.Instance.MusicOn;
        // Flips the stored setting, mutes or unmutes through OnMute and swaps the visible button.
        // For example, with music on, a tap turns music off, hides Sound Button and shows Sound
        // Off Button already visible.
        newMusicOnState = !newMusicOnState;
        MySoundManager.Instance.MusicOn = newMusicOnState;
        MySoundManager.Instance.OnMute(!newMusicOnState, true);
        soundButtonReference.SetActive(newMusicOnState);
        soundOffButtonReference.SetActive(!newMusicOnState);
        soundButtonFader.SetVisible(newMusicOnState);
        soundOffButtonFader.SetVisible(!newMusicOnState);
    }

    public void UpdateSoundUINavigation()
    {
    }

    public void ResetUINavigation()
    {
    }

    public void ResetHighlightObject()
    {
    }

    public void OpenShopMenu()
    {
        ShopManager.Instance.ShowShopPopup();
    }


    public void OpenAds()
    {
        MySoundManager.Instance.PlaySFXTapButton();
    }

    public void OpenRankingMenu()
    {
        MySoundManager.Instance.PlaySFXTapButton();
        GameCenterManager.Instance.ShowLeaderboard();
    }

    public void StartGame()
    {
        var characterManager = GameObject.FindGameObjectWithTag(TagManagement.MainMenuCharacters)
            .GetComponent<MainMenuCharacterManager>();
        // Stops the character manager's coroutines before the main game scene is loaded.
        characterManager.StopAllCoroutines();
        GameManager.Instance.LoadScene(GameManager.SceneMainGame);
    }

    IEnumerator WaitingForStartAnimation()
    {
        // Polls once per frame until the engine splash screen is gone.
        while (Application.isShowingSplashScreen)
        {
            yield return null;
        }

        FadingManager.Instance.curveFader.OnFadeOutFinished.RemoveAllListeners();
        FadingManager.Instance.curveFader.OnFadeOutFinished.AddListener(OnSplashScreenFadeOutFinished);
        FadingManager.Instance.blackOverlay.SetActive(true);
        FadingManager.Instance.curveFader.SetVisible(true);
        FadingManager.Instance.curveFader.StartFading(255, 0, gameNameTransitionTime, isFadeIn: false);

        // Starts the game-name animation at the same moment as the fade.
        gameNameAnimator.SetTrigger(AnimatorParameterHelper.StartTransition);
    }


    public void OnSplashScreenFadeOutFinished()
    {
        FadingManager.Instance.blackOverlay.SetActive(false);
        // On the first load it moves the splash to the Default layer at order 0. It marks the fade
        // as finished so Update can wait for the game name, and clears static _firstPlay so later
        // menu loads take the quick path.
        if (_firstPlay)
        {
            splashScreenScript.ChangeLayerTo(DefaultLayer);
            splashScreenScript.SetOrderInLayer(0);
            _splashScreenFadeOutFinished = true;
            _firstPlay = false;
        }
        else
        {
            // Later loads have no game-name wait, so the characters are released as soon as the
            // fade ends.
            ShowCharacters();
        }
    }

    public void OnGameNameAppeared()
    {
        _gameNameAppeared = true;
    }

    //UI
    public void EnableUserInput()
    {
        _allowUserInput = true;
        if (uiButton.Length > 0)
        {
            for (var i = 0; i < uiButton.Length; i++)
            {
                uiButton[i].interactable = true;
            }
        }

        // The shop notification hidden in Start is shown here; DisableUserInput does not hide it
        // again.
        shopNotificationScript.ShowNotification();
    }

    public void DisableUserInput()
    {
        // PlayGame checks this flag, so clearing it blocks play taps as well as making every
        // uiButton non-interactable.
        _allowUserInput = false;

        if (uiButton.Length > 0)
        {
            for (var i = 0; i < uiButton.Length; i++)
            {
                uiButton[i].interactable = false;
            }
        }
    }

    public void ShowTVOSTooltip(string tooltip)
    {
    }

    public void CloseTVOSTooltip()
    {
    }

    public void OnButtonSelected(RectTransform buttonRectTransform)
    {
    }

    public void OnButtonDeselected(RectTransform buttonRectTransform)
    {
    }

    /// <summary>
    /// Static, so once the first intro ends it stays false for the rest of the session.
    /// </summary>
    private static bool _firstPlay = true;
    public static readonly string DefaultLayer = "Default";
    public static readonly string AdsGiftLayer = "AdsGift";

    public void ShowUIButton()
    {
        for (var i = 0; i < uiButtonTransition.Length; i++)
        {
            // A button is skipped when it is the game center button while inactive with no-ads
            // off, the no-ads button with no-ads on, or the sound button that does not match the
            // music state. For example, with music on and no-ads bought, NoAdsButton and Sound Off
            // Button are skipped and the rest are animated.
            if ((!uiButtonTransition[i].gameObject.activeSelf
                 && _uiButtonTransitionNames[i].Equals(GameCenterButtonName) && !GameManager.NoAdsActive)
                || (_uiButtonTransitionNames[i].Equals(NoAdsButtonName) && GameManager.NoAdsActive)
                || (_uiButtonTransitionNames[i].Equals(SoundButtonName) && !MySoundManager.Instance.MusicOn)
                || (_uiButtonTransitionNames[i].Equals(SoundOffButtonName) && MySoundManager.Instance.MusicOn)
            )
            {
                continue;
            }

            uiButtonCurveScaler[i].StartScaleAction();
            // Fades from 0 to 255 over 1 second, alongside the scale action.
            uiButtonCurveFader[i].StartFading(0, 255, 1, true);
        }

        // Input is enabled half a second in, while the fades are still running.
        Invoke("EnableUserInput", 0.5f);
    }

    /// <summary>
    /// Compared with Equals against the cached GameObject names, so these must match the scene
    /// object names exactly.
    /// </summary>
    private static readonly string GameCenterButtonName = "GameCenterButton";
    private static readonly string SoundButtonName = "Sound Button";
    private static readonly string SoundOffButtonName = "Sound Off Button";
    private static readonly string NoAdsButtonName = "NoAdsButton";


    public void OnBuyNoAdsSucceed()
    {
        AnalyticsManager.Instance.OnRemoveAds();
        // Swaps the no-ads button for the game center button and makes its fader visible at once,
        // instead of waiting for ShowUIButton.
        noAdsButton.SetActive(false);
        gamecenterButton.SetActive(true);
        gamecenterButtonFader.SetVisible(true);
    }

    public void BuyNoAdsHandle()
    {
        PurchaseManager.Instance.BuyNoAds();
    }

    private bool _hasShowedInterstitial;
    private bool _isInterstitialAvailable;
    private string _landscapeOrientation = "1";

    /// <summary>
    /// Sets the flag that makes Update call this again each frame and turns off portrait
    /// autorotation. It shows an interstitial at most once per enable, and only while
    /// GameManager.OpenGameApp is true.
    /// </summary>
    private void DisplayInterstitialWhenAvailable(string orientation)
    {
        _isInterstitialAvailable = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;

        if (!_hasShowedInterstitial && GameManager.OpenGameApp)
        {
            Tapdaq.ShowInterstitial();
            _hasShowedInterstitial = true;
        }
    }

    void OnEnable()
    {
        Tapdaq.hasInterstitialsAvailableForOrientation += DisplayInterstitialWhenAvailable;
        // Re-arms the once-per-enable limit on interstitials.
        _hasShowedInterstitial = false;
    }

    void OnDisable()
    {
        // Unsubscribing keeps the static event from calling a disabled or destroyed manager.
        Tapdaq.hasInterstitialsAvailableForOrientation -= DisplayInterstitialWhenAvailable;
    }
}
