/*
 * Singleton behind the in-game HUD: pause button, pause popup with home and sound buttons, and the
 * tap handler for jumping. Pausing sets Time.timeScale to 0 and MainGameManager.GamePause;
 * resuming hides the popup and hands the restart to MainGameManager's countdown. The jump
 * permission flag lives on the instance and is exposed through the static
 * IsAllowPlayerJumpControl. It is cleared whenever the display is enabled or shown, so taps make
 * no jump until it is set again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainGameDisplay : MonoBehaviour
{
    private static MainGameDisplay _instance;

    public ScoreMainGameEffect scoreMainGameEffect;
    public Button pauseButton;

    public GameObject resumePopup;
    public GameObject homeButtonReference;
    public GameObject soundButtonReference;
    public GameObject soundOffButtonReference;

    private Button _homeButtonScript;
    private Button _soundButtonScript;
    private Button _soundOffButtonScript;

    private bool _isAllowControl = false;

    public EventSystem eventSystemScript;
    public ButtonFocusController buttonFocusController;

    [HideInInspector]
    public GameObject buttonFocusObject;
    public GameObject buttonFocusContainer;

    public Sprite homeButtonHighlightedSprite;
    public Sprite soundButtonHighlightedSprite;
    public Sprite soundOffButtonHighlightedSprite;

    /// <summary>
    /// Reads and writes the field on Instance, which falls back to FindObjectOfType when no
    /// instance is stored yet.
    /// </summary>
    public static bool IsAllowPlayerJumpControl
    {
        get
        {
            return Instance._isAllowControl;
        }

        set
        {
            Instance._isAllowControl = value;
        }
    }

    public static MainGameDisplay Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<MainGameDisplay>();
            }
            return _instance;
        }
    }

    public CoinUIDisplay coinUIDisplay;
    
    public void Awake()
    {
        // The first display to wake becomes the instance, and any later copy destroys its
        // GameObject; the popup line below still runs on the copy.
        if(_instance == null)
        {
            _instance = this;
        }
        else if(this != _instance)
        {
            Destroy(gameObject);
        }
        //Hide PauseNGameOver
        resumePopup.SetActive(false);
    }

    private void OnEnable()
    {
        //Sound
        bool musicState = MySoundManager.Instance.MusicOn;
        // Exactly one of the two sound buttons is shown, matching the stored music setting.
        soundButtonReference.SetActive(musicState);
        soundOffButtonReference.SetActive(!musicState);

        _isAllowControl = false;
    }

    /// <summary>
    /// Shows the main game display.
    /// </summary>
    public void ShowMainGameDisplay()
    {
        // Returns at once when the display is already active, so a repeat call does not reset the
        // popup or the control flag.
        if (_instance.gameObject.activeSelf)
        {
            return;
        }

        resumePopup.SetActive(false);
        EndGamePopup.Instance.HideEndGamePopup();
        
        ShowPauseButton(true);
        _isAllowControl = false;
        // Activating last also runs OnEnable, which clears the control flag again and syncs the
        // sound buttons.
        _instance.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the main game display.
    /// </summary>
    public void HideMainGameDisplay()
    {
        _instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the resume popup.
    /// </summary>
    public void ShowResumePopup()
    {
        // The banner is hidden even when no game is running, in which case nothing else happens.
        HZManager.Instance.HideBanner();

        if (MainGameManager.IsGamePlayed)
        {
            if(MainGameManager.GamePause)
            {
                // Already paused: a second press does nothing.
                return;
            }

            pauseButton.interactable = false;
            MySoundManager.Instance.PlaySFXPausePopup();

            // update background for sound
            MySoundManager.Instance.OnFadeToBGM(0f, 1.5f, Time.deltaTime);
            resumePopup.SetActive(true);
            // A time scale of 0 makes Time.deltaTime 0, which halts deltaTime-driven motion such
            // as the obstacle wheels.
            Time.timeScale = 0;

            MainGameManager.GamePause = true;
        }
    }

    /// <summary>
    /// Shows the pause button.
    /// </summary>
    /// <param name="isShow">If set to <c>true</c> is show.</param>
    public void ShowPauseButton(bool isShow)
    {
        pauseButton.gameObject.SetActive(isShow);
        pauseButton.interactable = isShow;
    }

    /// <summary>
    ///  User clicks to resume the paused game
    /// </summary>
    public void ResumeGamePlay()
    {
        HZManager.Instance.ShowBanner(MainGameManager.MainGameBannerTag);
        if (MainGameManager.IsGamePlayed)
        {
            if (MainGameManager.Instance != null)
            {
                // This method does not restore Time.timeScale or GamePause; that is left to the
                // countdown popup.
                MainGameManager.Instance.ShowCountdownPauseGamePopup();
            }
            resumePopup.SetActive(false);

            pauseButton.interactable = true;
            MySoundManager.Instance.PlaySFXPausePopup();

            if (MySoundManager.Instance.MusicOn)
            {
                MySoundManager.Instance.OnFadeToBGM(1f, 2f, -1f);
            }            
        }
    }

    /// <summary>
    /// user user Touch Tap on screen
    /// </summary>
    public void TouchControlPlayer()
    {
        PlayerManager playerManager = MainGameManager.Instance.playerManager;

        // A jump needs both the control flag and an unpaused game.
        if (_isAllowControl)
        {
            if(MainGameManager.GamePause)
            {
                return;
            }

            if (playerManager != null)
            {
                playerManager.TouchJump = true;
            }
        }

        // Separate from the jump check: a tap while the player is dead and AllowSkipInterstitial
        // is set calls OnResumeFromAds.
        if(playerManager != null && playerManager.IsPlayerDied && playerManager.AllowSkipInterstitial)
        {
            playerManager.OnResumeFromAds();
        }
    }

    /// <summary>
    /// Shows the score main game.
    /// </summary>
    /// <param name="startGame">If set to <c>true</c> start game.</param>
    public void ShowScoreMainGame(bool startGame)
    {
        scoreMainGameEffect.ShowScore(startGame);
    }

    /// <summary>
    /// Raises the home button clicked event.
    /// </summary>
    public void OnHomeButtonClicked()
    {
        MySoundManager.Instance.PlaySFXTapButton();
        MySoundManager.Instance.OnCrossFadeBGM(MySoundManager.BGMType.BGMMainMenu, 0.5f, 1);
        MySoundManager.Instance.OnFadeToBGM(1f, 2f, -1f);

        // The Facebook login state and user data are saved before the main menu scene is
        // requested.
        GameManager.IsLogedInFacebook = MainGameManager.Instance.fbConnect.IsConnected;
        UserDataHelper.SaveData();
        GameManager.Instance.LoadScene(GameManager.SceneMainMenu);
        HZManager.Instance.HideBanner();
    }

    /// <summary>
    /// Raises the button sound clicked event.
    /// </summary>
    public void SwitchSoundOption()
    {
        bool isOn = MySoundManager.Instance.MusicOn;
        // Flips the stored music flag, mutes when music turns off, and swaps the visible button.
        isOn = !isOn;

        MySoundManager.Instance.MusicOn = isOn;
        MySoundManager.Instance.OnMute(!isOn, true);

        soundButtonReference.SetActive(isOn);
        soundOffButtonReference.SetActive(!isOn);
    }

    public void UpdateUiNavigation()
    {

    }

    public void OnPlayButtonPressed()
    {

    }

    public void OnGamePause()
    {

    }
}
