/*
 * Holds app-wide game state in a single scene object that persists across scene loads. It covers
 * Facebook SDK setup, the frame rate, the Android quality level, and player progress values such
 * as scores, spins, tutorial flags and unlocks. Other code reads and writes these through static
 * properties that forward to the single instance. Awake sets up the singleton and the quality
 * level; Start then loads saved user data, rebuilds the local leaderboard targets and starts the
 * Game Center login. It also loads scenes asynchronously and pauses time while Facebook hides the
 * game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine.UI;

public class GameManager : MonoBehaviour 
{
	/// <summary>
	/// Set by the first Awake or lazily by Instance; every static property below that uses Instance
	/// goes through it.
	/// </summary>
	private static GameManager _instance;

	[HideInInspector]
	public static readonly string UserAvatarFileName = "/AvatarRank";
	[HideInInspector]
	public static readonly string playerNameOnLeaderboard = "You";
	public static readonly string SceneMainGame = "MainGame";
	public static readonly string SceneMainMenu = "MainMenu";
	[HideInInspector]
	public List<LeaderboardRecordData> localUserRecordDatas;
	[HideInInspector]
	public List<int> localScoreTargets;

	private string _userIdFb;
    private string _userName;
    private Sprite _userAvatar;
	private int _highScore;

	private int _totalTimesPlay;
	private int _numberOfRevival;
	private int _numberOfDied;
	private int _numberOfNewBest;

	private bool _showedRatingPopup = false;
	private bool _isChildMode = false;
	private bool _isTutorialPlaying;
	private bool _isTutorialLuckyWheelShowed;
	private bool _isTutorialFacebookShowed;
	private bool _isIncreaseNumberOfSpinFacebookTutorial;
	private int _numberOfShowFTUETutorial;
	private int _numberOfSpin = 5;
	private int _claimSpinOnLeaderboard = 0;
	/// <summary>
	/// Starts at int.MaxValue, which is larger than any real rank index.
	/// </summary>
	private int _lastRank = int.MaxValue;
	private int _numberOfCrossPromotionShow = 0;
	private int _numberOfFacebookFriend = 0;

	private bool _analyticsFacebookConnected = false;
	private bool _isLogedInFacebook;
	private bool _isLoadDataFinished = false;

	private string _userDataPath = string.Empty;

	[HideInInspector]
	public bool[] ListPlayerTypeUnLocks = new bool[(int)PlayerType.Count];

	[HideInInspector]
	public bool[] ListPetTypeUnLocks = new bool[(int)PetType.Count];

	/// <summary>
	/// Both timestamps start at the moment this object is created.
	/// </summary>
	private DateTime _lastDateTime = System.DateTime.Now;

	private DateTime _lastShowTime = System.DateTime.Now;

	private int _minLeaderboardUserEntry = 5;

	private int _maxLeaderboardUserEntry = 20;

    public InternetDetector internetDetectorScript;

    public SceneType sceneType;

    private bool _openGameFlag = true;

    /// <summary>
    /// Quality levels at or below this value turn effects off; BlurLightingControl reads it in its
    /// own Awake.
    /// </summary>
    private int _qualityLevelDisableEffect = 1;

    /// <summary>
    /// This field is static, so it exists without an instance and is not reached through Instance.
    /// </summary>
    private static bool _internetConnection = false;

    /// <summary>
    /// Android density buckets in dpi; OnSetupQualityLevel compares only against the last two.
    /// </summary>
    private static int[] androidDensities = new int[] 
    {  
        120,    // ldpi 120dpi 
        160,    // mdpi 
        240,    // hdpi 
        320,    // xhdpi 
        480,    // xxhdpi 
        640     // xxxhdpi 
    };

    public void Awake()
    {
        // Facebook initialization runs before the duplicate check, so a second GameManager also
        // calls into the SDK before it is destroyed.
        if (!FB.IsInitialized)
        {
            FB.Init(SetInit, OnHideUnity);
        }
        else
        {
            FB.ActivateApp();
        }

        _userDataPath = Application.persistentDataPath;

        Application.targetFrameRate = 60;
        Input.multiTouchEnabled = false;

        // The first GameManager becomes the singleton and survives scene loads, and any later one
        // is destroyed. Destroy takes effect at the end of the frame, so the rest of Awake still
        // runs on the duplicate.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else if (this != _instance)
        {
            Destroy(this.gameObject);
        }

        OnSetupQualityLevel();

        localUserRecordDatas = new List<LeaderboardRecordData>();
        localScoreTargets = new List<int>();

        _isLoadDataFinished = false;
        _openGameFlag = true;
    }

    void Start()
    {
		// Loading comes before the leaderboard update, and _isLoadDataFinished turns true only
		// after both calls return.
		UserDataHelper.LoadData ();

		UpdateLocalUserdataRecord ();

        _isLoadDataFinished = true;

        GameCenterManager.Instance.Init();
        GameCenterManager.Instance.LogIn();
    }

    void OnLevelWasLoaded(int level)
    {
        // Restores normal time after each scene load, so a pause set by OnHideUnity does not carry
        // into the new scene.
        Time.timeScale = 1;
    }

    private void SetInit()
    {
    }

    /// <summary>
    /// Called by the Facebook SDK when its UI hides or shows the game; a timeScale of 0 freezes
    /// time-based updates until the game is shown again.
    /// </summary>
    private void OnHideUnity(bool isGameShow)
    {
        if (!isGameShow)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    private void OnSetupQualityLevel()
    {
        // This stays 1 on every platform; only the Android branch below changes the quality level
        // itself.
        _qualityLevelDisableEffect = 1;

        if (Application.platform == RuntimePlatform.Android)
        {
            int densityDpi = androidDensities[0];

            // Reads the display's densityDpi through JNI: the current activity's window manager
            // gives the default display, which fills in a DisplayMetrics object.
            using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (new AndroidJavaClass("android.util.DisplayMetrics"))
            using (AndroidJavaObject metrics = new AndroidJavaObject("android.util.DisplayMetrics"))
            using (AndroidJavaObject activity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject windowManager = activity.Call<AndroidJavaObject>("getWindowManager"))
            using (AndroidJavaObject display = windowManager.Call<AndroidJavaObject>("getDefaultDisplay"))
            {
                display.Call("getMetrics", metrics);
                densityDpi = metrics.Get<int>("densityDpi");
            }

            // Example: 640 dpi or more gives level 2, 480 to 639 gives level 1, and anything
            // lower, such as 420, gives level 0, which with the threshold of 1 disables blur
            // lighting.
            if (densityDpi >= androidDensities[5])
            {
                QualitySettings.SetQualityLevel(2);
            }
            else if (densityDpi >= androidDensities[4])
            {
                QualitySettings.SetQualityLevel(1);
            }
            else
            {
                QualitySettings.SetQualityLevel(0);
            }
        }
    }

	public static GameManager Instance
	{
		get
		{
			// When no instance is registered yet, the first GameManager found in the scene is
			// taken and marked to persist across scene loads.
			if (_instance == null)
			{
				_instance = FindObjectOfType<GameManager>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			
			return _instance;
		}
	}

	public static int HighScore
	{
		get
		{
			return Instance._highScore;
		}
		
		set
		{
			Instance._highScore = value;
		}
	}

	public static int NumberOfSpin
	{
		get
		{
			return Instance._numberOfSpin;
		}
		
		set
		{
			int newNumberOfSpin = value;
			// Analytics fires only when the count goes from positive to zero or below: 1 to 0
			// reports, while 0 to 0 or 0 to -1 does not.
			if (Instance._numberOfSpin > 0 && newNumberOfSpin <= 0)
			{
				AnalyticsManager.Instance.OnEmptyNumberOfSpin();
			}
			Instance._numberOfSpin = newNumberOfSpin;
		}
	}

	public static int NumberOfTimesPlay
	{
		get
		{
			return Instance._totalTimesPlay;
		}

		set
		{
			Instance._totalTimesPlay = value;
		}
	}

	public static int NumberOfRevival
	{
		get
		{
			return Instance._numberOfRevival;
		}
		
		set
		{
			Instance._numberOfRevival = value;
		}
	}

	public static int NumberOfDied
	{
		get
		{
			return Instance._numberOfDied;
		}
		
		set
		{
			Instance._numberOfDied = value;
		}
	}

	public static int NumberOfNewBest
	{
		get
		{
			return Instance._numberOfNewBest;
		}
		
		set
		{
			Instance._numberOfNewBest = value;
		}
	}

	public static bool RatingPopupShowed
	{
		get
		{
			return Instance._showedRatingPopup;
		}

		set
		{
			Instance._showedRatingPopup = value;
		}
	}

	public static bool ChildMode
	{
		get
		{
			return Instance._isChildMode;
		}

		set
		{
			Instance._isChildMode = value;
		}
	}

	public static bool TutorialPlaying
	{
		get
		{
			return Instance._isTutorialPlaying;
		}

		set
		{
			Instance._isTutorialPlaying = value;
		}
	}

	public static bool TutorialLuckyWheelShowed
	{
		get
		{
			return Instance._isTutorialLuckyWheelShowed;
		}

		set
		{
			Instance._isTutorialLuckyWheelShowed = value;
		}
	}

	public static bool TutorialFacebookShowed
	{
		get
		{
			return Instance._isTutorialFacebookShowed;
		}

		set
		{
			Instance._isTutorialFacebookShowed = value;
		}
	}

	public static int NumberOfFTUEShowTimes
	{
		get
		{
			return Instance._numberOfShowFTUETutorial;
		}

		set
		{
			Instance._numberOfShowFTUETutorial = value;
		}
	}

	public static bool FacebookTutorialIncreasedNumberOfSpin
	{
		get
		{
			return Instance._isIncreaseNumberOfSpinFacebookTutorial;
		}

		set
		{
			Instance._isIncreaseNumberOfSpinFacebookTutorial = value;
			// The Facebook connection is reported once: the first true sets
			// _analyticsFacebookConnected, and later true values skip the report until that flag
			// is set back to false.
			if (Instance._isIncreaseNumberOfSpinFacebookTutorial && !Instance._analyticsFacebookConnected)
			{
				Instance._analyticsFacebookConnected = true;
				AnalyticsManager.Instance.OnFacebookConnected();
			}
		}
	}

	public static bool AnalyticsFacebookConnected
	{
		get
		{ 
			return Instance._analyticsFacebookConnected; 
		}
		set
		{
			Instance._analyticsFacebookConnected = value;
		}
	}

	public static bool IsLogedInFacebook
	{
		get
		{
			return Instance._isLogedInFacebook;
		}
		set 
		{
			Instance._isLogedInFacebook = value;
		}
	}

	public static string Username
	{
		get
		{
			return Instance._userName;
		}
		set 
		{
			Instance._userName = value;
		}
	}

	public static Sprite UserAvatar
	{
		get
		{
			return Instance._userAvatar;
		}
		set 
		{
			Instance._userAvatar = value;
		}
	}

	public static string ProfileID
	{
		get
		{
			return Instance._userIdFb;
		}
		set 
		{
			Instance._userIdFb = value;
		}
	}
	
	public DateTime LastDateTime
	{
		get
		{
			return _lastDateTime;
		}
		set 
		{
			_lastDateTime = value;
		}
	}

	public DateTime LastShowTime
	{
		get
		{
			return _lastShowTime;
		}
		set 
		{
			_lastShowTime = value;
		}
	}

	public int NumberOfCrossPromotionShow
	{				
		get
		{
			return _numberOfCrossPromotionShow;
		}
		set 
		{
			_numberOfCrossPromotionShow = value;
		}
	}

	public static int MinLeaderboardUserEntry
	{				
		get
		{
			return Instance._minLeaderboardUserEntry;
		}
	}

	public static int MaxLeaderboardUserEntry
	{				
		get
		{
			return Instance._maxLeaderboardUserEntry;
		}
	}

    public static int ClaimSpinOnLeaderboard
    {
        get
        {
            return Instance._claimSpinOnLeaderboard;
        }

        set
        {
            Instance._claimSpinOnLeaderboard = value;
        }
    }

    public static int LastRankIndex
    {
        get
        {
            return Instance._lastRank;
        }

        set
        {
            Instance._lastRank = value;
        }
    }

    public static int NumberOfFacebookFriend
	{
		get
		{
			return Instance._numberOfFacebookFriend;
		}
		
		set
		{
			Instance._numberOfFacebookFriend = value;
		}
	}

    public static bool LoadDataFinished
    {
        get
        {
            return Instance._isLoadDataFinished;
        }
    }

    public static string DataPath
    {
        get
        {
            return Instance._userDataPath;
        }
    }

    public static bool OpenGameApp
    {
        get
        {
            return Instance._openGameFlag;
        }
        set
        {
            Instance._openGameFlag = value;
        }
    }

    public static int QualityLevelDisableEffect
    {
        get
        {
            return Instance._qualityLevelDisableEffect;
        }
    }

    /// <summary>
    /// Instance counterpart of LoadDataFinished; both read the same flag.
    /// </summary>
    public bool IsLoadDataFinished
    {
        get
        {
            return _isLoadDataFinished;
        }
    }

    /// <summary>
    /// These auto-properties have static backing fields, so they neither touch Instance nor belong
    /// to the GameManager object.
    /// </summary>
    public static PlayerType CurrentPlayerType
	{ 
		get; 
		set; 
	}

	public static PetType CurrentPetType
	{ 
		get; 
		set; 
	}

	public static int TotalCoin
	{ 
		get; 
		set; 
	}

	public static bool NoAdsActive
	{ 
		get; 
		set; 
	}

    public static bool InternetConnection
    {
        get
        {
            return _internetConnection;
        }
        set
        {
            _internetConnection = value;
        }
    }

	// A function to sort user rank descending with Insertion Sort
	public void LocalUserdataInsertionSort()
	{
		// Sorts in place by score in descending order; equal scores keep their order because only
		// a strict less-than causes a swap. With 0 or 1 entries n is at most 0 and the loop does
		// not run. Example: [5, 9, 7] becomes [9, 5, 7] at i=0, then [9, 7, 5] at i=1.
		int n = localUserRecordDatas.Count - 1;
		LeaderboardRecordData swapRecordData;
		for (int i = 0; i < n; ++i)
		{
			// Each pass moves element i+1 leftward toward its place; the inner loop always runs
			// down to index 1 without stopping early.
			for (int j = i + 1; j > 0; --j)
			{
				if (localUserRecordDatas[j - 1].score < localUserRecordDatas[j].score)
				{
					// swapping
					swapRecordData = localUserRecordDatas[j - 1];
					localUserRecordDatas[j - 1] = localUserRecordDatas[j];
					localUserRecordDatas[j] = swapRecordData;
				}
			}
		}
	}

	// A function when first init the game
	public void UpdateLocalUserdataRecord()
	{
		bool scoreChanged = false;

		localScoreTargets.Clear();
		// update local userdata
		foreach (LeaderboardRecordData entry in localUserRecordDatas)
		{
			// Only the first row named playerNameOnLeaderboard is updated, and the list row is
			// changed in place.
			if (entry.username.Equals(playerNameOnLeaderboard))
			{
				if (entry.score != Instance._highScore)
				{
					scoreChanged = true;
					entry.score = Instance._highScore;
				}
				break;
			}
		}
		
		// Re-sorting is skipped when the stored high score already matched.
		if (scoreChanged)
		{
			LocalUserdataInsertionSort();
		}
		
		// Init next targets
		bool getTarget = true;
		// Collects scores in list order up to the local player's row, so for [900, 700, You 500,
		// 300] the targets are [900, 700]; if no such row exists, every score is added.
		foreach (LeaderboardRecordData entry in localUserRecordDatas)
		{
			if (entry.username.Equals(playerNameOnLeaderboard))
			{
				getTarget = false;
				break;
			}
			
			if (getTarget)
			{
				localScoreTargets.Add(entry.score);
			}
		}
	}

    IEnumerator LoadingLevelAsync(string sceneName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
        while (!async.isDone)
        {
            // Yielding the AsyncOperation resumes the coroutine once loading completes, and the
            // loop re-checks isDone each time.
            yield return async;
        }
    }

    public void LoadScene(string sceneName)
    {
       // The coroutine is started by its name as a string, so renaming LoadingLevelAsync breaks
       // this call at runtime with no compile error.
       StartCoroutine("LoadingLevelAsync", sceneName);
    }

    public enum SceneType
    {
        /// <summary>
        /// MainMenu is 0, and the other values follow as 1 to 4 in declaration order.
        /// </summary>
        MainMenu = 0,
        MainGame,
        EndGame,
        LeaderBoard,
        Shop
    }
}
