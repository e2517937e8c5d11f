/*
 * Wraps the Heyzap ads SDK in a singleton that persists across scenes: Awake keeps the first
 * instance and starts the SDK, Start fetches the first ads and registers the display listeners,
 * and the Show and Fetch methods pass a tag through to the matching ad type. Gameplay code hooks
 * in through three static callback slots, filled by the Set...Event methods and invoked by the
 * listeners on rewarded completion and on ad hide. A network flag and a click flag let
 * OnApplicationPause report an interstitial's close on resume instead of through the hide event.
 */
using UnityEngine;
using System;
using Heyzap;

public class HZManager : MonoBehaviour {

	public enum AdType {
		Interstitial,
		Video,
		Incentivized,
		Banner
	};

	public const string DefaultTag = "default";

	public static readonly string HeyZapPublisherId = "YOUR_HEYZAP_PUBLISHER_ID";

	/// <summary>
	/// These strings are compared against the states the SDK's display listeners report;
	/// interstitial and incentivized ads share the same show, hide and click values.
	/// </summary>
	public static readonly string IncentivizedResultCompletedTag = "incentivized_result_complete";
	public static readonly string IncentivizedResultInCompletedTag = "incentivized_result_incomplete";
	public static readonly string ShowIncentivizedAdTag = "show";
	public static readonly string HideIncentivizedAdTag = "hide";
	public static readonly string ClickIncentivizedAdTag = "click";

	public static readonly string ShowInterstitialAdTag = "show";
	public static readonly string HideInterstitialAdTag = "hide";
	public static readonly string ClickInterstitialAdTag = "click";
	public static readonly string FailedInterstitialAdTag = "failed";
	public static readonly string AvailableInterstitialAdTag = "available";
	public static readonly string FetchFailedInterstitialAdTag = "fetch_failed";
	public static readonly string AudioStartingInterstitialAdTag = "audio_starting";
	public static readonly string AudioFinishedInterstitialAdTag = "audio_finished";

	public static readonly string LoadedBannerTag = "loaded";
	public static readonly string ErrorBannerTag = "error";
	public static readonly string ClickBannerTag = "click";

	/// <summary>
	/// Created once in Start and reused by ShowAd, which changes only Tag on each call.
	/// </summary>
	private HZShowOptions _showOptions;
	private HZIncentivizedShowOptions _incentivizedShowOptions;
	private HZBannerShowOptions _bannerShowOptions;

	//Use carefully
	public bool autoFecth = true;
	public GameObject heyZapDebugCanvas;

	/// <summary>
	/// Each delegate type has a single static slot: setting it replaces the previous handler rather
	/// than adding one, and null clears it.
	/// </summary>
	public delegate void OnHideInterstitialAdEventHandler( string adTag = DefaultTag );
	private static OnHideInterstitialAdEventHandler onHideInterstitialAd;
	
	public delegate void OnIncentivizedVideoCompleted(string adTag = DefaultTag);
	private static OnIncentivizedVideoCompleted OnIncentivizedVideoCompletedCallback;
	
	public delegate void OnHideIncentivizedVideoEventHandler( string adTag = DefaultTag);
	private static OnHideIncentivizedVideoEventHandler OnHideIncentivizedVideoCallback;

	private bool _isShowingIntersitialAd = false;
	private bool _isInterstitialAdClicked = false;
	/// <summary>
	/// Set when the network callback reports a show from the network named in OnNetworkCallback;
	/// ShowInterstitialAd clears it before each show.
	/// </summary>
	private bool _isChartBoostNetwork = false;
	private static bool _isShowingIncentivizedVideo;
	public static bool IsShowingIncentivizedVideo
	{
		get
		{
			return _isShowingIncentivizedVideo;
		}
	}
	
	
	private string _currentBannerTag;


	public static bool CanShowDoubleCoins
	{
		get
		{
			return _canShowDoubleCoins;
		}
		set
		{
			_canShowDoubleCoins = value;
		}
	}
	
	public static HZManager Instance
	{
		get
		{
			return _instance;
		}
		set
		{
			_instance = value;
		}
	}

	/// <summary>
	/// Starts true; DoubleCoinsHandler sets it false after a rewarded video completes.
	/// </summary>
	private static bool _canShowDoubleCoins = true;

	private static HZManager _instance;

	void Awake()
	{
		// The first instance survives scene loads; later copies destroy themselves and return
		// before starting the SDK a second time.
		if(_instance == null)
		{
			_instance = this;
			DontDestroyOnLoad(this.gameObject);
		}
		else
		{
			Destroy(this.gameObject);
			return;
		}
		// With autoFecth true the SDK fetches on its own and FetchAd does nothing; otherwise
		// FetchAd reloads ads after each hide.
		if( this.autoFecth )
			HeyzapAds.Start(HeyZapPublisherId, HeyzapAds.FLAG_NO_OPTIONS);
		else
			HeyzapAds.Start(HeyZapPublisherId, HeyzapAds.FLAG_DISABLE_AUTOMATIC_FETCHING);
	}

	// Use this for initialization
	void Start () {
		// Initial fetch for the default tag, done in both fetching modes.
		HZIncentivizedAd.Fetch(DefaultTag);
		HZInterstitialAd.Fetch(DefaultTag);
		
		_bannerShowOptions = new HZBannerShowOptions();

		_showOptions = new HZShowOptions();

		_incentivizedShowOptions = new HZIncentivizedShowOptions();

		HZIncentivizedAd.SetDisplayListener(OnIncentivizedVideoCallbacks);

		HZInterstitialAd.SetDisplayListener(OnInterstitialAdCallbacks);

        HZBannerAd.SetDisplayListener(OnBannerCallbacks);

		HeyzapAds.SetNetworkCallbackListener(OnNetworkCallback);
	}

	private void OnNetworkCallback(string network, string callback)
	{
		if (callback.Equals(ShowInterstitialAdTag) && network.Equals("chartboost"))
		{
			this._isChartBoostNetwork = true;
		}
	}

	private void OnIncentivizedVideoCallbacks(string adState, string adTag)
	{
		// The handler receives DefaultTag, not the reported adTag. Incomplete results fall through
		// without any call, so a video that was not finished never reaches the completed callback.
		if (adState.Equals(IncentivizedResultCompletedTag))
		{
			if (OnIncentivizedVideoCompletedCallback != null)
			{
				OnIncentivizedVideoCompletedCallback.Invoke(DefaultTag);
			}	
		}
		else if (!adState.Equals(IncentivizedResultInCompletedTag))
		{
			if (adState.Equals(ShowIncentivizedAdTag))
			{
				_isShowingIncentivizedVideo = true;
			}
			else if (adState.Equals(HideIncentivizedAdTag))
			{
				// The hide event fires whether or not the video was completed, then a refetch is
				// requested.
				if (OnHideIncentivizedVideoCallback != null)
				{
					OnHideIncentivizedVideoCallback.Invoke(DefaultTag);
				}
				_isShowingIncentivizedVideo = false;
				this.FetchAd(AdType.Incentivized, DefaultTag);
			}
		}
	}

	private void OnInterstitialAdCallbacks(string adState, string adTag)
	{
		if (adState.Equals(ShowInterstitialAdTag))
		{
			_isShowingIntersitialAd = true;
		}
		else if (adState.Equals(HideInterstitialAdTag))
		{
            if (onHideInterstitialAd != null)
            {
                // When the flagged network's interstitial was clicked, the hide is not forwarded
                // here and OnApplicationPause forwards it on resume. With no handler set, no
                // refetch happens either.
                if (!_isChartBoostNetwork || !_isInterstitialAdClicked)
                {
                    onHideInterstitialAd.Invoke(DefaultTag);
                    FetchAd(AdType.Interstitial, DefaultTag);
                }
            }
            _isShowingIntersitialAd = false;

        }
        else if (adState.Equals(ClickInterstitialAdTag))
        {
        	_isInterstitialAdClicked = true;
        }
	}

	private void OnBannerCallbacks(string adState, string adTag)
	{
		if (adState.Equals(LoadedBannerTag))
		{
			// Banners that finish loading while the leaderboard or shop scene is active are hidden
			// at once.
			if (GameManager.Instance.sceneType == GameManager.SceneType.LeaderBoard || GameManager.Instance.sceneType == GameManager.SceneType.Shop)
			{
				HideBanner();
			}
		}
		else if (adState.Equals(ErrorBannerTag))
		{
            HZBannerAd.Hide();
		}
	}

    public static void SetOnHideInterstitialAdEvent(OnHideInterstitialAdEventHandler callBack)
    {
        onHideInterstitialAd = callBack;
    }

    public static void SetOnIncentivizedVideoCompletedEvent(OnIncentivizedVideoCompleted callBack)
    {
        OnIncentivizedVideoCompletedCallback = callBack;
    }

    public static void SetOnHideIncentivizedVideoEvent(OnHideIncentivizedVideoEventHandler callBack)
    {
        OnHideIncentivizedVideoCallback = callBack;
    }

	public void ShowMediationTest()
	{
		HeyzapAds.ShowMediationTestSuite();
	}

	public void FetchAd(AdType adType, string adTag = DefaultTag)
	{
		// Does nothing while autoFecth is true; Banner has no case and is ignored.
		if (autoFecth)
		{
			return;
		}

		switch(adType)
		{
			case AdType.Incentivized:
				HZIncentivizedAd.Fetch(adTag);
				break;
			case AdType.Interstitial:
				HZInterstitialAd.Fetch(adTag);
				break;
			case AdType.Video:
				HZVideoAd.Fetch(adTag);
				break;
		}
	}

	public void ShowAd(AdType adType, string adTag = DefaultTag)
	{
		// When offline, every show request is dropped without any callback.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			return;
		}

		switch(adType)
		{	
			case AdType.Banner:
				this._bannerShowOptions.Tag = adTag;
				HZBannerAd.ShowWithOptions(this._bannerShowOptions);
				break;
			case AdType.Incentivized:
				this._incentivizedShowOptions.Tag = adTag;
				HZIncentivizedAd.ShowWithOptions(this._incentivizedShowOptions);
				break;
			case AdType.Interstitial:
				this._showOptions.Tag = adTag;
				HZInterstitialAd.ShowWithOptions(this._showOptions);
				break;
			case AdType.Video:
				this._showOptions.Tag = adTag;
				HZVideoAd.ShowWithOptions(this._showOptions);
				break;
		}
	}
	
	public void ShowBanner(string adTag = DefaultTag)
	{
		if (GameManager.NoAdsActive)
		{
			return;
		}
		// A different tag destroys the current banner first; the same tag reuses it.
		if (this._currentBannerTag != adTag)
		{
			this.DestroyBanner();
			this._currentBannerTag = adTag;
		}

        if (adTag.Equals(MainGameManager.MainGameBannerTag))
        {
            // The main-game banner waits until NumberOfFTUEShowTimes reaches 3, and other tags
            // show at once. The tag is recorded before this check, so a later call with the same
            // tag does not destroy the banner.
            if (GameManager.NumberOfFTUEShowTimes >= 3)
            { 
                ShowAd(AdType.Banner, adTag);
            }
        }
        else
        {
            ShowAd(AdType.Banner, adTag);
        }
	}
	
	public void HideBanner()
	{
		if (GameManager.NoAdsActive)
		{
			return;
		}
        	HZBannerAd.Hide();
	}
	
	public void DestroyBanner()
	{
        	HZBannerAd.Destroy();
	}

	public void ShowInterstitialAd( string adTag = DefaultTag)
	{
		// Resets the per-ad flags so click and network state from an earlier interstitial do not
		// carry over to this one.
		_isShowingIntersitialAd = _isInterstitialAdClicked = _isChartBoostNetwork = false;
		ShowAd(AdType.Interstitial, adTag);
	}

	public static bool IsInterstitialAdAvailable(string adTag = DefaultTag)
	{
		// Reports unavailable while NoAdsActive is set, whatever the SDK says.
		return GameManager.NoAdsActive ? false : HZInterstitialAd.IsAvailable(adTag);
	}
	
	public void ShowVideoAd( string adTag = DefaultTag)
	{
		ShowAd(AdType.Video, adTag);
	}

	public void ShowIncentivizedAd( string adTag = DefaultTag)
	{
		ShowAd(AdType.Incentivized, adTag);
	}

	public static bool IsIncentivizedAdAvailable(string adTag = DefaultTag)
	{
		// Unlike interstitials, rewarded videos are not blocked by NoAdsActive.
		return HZIncentivizedAd.IsAvailable(adTag);
	}

	private void OnApplicationPause(bool pauseStatus)
	{
        if (pauseStatus == false)
        {
           
            // On resume, if the flagged network's interstitial was clicked and is no longer
            // showing, the deferred hide is forwarded here. The flags are cleared first, so it
            // fires once; without a handler the flags stay set.
            if (!this._isShowingIntersitialAd && this._isInterstitialAdClicked && this._isChartBoostNetwork)
            {
                if (onHideInterstitialAd != null)
                {
                    this._isInterstitialAdClicked = this._isChartBoostNetwork = false;
                    onHideInterstitialAd.Invoke(DefaultTag);
                    FetchAd(AdType.Interstitial, DefaultTag);
                }
            }
        }
	}
}
