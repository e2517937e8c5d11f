/*
 * Runs the double-coins popup: enabling it takes over the main coin label, starts the countdown
 * ring and effects, and registers for rewarded-video events. The completed event credits the
 * level's coins to the total, and the hide event starts a one-second count-up of the label, after
 * which the popup closes. The countdown, the count-up and a skip all end in OnDisappear, whose
 * deactivation triggers OnDisable to unregister, unpause and restore the coin display.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoubleCoinsHandler : MonoBehaviour
{
    public Text mainGameCoinText, doubleCoinText, rewardCoinText;
    public RectTransform plusImageRectTransform;
    public Animator doubleCoinsAnimator;

    private float _lerpDuration = 1; //in seconds
    private float _digitSize = 50;
    private float _padingPos = 20;
    private bool _isLerping;
    private float _lerpElapsedTime;
    private int _counter;
    private int _initialCoinsValue, _currentCoinsValue, _oldCoinsValue;
    private CircleCounDown _circleCountDown;
    private DoubleCoinsEffectController _effectController;
    private int _skipCounter;
    private bool _allowSkipDoubleCoins = true;
    private bool _allowSkipTimer;

    private float _skipDuration = 5; //in seconds
    private float _skipElapsedTime;

    void Awake()
    {
        _circleCountDown = this.GetSafeComponent<CircleCounDown>();
        _effectController = this.GetSafeComponent<DoubleCoinsEffectController>();
    }

    void OnEnable()
    {
        // HZManager keeps one static slot per event, so this replaces any earlier handler;
        // OnDisable clears both.
        HZManager.SetOnIncentivizedVideoCompletedEvent(OnIncentivizedVideoCompletedCallback);

        HZManager.SetOnHideIncentivizedVideoEvent(OnHideIncentivizedVideoCallback);
        _lerpElapsedTime = 0;
        _skipElapsedTime = 0;
        _isLerping = false;
        _allowSkipTimer = false;
        if (MainGameDisplay.Instance != null)
        {
            // All three values start at the stored total, so the count-up adds _counter on top of
            // it.
            _initialCoinsValue = _currentCoinsValue = _oldCoinsValue = GameManager.TotalCoin;
            mainGameCoinText = MainGameDisplay.Instance.coinUIDisplay.CoinDisplay;
            // Turned off while this popup writes to its label; OnDisable turns it back on.
            MainGameDisplay.Instance.coinUIDisplay.enabled = false;
        }
        _circleCountDown.enabled = true;
        if (MainGameManager.Instance != null)
        {
            doubleCoinText.text = MainGameManager.Coin.ToStringLookup();
        }
        _effectController.PlayAllEffects();
        doubleCoinsAnimator.SetTrigger("Appear");
        _skipCounter = 0;
        _allowSkipDoubleCoins = true;
    }

    void OnDisable()
    {
        HZManager.SetOnIncentivizedVideoCompletedEvent(null);
        HZManager.SetOnHideIncentivizedVideoEvent(null);
        if (MainGameManager.Instance != null)
        {
            MainGameManager.Instance.PauseGame(false);
        }
        if (MainGameDisplay.Instance != null)
        {
            MainGameDisplay.Instance.coinUIDisplay.enabled = true;
        }
        _effectController.StopAllEffects();
    }

    // Update is called once per frame
    void Update()
    {
        // After a video is requested, skipping stays blocked for five unscaled seconds and is then
        // allowed again.
        if (_allowSkipTimer)
        {
            if (_skipElapsedTime < _skipDuration)
            {
                _skipElapsedTime += Time.unscaledDeltaTime;
            }
            else
            {
                _allowSkipTimer = false;
                _skipElapsedTime = 0;
                _allowSkipDoubleCoins = true;
            }
        }
        // The count-up only runs once the ad's hide event has set _isLerping.
        if (!_isLerping || MainGameManager.Instance == null)
            return;

        if (_lerpElapsedTime < _lerpDuration)
        {
            _lerpElapsedTime += Time.unscaledDeltaTime;
            if (_lerpElapsedTime > _lerpDuration)
            {
                _lerpElapsedTime = _lerpDuration;
            }
            // The clamp above makes the last step land exactly on the target. Example: _counter
            // 40, 0.5 s elapsed gives initial + 20; at 1 s it gives initial + 40.
            _currentCoinsValue = _initialCoinsValue + (int)(_lerpElapsedTime / _lerpDuration * _counter);
            mainGameCoinText.text = _currentCoinsValue.ToStringLookup();
            // The sound plays only when the integer value changes, not every frame.
            if (_currentCoinsValue != _oldCoinsValue)
            {
                _oldCoinsValue = _currentCoinsValue;
                MySoundManager.Instance.PlaySFXGiftCoin();
            }
        }
        else
        {
            _lerpElapsedTime = 0;
            OnDisappear();
        }
    }

    private void OnIncentivizedVideoCompletedCallback(string adTag = HZManager.DefaultTag)
    {
        // Clearing the slot makes a repeated completion report a no-op.
        HZManager.SetOnIncentivizedVideoCompletedEvent(null);
        HZManager.CanShowDoubleCoins = false;
        // The total is credited here, before the count-up displays it.
        _counter = MainGameManager.Coin;
        GameManager.TotalCoin += _counter;
    }

    private void OnHideIncentivizedVideoCallback(string adTag = HZManager.DefaultTag)
    {
        HZManager.SetOnHideIncentivizedVideoEvent(null);
        _isLerping = true;
        // The reward label shows _counter * 2, and the plus icon moves left by the digit count of
        // that text: 3 digits gives x = -(3 * 50 - 20) = -130.
        var cointValue = _counter * 2;
        rewardCoinText.text = cointValue.ToStringLookup();
        int digitNumber = cointValue.ToStringLookup().Length;
        var localPos = plusImageRectTransform.localPosition;
        localPos.x = (digitNumber * _digitSize - _padingPos) * -1;
        plusImageRectTransform.localPosition = localPos;
        doubleCoinsAnimator.SetTrigger("FadeOutReward");
    }

    public void OnSkipDoubleCoins()
    {
        // The pre-increment makes the first call after each enable do nothing; a second or later
        // call closes the popup only while skipping is allowed.
        if (++_skipCounter <= 1 || !_allowSkipDoubleCoins)
            return;
        OnDisappear();
    }

    public void OnDisappear()
    {
        // Deactivating triggers OnDisable, which unregisters the ad events, unpauses the game and
        // restores the coin display.
        this.gameObject.SetActive(false);
        if (MainGameManager.Instance != null)
        {
            MainGameManager.Instance.playerManager.OnResumeFromAds();
        }
    }

    public void PlayIncentivizedVideo()
    {
        // Stops the ring so it cannot close the popup during the ad. Skipping is blocked and its
        // timer started even when no ad is available.
        _circleCountDown.enabled = false;
        MySoundManager.Instance.PlaySFXTapButton();
        _allowSkipDoubleCoins = false;
        _allowSkipTimer = true;
        if (HZManager.IsIncentivizedAdAvailable())
        {
            HZManager.Instance.ShowIncentivizedAd();
        }
        AnalyticsManager.Instance.OnDoubleCoinsClicked();
    }
}
