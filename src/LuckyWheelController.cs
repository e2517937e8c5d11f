/*
 * Runs a prize wheel on the end-game panel. A tap spends one spin and flashes the slots. A
 * coroutine then turns the wheel along a speed curve toward an angle picked in advance from
 * weighted slot frequencies, while the arrow wobbles and the slot under the pointer is lit. Near
 * the end, the slot is read back from the wheel angle and its reward is paid: a revival, coins or
 * extra spins. With no spins left, a rewarded-video button takes over and its callbacks add spins;
 * input locks, button fades and heart odds are shared by the spin, ad and exit paths.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LuckyWheelController : MonoBehaviour {
	[Serializable]
	public class LWItem {
		public enum RewardType
		{
			None,
			Revival,
			Coin,
			Spin
		}

		public int id;

		public RewardType rewardType;

		public int rewardAmount;

		public Animator animator;

		public GameObject background;

		public RectTransform rectTransform;

		/// <summary>
		/// Weight used by the weighted pick; OnEnable copies it into the working frequencies, which
		/// then drift spin by spin.
		/// </summary>
		public float BaseFrequency;

		public GameObject fx;
	}

	/// <summary>
	/// Angle span of one slot in degrees, measured from zero in the order of the lwItem array.
	/// </summary>
	public struct ItemRange {
		public float minAngle;

		public float maxAngle;
	}

	public GameObject LuckyWheelPanel;

	[SerializeField]
	private LWItem[] lwItem;

	public AnimationCurve rotationSpeedCurve;

	public AnimationCurve swingSpeedCurve;

	public float normalTotalRotTime = 15f;

	public float freeTotalRotTime = 30f;

	private float _totalRotTime;

	public GameObject wheel;

	private bool _isRotating;

	/// <summary>
	/// Recomputed at every spin as full rounds plus an offset into the target slot, so this
	/// starting value is only a placeholder.
	/// </summary>
	private float totalRotAngle = 270f;

	/// <summary>
	/// Sign applied to the rotation; the landing trace in Rotate shows that with -1 the final angle
	/// reads back as the picked slot.
	/// </summary>
	public float direction = -1f;

	private float _anglePerItem;

	private float _anglePerRound = 360f;

	public int normalNORound = 5;

	private int _numberOfRound;

	private ItemRange[] _itemRanges;

	[Range(0f, 1f)]
	private float _stopRotationThreshold = 0.98f;

	private float _stopRotationTime;

	private bool _isBlinkingSelectedItem;

	public GameObject luckyWheelButton;

	public GameObject luckyWheelArrow;

	public float arrowMaxAngle = 10f;

	public float arrowMinAngle = -10f;

	private float _currentArrowAngle;

	private float _arrowDirection = 1f;

	private float _arrowFastSpeed = 100f;

	private float _arrowNormalSpeed = 40f;

	private float _arrowSlowSpeed = 10f;

	private float _arrowCurrenSpeed;

	/// <summary>
	/// Fraction of spin time after which the arrow drops from fast to normal speed (0.3 of 15 s =
	/// 4.5 s).
	/// </summary>
	public float normalRotationThreshold = 0.3f;

	/// <summary>
	/// Fraction after which the arrow drops to slow speed (0.7 of 15 s = 10.5 s).
	/// </summary>
	public float slowRotationThreshold = 0.7f;

	private float _normalRotationTime;

	private float _slowRotationTime;

	// Ad button
	public GameObject adsButton;

	private RectTransform _wheelRectTransform;

	private RectTransform _arrowRectTranform;

	private Animator _luckyWheelButtonAnimator;

	/// <summary>
	/// Index of the slot whose background HighlightItemBackground last lit, so it can be switched
	/// off when the pointer moves on.
	/// </summary>
	private int _oldBlinkedItem;

	private int _currentBlinkedItem;

	public float startPitch = 1f;

	//Control Heart Items Frequencies's Properties
	private int _heartItemPickedCounter;
	// End Heart Items's Properties

	private bool _allowUserInput = true;

	/// <summary>
	/// Whether a pointer press may open the ad flow; it is only meaningful while the ad button is
	/// shown, that is with zero spins.
	/// </summary>
	private bool _enableAdsButton = true;

	// UI Buttons
	private Button[] _uiButton;

	private bool _isFreeRotation;

	// Revival Items
	public EndGameTransition endGameTransition;

	public float initialRotAngle;

	private const float _buttonAlphaMin = 0f;

	private const float _buttonAlphaMax = 255f;

	private const float _buttonFadeDuration = 0.5f;

	public float padingAngle = 10f;

	private bool _isCircleBlinking;

	/// <summary>
	/// When false, a revival pick skips the heart animation; the tutorial clears it so the player
	/// handles the gift by hand.
	/// </summary>
	private bool _autoRevive = true;

	private bool _manual;

	/// <summary>
	/// Slot forced by the next GetTargetItemID call when _manual is set; it is consumed once.
	/// </summary>
	private int _manualItemId;

	/// <summary>
	/// Heart slot ids on the wheel.
	/// </summary>
	private const int _firstHeartItemId = 0;

	private const int _secondHeartItemId = 4;

	public GameObject internetConnectionPanel;

	private Animator _internetConnectionAnimator;

	public GameObject unityAdsRetryPopupPanel;

	private Animator _unityAdsRetryPopupAnimator;

	public GameObject popupBackground;

	private CurveFader _popupBackgroundCurveFader;

	public GameObject heartObject;

	private HeartObjectScript _heartObjectScript;

	public GameObject[] uiButtonReference;

	/// <summary>
	/// Set by OnHeartItemPick just before it calls ExitLuckyWheel, so that exit keeps the heart
	/// counter instead of clearing it.
	/// </summary>
	private bool _heartItemPicked;

	/// <summary>
	/// While true, a rewarded ad is not started again because the gift animation is still running.
	/// </summary>
	private bool _isReceivingGift;

	private Image[] _uiBtnImages;

	private CurveFader[] _uiBtnReferenceCurveFaders;

	private CurveScaler[] _uiBtnReferenceCurveScaler;

	public GameObject adsTipsObject;

	public CurveFader adsTipsFader;

	public CurveScaler adsTipsScaler;

	public int numberOfSpinIncrease = 15;

	private bool _adsTipsAnimationPlayed;

	// Normal Items
	public GameObject coinObject;

	public GameObject spinObject;

	private NormalItemObjectScript _coinObjectController;

	private NormalItemObjectScript _spinObjectController;

	public FlyerController flyerController;

	private int _currentCoinValue;

	private int _currentSpinValue;

	public Text coinText;

	public Text spinText;

	public Text spinOnLuckyWheelText;

	public CoinUIDisplay coinUIDisplayScript;

	public ShopNotification shopNotificationScript;

	/// <summary>
	/// Working copy of the slot weights, indexed like lwItem and changed after every spin.
	/// </summary>
	private float[] _itemFrequencies;

	/// <summary>
	/// Running totals of _itemFrequencies; entry i is the sum of the weights before slot i, the
	/// lower edge of that slot's share of [0,1].
	/// </summary>
	private float[] _frequenciesStacker;

	private int _heartItemIndex;

	/// <summary>
	/// Cleared when a revival is landed so that OnRotated leaves the UI buttons hidden for the
	/// heart flow.
	/// </summary>
	private bool _canFadeInUiButton = true;

	public bool AllowUserInput {
		get { return _allowUserInput; }
		set { _allowUserInput = value; }
	}

	public bool EnableAdsButton {
		get { return _enableAdsButton; }
		set { _enableAdsButton = value; }
	}

	public int HeartItemPickedCounter {
		get { return _heartItemPickedCounter; }
		set { _heartItemPickedCounter = value; }
	}

	public bool IsRotating {
		get { return _isRotating; }
	}

	public bool AutoRevive {
		get { return _autoRevive; }
		set { _autoRevive = value; }
	}

	/// <summary>
	/// Setting the spin length also rescales the three time marks derived from it, e.g. 15 s gives
	/// 14.7 s stop, 4.5 s normal and 10.5 s slow; always set the time through this property.
	/// </summary>
	public float TotalRotTime {
		get { return _totalRotTime; }
		set {
			_totalRotTime = value;
			_stopRotationTime = _totalRotTime * _stopRotationThreshold;
			_normalRotationTime = _totalRotTime * normalRotationThreshold;
			_slowRotationTime = _totalRotTime * slowRotationThreshold;
		}
	}

	public bool IsReceivingGift
	{
		get{ return _isReceivingGift;}
		set{ _isReceivingGift = value;}
	}

	public bool CanFadeInUIButton {
		get{ return _canFadeInUiButton;}
	}

	public int HeartItemIndex {
		get { return _heartItemIndex; }
	}

	#region MonoBehaviour's Callback
	void OnEnable()
	{
		// Flyers run on scaled time while the wheel is shown; OnShopOpened switches them to
		// unscaled time.
		flyerController.SetTimeScale (Flyer.TimeScaleType.Scale);
		coinUIDisplayScript.enabled = false;

		// The ad callbacks are registered here and cleared in OnDisable, so the wheel only reacts
		// to ad events while it is enabled.
		HZManager.SetOnIncentivizedVideoCompletedEvent(OnIncentivizedVideoCompletedCallback);

		HZManager.SetOnHideIncentivizedVideoEvent(OnHideIncentivizedVideoCallback);

		_isCircleBlinking = false;
		_canFadeInUiButton = true;

		_allowUserInput = true;
		// The ad tips object is active only when no spins remain, but it starts invisible;
		// FadeInUIButton or OnNumberOfSpinChange fades it in later.
		if(GameManager.NumberOfSpin <= 0){
			_enableAdsButton = true;
			adsTipsObject.SetActive (true);
			adsTipsFader.SetVisible (false);
		}
		else{	
			_enableAdsButton = false;
			adsTipsObject.SetActive (false);
			adsTipsFader.SetVisible (false);
		}

		_adsTipsAnimationPlayed = false;

		Vector3 targetRotation = new Vector3(0,0,initialRotAngle);
		// GetComponent is used here because on the first activation OnEnable runs before Start has
		// cached _wheelRectTransform.
		wheel.GetComponent<RectTransform>().localRotation = Quaternion.Euler(targetRotation);

		// Every enable restarts from the inspector weights, so drift from earlier spins is
		// dropped; a heart counter of 1 or 2 then raises the heart odds, and higher counts leave
		// the base weights.
		GetBaseFrequencies();


		if(HeartItemPickedCounter == 1){
			UpdateItemFrequencies(1);
		}
		else if(HeartItemPickedCounter == 2){
			UpdateItemFrequencies(2);
		}
	}

	void Start()
	{
		TotalRotTime = normalTotalRotTime ;
		_numberOfRound = normalNORound;
		_currentArrowAngle = 0f;
		// Slot width in degrees, e.g. 360 / 8 = 45 with eight slots; GetItemID and the range table
		// both rely on it.
		_anglePerItem = _anglePerRound/lwItem.Length;

		_itemRanges = new ItemRange[lwItem.Length];
		// Slot i covers [i*a, (i+1)*a), so with 45 degrees slot 2 spans 90 to 135.
		for(int i = 0; i < _itemRanges.Length; i++)
		{
			_itemRanges[i].minAngle = _anglePerItem*i;
			_itemRanges[i].maxAngle = _anglePerItem*(i+1);
		}

		_wheelRectTransform = wheel.GetComponent<RectTransform>();
		_arrowRectTranform = luckyWheelArrow.GetComponent<RectTransform>();
		_luckyWheelButtonAnimator = luckyWheelButton.GetComponent<Animator>();


		Vector3 targetRotation = new Vector3(0,0,initialRotAngle);
		_wheelRectTransform.localRotation = Quaternion.Euler(targetRotation);

		_uiButton = new Button[uiButtonReference.Length];
		_uiBtnImages = new Image[uiButtonReference.Length];
		for (int i = 0; i < uiButtonReference.Length; i++) {
			_uiButton[i] = uiButtonReference[i].GetComponent<Button> ();
			_uiBtnImages [i] = _uiButton [i].GetComponent<Image> ();
		}

		// Fader, scaler.
		_uiBtnReferenceCurveFaders = new CurveFader[uiButtonReference.Length];
		_uiBtnReferenceCurveScaler = new CurveScaler[uiButtonReference.Length];
		for (int i = 0; i < uiButtonReference.Length; i++) {
			_uiBtnReferenceCurveFaders [i] = uiButtonReference [i].GetComponent<CurveFader> ();
			_uiBtnReferenceCurveScaler [i] = uiButtonReference [i].GetComponent<CurveScaler> ();
		}

		// Popup 
		_internetConnectionAnimator = internetConnectionPanel.GetComponent<Animator> ();
		_unityAdsRetryPopupAnimator = unityAdsRetryPopupPanel.GetComponent<Animator> ();
		_popupBackgroundCurveFader = popupBackground.GetComponent<CurveFader> ();

		_heartObjectScript = heartObject.GetComponent<HeartObjectScript> ();

		_coinObjectController = coinObject.GetSafeComponent<NormalItemObjectScript> ();
		_spinObjectController = spinObject.GetSafeComponent<NormalItemObjectScript>();
		// The spin button image does not catch pointer hits; presses reach
		// OnPointerDownOnLuckyWheel by another route.
		luckyWheelButton.GetComponent<Image> ().raycastTarget = false;

		// Revival
		if(_itemFrequencies == null){
			_itemFrequencies = new float[lwItem.Length];
		}

		if(_frequenciesStacker == null){
			_frequenciesStacker = new float[lwItem.Length];
		}
	}

	void OnDisable()
	{
		// Stops any spin or blink coroutine so nothing keeps moving the wheel while it is hidden.
		this.StopAllCoroutines();
		HZManager.SetOnIncentivizedVideoCompletedEvent(null);
		HZManager.SetOnHideIncentivizedVideoEvent(null);
		coinUIDisplayScript.enabled = true;
	}
	#endregion

	#region Lucky Wheel logic
	private IEnumerator Rotate()
	{
		// Manage Animations
		StopCoroutine("SwingLuckyWheel");
		AnalyticsManager.Instance.OnLuckyWheelRotated();

		float elapsedTime = 0f;
		// The start angle comes from the Euler reading, which lies in [0, 360).
		float initalAngle = _wheelRectTransform.localEulerAngles.z;
		// The target slot is chosen before any motion; the animation is then shaped to land on it.
		int targetItem = GetTargetItemID();

		// Example with eight 45 degree slots, five rounds, padding 10 and target 2: the offset r
		// is drawn from [100, 125]. With direction -1 the start angle cancels out and, as the
		// curve reaches 1, the wheel sits at -(1800 + r); for r = 110 that reads back as 250
		// degrees, and GetItemID gives 7 - floor(250/45) = 2. The padding keeps the stop clear of
		// slot edges.
		totalRotAngle = _numberOfRound * _anglePerRound +
			UnityEngine.Random.Range(_itemRanges[targetItem].minAngle + padingAngle, _itemRanges[targetItem].maxAngle - padingAngle) - initalAngle * direction;
		_isBlinkingSelectedItem = false;

		for (int i = 0; i < lwItem.Length;i++) {
			lwItem[i].animator.SetBool(AnimatorParameterHelper.IsBlink,false);
			lwItem[i].background.SetActive(false);
		}

		Vector3 targetRotation = Vector3.zero;

		// Each frame places the wheel at the curve value for the elapsed fraction, so the curve
		// alone shapes the speed-up and slow-down.
		while(elapsedTime < _totalRotTime)
		{
			float normalTime = elapsedTime/_totalRotTime;
			float evaluateValue = rotationSpeedCurve.Evaluate(normalTime);

			targetRotation.z = initalAngle + evaluateValue * totalRotAngle * direction;
			_wheelRectTransform.localRotation = Quaternion.Euler(targetRotation);
			yield return null;

			elapsedTime += Time.deltaTime;
			// Fires once per spin; the flag both guards this call and tells VibrateArrow to settle
			// the arrow.
			if(elapsedTime >= _stopRotationTime && !_isBlinkingSelectedItem)
			{
				_isBlinkingSelectedItem = true;
				BlinkSelectedItem();
			}

			// In a free spin the arrow keeps the slow speed set at start; otherwise it steps fast,
			// normal, slow at the 30% and 70% marks.
			if(!_isFreeRotation)
			{
				if(elapsedTime >= _normalRotationTime)
				{
					_arrowCurrenSpeed = _arrowNormalSpeed;
				}

				if(elapsedTime >= _slowRotationTime)
				{
					_arrowCurrenSpeed = _arrowSlowSpeed;
				}
			}
		}

		// _isRotating is cleared before OnRotated and the delayed reset, so ResetWheelStatus can
		// restore the button animator.
		_isRotating = false;
		OnRotated();
		if(_isFreeRotation)
		{
			// After a free spin the normal length and round count are restored through the
			// property so the derived time marks follow.
			TotalRotTime = normalTotalRotTime;
			_numberOfRound = normalNORound;
			_isFreeRotation = false;
		}

		StopCoroutine("VibrateArrow");
		StopCoroutine("Rotate");
		// HighlightItemBackground keeps running until UnlockItem, invoked 0.5 s after the blink,
		// stops all coroutines.
		Invoke ("ResetWheelStatus", 1f);
	}

	/// <summary>
	/// Does nothing while a spin is running, so repeated taps cost one spin only.
	/// </summary>
	public void RotateWheel()
	{
		if(!LuckyWheelPanel.activeSelf)
		{
			return ;
		}

		if(!_isRotating)
		{
			StopCircleBlink();

			// Only a paid spin decrements the counter and refreshes both spin texts;
			// OnNumberOfSpinChange then swaps to the ad button if this was the last spin.
			if(!_isFreeRotation)
			{
				endGameTransition.SkipChangedSpinSound = true;
				GameManager.NumberOfSpin --;
				spinText.text = spinOnLuckyWheelText.text = GameManager.NumberOfSpin.ToStringLookup();
				OnNumberOfSpinChange();
				endGameTransition.AllowSpinAnimation = true;
			}

			// Tutorial
			if (TutorialManager.Instance.PlayerDidTapOnLuckyWheel()) {
				_autoRevive = false;
				_manual = true;
				_manualItemId = _firstHeartItemId;
			}

			OnRotating();

			if(_luckyWheelButtonAnimator.gameObject.activeSelf)
			{
				_luckyWheelButtonAnimator.SetBool(AnimatorParameterHelper.LuckyWheelAllowUserInput,false);
				_luckyWheelButtonAnimator.SetBool(AnimatorParameterHelper.ItemSelected,false);
			}

			StartCoroutine ("BlinkAllItems");
		}
	}

	/// <summary>
	/// Intro before the spin: all slot backgrounds flash on and off for 0.1 s each, then a chase
	/// lights one slot at a time from the last index down in 0.02 s steps; the last index lights
	/// its background only.
	/// </summary>
	private IEnumerator BlinkAllItems()
	{
		WaitForSeconds wait = new WaitForSeconds(0.1f);
		for (int i = lwItem.Length - 1; i >= 0; --i) {
			lwItem [i].background.SetActive (true);
		}

		yield return wait;
		for (int i = lwItem.Length - 1; i >= 0; --i) {
			lwItem [i].background.SetActive (false);
		}
		yield return wait;

		wait = new WaitForSeconds (0.02f);
		for (int i = lwItem.Length - 1; i >= 0; --i) {
			lwItem [i].background.SetActive (true);
			if (i < (lwItem.Length - 1)) {
				lwItem [i].fx.SetActive (true);
			}
			yield return wait;
			lwItem [i].background.SetActive (false);
			if (i < (lwItem.Length - 1)) {
				lwItem [i].fx.SetActive (false);
			}
			yield return wait;
		}
		MySoundManager.Instance.PlaySFXSpinLuckyWheel (1f);
		// Coroutines are started by name so Rotate and other methods can stop them by the same
		// string.
		StartCoroutine ("Rotate");
		if (!_isFreeRotation) {
			_arrowCurrenSpeed = _arrowFastSpeed;
		} else {
			_arrowCurrenSpeed = _arrowSlowSpeed;
		}

		StartCoroutine ("VibrateArrow");
		StartCoroutine ("HighlightItemBackground");

	}

	private IEnumerator VibrateArrow()
	{
		Vector3 targetRotation = Vector3.zero;

		while(true)
		{
			if(_isBlinkingSelectedItem)
			{
				// Once the landed slot is blinking, the arrow eases back to zero; at slow speed 10
				// and 60 fps each frame covers about 0.16 of the remaining angle.
				_arrowRectTranform.localRotation = Quaternion.Lerp(_arrowRectTranform.localRotation, Quaternion.Euler(Vector3.zero), _arrowCurrenSpeed * Time.deltaTime);
			}
			else
			{
				// Otherwise the arrow moves at the current speed in degrees per second and turns
				// back when it passes either limit, so it can overshoot by up to one frame's step.
				if(_arrowDirection == 1f)
				{
					_currentArrowAngle += _arrowCurrenSpeed * Time.deltaTime;
				}
				else
				{
					_currentArrowAngle -= _arrowCurrenSpeed * Time.deltaTime;
				}

				targetRotation.z = _currentArrowAngle;
				_arrowRectTranform.localRotation = Quaternion.Euler(targetRotation);

				if(_currentArrowAngle >= arrowMaxAngle)
				{
					_arrowDirection = -1f;
				}
				else if(_currentArrowAngle <= arrowMinAngle)
				{
					_arrowDirection = 1f;
				}
			}
			yield return null;
		}
	}

	private void BlinkSelectedItem()
	{
		// Read at the stop mark, when the wheel is nearly at rest, so it matches the slot paid by
		// UnlockItem half a second later.
		int itemID = GetItemID();
		lwItem[itemID].animator.SetBool(AnimatorParameterHelper.IsBlink, true);
		Invoke ("UnlockItem", 0.5f);
		lwItem[itemID].background.SetActive(true);

		// Manage Priceless NPC Animation
		if(_luckyWheelButtonAnimator.gameObject.activeSelf)
		{
			_luckyWheelButtonAnimator.SetBool(AnimatorParameterHelper.ItemSelected, true);
		}

		// If player gets revival item, do not fade in ui button, later player holds it.
		if (itemID == _firstHeartItemId || itemID == _secondHeartItemId) {
			_canFadeInUiButton = false;
			EndGamePopup.Instance.fireworkController.Interactable = false;
		} else {
			_canFadeInUiButton = true;
		}
	}

	private int GetItemID()
	{
		int itemID = 0;
		// Slots are counted against the wheel's turn: with 45 degree slots and eight items, an
		// angle of 100 gives 7 - 2 = 5.
		float angle = _wheelRectTransform.localEulerAngles.z;

		itemID = lwItem.Length - 1 - (int)(angle/_anglePerItem);
		// Also records which of the two heart slots was hit, as 0 or 1, for HeartItemIndex.
		if (itemID == _firstHeartItemId) {
			_heartItemIndex = 0;
		} else if (itemID == _secondHeartItemId) {
			_heartItemIndex = 1;
		}

		return itemID;
	}

	private void ResetWheelStatus()
	{
		// The button animator is reset only after the spin has finished, so this is skipped when
		// called mid-spin.
		if(_luckyWheelButtonAnimator.gameObject.activeSelf && !_isRotating)
		{
			_luckyWheelButtonAnimator.SetBool(AnimatorParameterHelper.ItemSelected,false);
			_luckyWheelButtonAnimator.SetTrigger(AnimatorParameterHelper.LuckyWheelReset);
			_luckyWheelButtonAnimator.SetBool(AnimatorParameterHelper.ButtonBlur,false);
		}

		for (int i = 0; i < lwItem.Length;i++) {
			lwItem[i].animator.SetBool(AnimatorParameterHelper.IsBlink,false);
			lwItem[i].background.SetActive(false);
		}
		_arrowRectTranform.localRotation = Quaternion.Euler(Vector3.zero);
	}

	private void UnlockItem()
	{
		// Stops the highlight and any remaining spin coroutines before paying the reward and
		// clearing the wheel visuals.
		StopAllCoroutines();
		ResetWheelStatus();
		// The slot is read again from the angle rather than taken from the pick, so the reward
		// always matches where the wheel stands.
		int itemID = GetItemID();
		LWItem lwItemObject = lwItem[itemID];

		switch (lwItemObject.rewardType)
		{
		case LWItem.RewardType.Revival:
			MySoundManager.Instance.PlaySFXGiftHealth ();
			OnHeartItemPick ();
			AnalyticsManager.Instance.OnLuckyWheelItemPicked (AnalyticsParameters.LuckyWheel.HeartItem, 1);
			break;

		case LWItem.RewardType.Coin:
			// The old total is kept so OnCoinCompleted can count the display up one coin per call;
			// a negative reward that would take the total below zero is clamped to zero.
			_currentCoinValue = GameManager.TotalCoin;
			GameManager.TotalCoin += lwItemObject.rewardAmount;
			if(GameManager.TotalCoin < 0)
			{
				GameManager.TotalCoin = 0;
			}

			UserDataHelper.SaveData();
			OnTurnCompleted();

			coinObject.SetActive(true);
			_coinObjectController.targetRectTrasnform = lwItemObject.rectTransform;
			_coinObjectController.StartMovement();
			// Hide delay grows with the reward, e.g. 20 coins gives 0.5 + 1.0 = 1.5 s.
			Invoke("HideCoinObject", 0.5f + 0.05f * lwItemObject.rewardAmount);

			// Flyers and the pickup sound are used only for positive rewards.
			if(lwItemObject.rewardAmount > 0)
			{
				MySoundManager.Instance.PlaySFXLuckyWheelPickCoin();
				flyerController.SetFlyersType(FlyerController.FlyerType.Coin);
				flyerController.maxNumber = lwItemObject.rewardAmount;
				Invoke ("StartFlying", 0.5f);
			}

			AnalyticsManager.Instance.OnLuckyWheelItemPicked (AnalyticsParameters.LuckyWheel.CoinItem, lwItemObject.rewardAmount);
			break;

		case LWItem.RewardType.Spin:
			// Spin rewards are counted up here through OnSpinCompleted, so the spin animation of
			// endGameTransition is turned off.
			endGameTransition.AllowSpinAnimation = false;

			_currentSpinValue = GameManager.NumberOfSpin;
			GameManager.NumberOfSpin += lwItemObject.rewardAmount;
			if(GameManager.NumberOfSpin < 0)
			{
				GameManager.NumberOfSpin = 0;
			}

			UserDataHelper.SaveData();
			OnTurnCompleted();

			spinObject.SetActive(true);
			_spinObjectController.targetRectTrasnform = lwItemObject.rectTransform;
			_spinObjectController.StartMovement();
			Invoke("HideSpinObject", 0.5f + 0.05f * lwItemObject.rewardAmount);

			if(lwItemObject.rewardAmount > 0)
			{
				endGameTransition.CurrentNumberOfSpin = GameManager.NumberOfSpin;
				MySoundManager.Instance.PlaySFXGiftSpin();
				flyerController.SetFlyersType(FlyerController.FlyerType.Spin);
				flyerController.maxNumber = lwItemObject.rewardAmount;
				Invoke ("StartFlying", 0.5f);
			}

			AnalyticsManager.Instance.OnLuckyWheelItemPicked (AnalyticsParameters.LuckyWheel.SpinItem, lwItemObject.rewardAmount);
			break;
		}

		if(_luckyWheelButtonAnimator.gameObject.activeSelf)
		{
			_luckyWheelButtonAnimator.SetBool(AnimatorParameterHelper.LuckyWheelAllowUserInput,true);
		}
	}

	private void HideSpinObject() {
		_spinObjectController.StartZoomingOut ();
	}

	private void HideCoinObject() {
		_coinObjectController.StartZoomingOut ();
	}

	private void StartFlying()
	{
		flyerController.StartMovement();
	}

	/// <summary>
	/// Coin and spin rewards end the turn: input comes back, buttons are enabled and the heart
	/// streak is reset.
	/// </summary>
	private void OnTurnCompleted()
	{
		_allowUserInput = true;
		EnableUIButton();
		_heartItemPickedCounter = 0;
	}

	/// <summary>
	/// Each call moves the shown coin total one step toward the saved total and stops there.
	/// </summary>
	public void OnCoinCompleted()
	{
		MySoundManager.Instance.PlaySFXGiftCoin ();
		if(_currentCoinValue < GameManager.TotalCoin)
		{
			_currentCoinValue ++;
		}
		coinText.text = _currentCoinValue.ToStringLookup();
	}

	/// <summary>
	/// Like OnCoinCompleted but for spins, and it also re-checks whether the ad button or the spin
	/// button should be shown.
	/// </summary>
	public void OnSpinCompleted()
	{
		if(_currentSpinValue < GameManager.NumberOfSpin)
		{
			MySoundManager.Instance.PlaySFXLuckyWheelCountUp ();
			_currentSpinValue ++;
		}

		OnNumberOfSpinChange();
		spinText.text = spinOnLuckyWheelText.text = _currentSpinValue.ToStringLookup();
	}

	public void OnShopOpened()
	{
		// Reward objects are hidden and flyers switch to unscaled time while the shop is open.
		GameManager.Instance.sceneType = GameManager.SceneType.Shop;
		coinObject.SetActive(false);
		spinObject.SetActive(false);
		flyerController.SetTimeScale (Flyer.TimeScaleType.UnScale);
	}

	public void OnShopClosed()
	{
		GameManager.Instance.sceneType = GameManager.SceneType.EndGame;
		flyerController.SetTimeScale (Flyer.TimeScaleType.Scale);
		// The coin text is reset to the saved total, which can change while the shop is open.
		coinText.text = GameManager.TotalCoin.ToStringLookup();
	}
	#endregion

	#region Unity Ads logic
	public void OnAdsButtonClick()
	{
		if(!LuckyWheelPanel.activeSelf)
		{
			return ;
		}

		MySoundManager.Instance.PlaySFXLuckyWheelTap();

		// Internet Connection
		if(!GameManager.InternetConnection)
		{
			popupBackground.SetActive (true);
			_popupBackgroundCurveFader.OnFadeInFinished.RemoveAllListeners ();
			_popupBackgroundCurveFader.OnFadeInFinished.AddListener (OnInternetConnectionBackgroundFadeInFinished);
			_popupBackgroundCurveFader.StartFading (_buttonAlphaMin, 200f, _buttonFadeDuration, true);
		}
		else if(HZManager.IsIncentivizedAdAvailable("default"))
		{
			// Reward animation is playing.
			if(_isReceivingGift)
			{
				return ;
			}
			adsTipsObject.SetActive(false);
			_adsTipsAnimationPlayed = false;
			// All coroutines stop and input is locked until the ad callbacks and gift animation
			// finish.
			StopAllCoroutines();
			endGameTransition.AllowSpinAnimation = false;
			if (MySoundManager.Instance.MusicOn) {
				MySoundManager.Instance.OnFadeToBGM(0f, 1.5f, Time.deltaTime);
			}
			_allowUserInput = false;
			DisableUIButton();
			HZManager.Instance.ShowIncentivizedAd("default");
			AnalyticsManager.Instance.OnLuckyWheelVideoAdsClicked();
			return ;
		}
		// Unity Ads Open issue
		else
		{
			_allowUserInput = false;
			DisableUIButton();
			popupBackground.SetActive (true);
			_popupBackgroundCurveFader.OnFadeInFinished.RemoveAllListeners ();
			_popupBackgroundCurveFader.OnFadeInFinished.AddListener (OnUnityAdsBackgroundFadeInFinished);
			_popupBackgroundCurveFader.StartFading (_buttonAlphaMin, 200f, 1f, true);
		}
	}

	/// <summary>
	/// Grants the ad reward: numberOfSpinIncrease spins (15 by default) are added and saved right
	/// away.
	/// </summary>
	private void OnIncentivizedVideoCompletedCallback(string adTag = "default")
	{
		endGameTransition.AllowSpinAnimation = false;
		GameManager.NumberOfSpin += numberOfSpinIncrease;
		UserDataHelper.SaveData();
	}

	private void OnHideIncentivizedVideoCallback(string adTag = "default")
	{
		if (MySoundManager.Instance.MusicOn) {
			MySoundManager.Instance.OnFadeToBGM (1f, 2f, -1f);
		}
		// The gift animation starts one second after the ad closes, as the music fades back in.
		Invoke ("PlayGiftAnimation", 1f);
	}

	private void PlayGiftAnimation()
	{
		MySoundManager.Instance.PlaySFXAdsGift ();
		// The gift object is found by tag on every call rather than cached.
		LuckyWheelItemsReferences luckyWheelItemsReferences = GameObject.FindGameObjectWithTag(TagManagement.LuckyWheelItemsReferences).GetComponent<LuckyWheelItemsReferences>();
		luckyWheelItemsReferences.adsGiftObject.SetActive(true);
		luckyWheelItemsReferences.adsGiftScript.ShowNormalGift();
	}

	public void OnPlayedUnityVideoAds()
	{
		// Marks the gift as in progress, locks input and fades the global overlay in before
		// resetting the wheel visuals.
		_isReceivingGift = true;
		_allowUserInput = false;
		DisableUIButton();
		FadingManager.Instance.curveFader.OnFadeInFinished.RemoveAllListeners();
		FadingManager.Instance.curveFader.StartFading(_buttonAlphaMin, 200f, 1f,true);
		ResetWheelStatus();
	}

	#endregion

	#region UI
	public void OnLuckyWheelButtonClick()
	{
		if(!_allowUserInput)
		{
			return ;
		}

		_luckyWheelButtonAnimator.SetBool(AnimatorParameterHelper.ButtonBlur,true);
		RotateWheel();
	}

	public void OnPointerDownOnLuckyWheel()
	{
		if(!_allowUserInput)
		{
			return ;
		}
		// With spins left the ad button is hidden, so a press spins the wheel; with none left it
		// opens the ad flow when ads are enabled.
		if(!adsButton.activeSelf)
		{
			_luckyWheelButtonAnimator.SetBool(AnimatorParameterHelper.ButtonBlur,true);
			RotateWheel();
			EndGamePopup.Instance.fireworkController.PlayLuckyWheelFirework();
		}
		else if(_enableAdsButton)
		{
			OnAdsButtonClick();
		}
	}

	/// <summary>
	/// Runs for the whole spin, lighting the slot under the pointer and playing a tick each time
	/// the pointer crosses into a new slot.
	/// </summary>
	private IEnumerator HighlightItemBackground()
	{
		while(true)
		{
			_currentBlinkedItem = GetItemID();
			if(_currentBlinkedItem != _oldBlinkedItem)
			{
				MySoundManager.Instance.PlaySFXSpinLuckyWheel(1f);
				lwItem[_oldBlinkedItem].background.SetActive(false);
				lwItem[_currentBlinkedItem].background.SetActive(true);
				_oldBlinkedItem = _currentBlinkedItem;
			}
			yield return null;
		}
	}
	#endregion

	private int GetTargetItemID()
	{
		// A forced slot set by the tutorial tap wins once and skips the weighted pick and the
		// frequency update.
		if(_manual)
		{	
			_manual = false;
			return _manualItemId;
		}	

		int itemID = 0;

		// System Manage Frequencies
		float randomValue = UnityEngine.Random.value;

		// Tutorial
		if (TutorialManager.Instance.TutorialLuckyWheelPlaying) {
			itemID = _firstHeartItemId;
		} 
		// End Tutorial
		else {
			// Weighted pick: with eight equal weights of 0.125 the totals are 0, 0.125, 0.25 and
			// so on, and a roll of 0.3 picks slot 2, the highest total below the roll; a roll of
			// exactly 0 matches nothing and leaves slot 0.
			_frequenciesStacker[0] = 0f;
			
			for (int i = 1; i < _frequenciesStacker.Length; i++) {
				_frequenciesStacker[i] = _frequenciesStacker[i - 1] + _itemFrequencies[i - 1];
			}

			for(int i = _frequenciesStacker.Length - 1; i >= 0; i--){
				if(randomValue > _frequenciesStacker[i]){
					itemID = i;
					break;
				}
			}

			// Landing on any non-heart slot ends the heart streak.
			if(itemID != _firstHeartItemId && itemID != _secondHeartItemId){
				HeartItemPickedCounter = 0;
			}

			// Every non-tutorial pick lowers both heart weights by 0.025, so within one enable the
			// heart odds fall spin by spin until OnEnable resets them.
			UpdateItemFrequencies(0);
		}

		return itemID;
	}
	
	public void OnNumberOfSpinChange()
	{
		if (GameManager.NumberOfSpin <= 0) {
			if (!_adsTipsAnimationPlayed) {
				adsTipsObject.SetActive (true);
				adsTipsFader.StartFading (_buttonAlphaMin, _buttonAlphaMax, _buttonFadeDuration, true);
				_adsTipsAnimationPlayed = true;
			}
			// No spins left: the spin button and turn count hide and the ad button shows; ads stay
			// disabled mid-spin until EnableUIButton runs.
			luckyWheelButton.SetActive(false);
			endGameTransition.numberOfTurnText.gameObject.SetActive(false);
			adsButton.SetActive(true);
			if(!_isRotating)
			{
				_enableAdsButton = true;
			}
		}
		else {
			// Spins available again: the tips fade out if they had faded in, and the spin button
			// returns.
			if (adsTipsObject.activeInHierarchy && _adsTipsAnimationPlayed) {
				adsTipsFader.StartFading (_buttonAlphaMax, _buttonAlphaMin, _buttonFadeDuration, false);
				_adsTipsAnimationPlayed = false;
			}
			luckyWheelButton.SetActive(true);
			endGameTransition.numberOfTurnText.gameObject.SetActive(true);
			adsButton.SetActive(false);
			_enableAdsButton = false;
		}
	}

	#region Revival Items
	/// <summary>
	/// The flag is set before ExitLuckyWheel so that exit keeps the incremented streak.
	/// </summary>
	private void OnHeartItemPick()
	{
		_heartItemPicked = true;
		_heartItemPickedCounter ++;

		ExitLuckyWheel ();

		// Other
		endGameTransition.StopNotifyingLeaderBoardButton();
		EndGamePopup.Instance.uiEndGameFireWorkControllerScript.Interactable = false;

		if (adsTipsObject.activeInHierarchy) {
			adsTipsFader.StartFading (_buttonAlphaMax, _buttonAlphaMin, _buttonFadeDuration, false);
		}
		if(_autoRevive)
		{
			PlayHeartAnim ();
		}
		else {
			// In the tutorial the player handles the gift; once the tutorial reports it, auto
			// revive is turned back on for later picks.
			if (TutorialManager.Instance.PlayerHasGotRevivalGift ()) {
				_autoRevive = true;
			}
		}
	}

	private void PlayHeartAnim()
	{
		DisableUIButton();
		EndGamePopup.Instance.fireworkController.PlayLuckyWheelFirework();
		heartObject.SetActive (true);
		_heartObjectScript.StartMovement ();
	}

	public void OnHeartZoomedIn()
	{
		MainGameManager.Instance.OnRevivalGame ();
	}

	public void OnHeartAnimPlayed()
	{
		MainGameManager.Instance.ChangeSceneComponent.Revive ();
	}

	public void OnHideEndGamePopUP()
	{
		if(!LuckyWheelPanel.activeSelf)
		{
			return ;
		}

		StopAllCoroutines();
		ResetWheelStatus();
	}
	#endregion

	/// <summary>
	/// Input locks and button fade-out for the duration of a spin, with the internet check paused.
	/// </summary>
	private void OnRotating(){
		GameManager.Instance.internetDetectorScript.autoRun = false;
		_isRotating = true;
		DisableUIButton();
		FadeOutUIButton();
	}

	private void OnRotated(){
		GameManager.Instance.internetDetectorScript.autoRun = true;
		if(_canFadeInUiButton){
			FadeInUIButton();
		}
	}

	public void DisableUIButton(){
		_allowUserInput = false;
		_enableAdsButton = false;
		// Cancels pending re-enable and fade-in calls from StartCircleBlink so they cannot undo
		// this lock.
		CancelInvoke ("EnableUIButton");
		CancelInvoke ("FadeInUIButton");
		for(int i = 0; i < _uiButton.Length; i++){	
			_uiButton [i].interactable = false;
			_uiBtnImages[i].raycastTarget = false;
		}
	}

	/// <summary>
	/// Re-enables the buttons and sets ads by spin count, but does not restore _allowUserInput;
	/// OnTurnCompleted does that.
	/// </summary>
	public void EnableUIButton(){

		if(GameManager.NumberOfSpin <= 0){
			_enableAdsButton = true;
		}
		else{
			_enableAdsButton = false;
		} 

		for(int i = 0; i < _uiButton.Length; i++){	
			_uiButton [i].interactable = true;
			_uiBtnImages [i].raycastTarget = true;
		}
	}

	private void FadeInUIButton(){
		if(endGameTransition.IsTutorialLuckyWheel){
			return ;
		}

		if (uiButtonReference == null) {
			return ;
		}

		shopNotificationScript.ShowNotification();

		// Only active buttons are faded and scaled in; the ad tips fade in once when spins are at
		// zero.
		for (int i = 0; i < uiButtonReference.Length; i++) {
			if(uiButtonReference[i].activeSelf)
			{
				_uiBtnReferenceCurveFaders [i].StartFading (_buttonAlphaMin, _buttonAlphaMax, _buttonFadeDuration, true);
				_uiBtnReferenceCurveScaler [i].StartScaleAction ();
			}
		}

		if (GameManager.NumberOfSpin <= 0 && !_adsTipsAnimationPlayed) {
			adsTipsFader.StartFading (_buttonAlphaMin, _buttonAlphaMax, _buttonFadeDuration, true);
			_adsTipsAnimationPlayed = true;
		}
	}

	private void FadeOutUIButton(){
		if(endGameTransition.IsTutorialLuckyWheel){
			return ;
		}

		if (uiButtonReference == null) {
			return ;
		}

		shopNotificationScript.HideNotification();

		for (int i = 0; i < uiButtonReference.Length; i++) {
			// While the circle blink runs, buttons are not faded out.
			if(uiButtonReference[i].activeSelf && !_isCircleBlinking)
			{
				_uiBtnReferenceCurveFaders [i].StartFading (_buttonAlphaMax, _buttonAlphaMin, _buttonFadeDuration, false);
			}
		}
	}

	public void ExitLuckyWheel()
	{
		if(!LuckyWheelPanel.activeSelf)
		{
			return ;
		}
	
		// Clears the heart streak unless the exit comes straight from a heart pick, in which case
		// only the flag is consumed.
		if (!_heartItemPicked) {
			HeartItemPickedCounter = 0;
		} else {
			_heartItemPicked = false;
		}

		endGameTransition.IsLerpingNumberOfSpin = false;
		_allowUserInput = false;
		this.StopAllCoroutines ();
		AchievementManager.Instance.OnExitAchevement();
		// The reward objects are hidden one second later so their animations can finish.
		Invoke ("HideLuckyWheelItem", 1f);
		flyerController.OnExit();

		for (int i = 0; i < lwItem.Length; i++) {
			lwItem [i].fx.SetActive (false);
		}
	}

	private void HideLuckyWheelItem() {
		// Pending zoom-out calls are cancelled because the objects are being hidden directly.
		CancelInvoke ("HideSpinObject");
		CancelInvoke ("HideCoinObject");
		coinObject.SetActive(false);
		spinObject.SetActive(false);
	}

	/// <summary>
	/// Lights each slot in turn from the last index down, 0.04 s on and 0.04 s off, then clears the
	/// flag that FadeOutUIButton checks.
	/// </summary>
	private IEnumerator CircleBlink()
	{
		_isCircleBlinking = true;
		float delayTime = 0.04f;

		for (int i = lwItem.Length - 1; i >= 0; i--) {
			lwItem [i].background.SetActive (true);
			if (i <= (lwItem.Length - 1)) {
				lwItem [i].fx.SetActive (true);
			}
			yield return new WaitForSeconds (delayTime);
			lwItem [i].background.SetActive (false);
			if (i <= (lwItem.Length - 1)) {
				lwItem [i].fx.SetActive (false);
			}
			yield return new WaitForSeconds (delayTime);
		}

		_isCircleBlinking = false;
	}

	public void StartCircleBlink()
	{
		if (!LuckyWheelPanel.activeSelf) {
			return ;
		}
		// Fade-in and enable are scheduled even if a blink is already running; DisableUIButton
		// cancels them if a spin starts first.
		Invoke ("FadeInUIButton", 0.1f);
		Invoke ("EnableUIButton", 0.5f);
		if(!_isCircleBlinking)
		{
			MySoundManager.Instance.PlaySFXLuckyWheelCircleBlink ();
			StartCoroutine("CircleBlink");
		}
	}

	public void StopCircleBlink()
	{
		if (!LuckyWheelPanel.activeSelf) {
			return ;
		}
		if(_isCircleBlinking)
		{
			_isCircleBlinking = false;
			this.StopCoroutine ("CircleBlink");
		}	
	}

	public void OnInternetConnectionBackgroundFadeInFinished()
	{
		MySoundManager.Instance.PlaySFXNoInternetConnectionPopup ();
		internetConnectionPanel.SetActive (true);
		_internetConnectionAnimator.SetTrigger(AnimatorParameterHelper.PopupsAppear);
	}

	public void OnUnityAdsBackgroundFadeInFinished()
	{
		MySoundManager.Instance.PlaySFXNoInternetConnectionPopup ();
		unityAdsRetryPopupPanel.SetActive (true);
		_unityAdsRetryPopupAnimator.SetTrigger(AnimatorParameterHelper.PopupsAppear);
	}

	// Invoked by gift animation at middle frame.
	public void OnItemAnimPlayed()
	{
		// Hides the coin object first if both are shown; the spin object is hidden only when the
		// coin object is not.
		if (coinObject.activeSelf) {
			coinObject.SetActive(false);
		} else if (spinObject.activeSelf) {
			spinObject.SetActive (false);
		}
	}

	#region Customize Heart Frequency
	/// <summary>
	/// Restores each slot weight from its inspector value, allocating the array if OnEnable runs
	/// before Start.
	/// </summary>
	private void GetBaseFrequencies()
	{
		if(_itemFrequencies == null){
			_itemFrequencies = new float[lwItem.Length];
		}

		for(int i = 0; i < lwItem.Length; i++){
			_itemFrequencies[i] = lwItem[i].BaseFrequency;
		}
	}
	private void UpdateItemFrequencies(int rule)
	{	
		// Rule 0 moves 0.025 of weight away from each heart, rule 1 adds 0.025 to each heart and
		// rule 2 adds 0.04; other rules do nothing.
		if(rule < 0 || rule > 2){
			return ;
		}

		float lossFrequency = 0f;
		switch(rule)
		{
		case 0:
			lossFrequency = 0.025f;
			break;

		case 1:
			lossFrequency = -0.025f;
			break;

		case 2:
			lossFrequency = -0.04f;
			break;

		default:
			lossFrequency = 0.025f;
			break;
		}

		// The second heart is copied from the first, so both hearts end with the same weight.
		_itemFrequencies[_firstHeartItemId] -= lossFrequency;
		_itemFrequencies[_secondHeartItemId] = _itemFrequencies[_firstHeartItemId];

		// The heart change is split across the six other slots, e.g. rule 0 adds 0.05 / 6, about
		// 0.0083, to each; with eight slots the total weight stays the same.
		float decreaseVal = (2 * lossFrequency) / 6f;	

		for(int i = 0; i < _itemFrequencies.Length; i++){
			if(i == _firstHeartItemId || i == _secondHeartItemId){
				continue;
			}	

			_itemFrequencies[i] += decreaseVal;	
		}
	}
	#endregion

	public void StartSwingLuckyWheel(){
	}

	public void StopSwingLuckyWheel(){
	}

	public void SetHighLight()
	{
		for (int i = lwItem.Length - 1; i >= 0; i--) {
			lwItem [i].background.SetActive (true);
		}
			
		// Can run before Start has cached the button animator, so it is fetched here when missing.
		if(_luckyWheelButtonAnimator == null)
		{
			_luckyWheelButtonAnimator = luckyWheelButton.GetComponent<Animator>();
		}
		_luckyWheelButtonAnimator.SetBool(AnimatorParameterHelper.ButtonBlur,true);
	}
}
