/*
 * Runs one-off guided tutorials as a scene-wide singleton: a lucky-wheel and a Facebook
 * walkthrough on the end-game screen, and an FTUE overlay for the main game. The Check methods
 * pick a tutorial from GameManager counters and flags. PlayTutorial then spawns a pig character
 * and a black focus overlay, and later steps add a hand pointer and a dialogue box. Each
 * walkthrough advances through _stateStep, either from timed coroutines or when gameplay code
 * reports player actions through the Player... callbacks. ignoreAnyTouchsPanel is toggled to block
 * input between steps, and StopTutorial or SkipTutorial tears the spawned objects down and saves
 * user data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class TutorialManager : MonoBehaviour {
	/// <summary>
	/// Selects which step sequence ShowText, OnDelayChangeToNextState and StopTutorial follow; None
	/// when idle.
	/// </summary>
	private TutorialType _tutorialType;

	public Canvas UICanvas;
	public GameObject buttonPanel;

	public GameObject blackOverlayPanel;
	public Transform luckyWheelTransform;
	public Transform leaderboardBtnTransform;
	public Transform facebookConnectBtnTransform;

	public GameObject pigTutorialPrefab;
	public GameObject dialogueBoxPrefab;
	public GameObject handTutorialPrefab;
	public GameObject skipTutorialPrefab;
	public GameObject ftueUIPrefab;
	public GameObject ftueObstaclePrefab;
	public GameObject checkpointPrefab;

	private PigTutorialController _pigTutorialController;
	private HandTutorialController _handTutorialController;

	private DialogueBox _dialogueBoxScript;
	private SkipTutorialHelper _skipTutorialScript;
	private FTUETutorial _ftueTutorialScript;

	/// <summary>
	/// True on the FTUE path; while it is set, StopTutorial skips the end-game teardown, because no
	/// pig, overlay or dialogue box is created for the FTUE.
	/// </summary>
	private bool _isMainGameTutorial;
	/// <summary>
	/// Step counter and index into the active string array; ShowText and UpdateLuckyWheelState read
	/// the string at this index and then increment it.
	/// </summary>
	private int _stateStep;
	/// <summary>
	/// Step count at which an Update...State call closes the dialogue and hides the pig instead of
	/// advancing: 4 for the lucky wheel and 5 for Facebook.
	/// </summary>
	private int _maxState;
	private bool _isPlayingTutorial;
	/// <summary>
	/// Seconds OnEnableTouchOnButton waits after the wheel is highlighted before hiding the
	/// touch-blocking panel.
	/// </summary>
	private float _enableTouchDelay = 0.2f;

	/// <summary>
	/// Pig position saved at Facebook step 3 so that step 4 can move the pig back after it slides
	/// off to the right.
	/// </summary>
	private Vector3 _pigCurrentPosition = Vector3.zero;

	/// <summary>
	/// Four lucky-wheel lines; line n is shown when _stateStep is n, and the array length becomes
	/// _maxState.
	/// </summary>
	private string[] _luckyWheelStrings = {"Welcome! Let me teach you \nhow to revive",
		"Tap the Lucky \nWheel to spin",
		"Great! Let's see \nwhat you'll get",
		"You've received a life to \nrevive. Congrats!"
	};

	/// <summary>
	/// Three Facebook lines: index 0 is shown by ShowText, index 1 at step 2 and index 2 after a
	/// successful connect, so they do not follow _stateStep one-to-one.
	/// </summary>
	private string[] _facebookStrings = {"Wow! You're qualified to perform at \nthe International Show where you can \ncompete with your friends!",
		"Tap to log in to Facebook",
		"Woohoo! \nYou've been awarded 10 \nfree spins!",
	};

	#region singleton
	private static TutorialManager _instance = null;

	public static TutorialManager Instance { 
		get 
		{
			return _instance;
		}
	}
	#endregion

	#region Properties 
	public bool TutorialLuckyWheelPlaying
	{
		get {
			return _isPlayingTutorial && _tutorialType == TutorialType.LuckyWheel;
		}
	}

	public bool TutorialFacebookPlaying
	{
		get {
			return _isPlayingTutorial && _tutorialType == TutorialType.Facebook;
		}
	}

	public bool TutorialFTUEPlaying
	{
		get {
			return _isPlayingTutorial && _tutorialType == TutorialType.FTUE;
		}
	}
	#endregion

	/// <summary>
	/// Keeps the first instance as the singleton, and a later duplicate destroys its own
	/// GameObject. The rest of Awake still runs for that duplicate, because Unity's Destroy is
	/// deferred to the end of the frame.
	/// </summary>
	public void Awake()
	{
		if (_instance == null) {
			_instance = this;
		} else if (this != _instance) {
			Destroy(gameObject);
		} 

		UICanvas.GetComponent<TutorialIgnoreRaycast>().allowIgnoreTouch = false;
	}

	/// <summary>
	/// Resets to the idle state and starts with the overlay and the end-game touch blocker hidden.
	/// </summary>
	void Start ()
	{
		_isMainGameTutorial = false;
		_isPlayingTutorial = false;
		_tutorialType = TutorialType.None;

		ShowBlackOverlay(false);
		EndGamePopup.Instance.ignoreAnyTouchsPanel.SetActive(false);
	}

	#region Public functions
	/// <summary>
	/// Returns true only when a tutorial starts. The FTUE is picked while
	/// GameManager.NumberOfFTUEShowTimes is 0, 1 or 2. PlayTutorial then only sets the playing
	/// flags, and the FTUE UI itself comes from FTUEShowTutorial.
	/// </summary>
	public bool CheckAndPlayMainGameTutorial ()
	{
		if (_isPlayingTutorial) {
			return false;
		}

		if (GameManager.NumberOfFTUEShowTimes < 3) {
			_tutorialType = TutorialType.FTUE;
		} else {
			_tutorialType = TutorialType.None;
		}

		if (_tutorialType != TutorialType.None) {
			_isMainGameTutorial = true;
			PlayTutorial ();
			return true;
		}

		return false;
	}
		
	/// <summary>
	/// The lucky wheel is checked first, so when both conditions hold on the same end game, the
	/// Facebook tutorial waits for a later one. The shown flags are set before playing, so each
	/// end-game tutorial runs only once, even if it is skipped. Returns false while another
	/// tutorial is running.
	/// </summary>
	public bool CheckAndPlayEndGameTutorial ()
	{
		if (_isPlayingTutorial) {
			return false;
		}

		//set tutorial type 
		if (GameManager.NumberOfDied >= 3 && !GameManager.TutorialLuckyWheelShowed) {//lucky wheel tut
			_maxState = _luckyWheelStrings.Length;
			_tutorialType = TutorialType.LuckyWheel;

			GameManager.TutorialLuckyWheelShowed = true;
			// Makes sure a spin is available for the wheel step: a count of 0 or less becomes 5,
			// while any positive count is kept.
			if (GameManager.NumberOfSpin <= 0) {
				GameManager.NumberOfSpin = 5;
			}
		} else if (GameManager.NumberOfRevival >= 2 && !GameManager.TutorialFacebookShowed && !MainGameManager.Instance.fbConnect.IsConnected) //facebook tut
		{
			// Three text lines plus two extra steps: with 3 + 2 = 5, UpdateFacebookState's steps 1
			// to 4 all run before the end check.
			_maxState = _facebookStrings.Length + 2;
			_tutorialType = TutorialType.Facebook;

			GameManager.TutorialFacebookShowed = true;
		} else {
			_maxState = 0;
			_tutorialType = TutorialType.None;
		}

		if (_tutorialType != TutorialType.None) {
			_isMainGameTutorial = false;
			PlayTutorial ();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Ends the current tutorial with per-type completion work: lucky-wheel analytics and the
	/// transition notice, the Facebook connect reward, or hiding the FTUE UI. For end-game
	/// tutorials it then destroys the overlay, skip helper, dialogue box and pig, and saves user
	/// data. The teardown below the first if runs whether or not a tutorial was playing.
	/// </summary>
	public void StopTutorial ()
	{
		if (_isPlayingTutorial) {
			if (_tutorialType == TutorialType.LuckyWheel) {
				AnalyticsManager.Instance.OnTutorialLuckyWheelPassed ();

				GameObject transition = GameObject.FindGameObjectWithTag (TagManagement.EndGameTransition);
				if (transition) {
					transition.GetComponent<EndGameTransition> ().OnTutorialLuckyWheelFinished ();
				}

				EndGamePopup.Instance.ignoreAnyTouchsPanel.SetActive (true);
			} else if (_tutorialType == TutorialType.Facebook) {
				// FacebookTutorialIncreasedNumberOfSpin lets OnFacebookConnected run at most once
				// while that flag stays set, and only when the account is connected.
				if (!GameManager.FacebookTutorialIncreasedNumberOfSpin && MainGameManager.Instance.fbConnect.IsConnected) {
					GameManager.FacebookTutorialIncreasedNumberOfSpin = true;
					EndGamePopup.Instance.endgameTrasition.OnFacebookConnected ();
				}

				EndGamePopup.Instance.ignoreAnyTouchsPanel.SetActive (false);
				buttonPanel.SetActive (true);
			} else if (_tutorialType == TutorialType.FTUE) {
				if (_ftueTutorialScript) {
					FTUEHideTutorial ();
				}
			}
		}

		_isPlayingTutorial = false;
		if (!_isMainGameTutorial) {
			blackOverlayPanel.SetActive (false);
			UICanvas.GetComponent<TutorialIgnoreRaycast> ().allowIgnoreTouch = false;

			if (_skipTutorialScript != null) {
				Destroy(_skipTutorialScript.gameObject);
			}

			_skipTutorialScript = null;

			Destroy (_dialogueBoxScript.gameObject);
			_dialogueBoxScript = null;

			Destroy (_pigTutorialController.gameObject);
			_pigTutorialController = null;

			UserDataHelper.SaveData ();
		}

		_tutorialType = TutorialType.None;
	}

	/// <summary>
	/// Aborts an end-game tutorial without StopTutorial's completion work: no analytics, no
	/// transition notice and no connect reward. _tutorialType is left unchanged, but the properties
	/// still report false because _isPlayingTutorial is cleared. Unlike StopTutorial, it also
	/// destroys the hand pointer.
	/// </summary>
	public void SkipTutorial ()
	{
		if (_isPlayingTutorial) {
			if (_tutorialType == TutorialType.Facebook) {
				EndGamePopup.Instance.ignoreAnyTouchsPanel.SetActive (false);
				buttonPanel.SetActive (true);
			}

			_isPlayingTutorial = false;
			blackOverlayPanel.SetActive (false);
			UICanvas.GetComponent<TutorialIgnoreRaycast> ().allowIgnoreTouch = false;

			if (_handTutorialController != null) {
				DestroyHandTutorial ();
			}

			if (_skipTutorialScript != null) {
				Destroy(_skipTutorialScript.gameObject);
			}
			_skipTutorialScript = null;

			Destroy (_dialogueBoxScript.gameObject);
			_dialogueBoxScript = null;

			Destroy (_pigTutorialController.gameObject);
			_pigTutorialController = null;

			UserDataHelper.SaveData ();
		}
	}

	public void PlayRevival ()
	{
		StartCoroutine (OnPlayerRevival ());
	}

	#endregion


	#region GAMEPLAY functions
	/// <summary>
	/// Common start for every tutorial. End-game tutorials save data first, block touches, show the
	/// overlay, reset _stateStep to 0, and reuse or create the pig under this transform before the
	/// type-specific placement runs.
	/// </summary>
	private void PlayTutorial ()
	{
		GameManager.TutorialPlaying = true;
		_isPlayingTutorial = true;

		if (!_isMainGameTutorial) {//end game tutorial
			UserDataHelper.SaveData (); //save data for end game tutorial

			EndGamePopup.Instance.ignoreAnyTouchsPanel.SetActive (true);

			ShowBlackOverlay (true);

			_stateStep = 0;
			if (_pigTutorialController == null) {
				GameObject pigTutorial = Instantiate (pigTutorialPrefab, Vector3.zero, Quaternion.identity);
				pigTutorial.transform.SetParent (this.transform);
				// SetParent keeps the world scale by default, so the local scale is reset to one
				// after parenting.
				pigTutorial.transform.localScale = Vector3.one;

				_pigTutorialController = pigTutorial.GetComponent<PigTutorialController> ();
			}
		}

		switch (_tutorialType) {
		case TutorialType.LuckyWheel:
			PlayLuckyWheelTutorial ();
			break;
		case TutorialType.Facebook:
			PlayFacebookTutorial ();
			break;
		case TutorialType.FTUE:
			break;
		default :
			break;
		}
	}

	/// <summary>
	/// Creates the dialogue box on the first call, shows the line for the current step and advances
	/// _stateStep. It then schedules the next state: 0.5 s later for the lucky wheel, 2 s later for
	/// Facebook. It relies on the pig created in PlayTutorial; other tutorial types get no text.
	/// </summary>
	public void ShowText()
	{
		if (_dialogueBoxScript == null) {
			// Dividing by the pig's scale cancels it out, so the box keeps a scale of 0.01
			// relative to the pig's parent; with a pig scale of 2, the local scale becomes 0.005.
			Vector3 scale = new Vector3 (0.01f, 0.01f, 1);
			scale.x /= _pigTutorialController.transform.localScale.x;
			scale.y /= _pigTutorialController.transform.localScale.y;

			GameObject dialogueBoxInstance = Instantiate (dialogueBoxPrefab);
			dialogueBoxInstance.transform.SetParent (_pigTutorialController.transform);
			dialogueBoxInstance.transform.localPosition = 3.5f * Vector3.up;
			dialogueBoxInstance.transform.localScale = scale;

			if (_tutorialType == TutorialType.Facebook) {
				dialogueBoxInstance.transform.localPosition += Vector3.right;
			}
			_dialogueBoxScript = dialogueBoxInstance.GetComponent<DialogueBox>();
		} 

		if (_tutorialType == TutorialType.LuckyWheel) {
			SetText (_luckyWheelStrings [_stateStep++]);
			StartCoroutine (OnDelayChangeToNextState (0.5f));
		} else if (_tutorialType == TutorialType.Facebook) {
			SetText (_facebookStrings [_stateStep++]);
			StartCoroutine (OnDelayChangeToNextState ());
		}
	}

	private void SetText (string newText)
	{
		if (_dialogueBoxScript != null) {
			_dialogueBoxScript.ChangeText (newText);
		}
	}

	/// <summary>
	/// Sets the circular cut-out before toggling the panel; hide calls pass only false and so get a
	/// zero-sized focus at the origin with scale 1.
	/// </summary>
	public void ShowBlackOverlay (bool show, Vector3 circlePosition = default(Vector3), Vector2 sizeTouch = default(Vector2), float scaleFactor = 1.0f)
	{
		blackOverlayPanel.GetComponent <TutorialCircleFocus>().SetCircleFocus (show, circlePosition, sizeTouch, scaleFactor);

		blackOverlayPanel.SetActive(show);
	}

	public void DestroyHandTutorial () {
		Destroy (_handTutorialController.gameObject);
		_handTutorialController = null;
	}

	private IEnumerator OnEnableTouchOnButton ()
	{
		yield return new WaitForSeconds (_enableTouchDelay);
		EndGamePopup.Instance.ignoreAnyTouchsPanel.SetActive (false);
		yield break;
	}

	/// <summary>
	/// Any type other than LuckyWheel is routed to UpdateFacebookState.
	/// </summary>
	private IEnumerator OnDelayChangeToNextState (float duration = 2.0f)
	{
		yield return new WaitForSeconds (duration);

		if (_tutorialType == TutorialType.LuckyWheel) {
			UpdateLuckyWheelState ();
		} else {
			UpdateFacebookState ();
		}
	}
	#endregion

	#region facebook tutorial
	/// <summary>
	/// Puts the pig 2.2 units right of and 1 unit above the leaderboard button.
	/// </summary>
	private void PlayFacebookTutorial ()
	{
		_pigTutorialController.transform.position = leaderboardBtnTransform.position + (2.2f * Vector3.right + Vector3.up);
		_pigTutorialController.OnShowPig ();
		_pigTutorialController.OnPigChangeToInstruction (0);
	}

	/// <summary>
	/// Runs the action for the current _stateStep and then increments it. ShowText leaves the step
	/// at 1 and calls this after 2 s, which highlights the leaderboard button and spawns the hand.
	/// PlayerOpenedLeaderboardPanel runs step 2, PlayerTouchOnConnectBtn runs step 3, and a
	/// successful connect runs step 4. Step 4 jumps to _maxState and the final += 1 makes it 6, so
	/// the call 3 s later hits the end branch.
	/// </summary>
	private void UpdateFacebookState ()
	{
		if (_stateStep >= _maxState) {
			_dialogueBoxScript.CloseDialogueBox (0.5f);
			_pigTutorialController.OnHidePig ();

			return;
		}


		switch (_stateStep) {
		case 1:
			{
				ShowBlackOverlay (true, leaderboardBtnTransform.position, new Vector2 (200, 200));

				GameObject hand = Instantiate (handTutorialPrefab);
				hand.transform.SetParent (this.transform);
				hand.transform.position = leaderboardBtnTransform.position;
				hand.transform.localScale = _pigTutorialController.transform.localScale;

				_handTutorialController = hand.GetComponent<HandTutorialController> ();

				// Touches are unblocked here so the highlighted leaderboard button can be pressed.
				EndGamePopup.Instance.ignoreAnyTouchsPanel.SetActive (false);
				break;
			}
		case 2:
			{
				_pigTutorialController.OnPigChangeToInstruction (1);
				SetText (_facebookStrings [1]);
				break;
			}
		case 3:
			{
				ShowBlackOverlay (false);
				_dialogueBoxScript.CloseDialogueBox (0.02f);
				_pigTutorialController.OnPigIdle ();
				_pigCurrentPosition = _pigTutorialController.transform.position;
				_pigTutorialController.MoveTo (_pigCurrentPosition + 20.0f * Vector3.right, 50.0f);
				_handTutorialController.Disappear ();

				break;
			}
		case 4:
			{
				_pigTutorialController.MoveTo (_pigCurrentPosition, 50.0f);
				_pigTutorialController.OnPigChangeToInstruction (2);

				_stateStep = _maxState;
				StartCoroutine (OnDelayChangeToNextState (3.0f));

				break;
			}
		}

		_stateStep += 1;
	}

	/// <summary>
	/// Hides the overlay and hand, blocks touches, slides the dialogue and pig away and spawns the
	/// skip helper. The step does not advance until PlayerOpenedLeaderboardPanel is called.
	/// </summary>
	public void PlayerTouchOnLeaderboardBtn ()
	{
		if (!_isPlayingTutorial) {
			return;
		}

		ShowBlackOverlay (false);
		_handTutorialController.gameObject.SetActive (false);

		EndGamePopup.Instance.ignoreAnyTouchsPanel.SetActive (true);
		_dialogueBoxScript.CloseDialogueBox (0.1f);
		_dialogueBoxScript.MoveBy (new Vector3 (-5, 0, 0), 6);
		_pigTutorialController.MoveTo (new Vector3 (7, 15, 0), 12);

		_skipTutorialScript = Instantiate (skipTutorialPrefab).GetComponent<SkipTutorialHelper> ();
	}

	/// <summary>
	/// Re-enables touches, hides the end-game button panel and points the overlay and hand at the
	/// connect button before running step 2.
	/// </summary>
	public void PlayerOpenedLeaderboardPanel ()
	{
		if (!_isPlayingTutorial) {
			return;
		}

		EndGamePopup.Instance.ignoreAnyTouchsPanel.SetActive (false);
		buttonPanel.SetActive (false);

		ShowBlackOverlay (true, facebookConnectBtnTransform.position, new Vector2 (550, 200), 0.75f);

		_handTutorialController.gameObject.SetActive (true);
		_handTutorialController.transform.position = facebookConnectBtnTransform.position;

		UpdateFacebookState ();
	}

	/// <summary>
	/// Blocks touches while the login runs, then runs step 3, which moves the pig 20 units right
	/// and removes the hand.
	/// </summary>
	public void PlayerTouchOnConnectBtn ()
	{
		if (!_isPlayingTutorial) {
			return;
		}

		EndGamePopup.Instance.ignoreAnyTouchsPanel.SetActive (true);
		UpdateFacebookState ();
	}

	public void PlayerConnectingFacebook (bool connected)
	{
		if (!_isPlayingTutorial) {
			return;
		}
		
		if (connected) {//connected facebook
			UpdateFacebookState ();
			SetText (_facebookStrings [2]);
		} else {
			StopTutorial ();
		}
	}
	#endregion

	#region OLD Version

	/// <summary>
	/// Waits 0.5 s, hides the overlay and hands control to MainGameManager to resume the game.
	/// </summary>
	private IEnumerator OnPlayerRevival ()
	{
		yield return new WaitForSeconds (0.5f);

		ShowBlackOverlay (false);
		MainGameManager.Instance.OnRevivalGame ();
		
	}

	#endregion

	#region lucky wheel tutorial

	/// <summary>
	/// Places the pig right of the wheel by 65% of the wheel's width, converted from canvas pixels
	/// to world units. For example, a 400-pixel-wide wheel at 100 pixels per unit gives 400 × 0.65
	/// / 100 = 2.6 units.
	/// </summary>
	private void PlayLuckyWheelTutorial () 
	{
		float distanceX = luckyWheelTransform.GetComponent<RectTransform> ().rect.width * 0.65f / UICanvas.referencePixelsPerUnit;
		_pigTutorialController.transform.position = luckyWheelTransform.position + distanceX * Vector3.right;
		_pigTutorialController.OnShowPig ();
		_pigTutorialController.OnPigChangeToInstruction (2);
	}

	private void UpdateLuckyWheelState ()
	{
		if(_stateStep >= _maxState)
		{
			_dialogueBoxScript.CloseDialogueBox (0.5f);
			_pigTutorialController.OnHidePig ();

			return;
		}

		switch (_stateStep) {
		case 1:
			ShowBlackOverlay (true, luckyWheelTransform.position, new Vector2 (750, 750));
			_pigTutorialController.OnPigChangeToInstruction (1);

			StartCoroutine (OnEnableTouchOnButton ());

			GameObject hand = Instantiate (handTutorialPrefab);
			hand.transform.SetParent (this.transform);
			hand.transform.position = luckyWheelTransform.position;
			hand.transform.localScale = _pigTutorialController.transform.localScale;

			_handTutorialController = hand.GetComponent<HandTutorialController> ();
			break;
		case 2:
			if (_handTutorialController != null) {
				_handTutorialController.Disappear ();
			}
			break;
		case 3:
			StartCoroutine (OnDelayChangeToNextState ());
			break;
		case 4:
			break;
		}

		// Switches back to instruction pose 2 for steps 2 and 3, after step 1 used pose 1.
		if (_stateStep > 1 && _stateStep < _maxState) {
			_pigTutorialController.OnPigChangeToInstruction (2);
		}

		SetText (_luckyWheelStrings [_stateStep++]);
	}

	/// <summary>
	/// Returns true only during the lucky-wheel tutorial, blocking touches again before advancing
	/// to step 2.
	/// </summary>
	public bool PlayerDidTapOnLuckyWheel ()
	{
		if (_isPlayingTutorial && _tutorialType == TutorialType.LuckyWheel) {

			EndGamePopup.Instance.ignoreAnyTouchsPanel.SetActive (true);
			UpdateLuckyWheelState ();

			return true;
		}

		return false;
	}

	/// <summary>
	/// During the lucky-wheel tutorial, advances to the final congratulation line and returns true;
	/// otherwise returns false.
	/// </summary>
	public bool PlayerHasGotRevivalGift ()
	{
		if (_isPlayingTutorial && _tutorialType == TutorialType.LuckyWheel) {

			UpdateLuckyWheelState ();

			return true;
		}

		return false;
	}
	#endregion

	#region FTUE 
	/// <summary>
	/// Spawns the FTUE UI once; further calls while it exists do nothing.
	/// </summary>
	public void FTUEShowTutorial ()
	{
		if (_ftueTutorialScript == null) {
			_ftueTutorialScript = ftueUIPrefab.Spawn (this.transform).GetSafeComponent<FTUETutorial> ();

			_ftueTutorialScript.ShowTutorial ();
		}
	}

	/// <summary>
	/// Hides the FTUE UI, returns it with Recycle and clears the reference so FTUEShowTutorial can
	/// spawn it again. It also asks MainGameManager to remove the FTUE checkpoint, and does nothing
	/// when no FTUE UI exists.
	/// </summary>
	public void FTUEHideTutorial ()
	{
		if (_ftueTutorialScript != null) {
			_ftueTutorialScript.HideTutorial ();

			_ftueTutorialScript.gameObject.Recycle ();

			_ftueTutorialScript = null;

			MainGameManager.Instance.FTUEDestroyCheckpoint ();
		}
	}

	public void FTUEPlayerTouchToJump ()
	{
	}

	#endregion

	#region debug play 
	/// <summary>
	/// Starts a tutorial by index: 1 for the lucky wheel, 2 for Facebook, anything else for none.
	/// Unlike CheckAndPlayEndGameTutorial, it changes no GameManager counters or shown flags.
	/// </summary>
	public void DebugPlayTutorials(int index)
	{
		if (_isPlayingTutorial) {
			return;
		}

		//luckywheel
		if (index == 1) {
			_maxState = _luckyWheelStrings.Length;
			_tutorialType = TutorialType.LuckyWheel;
		} else if (index == 2) {
			_maxState = _facebookStrings.Length;
			_tutorialType = TutorialType.Facebook;
		} else {
			_maxState = 0;
			_tutorialType = TutorialType.None;
		}

		if (_tutorialType != TutorialType.None) {
			_isMainGameTutorial = false;
			PlayTutorial ();
		}
	}
	#endregion

	private enum TutorialType {
		None = 0,
		LuckyWheel = 1,
		Facebook = 2,
		FTUE = 3,
	}
}
