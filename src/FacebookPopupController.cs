/*
 * Drives a leaderboard popup. Awake sizes the panel from the screen size and this object's scale,
 * hides it with a CanvasGroup alpha of zero and deactivates the object. On each enable the shown
 * claim-spin count is synced to GameManager and the scroll tracking is reset. Update counts the
 * shown number toward the stored value, enables the claim button when the count has settled, and
 * scrolls toward an entry passed to SetOwnerTransform. OnClaimSpin moves the claimable spins into
 * the spin total and saves, while ChangeValueRect plays a sound as the list scrolls.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookPopupController : MonoBehaviour
{
	[SerializeField] public Canvas UICanvas;
	[SerializeField] public RectTransform leaderboardPanel;
	[SerializeField] public ScrollRect scrollRect;
	private RectTransform _viewport;
	private RectTransform _contentEntrys;
	private CanvasGroup _canvasGrp;
	[SerializeField] public Button claimButon;
	[SerializeField] public Text claimSpinText;
	
	/// <summary>
	/// The shown spin count, which trails GameManager.ClaimSpinOnLeaderboard while it counts up or
	/// down; _counter is the Lerp factor for that count and grows with time until the two match.
	/// </summary>
	private int _currentClaimSpin = 0;
	private float _counter = 0f;
	/// <summary>
	/// Auto-scroll state: _autoTimeCounter is the Lerp factor toward the owner entry and
	/// _currentScrollPosY is the scroll position the Lerp starts from; OnEnable and
	/// SetOwnerTransform reset both.
	/// </summary>
	private float _autoTimeCounter;
	private float _currentScrollPosY;
	private bool _isShowed;

	private float _oldScroll;
	private Transform _ownerTransform;
	private RectTransform _ownerRectTransform;

	public GameObject loginButton;
	public GameObject logoutButton;
	public GameObject closeButton;

	public float speedLerp = 1f;
	public float autoScrollSpeed = 10f;
	private void Awake ()
	{
		_contentEntrys = scrollRect.content;
		_viewport = scrollRect.viewport;
		_canvasGrp = GetComponent<CanvasGroup>();
		_canvasGrp.alpha = 0f;
		_isShowed = false;
		
		// Each side is twice the screen size on its own axis times one minus the scale on that axis,
		// plus a 100 unit margin, e.g. height 1080 and scale 0.5 gives 2 * 1080 * 0.5 + 100 = 1180.
		float uiHeight = 2f * Screen.height * (1 - this.transform.localScale.y) + 100f;
		float uiWidth = 2f * Screen.width * (1 - this.transform.localScale.x) + 100f;
		leaderboardPanel.sizeDelta = new Vector2(uiWidth, uiHeight);

		gameObject.SetActive (false);
	}

	private void OnEnable ()
	{
		_currentClaimSpin = GameManager.ClaimSpinOnLeaderboard;
		claimSpinText.text = _currentClaimSpin.ToStringLookup();
		_counter = 0;
		_isShowed = false;

		if (AchievementManager.Instance != null && AchievementManager.Instance.IsNewBest)
		{
			AchievementManager.Instance.HideIcon();
		}
		_oldScroll = 0;
		_autoTimeCounter = 0f;
		_currentScrollPosY = scrollRect.verticalNormalizedPosition;
		_ownerRectTransform = null;
	}

	private void OnDisable ()
	{
		_ownerTransform = null;
		if (AchievementManager.Instance != null && AchievementManager.Instance.IsNewBest)
		{
			AchievementManager.Instance.ShowIconParticles();
		}
	}

	public void SetOwnerTransform(Transform owner)
	{
		_ownerTransform = owner;
		_autoTimeCounter = 0f;
		_currentScrollPosY = scrollRect.verticalNormalizedPosition;
	}

	private void Update()
	{
		if (gameObject.activeSelf)
		{
			// Calls the tutorial hook once per opening, on the first frame the alpha reaches 1;
			// OnEnable clears _isShowed again.
			if (!_isShowed && _canvasGrp.alpha >= 1f)
			{
				_isShowed = true;
				TutorialManager.Instance.PlayerOpenedLeaderboardPanel();
			}
			if (_currentClaimSpin != GameManager.ClaimSpinOnLeaderboard)
			{
				_counter += speedLerp * Time.deltaTime;
				// The target gets +0.5 so the int cast can land exactly on it: with 0 shown,
				// target 10 and _counter 0.5, Lerp(0, 10.5, 0.5) = 5.25 shows 5; once _counter
				// reaches 1 the result 10.5 truncates to 10 and the count stops.
				_currentClaimSpin = (int)Mathf.Lerp(_currentClaimSpin, GameManager.ClaimSpinOnLeaderboard + 0.5f, _counter);
				claimSpinText.text = _currentClaimSpin.ToStringLookup();
			}
			else
			{
				_counter = 0f;
				// Runs only once the count has settled; the button is enabled when any spins
				// remain to claim.
				claimButon.interactable = !(GameManager.ClaimSpinOnLeaderboard == 0);
			}
			UpdateScrollToOwner();
		}
	}
	
	public void ChangeValueRect (Vector2 delta)
	{
		// Plays the scroll sound each time the content's world y has moved more than 1 unit since
		// the last sound; _oldScroll starts at 0 on each OnEnable.
		float scroll = _contentEntrys.transform.position.y;
		float delScroll = Mathf.Abs(scroll - _oldScroll);
		if (delScroll > 1)
		{
			_oldScroll = scroll;
			MySoundManager.Instance.PlaySFXScrollLeaderboard();
		}
	}

	public void OnClaimSpin()
	{
		MySoundManager.Instance.PlaySFXTapButton();
		// All claimable spins go into the spin total and are saved at once; Update then counts the
		// shown number down to 0.
		GameManager.NumberOfSpin += GameManager.ClaimSpinOnLeaderboard;
		GameManager.ClaimSpinOnLeaderboard = 0;
		claimButon.interactable = false;
		UserDataHelper.SaveData();
	}

	private void UpdateScrollToOwner()
	{
		//CHECK DIRECT CHILD
		if (_ownerTransform == null || _ownerTransform.parent != _contentEntrys.transform) { return; }
		_ownerRectTransform = _ownerTransform.GetComponent<RectTransform>();
		// Auto-scroll works in content units: ownerOffset is compared with a window built from
		// scrollOffset, the owner's height and the viewport height, and the scroll is lerped
		// toward the position that brings the owner just inside it.
		Vector3 vLocalScrollViewPos =   _viewport.transform.localPosition - _ownerRectTransform.transform.localPosition;

		//CALCULATE heightScrollContent vs heightScrollVisible
		float heightScrollContentVsVisible = _contentEntrys.rect.height - _viewport.rect.height;

		//IF heightScrollContent <= heightScrollVisible NOT HAVE SCROLL
		if (heightScrollContentVsVisible <= 0) { return; }
		// ownerOffset is how far the owner entry sits from the content top; scrollOffset is the
		// current scroll offset in content units.
		float ownerOffset = _contentEntrys.rect.height - vLocalScrollViewPos.y;
		// For example, normalized y 0.5 with content height 1400 and viewport height 1000 gives
		// 0.5 * 400 = 200.
		float scrollOffset = scrollRect.normalizedPosition.y * heightScrollContentVsVisible; 
		float upperLimit = scrollOffset - _ownerRectTransform.rect.height + _viewport.rect.height;
		float lowerLimit = scrollOffset + (_ownerRectTransform.rect.height + 50);

		// Mathf.Lerp clamps its factor to 1, so with autoScrollSpeed 10 the scroll reaches its
		// target after about 0.1 seconds and then holds it.
		_autoTimeCounter += autoScrollSpeed * Time.deltaTime;

		if (ownerOffset > upperLimit)
		{
			float dif = ownerOffset - upperLimit;
			if (dif < 0.001f)
			{
				// When the owner is within 0.001 of the limit, tracking stops from the next frame;
				// this frame's scroll is still applied.
				_ownerTransform = null;
			}

			
			float newScrollY = (scrollOffset + dif) / heightScrollContentVsVisible;
			scrollRect.verticalNormalizedPosition = Mathf.Lerp(_currentScrollPosY, newScrollY, _autoTimeCounter);
		}
		else if (ownerOffset < lowerLimit)
		{
			float dif = ownerOffset - lowerLimit;
			if (dif > -0.001f)
			{
				_ownerTransform = null;
			}

			float newScrollY = (scrollOffset + dif) / heightScrollContentVsVisible;
			scrollRect.verticalNormalizedPosition = Mathf.Lerp(_currentScrollPosY, newScrollY, _autoTimeCounter);
		}
		else
		{
			// The owner already sits between the limits, so nothing scrolls and tracking ends.
			_ownerTransform = null;
		}

		float newScroll = scrollRect.verticalNormalizedPosition;
		// Tracking also ends once the scroll is within 1% of either end.
		if (newScroll < 0.01f || newScroll > 0.99f)
		{
			_ownerTransform = null;
		}
		
	}
}
