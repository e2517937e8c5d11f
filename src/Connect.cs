using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using Facebook.Unity;

/// <summary>
/// Links the player to Facebook: login state, score posting, the friends leaderboard with avatars,
/// rank-climb spin bonuses and screenshot sharing. Falls back to the locally stored leaderboard
/// when offline or logged out.
/// </summary>
public class Connect : MonoBehaviour
{
	/// <summary>
	/// Sentinel rank meaning "not on the leaderboard". It is used for both current and old rank so
	/// that no change is seen until a real rank arrives.
	/// </summary>
	private const int _initRank = 1000;

	/// <summary>
	/// Reference to the facebook popup controller.
	/// To link to Facebook Messenger
	/// </summary>
	public FacebookPopupController facebookPopupController;

	/// <summary>
	/// The leaderboard scroll rect.
	/// </summary>
	public ScrollRect leaderboardScrollRect;
	
	/// <summary>
	/// The leaderboard content list transform.
	/// Its child will be a list record object
	/// </summary>
	public Transform leaderboardContentListTransform;
	
	/// <summary>
	/// The login facebook button.
	/// Only Show if not login yet
	/// </summary>
	public GameObject loginFacebookButton;
	
	/// <summary>
	/// The logout facebook button.
	/// Only Show if login already
	/// </summary>
	public GameObject logoutFacebookButton;
	
	/// <summary>
	/// The user entry prefab. (entry prefab)
	/// </summary>
	public GameObject userEntryPrefab;
	
	/// <summary>
	/// The user empty entry prefab. (empty entry prefab)
	/// </summary>
	public GameObject userEmptyEntryPrefab;
	
	/// <summary>
	/// The screenshot popup prefab.
	/// </summary>
	[SerializeField]
	private GameObject screenshotPopupPrefab;

	/// <summary>
	/// The list of icon ranks.
	/// </summary>
	public List<Sprite> iconRanks;
	
	/// <summary>
	/// The list of background entrys.
	/// </summary>
	public List<Sprite> backgroundEntrys;
	
	/// <summary>
	/// The avatar empty sprite.
	/// </summary>
	public Sprite avatarEmptySprite;

	/// <summary>
	/// The user record datas of respone from facebook server. (sorted with index)
	/// </summary>
	[HideInInspector]
	public LeaderboardRecordData[] userRecordDatas;
	
	/// <summary>
	/// The score target of friend has a two slot below me latest.
	/// </summary>
	[HideInInspector]
	public List<int> scoreTargets;

	/// <summary>
	/// The leaderboard user entries.
	/// </summary>
	private Dictionary<string, LeaderboardUserEntry> _leaderboardUserEntries;

	/// <summary>
	/// The user avatars.
	/// </summary>
	private Dictionary<string, Sprite> _userAvatars;
	
	/// <summary>
	/// My rank identifier.
	/// </summary>
	private int _myRankId = _initRank;
	
	/// <summary>
	/// My old rank identifier.
	/// </summary>
	private int _myOldRank = _initRank;
	
	/// <summary>
	/// Total user entry currently.
	/// </summary>
	private int _totalUserEntry = 5;

	/// <summary>
	/// Failed profile requests in a row since the menus last asked for it. A failed request is
	/// asked again a few seconds later, at most _meQueryRetries times.
	/// </summary>
	private int _meQueryFailures;
	private const int _meQueryRetries = 3;

	/// <summary>
	/// My current userID.
	/// </summary>
	private string _currentUserID = string.Empty;

	/// <summary>
	/// The pressed take screenshot.
	/// </summary>
	private bool _pressedTakeScreenshot;

	/// <summary>
	/// The string of permission allow publish actions.
	/// </summary>
	private static string _publishActionPermission = "publish_actions";
	
	/// <summary>
	/// The string of q key query user from server.
	/// </summary>
	private static string _queryUserStr = "user";
	
	/// <summary>
	/// The string of q key id from facebook query user.
	/// </summary>
	private static string _queryUserIdStr = "id";
	
	/// <summary>
	/// The string of q key name from facebook query user.
	/// </summary>
	private static string _queryUserNameStr = "name";
	
	/// <summary>
	/// The string of q key score from facebook query user.
	/// </summary>
	private static string _queryUserScoreStr = "score";
	
	/// <summary>
	/// The string of query me information, without profile's picture.
	/// </summary>
	private static string _meQueryString = "/me?fields=id,first_name";
	
	/// <summary>
	/// The string of query me profile's picture.
	/// </summary>
	private static string _meAvatarQueryString = "/me/picture?type=square&height=128&width=128";
	
	/// <summary>
	/// The remote high score of the player.
	/// </summary>
	private int _remoteHighScore;

	/// <summary>
	/// My appearing on leaderboard.
	/// </summary>
	private bool _myAppearing;

	/// <summary>
	/// Caching the screenshot for share to facebook.
	/// </summary>
	private byte[] _screenshotArrays;

	[HideInInspector]
	public Transform transformOwner;

	/// <summary>
	/// Raw response from facebook of scores
	/// </summary>
	private static List<object> _scores;

	private void Awake()
	{
		_remoteHighScore = 0;
		_totalUserEntry = 5;
		_leaderboardUserEntries = new Dictionary<string, LeaderboardUserEntry>();
		_userAvatars = new Dictionary<string, Sprite>();
		// Clears any cached screenshot and unlocks the screenshot button, so this depends on
		// EndGamePopup.Instance already existing at Awake.
		OnCancelShareScreenshotEvent();
		// Fixed size of MaxLeaderboardUserEntry. Slots past the returned friends are later filled
		// with placeholder records.
		userRecordDatas = new LeaderboardRecordData[GameManager.MaxLeaderboardUserEntry];
		scoreTargets = new List<int>();
	}

	private void Start()
	{
		DealWithFBMenus(FB.IsLoggedIn);
	}

	/// <summary>
	/// Inits the facebook.
	/// </summary>
	private void SetInit()
	{
		if (FB.IsLoggedIn)
		{
			FB.ActivateApp();
		}
		DealWithFBMenus(FB.IsLoggedIn);
	}
	
	/// <summary>
	/// Raises the hide unity event.
	/// control with Time.timeScale
	/// </summary>
	/// <param name="isGameShow">If set to <c>true</c> is game show.</param>
	private void OnHideUnity(bool isGameShow)
	{
		// Pauses the game while the Facebook overlay hides Unity, and restores normal time when it
		// returns.
		if (!isGameShow)
		{
			/// Pause the game - we will need to hide
			Time.timeScale = 0;
		}
		else
		{
			/// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}
	
	/// <summary>
	/// Deals the with controls and data facebook menus.
	/// Show facebook information also
	/// </summary>
	/// <param name="isLoggedIn">If set to <c>true</c> is logged in.</param>
	private void DealWithFBMenus(bool isLoggedIn)
	{
		if (isLoggedIn)
		{
			loginFacebookButton.SetActive(false);
			logoutFacebookButton.SetActive(true);
			// The first time a login is seen, the tutorial flags are set and saved, so this block
			// runs only once per saved profile.
			if (!GameManager.FacebookTutorialIncreasedNumberOfSpin)
			{
				if (facebookPopupController.gameObject.activeSelf)
				{
					EndGamePopup.Instance.endgameTrasition.OnFacebookConnected();
				}
				
				GameManager.TutorialFacebookShowed = true;
				GameManager.FacebookTutorialIncreasedNumberOfSpin = true;
				UserDataHelper.SaveData();
			}
			// Reload User Information
			_meQueryFailures = 0;
			OnLoggedIn();
		}
		else
		{
			loginFacebookButton.SetActive(true);
			logoutFacebookButton.SetActive(false);
		}
		if (TutorialManager.Instance != null)
		{
			TutorialManager.Instance.PlayerConnectingFacebook(isLoggedIn);
		}
	}

	/// <summary>
	/// Raises the logged in event.
	/// </summary>
	private void OnLoggedIn()
	{
		// User data
		FB.API(_meQueryString, HttpMethod.GET, APICallback);
	}

	/// <summary>
	/// Login to Facebook
	/// </summary>
	public void LoginFB()
	{
		MySoundManager.Instance.PlaySFXTapButton();
		if (!FB.IsInitialized)
		{
			// Init is asynchronous. SetInit refreshes the menus once it completes, and the login
			// goes on from there.
			FB.Init(() => { SetInit(); LoginFB(); }, OnHideUnity);
			return;
		}
		
		// Not able to take screenshot because login yet
		_pressedTakeScreenshot = false;
		// Locks out screenshot sharing until login and publish permission are settled.
		EndGamePopup.Instance.takeScreenShotButton.interactable = !_pressedTakeScreenshot;
		
		if (!FB.IsLoggedIn)
		{
			// Login with read permises for first time
			FB.LogInWithReadPermissions(new List<string> { "user_friends", "email" }, LoginCallback);
		}
		else if (!HasPublishPermission())
		{
			LoginFBWithPublishPermission();
		}
		else
		{
			// Already logged in with publish permission, so only the menus and user data are
			// refreshed.
			DealWithFBMenus(FB.IsLoggedIn);
		}
	}

	/// <summary>
	/// Logout Facebook
	/// </summary>
	public void LogoutFB()
	{
		if (FB.IsLoggedIn)
		{
			FB.LogOut();
			// Menus are switched first, then ResetLeaderboard replaces all friend rows with a
			// single guest row.
			DealWithFBMenus(false);
			// Clear all leaderboard
			ResetLeaderboard();
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance is connected.
	/// </summary>
	/// <value><c>true</c> if this instance is connected; otherwise, <c>false</c>.</value>
	public bool IsConnected
	{
		get
		{
			return FB.IsLoggedIn;
		}
	}

	/// <summary>
	/// Call event when player press take screenshot button
	/// snap shot screen to cache temp solution
	/// </summary>
	public void OnTakeScreenshot(bool showPopup)
	{
		// Reuses the cached PNG until it is cleared after a share or a cancel, so repeated presses
		// do not capture a new frame.
		if (_screenshotArrays == null)
		{
			StartCoroutine(TakeScreenshot(showPopup));
		}
		else
		{
			ShowPopupShareScreenshot();
		}
	}

	/// <summary>
	/// Call event when player press share to Facebook button
	/// </summary>
	public void OnPostScreenshot()
	{
		// Guards against re-entry while a share is already in progress.
		if(_pressedTakeScreenshot)
		{
			return;
		}
		MySoundManager.Instance.PlaySFXTakeScreenshot();
		_pressedTakeScreenshot = true;
		EndGamePopup.Instance.takeScreenShotButton.interactable = !_pressedTakeScreenshot;

		if (!FB.IsLoggedIn)
		{
			LoginFB();
		}
		else
		{
			// Requesting publish permission is asynchronous, so the check below may still be false
			// on this press. In that case the button is unlocked and the player must press again.
			AllowPublishPermission();
			if (HasPublishPermission())
			{	
				OnTakeScreenshot(true);
			}
			else
			{
				_pressedTakeScreenshot = false;
				EndGamePopup.Instance.takeScreenShotButton.interactable = !_pressedTakeScreenshot;
			}
		}
	}

	/// <summary>
	/// Call event when player finished the game and request to post the result to Facebook
	/// </summary>
	public void OnSubmitScore()
	{
		// Keeps the login buttons in step with the real login state before the offline branch
		// below.
		loginFacebookButton.SetActive(!FB.IsLoggedIn);
		logoutFacebookButton.SetActive(FB.IsLoggedIn);
		// Check connecion internet
		if(Application.internetReachability == NetworkReachability.NotReachable || 
		   !FB.IsLoggedIn)
		{
			ShowLocalLeaderboard();
			return;
		}
		
		// The API: https://developers.facebook.com/docs/games/scores#usage
		if (!FB.IsLoggedIn)
		{
			return;
		}

		_pressedTakeScreenshot = false;
		// Filter high score
		GameManager.HighScore = _remoteHighScore > GameManager.HighScore ? _remoteHighScore : GameManager.HighScore;
		_remoteHighScore = GameManager.HighScore;

		var scoreData = new Dictionary<string, string> { { _queryUserScoreStr,  GameManager.HighScore.ToStringLookup() } };
		// The leaderboard is refreshed only after the score post succeeds. A failed post leaves
		// the old rows showing.
		FB.API("/me/scores", HttpMethod.POST, result => {
			if (result.Error == null)
			{
				OnQueryScores();
			}
		}, scoreData);
	}

	/// <summary>
	/// Call event when game start (Main menu) to access facebook and query leaderboard
	/// </summary>
	public void OnQueryScores()
	{
		if (!FB.IsLoggedIn)
		{
			return;
		}
		
		StringBuilder stringBuilder = new StringBuilder();
		// Example: with MaxLeaderboardUserEntry 20 the query is
		// "/app/scores?fields=score,user.limit(20)".
		stringBuilder.AppendFormat("/app/scores?fields=score,user.limit({0})", GameManager.MaxLeaderboardUserEntry);
		string query = stringBuilder.ToString();
		FB.API(query, HttpMethod.GET, QueryScoresCallback);
	}

	public void ResetLeaderboard()
	{
		loginFacebookButton.SetActive(true);
		logoutFacebookButton.SetActive(false);
		
		// free memory inside object hold objects and no other references.
		scoreTargets.Clear();
		DestroyOldUserEntry();
		
		// Logged-out view: one guest row showing the local high score, then empty rows up to
		// MinLeaderboardUserEntry.
		GameObject go = ObjectPoolExtensions.Spawn(userEntryPrefab, leaderboardContentListTransform, Vector3.zero);
		go.transform.SetParent(leaderboardContentListTransform);
		go.transform.localScale = Vector3.one;

		LeaderboardUserEntry leaderboardUserEntry = go.GetComponent<LeaderboardUserEntry>();
		if (leaderboardUserEntry != null)
		{
			leaderboardUserEntry.background.sprite = backgroundEntrys[0];
			GetIconRankSprite(ref leaderboardUserEntry.rankIcon, GameManager.HighScore);
			leaderboardUserEntry.username.text = "Guest";
			leaderboardUserEntry.rankIndex.text = "?";
			leaderboardUserEntry.avatar.sprite = avatarEmptySprite;
			leaderboardUserEntry.userscore.text = GameManager.HighScore.ToStringLookup();
		}
		for (int i = 1; i < GameManager.MinLeaderboardUserEntry; i++)
		{
			GameObject emptyEntry = ObjectPoolExtensions.Spawn(userEmptyEntryPrefab, leaderboardContentListTransform, Vector3.zero);
			emptyEntry.transform.SetParent(leaderboardContentListTransform);
			emptyEntry.transform.localScale = Vector3.one;
		}
		leaderboardScrollRect.verticalNormalizedPosition = 1f;
	}

	private void DestroyOldUserEntry()
	{
		// Iterates backwards because recycling can detach children, which would shift the indices
		// of the rows still to be visited.
		for (int i = leaderboardContentListTransform.childCount - 1; i >= 0; i--)
		{
			ObjectPoolExtensions.Recycle(leaderboardContentListTransform.GetChild(i).gameObject);
		}
	}
	
	public void ShowLocalLeaderboard()
	{
		transformOwner = null;
		_totalUserEntry = GameManager.Instance.localUserRecordDatas.Count;
		// The buttons follow the login state, whether or not a stored leaderboard exists.
		bool isConnected = FB.IsLoggedIn;
		loginFacebookButton.SetActive(!isConnected);
		logoutFacebookButton.SetActive(isConnected);
		// Update the latest leaderboard data store on devices
		GameManager.Instance.UpdateLocalUserdataRecord();
		
		// Recycle the current object record rows
		DestroyOldUserEntry();
		scoreTargets.Clear();
		
		int rank = 0;
		string username = string.Empty;
		int score = 0;
		Sprite avatar = null;
		for (int i = 0; i < _totalUserEntry; i++)
		{
			LeaderboardRecordData leaderboardRecordData = GameManager.Instance.localUserRecordDatas[i];
			rank = i + 1;
			username = leaderboardRecordData.username;
			avatar = leaderboardRecordData.useravatar;
			score = leaderboardRecordData.score;
			
			GameObject go = ObjectPoolExtensions.Spawn(userEntryPrefab, leaderboardContentListTransform, Vector3.zero);
			go.transform.SetParent(leaderboardContentListTransform);
			go.transform.localScale = Vector3.one;
			
			LeaderboardUserEntry leaderboardUserEntry = go.GetComponent<LeaderboardUserEntry>();
			if (leaderboardUserEntry != null)
			{
				Sprite background = null;
				// The player's row is identified by matching the stored LastRankIndex, not by user
				// id.
				if (GameManager.LastRankIndex == leaderboardRecordData.rank)
				{
					background = backgroundEntrys[0];
					transformOwner = go.transform;
				}
				else
				{
					// Alternates between backgrounds 1 and 2. Index 0 is reserved for the player's
					// own row.
					background = backgroundEntrys[rank % 2 + 1];
				}
				leaderboardUserEntry.background.sprite = background;
				GetIconRankSprite(ref leaderboardUserEntry.rankIcon, score);
				leaderboardUserEntry.username.text = username;
				StringBuilder stringBuilder = new StringBuilder();
				// Pads ranks to two digits, for example 7 becomes "07". UpdateAvatar parses this
				// text back into a number.
				if (rank < 10)
				{
					stringBuilder.AppendFormat("0{0}", rank);
				}
				else
				{
					stringBuilder.AppendFormat("{0}", rank);
				}
				leaderboardUserEntry.rankIndex.text = stringBuilder.ToString();
				leaderboardUserEntry.userscore.text = score.ToStringLookup();
				leaderboardUserEntry.avatar.sprite = avatar;
			}
		}

		if (rank < GameManager.MinLeaderboardUserEntry)
		{
			// With no stored records, a guest row fills slot 1 and the empty rows start after it.
			if (rank == 0)
			{
				rank = 1;
				GameObject go = ObjectPoolExtensions.Spawn(userEntryPrefab, leaderboardContentListTransform, Vector3.zero);
				go.transform.SetParent(leaderboardContentListTransform);
				go.transform.localScale = Vector3.one;

				LeaderboardUserEntry leaderboardUserEntry = go.GetComponent<LeaderboardUserEntry>();
				if (leaderboardUserEntry != null)
				{
					leaderboardUserEntry.background.sprite = backgroundEntrys[0];
					GetIconRankSprite(ref leaderboardUserEntry.rankIcon, GameManager.HighScore);
					leaderboardUserEntry.username.text = "Guest";
					leaderboardUserEntry.rankIndex.text = "?";
					leaderboardUserEntry.avatar.sprite = avatarEmptySprite;
					leaderboardUserEntry.userscore.text = GameManager.HighScore.ToStringLookup();
				}
			}
			for (int i = rank; i < GameManager.MinLeaderboardUserEntry; i++)
			{
				GameObject emptyEntry = ObjectPoolExtensions.Spawn(userEmptyEntryPrefab, leaderboardContentListTransform, Vector3.zero);
				emptyEntry.transform.SetParent(leaderboardContentListTransform);
				emptyEntry.transform.localScale = Vector3.one;
			}
		}
		
		// transformOwner stays null when the player's row is not shown.
		facebookPopupController.SetOwnerTransform(transformOwner);
	}

	/// <summary>
	/// Takes the screenshot.
	/// </summary>
	/// <returns>The screenshot.</returns>
	private System.Collections.IEnumerator TakeScreenshot(bool showPopup)
	{
		// ReadPixels has to run after the frame is fully rendered, otherwise the buffer may be
		// incomplete.
		yield return new WaitForEndOfFrame();
		
		// create a texture to pass to encoding
		int width = Screen.width;
		int height = Screen.height;
		Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
		
		// put buffer into texture
		texture.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
		texture.Apply();
		
		// convert texture to PNG
		byte[] screenshot = texture.EncodeToPNG();

		// The texture is destroyed right away because only the PNG bytes are kept.
		Object.Destroy(texture);
		_screenshotArrays = screenshot.Clone() as byte[];
		if (showPopup)
		{
			ShowPopupShareScreenshot();
		}
	}

	/// <summary>
	/// Apis the callback.
	/// Log In FB and query global information
	/// </summary>
	/// <param name="result">Result.</param>
	private void APICallback(IResult result)
	{
		if (result.Error != null)
		{
			// Let's just try again, a little later and a few times at most
			if (++_meQueryFailures <= _meQueryRetries)
			{
				Invoke("OnLoggedIn", 2f);
			}
			return;
		}
		GameManager.ProfileID = result.ResultDictionary["id"] as string;
		GameManager.Username = result.ResultDictionary["first_name"] as string;
		// Scores and picture are fetched only when the account changes. The same account reuses
		// the local leaderboard.
		if(_currentUserID != GameManager.ProfileID)
		{
			_currentUserID = GameManager.ProfileID;
			FB.API("/me/scores?fields=score", HttpMethod.GET, QueryMyScoresCallback);
			FB.API(_meAvatarQueryString, HttpMethod.GET, MyPictureCallback);
		}
		else
		{
			ShowLocalLeaderboard();
		}
	}
	
	/// <summary>
	/// Logins the callback.
	/// </summary>
	/// <param name="result">Result.</param>
	private void LoginCallback(IResult result)
	{
		// sign in publish to allow take screenshot
		AllowPublishPermission();
		DealWithFBMenus(FB.IsLoggedIn);
	}

	/// <summary>
	/// Determines whether this instance has publish permission.
	/// </summary>
	/// <returns><c>true</c> if this instance has publish permission; otherwise, <c>false</c>.</returns>
	public bool HasPublishPermission()
	{
		if (FB.IsLoggedIn)
		{
			// Assumes the SDK exposes the permissions as a List<string>. Any other collection type
			// makes this cast null.
			List<string> permissions = AccessToken.CurrentAccessToken.Permissions as List<string>;
			return permissions.Contains(_publishActionPermission);
		}
		// Returns true when logged out, so callers treat "no login" as not needing the publish
		// prompt.
		return true;
	}

	/// <summary>
	/// Allows the publish permission.
	/// </summary>
	public void AllowPublishPermission()
	{
		if (FB.IsLoggedIn)
		{
			if (!HasPublishPermission())
			{
				LoginFBWithPublishPermission();
			}
		}
	}

	/// <summary>
	/// Logins the FB with publish permission.
	/// </summary>
	private void LoginFBWithPublishPermission()
	{
		FB.LogInWithPublishPermissions(new List<string> { _publishActionPermission } , LoginPublishCallback);
	}
	
	/// <summary>
	/// Logins the publish callback.
	/// </summary>
	/// <param name="result">Result.</param>
	private void LoginPublishCallback(ILoginResult result)
	{
	}

	/// <summary>
	/// Mies the picture callback.
	/// </summary>
	/// <param name="result">Result.</param>
	private void MyPictureCallback(IGraphResult result)
	{
		if (result.Texture != null)
		{
			Texture2D texture = result.Texture;
			GameManager.UserAvatar = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		}
	}

	/// <summary>
	/// Takes the screenshot callback.
	/// </summary>
	/// <param name="result">Result.</param>
	private void TakeScreenshotCallback(IResult result)
	{
		// unlock take screenshot
		_pressedTakeScreenshot = false;
		EndGamePopup.Instance.takeScreenShotButton.interactable = !_pressedTakeScreenshot;
		_screenshotArrays = null;
	}

	/// <summary>
	/// Queries my scores callback.
	/// </summary>
	/// <param name="result">Result.</param>
	private void QueryMyScoresCallback(IResult result)
	{
		if (result.Error != null)
		{
			return;
		}
		List<object> scoreData = result.ResultDictionary["data"] as List<object>;
		// Exactly one entry is taken as the player's own score. Zero or several entries reset the
		// remote best to 0.
		if (scoreData.Count == 1)
		{
			Dictionary<string, object> score = (Dictionary<string, object>) scoreData[0];
			_remoteHighScore = int.Parse(score[_queryUserScoreStr].ToString());
		}
		else
		{
			_remoteHighScore = 0;
		}
		// Always submits after an answer, which merges the remote and local bests and then reloads
		// the leaderboard.
		OnSubmitScore();
	}
	
	/// <summary>
	/// Queries the scores callback.
	/// </summary>
	/// <param name="result">Result.</param>
	private void QueryScoresCallback(IResult result)
	{
		if (result.Error != null)
		{
			return;
		}
		
		_scores = result.ResultDictionary["data"] as List<object>;
		int scoreCounter = _scores.Count;
		// Analytics is sent only when the friend count changes.
		if (scoreCounter != GameManager.NumberOfFacebookFriend)
		{
			GameManager.NumberOfFacebookFriend = scoreCounter;
			AnalyticsManager.Instance.SendNumberOfFacebookFriend(scoreCounter);
		}
		// Recycle the current object record rows
		DestroyOldUserEntry();

		// Update new object entry
		_totalUserEntry = GameManager.MaxLeaderboardUserEntry < scoreCounter ? GameManager.MaxLeaderboardUserEntry : scoreCounter;
		// Clear the reference scoreTargets for GC
		scoreTargets.Clear();					
		GameManager.Instance.localScoreTargets.Clear();
		
		int rank = 0;
		transformOwner = null;
		string ownerId = GameManager.ProfileID;
		for (int i = 0; i < _totalUserEntry; i++)
		{
			rank = i + 1;
			Dictionary<string, object> scoreInformation = (Dictionary<string, object>) _scores[i];
			Dictionary<string, object> userInformation = (Dictionary<string, object>) scoreInformation[_queryUserStr];
			string userId = (string) userInformation[_queryUserIdStr];
			string username = string.Empty;
			string score = scoreInformation[_queryUserScoreStr].ToString();
			
			// Condition correct my rankID (just running once time, until facebook server responds with correct ID)
			if (userId.Equals(ownerId))
			{
				_myAppearing = true;
				username = GameManager.playerNameOnLeaderboard;
				// The old rank is kept so that HasChangeRank and
				// GetFriendInfoHasPassedYourBestScore can compare against it.
				_myOldRank = _myRankId;
				_myRankId = rank;
				
				// Condition prepare local score target
				int ranksClimbed = GameManager.LastRankIndex - _myRankId;
				if(GameManager.LastRankIndex > _totalUserEntry)
				{
					ranksClimbed = _totalUserEntry - _myRankId;
				}
				if (ranksClimbed > 0)
				{
					GameManager.ClaimSpinOnLeaderboard += ranksClimbed * CharacterManager.Instance.bonusSpinIncreaseRank;
				}
								
				// Update new Last rank
				GameManager.LastRankIndex = _myRankId;
			}
			else
			{
				username = userInformation[_queryUserNameStr].ToString();
			}
			
			GameObject go = ObjectPoolExtensions.Spawn(userEntryPrefab, leaderboardContentListTransform, Vector3.zero);
			go.transform.SetParent(leaderboardContentListTransform);
			go.transform.localScale = Vector3.one;
			
			LeaderboardUserEntry leaderboardUserEntry = go.GetComponent<LeaderboardUserEntry>();
			if (leaderboardUserEntry != null)
			{
				Sprite background = null;
				if (userId.Equals(ownerId))
				{
					background = backgroundEntrys[0];
					transformOwner = go.transform;
				}
				else
				{
					background = backgroundEntrys[rank % 2 + 1];
				}
				leaderboardUserEntry.background.sprite = background;
				GetIconRankSprite(ref leaderboardUserEntry.rankIcon, int.Parse(score));
				leaderboardUserEntry.username.text = username;
				StringBuilder stringBuilder = new StringBuilder();
				if (rank < 10)
				{
					stringBuilder.AppendFormat("0{0}", rank);
				}
				else
				{
					stringBuilder.AppendFormat("{0}", rank);
				}
				leaderboardUserEntry.rankIndex.text = stringBuilder.ToString();
				Sprite avatar = null;
				_userAvatars.TryGetValue(userId, out avatar);
				leaderboardUserEntry.userscore.text = score;
				
				// assignment userRecordDatas is iner scores of custom user corrected.
				LeaderboardRecordData recordData = new LeaderboardRecordData();
				recordData.rank = rank;
				recordData.username = username;
				recordData.useravatar = avatar;
				recordData.score = int.Parse(score);
				userRecordDatas[i] = recordData;
				
				// if the friend passed your personal high score #targetScore (a row before mine)
				if (!_myAppearing)
				{
					scoreTargets.Add(userRecordDatas[i].score);
					GameManager.Instance.localScoreTargets.Add(userRecordDatas[i].score);
				}
				// Add to cache
				if (!_leaderboardUserEntries.ContainsKey(userId))
				{
					_leaderboardUserEntries.Add(userId, leaderboardUserEntry);
					StringBuilder sb = new StringBuilder();
					sb.AppendFormat("/{0}/picture?type=square&height=128&width=128", userId);
					string userAvatarAPI = sb.ToString();
					FB.API(userAvatarAPI, HttpMethod.GET, delegate(IGraphResult userResult) 
					{ 
						UpdateAvatar(userId, userResult.Texture);
					});
				}
			}
		}

		// Unused slots get the off-list sentinel rank and an empty name.
		for (int j = _totalUserEntry; j < GameManager.MaxLeaderboardUserEntry; j++)
		{
			LeaderboardRecordData recordData = new LeaderboardRecordData();
			recordData.rank = _initRank;
			recordData.score = 0;
			recordData.username = string.Empty;
			recordData.useravatar = null;
			userRecordDatas[j] = recordData;
		}

		// The player was not in the returned list, so the rank falls back to the sentinel without
		// a bonus. The flag is then cleared for the next query.
		if (!_myAppearing)
		{
			_myRankId = _initRank;
			_myOldRank = _myRankId;
			GameManager.LastRankIndex = _myRankId;
		}
		_myAppearing = false;
		
		// Pads with empty rows up to MinLeaderboardUserEntry. rank holds the number of rows built.
		if (rank < GameManager.MinLeaderboardUserEntry)
		{
			for (int i = rank; i < GameManager.MinLeaderboardUserEntry; i++)
			{
				GameObject emptyEntry = ObjectPoolExtensions.Spawn(userEmptyEntryPrefab, leaderboardContentListTransform, Vector3.zero);
				emptyEntry.transform.SetParent(leaderboardContentListTransform);
				emptyEntry.transform.localScale = Vector3.one;
			}
		}
		
		facebookPopupController.SetOwnerTransform(transformOwner);
	}

	/// <summary>
	/// Updates the avatar.
	/// </summary>
	/// <param name="userId">User identifier.</param>
	/// <param name="userPic">User pic.</param>
	private void UpdateAvatar(string userId, Texture2D userPic)
	{
		LeaderboardUserEntry leaderboardUserEntry = null;
		if (userPic == null)
		{
			_leaderboardUserEntries.Remove(userId);
		}
		else if (_leaderboardUserEntries.TryGetValue(userId, out leaderboardUserEntry))
		{
			Sprite avatar = Sprite.Create(userPic, new Rect(0, 0, userPic.width, userPic.height), new Vector2(0.5f, 0.5f));
			leaderboardUserEntry.avatar.sprite = avatar;
			if (_userAvatars.ContainsKey(userId))
			{
				_userAvatars.Remove(userId);
			}
			_userAvatars.Add(userId, avatar);
			
			string rankIndexString = leaderboardUserEntry.rankIndex.text;
			// Recovers the array index from the two-digit rank text, for example "07" becomes 6.
			int i = int.Parse(rankIndexString) - 1;
			userRecordDatas[i].useravatar = avatar;

			// Remove from cache if updated
			_leaderboardUserEntries.Remove(userId);
			
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("{0}{1}{2}.png", GameManager.DataPath, GameManager.UserAvatarFileName, userRecordDatas[i].rank);
			string saveTempAvatar = sb.ToString();
			// Avatar files are named by rank, so a rank change overwrites another user's cached
			// file.
			userPic.SaveToFile(saveTempAvatar);
		}
		
		// Store the record data to local for high score purpose
		if (_leaderboardUserEntries.Count == 0)
		{
			GameManager.Instance.localUserRecordDatas.Clear();
			for (int i = 0; i < _totalUserEntry; i++)
			{
				GameManager.Instance.localUserRecordDatas.Add(userRecordDatas[i]);
			}
			UserDataHelper.SaveData();
		}
	}

	/// <summary>
	/// Gets the information user facebook when he passed your best score.
	/// </summary>
	/// <returns>The friend info has passed your best score.</returns>
	public LeaderboardRecordData GetFriendInfoHasPassedYourBestScore()
	{
		LeaderboardRecordData leaderboardRecordData = null;
		// Condition check reference scoreTargets is completed and has new Rank worse old Rank
		if (_leaderboardUserEntries.Count == 0 && _myRankId > _myOldRank)
		{
			int index = _myRankId - 1;
			if (index < userRecordDatas.Length)
			{
				// Example: new rank 5 gives index 4 and returns record 3, the friend now directly
				// above the player.
				leaderboardRecordData = userRecordDatas[index - 1];
			}
			else
			{
				leaderboardRecordData = userRecordDatas[userRecordDatas.Length - 1];
			}
		}

		return leaderboardRecordData;
	}

	/// <summary>
	/// Gets the list target scores.
	/// </summary>
	/// <returns>The list target scores.</returns>
	public List<int> GetListTargetScores()
	{
		// Returns null while avatars are still loading, which marks the targets as not final.
		if (_leaderboardUserEntries.Count == 0)
		{
			return scoreTargets;
		}
		return null;
	}

	/// <summary>
	/// Determines whether this instance has change rank.
	/// </summary>
	/// <returns><c>true</c> if this instance has change rank; otherwise, <c>false</c>.</returns>
	public bool HasChangeRank()
	{
		return _myRankId != _myOldRank;
	}
	
	/// <summary>
	/// Gets the icon rank sprite.
	/// </summary>
	/// <param name="img">Image.</param>
	/// <param name="score">Score.</param>
	private void GetIconRankSprite(ref Image img, int score)
	{
		int index = 0;
		RectTransform imgRectTransform = img.GetComponent<RectTransform>();
		AchievementManager achievementManager = AchievementManager.Instance;
		// Thresholds are strict: a score equal to a threshold falls into the lower tier. Index 0
		// is the top tier.
		if (score > achievementManager.level5Threshold)
		{
			index = 0;
		}
		else if (score > achievementManager.level4Threshold)
		{
			index = 1;
		}
		else if (score > achievementManager.level3Threshold)
		{
			index = 2;
		}
		else if (score > achievementManager.level2Threshold)
		{
			index = 3;
		}
		else
		{
			index = 4;
		}
		Sprite spriteIcon = iconRanks[index];
		// The icon's rect is resized to the sprite's native size.
		imgRectTransform.sizeDelta = spriteIcon.rect.size;
		img.sprite = spriteIcon;
	}
	
	/// <summary>
	/// Shows the popup for sharing screenshot.
	/// </summary>
	private void ShowPopupShareScreenshot()
	{
		Vector3 spawnPoint = MainGameManager.Instance.UICanvas.worldCamera.transform.position;
		// Spawns the popup one unit in front of the UI camera so it renders in view.
		spawnPoint.z++;
		ObjectPoolExtensions.Spawn(screenshotPopupPrefab, spawnPoint);
	}
	
	/// <summary>
	/// Raises the share screenshot to the user beside with blank user caption
	/// </summary>
	/// <param name="caption">Caption.</param>
	public void OnShareScreenshotEvent(string caption)
	{
		WWWForm form = new WWWForm();
		// Sends the cached PNG. It is null if the capture has not finished or the cache was
		// already cleared.
		form.AddBinaryData("image", _screenshotArrays, "cyrelia-screenshot.png");
		form.AddField("message", caption);
		FB.API("me/photos", HttpMethod.POST, TakeScreenshotCallback, form);
	}
	
	/// <summary>
	/// Raises the cancel share screenshot event.
	/// </summary>
	public void OnCancelShareScreenshotEvent()
	{
		// unlock take screenshot
		_pressedTakeScreenshot = false;
		EndGamePopup.Instance.takeScreenShotButton.interactable = !_pressedTakeScreenshot;
		_screenshotArrays = null;
	}
}
