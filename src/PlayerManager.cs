/*
 * Drives the player character each frame: a hand-computed jump arc, bouncing on spring obstacles,
 * spinning on a swing rope, and a death and revival sequence. Collision reports come in through
 * the public PlayerHit methods and the pet trigger. They set flags such as _isGrounded,
 * _isStandObstacle and _isSpinCling, and the next Update acts on them. After death, Update counts
 * down _delayChangeScene and then shows an interstitial, the double-coins panel, or ends the game.
 * The ad-hide callback is registered in OnEnable and cleared in OnDisable, and it finishes the
 * same end-of-run flow.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(ControllerNonPhysic2D))]
public class PlayerManager : MonoBehaviour {

    public bool IsSpinCling
    {
        get
        {
            return _isSpinCling;
        }
    }

    public bool IsFollowPet { get; private set; }

    public bool IsPlayerDied
    {
        get
        {
            return _isDied;
        }
    }

    /// <summary>
    /// Write-only input flag. Update reads it once and clears it on any frame that runs past the
    /// pause and revival checks, so a tap only acts on the next such frame.
    /// </summary>
    public bool TouchJump
    {
        set
        {
            _touchJump = value;
        }
    }

    /// <summary>
    /// Becomes true five seconds after an interstitial is shown. OnResumeFromAds and the ad-hide
    /// callback clear it again.
    /// </summary>
    public bool AllowSkipInterstitial
    {
        get
        {
            return _allowSkipInterstitial;
        }
    }


    public GameObject fxRevivalPS;
    public GameObject fxLandingPS;
    public GameObject fxColliderObstaclePS;
    public GameObject fxColliderRingFirePS;
    public GameObject fxSpeedTrailPrefab;
    public GameObject fxTheatreLightingPrefab;

    /// <summary>
    /// Seconds to wait after a falling death body reaches the ground before the end-of-run flow
    /// starts.
    /// </summary>
    private const float _changeSceneDurationAfterDied = 1.2f;

    private AutoChangeTheatreLightColor _theatreLightingScript;
    private TrailFxController _trailSpeedFx;
    private QuadBezierAction _revivalAction;

    private ControllerNonPhysic2D _controller2D;
    private PetManager _pet;
    private Animator _animator;
    private float _randomChoiceAnim;
    private float _delayChangeScene;
    /// <summary>
    /// These three defaults are replaced in Start with the CharacterManager values.
    /// </summary>
    private float _jumpSpringDoubleFactor = 2f;
    private float _jumpSpringNormalFactor = 0.8f;
    private float _jumpSpinFactor = 1.2f;
    private bool _isUpdate;
    private bool _isGrounded;
    private bool _isJumped;
    private bool _isSpinned;
    private bool _isDied;
    private bool _isSpinCling;
    private bool _isFallDied;
    private bool _isDiedOnRingFire;
    private bool _isStandObstacle;
    private bool _isStandObstacleDouble;
    private bool _isStandPet;
    private float _currentSpeedSpinFactor = 0f;

    /// <summary>
    /// Anchor for the current contact: the landing spot on the pet or an obstacle, or the rope
    /// pivot while spinning. The rope spin positions the player relative to it.
    /// </summary>
    private Vector3 _groundPos;
    /// <summary>
    /// Counts spring bounces in a row. Every third one plays a laugh and the speed trail, and the
    /// counter is cleared on the pet or a rope.
    /// </summary>
    private int _springJumpCounter;
    private bool _touchJump;

    private float _jumpHeight;
    private float _timeToJumpApex;
    private float _gravity;
    private float _jumpVelocity;

    private Vector3 _velocity;
    /// <summary>
    /// Seconds since the current jump began. The vertical velocity is computed from it directly
    /// instead of being integrated.
    /// </summary>
    private float _deltaTimeJump;
    private float _initVelJump;
    /// <summary>
    /// Stays false until the first pet contact, so the spawn landing plays no landing animation or
    /// effect.
    /// </summary>
    private bool _isSpawned;
    private bool _isScreenshotTaked;
    private Vector3 _playerDiedPos = Vector3.zero;

    private bool _allowSkipInterstitial;
    private float _skipElapsedTime;
    private bool _allowSkipTimer;
    /// <summary>
    /// Seconds after an interstitial is shown before skipping is allowed.
    /// </summary>
    private readonly float _skipDelayTime = 5f;


    /// <summary>
    /// Resets the animator parameters and state flags. _randomChoiceAnim is still 0 here because
    /// Start sets it later.
    /// </summary>
    public void Awake()
    {
        _animator = GetComponent<Animator>();
        _animator.enabled = true;

        _isSpawned = false;

        // Move takes the per-frame displacement that Update computes during a jump.
        _controller2D = GetComponent<ControllerNonPhysic2D>();
        _animator.SetBool(AnimatorParameterHelper.PlayerJumper, false);
        _animator.SetBool(AnimatorParameterHelper.PlayerLanding, false);
        _animator.SetBool(AnimatorParameterHelper.PlayerStandDoubleSpring, false);
        _animator.SetBool(AnimatorParameterHelper.PlayerDied, false);
        _animator.SetBool(AnimatorParameterHelper.PlayerGroundDied, false);
        _animator.SetBool(AnimatorParameterHelper.PlayerRevival, false);
        _animator.SetFloat(AnimatorParameterHelper.PlayerHeight, 100f);
        _animator.SetFloat(AnimatorParameterHelper.PlayerChoiceRandom, _randomChoiceAnim);

        _isUpdate = false;
        _isStandObstacle = false;
        _isStandObstacleDouble = false;
        _isStandPet = false;
        _isGrounded = true;
        _isJumped = false;
        _isSpinned = false;
        _isDied = false;
        _isSpinCling = false;
        _isFallDied = false;
        _isDiedOnRingFire = false;
        _isScreenshotTaked = false;

        _springJumpCounter = 0;
    }

    /// <summary>
    /// Returns the theatre light to its pool and unregisters the ad callback, so a disabled player
    /// gets no ad-hide events.
    /// </summary>
    private void OnDisable()
    {
        if (_theatreLightingScript != null)
        {
            _theatreLightingScript.gameObject.Recycle();
            _theatreLightingScript = null;
        }

        HZManager.SetOnHideInterstitialAdEvent(null);
    }

    /// <summary>
    /// Reads the tuning from CharacterManager and derives the jump constants from height and apex
    /// time.
    /// </summary>
    private void Start()
    {
        _randomChoiceAnim = 0f;
        _currentSpeedSpinFactor = CharacterManager.Instance.maxSpeedSpinFactor;

        _jumpSpringDoubleFactor = CharacterManager.Instance.jumpSpringDoubleFactor;
        _jumpSpringNormalFactor = CharacterManager.Instance.jumpSpringNormalFactor;
        _jumpSpinFactor = CharacterManager.Instance.jumpSpinFactor;
        _jumpHeight = CharacterManager.Instance.jumpMaxHeight;
        _timeToJumpApex = CharacterManager.Instance.timeToJumpApex;

        _groundPos = transform.position;

        // Solves h = ½·g·t² for g, negated. For example, a height of 2 and an apex time of 0.5
        // give g = -16.
        _gravity = -(2 * _jumpHeight) / Mathf.Pow(_timeToJumpApex, 2);

        // v = |g|·t. With the numbers above this is 16·0.5 = 8, the launch speed that peaks
        // exactly at _jumpHeight after _timeToJumpApex.
        _initVelJump = Mathf.Abs(_gravity) * _timeToJumpApex;
        _jumpVelocity = _initVelJump;

        _deltaTimeJump = 0f;

        if (_theatreLightingScript == null)
        {
            // The light is placed at the player's x and at a fixed floor height, and it is not
            // parented, so it does not follow the player.
            Vector3 theatreLightingPos = transform.position;
            theatreLightingPos.y = -0.195f;

            GameObject theatreLightGo = fxTheatreLightingPrefab.Spawn();
            theatreLightGo.transform.position = theatreLightingPos;
            theatreLightGo.transform.localScale = Vector3.one;

            _theatreLightingScript = theatreLightGo.GetComponent<AutoChangeTheatreLightColor>();
        }

        // The pet moves at the character's configured speed. Update uses the same value as the
        // player's horizontal speed in the air.
        _pet = MainGameManager.Instance.petManager;
        _pet.Speed = CharacterManager.Instance.speedMovement;

        // Show Fx speed depend on quality level, 0 means very low
        if (QualitySettings.GetQualityLevel() <= GameManager.QualityLevelDisableEffect)
        {
            _trailSpeedFx = null;
        }
        else
        {
            // The trail is parented to the player, 0.8 units above its origin.
            GameObject speedFx = fxSpeedTrailPrefab.Spawn(this.transform);
            speedFx.transform.localPosition = new Vector3(0f, 0.8f, 0f);
            speedFx.transform.localScale = Vector3.one;

            _trailSpeedFx = speedFx.GetComponent<TrailFxController>();
        }

        IsFollowPet = true;
    }

    private void OnEnable()
    {
        // Route interstitial-hide events to this player for as long as it is enabled.
        var onHideAdAction = new HZManager.OnHideInterstitialAdEventHandler(OnHideInterstitialAdCallback);
        HZManager.SetOnHideInterstitialAdEvent(onHideAdAction);
    }

    /// <summary>
    /// Order matters. The skip timer runs first, before the early returns, because after death
    /// _isUpdate is false and the timer must still count. Next come the death handling, the revival
    /// flight, the jump start (spring bounce, rope release or tap), the air motion, the rope spin
    /// or rotation easing, and finally the gap check.
    /// </summary>
    private void Update()
    {
        // Handle skip interstitial
        if (_allowSkipTimer)
        {
            if (_skipElapsedTime < _skipDelayTime)
            {
                _skipElapsedTime += Time.deltaTime;
            }
            else
            {
                _allowSkipTimer = false;
                _skipElapsedTime = 0f;

                _allowSkipInterstitial = true;
            }
        }

        // Control player
        if (!gameObject.activeSelf)
        {
            return;
        }

        // _isUpdate is false until OnPlayGame or OnRevivalJumping, and it becomes false again once
        // the post-death delay has expired.
        if (!_isUpdate)
        {
            return;
        }

        if (MainGameManager.GamePause)
        {
            return;
        }

        // While dead, the world is stopped and only the fall, the countdown and the end-of-run
        // choice run. The return at the end skips all movement.
        if (_isDied)
        {
            MainGameManager.GameSpeed = 0f;

            _animator.SetBool(AnimatorParameterHelper.PlayerDied, _isDied);
            // _isFallDied is set by OnFallGroundAfterDiedEvent. The body eases toward y = -0.3 and
            // counts as landed once it passes -0.2, before the lerp finishes.
            if (_isFallDied)
            {
                Vector3 fallPos = _playerDiedPos;
                fallPos.y = -0.3f;
                if (transform.position.y > -0.2f)
                {
                    float fallSpeed = 15f;
                    transform.position = Vector3.Lerp(transform.position, fallPos, fallSpeed * Time.deltaTime);
                    transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.identity, fallSpeed * Time.deltaTime);
                }
                else
                {
                    OnDiedHitGround();

                    _isFallDied = false;
                    // Replaces the 6-second delay set in OnDied, so the scene change comes 1.2 s
                    // after the body lands.
                    _delayChangeScene = _changeSceneDurationAfterDied;
                }
            }

            // Delay change to new scene when died
            _delayChangeScene -= Time.deltaTime;

            // A one-time screenshot near the end of the delay, only for runs over 5 points that
            // did not set a new best. _isScreenshotTaked resets only in OnPlayerRevival.
            if (MainGameManager.Score > 5 && _delayChangeScene <= 1f && !MainGameManager.HasNewBest && !_isScreenshotTaked)
            {
                _isScreenshotTaked = true;
                MainGameManager.Instance.fbConnect.OnTakeScreenshot(false);
            }

            if (_delayChangeScene <= 0f)
            {
                // Clearing _isUpdate makes this block run only once. From then on only the skip
                // timer keeps running.
                _isUpdate = false;

                // The interstitial is tried first, then the double-coins panel, then EndGame.
                // After an interstitial, the hide callback picks the next step.
                if (this.CanShowInterstitial())
                {
                    HZManager.Instance.ShowInterstitialAd();

                    _skipElapsedTime = 0f;
                    // Starts the five-second count at the top of Update toward
                    // AllowSkipInterstitial.
                    _allowSkipTimer = true;
                }
                else if (this.CanShowDoubleCoinsPopup())
                {
                    ShowDoubleCoinsPanel();
                }
                else
                {
                    MainGameManager.Instance.EndGame();
                }
            }

            return;
        }

        // Revival
        if (_revivalAction != null)
        {
            // Revival action
            bool isFinishedRevival = _revivalAction.Update(Time.deltaTime);
            if (isFinishedRevival)
            {
                OnRevivalReady();

                _revivalAction = null;
                // Snap exactly onto the pet in case the action leaves the player slightly off.
                this.transform.position = _pet.transform.position;
            }

            return;
        }

        // A spring landing set this flag. The bounce starts on the next frame and OnJump clears
        // the flag again.
        if (_isStandObstacle)
        {
            float currentGameSpeed = MainGameManager.GameSpeedNormal;
            _deltaTimeJump = 0f;

            if (_isStandObstacleDouble)
            {
                // The launch speed scales with the spring factor. A factor of 2 doubles the speed,
                // so the rise is twice as long and four times as high, and the game speed is
                // raised to GameSpeedDouble.
                _jumpVelocity = _initVelJump * _jumpSpringDoubleFactor;

                currentGameSpeed = MainGameManager.GameSpeedDouble;

                _animator.SetBool(AnimatorParameterHelper.PlayerStandDoubleSpring, true);

                MySoundManager.Instance.PlaySFXPlayerLaughOnDoubleSpring();
            }
            else
            {
                _jumpVelocity = _initVelJump * _jumpSpringNormalFactor;
                currentGameSpeed = MainGameManager.GameSpeedNormal;

                _animator.SetBool(AnimatorParameterHelper.PlayerStandDoubleSpring, false);
            }

            // A new random value lets the animator pick a bounce variant.
            _randomChoiceAnim = UnityEngine.Random.Range(0f, 1f);
            _animator.SetFloat(AnimatorParameterHelper.PlayerChoiceRandom, _randomChoiceAnim);

            _animator.SetBool(AnimatorParameterHelper.PlayerJumper, true);
            _animator.SetTrigger(AnimatorParameterHelper.PlayerSpring);

            _springJumpCounter++;

            if (_springJumpCounter >= 3)
            {
                _springJumpCounter = 0;

                if (!_isStandObstacleDouble)
                {
                    // Laugh sound effect on bounce jump
                    MySoundManager.Instance.PlaySFXRandomPlayerLaugh();
                }

                if (_trailSpeedFx != null)
                {
                    _trailSpeedFx.ShowTrailFx();
                }
            }

            OnJump(currentGameSpeed);
        }
        else
        {
            // A tap only acts when grounded, which covers standing on the pet and clinging to the
            // rope.
            if (_isGrounded && _touchJump && !MainGameManager.GamePause)
            {
                _animator.SetBool(AnimatorParameterHelper.PlayerJumper, true);

                if (_isSpinCling)
                {
                    if (transform.rotation.eulerAngles.z > 180f)
                    {
                        if (transform.rotation.eulerAngles.z < 15f)
                        {
                            _isDiedOnRingFire = false;
                            OnDied();
                            return;
                        }
                    }

                    // Release swing rope
                    MySoundManager.Instance.PlaySFXPlayerReleaseRope();

                    // Rotates straight down by the player's z angle to get the release direction.
                    // For example, at 90° (0,-1) becomes (1,0), and at 180° it becomes (0,1).
                    float releaseAngle = Mathf.Deg2Rad * transform.rotation.eulerAngles.z;
                    Vector3 releaseVector = RotateVectorAroundAxisZ(Vector3.down, releaseAngle).normalized;
                    // An upward release adds height in proportion to its y part and to the
                    // remaining spin speed. For example, at 180° with full spin speed the launch
                    // is _initVelJump·_jumpSpinFactor·2.
                    if (releaseVector.y >= 0)
                    {
                        // Up ward
                        _jumpVelocity = (_initVelJump * _jumpSpinFactor) * (1f + releaseVector.y * _currentSpeedSpinFactor / CharacterManager.Instance.maxSpeedSpinFactor);
                    }
                    else
                    {
                        // Down ward
                        _jumpVelocity = 0f;
                        // A downward release starts the arc from zero vertical speed, so the
                        // player only falls.
                        _deltaTimeJump = 0f;
                        _velocity.y = 0f;
                    }

                    // The horizontal game speed scales the same way with the x part of the release
                    // direction. A release pointing backward gives less than the base spin speed.
                    float releaseSpeedFactor = MainGameManager.GameSpeedNormal * CharacterManager.Instance.speedSpinFactor * (1f + releaseVector.x * _currentSpeedSpinFactor / CharacterManager.Instance.maxSpeedSpinFactor);
                    _animator.SetTrigger(AnimatorParameterHelper.PlayerReleaseSpin);
                    OnJump(releaseSpeedFactor);

                    _pet.OnPlayerReleaseSpin();

                    int addScore = CharacterManager.Instance.scoreOverSwingRope;
                    // The score popup appears just to the right of the rope pivot.
                    Vector3 fxPos = _groundPos;
                    fxPos.x += 0.5f;
                    fxPos.z = 0f;

                    MainGameManager.Score += addScore;
                    ScoreFXManager.Instance.CreateScoreFX(fxPos, addScore);
                }
                else
                {
                    MySoundManager.Instance.PlaySFXPlayerJump();

                    // A normal jump from the pet starts upright, at the base launch speed.
                    transform.rotation = Quaternion.identity;
                    _jumpVelocity = _initVelJump;
                    _deltaTimeJump = 0f;

                    _pet.OnStartJumpEvent();
                    OnJump(MainGameManager.GameSpeedNormal);
                }
            }
        }

        // This is the closed-form arc y' = v₀ + g·t. The horizontal speed is the pet's speed times
        // the current game speed, so it stops while GameSpeed is 0.
        if (!_isGrounded && _isJumped)
        {
            _deltaTimeJump += Time.deltaTime;

            _velocity.y = _jumpVelocity + _gravity * _deltaTimeJump;
            _velocity.x = _pet.Speed * MainGameManager.GameSpeed;
            _controller2D.Move(_velocity * Time.deltaTime);

            // The animator only gets 0 (falling) or 100 (rising) for height.
            if (_velocity.y < 0f)
            {
                _animator.SetFloat(AnimatorParameterHelper.PlayerHeight, 0f);
            }
            else
            {
                _animator.SetFloat(AnimatorParameterHelper.PlayerHeight, 100f);
            }
        }

        _touchJump = false;

        // While clinging, each frame reduces the spin speed by elapsed time. Once it reaches 1 the
        // player dies. For example, a maximum of 3 leaves 2 seconds to release.
        if (_isSpinned)
        {
            if (_isSpinCling)
            {
                if (_currentSpeedSpinFactor <= 1f)
                {
                    _currentSpeedSpinFactor = 1f;
                    _isDiedOnRingFire = false;

                    OnDied();
                    return;
                }

                // Keeps the pet under the rope pivot while the player spins.
                Vector3 petPos = _pet.transform.position;
                petPos.x = _groundPos.x;
                _pet.transform.position = petPos;

                _currentSpeedSpinFactor -= Time.deltaTime;

                // The step in degrees shrinks as the spin slows. The cling sound plays when this
                // step will carry the angle across 360°, meaning once per turn.
                float spinStepAngle = CharacterManager.Instance.spinStepAngle * _currentSpeedSpinFactor * Time.deltaTime;
                if (transform.rotation.eulerAngles.z >= 360f - spinStepAngle)
                {
                    MySoundManager.Instance.PlaySFXPlayerClingRope();
                }

                transform.Rotate(Vector3.forward, spinStepAngle, Space.Self);
                // Positions the body at a fixed offset below and behind the pivot in the player's
                // rotated local frame, scaled by the player's scale, so it circles the rope point.
                transform.position = _groundPos -
                                     (transform.up * 1.536f * transform.localScale.y) -
                                     (transform.right * 0.544f * transform.localScale.x);

                // The world stays stopped while spinning. The release sets a new game speed
                // through OnJump.
                MainGameManager.GameSpeed = 0f;
            }
            else
            {
                // After leaving the rope, or when not spinning at all, any tilt eases back to
                // upright.
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.identity, 3f * Time.deltaTime);
            }
        }
        else
        {
            if (transform.rotation != Quaternion.identity)
                transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.identity, 4f * Time.deltaTime);
        }

        _pet.PlayerStandOnPet(_isStandPet);
        // The double-spring flag lasts only one frame. PlayerHitObstacleDouble sets it again on
        // each hit.
        _isStandObstacleDouble = false;

        // When player go to the gap
        if (transform.position.y < -1f)
        {
            OnDied();
        }
    }

    private void ShowDoubleCoinsPanel()
    {
        MainGameManager.Instance.DoubleCoinsPanel.SetActive(true);
    }

    /// <summary>
    /// Ends the run after an ad or the double-coins choice, and clears the skip flag first.
    /// </summary>
    public void OnResumeFromAds()
    {
        _allowSkipInterstitial = false;
        MainGameManager.Instance.EndGame();
    }

    /// <summary>
    /// Resets the skip state and unregisters itself so a later hide event cannot end the game
    /// twice. It then offers double coins or ends the game.
    /// </summary>
    private void OnHideInterstitialAdCallback(string adTag = "default")
    {
        // Set default state
        _allowSkipInterstitial = false;
        _allowSkipTimer = false;
        _skipElapsedTime = 0f;

        // Reset Callback to null
        HZManager.SetOnHideInterstitialAdEvent(null);

        if (this.CanShowDoubleCoinsPopup())
        {
            ShowDoubleCoinsPanel();
        }
        else
        {
            OnResumeFromAds();
        }
    }

    /// <summary>
    /// When no interstitial is loaded, a fetch is started for later deaths. It shows only when the
    /// death count mod 5 is 1 (for example the 1st, 6th and 11th death, since OnDied counts before
    /// this check), an ad is loaded, and the device is on a local-area network.
    /// </summary>
    private bool CanShowInterstitial()
    {
        // Caching if interstitial not available
        if (!HZManager.IsInterstitialAdAvailable())
        {
            HZManager.Instance.FetchAd(HZManager.AdType.Interstitial);
        }

        return GameManager.NumberOfDied % 5 == 1 &&
                HZManager.IsInterstitialAdAvailable() &&
                Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    /// <summary>
    /// Also starts a rewarded-ad fetch when none is loaded. The panel needs coins, a score over 5,
    /// a loaded rewarded ad, the CanShowDoubleCoins switch, and a local-area network connection.
    /// </summary>
    private bool CanShowDoubleCoinsPopup()
    {
        // Caching if rewarded video not available
        if (!HZManager.IsIncentivizedAdAvailable())
        {
            HZManager.Instance.FetchAd(HZManager.AdType.Incentivized);
        }

        return MainGameManager.Coin > 0 &&
               MainGameManager.Score > 5 &&
               HZManager.IsIncentivizedAdAvailable() &&
               HZManager.CanShowDoubleCoins &&
               Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    #region Defined Methods

    public void OnPlayGame()
    {
        _isUpdate = true;
    }

    /// <summary>
    /// Clears every contact, death and motion flag. With _isGrounded and _isJumped both false, no
    /// jump or arc runs until the pet trigger grounds the player again. Revival movement only
    /// starts after OnRevivalJumping.
    /// </summary>
    public void OnPrepareRevival()
    {
        _isGrounded = false;
        _isStandObstacle = false;
        _isStandObstacleDouble = false;
        _isStandPet = false;
        _isJumped = false;
        _isSpinned = false;
        _isDied = false;
        _isSpinCling = false;
        _isFallDied = false;
        _isDiedOnRingFire = false;

        IsFollowPet = false;

        _deltaTimeJump = 0f;
        _velocity.y = 0f;

        _pet = MainGameManager.Instance.petManager;

        _randomChoiceAnim = UnityEngine.Random.Range(0f, 1f);
        _animator.SetFloat(AnimatorParameterHelper.PlayerChoiceRandom, _randomChoiceAnim);

        _animator.SetBool(AnimatorParameterHelper.PlayerRevival, true);
    }

    /// <summary>
    /// Restores the full spin speed and allows a new death screenshot, then plays the revival
    /// effect slightly above the player.
    /// </summary>
    public void OnPlayerRevival()
    {
        _isScreenshotTaked = false;
        _currentSpeedSpinFactor = CharacterManager.Instance.maxSpeedSpinFactor;

        GameObject revivalFxPs = fxRevivalPS.Spawn(transform.position + 0.3f * Vector3.up);
        revivalFxPs.transform.localScale = Vector3.one;

        _animator.SetBool(AnimatorParameterHelper.PlayerRevival, false);

        if (_theatreLightingScript)
        {
            _theatreLightingScript.PlayerRevival();
        }
    }

    /// <summary>
    /// Call on Revival Animation Ready
    /// </summary>
    private void OnRevivalReady()
    {
        _pet.OnRevivalReady();

        IsFollowPet = true;
        MySoundManager.Instance.OnFadeToBGM(1f, 1f);
    }

    /// <summary>
    /// Marks death and stops play. It reports achievements and sounds, and increments NumberOfDied
    /// before the end-of-run checks read it. The 6-second delay is shortened later by the fall or
    /// finish events.
    /// </summary>
    private void OnDied()
    {
        _isDied = true;

        IsFollowPet = false;
        MainGameManager.IsGamePlayed = false;

        MainGameDisplay.Instance.ShowPauseButton(false);

        GameCenterManager.Instance.ReportAchievement(GameCenterManager.AchievementType.VeryFirstDie);
        GameCenterManager.Instance.ReportAchievementByStep(GameCenterManager.AchievementType.FailFailFail);
        GameCenterManager.Instance.ReportAchievementByStep(GameCenterManager.AchievementType.DiedMore);

        BackgroundManager.Instance.PlayViewerDisappointmentAnimation();

        _playerDiedPos = transform.position;

        _randomChoiceAnim = UnityEngine.Random.Range(0f, 1f);
        _animator.SetFloat(AnimatorParameterHelper.PlayerChoiceRandom, _randomChoiceAnim);

        bool hitByLightning = false;
        if (_isDiedOnRingFire)
        {
            MySoundManager.Instance.PlaySFXPlayerDiedRingFire();
            GameCenterManager.Instance.ReportAchievementByStep(GameCenterManager.AchievementType.FireRingCrasher);

            // For ring-fire deaths, the same random value used by the animator chooses between the
            // lightning and explosion outcomes. Above 0.5 the explosion sound is skipped.
            if (_randomChoiceAnim > 0.5f)
            {
                hitByLightning = true;
            }
            else
            {
                MySoundManager.Instance.PlaySFXPlayerExplode();
            }

            _animator.SetTrigger(AnimatorParameterHelper.PlayerDiedOnRing);
        }
        else
        {
            MySoundManager.Instance.PlaySFXPlayerDiedGeneral();
            _animator.SetTrigger(AnimatorParameterHelper.PlayerDiedOnObstacle);
        }

        _pet.OnPlayerDied(_playerDiedPos.x, _isDiedOnRingFire, hitByLightning);
        MySoundManager.Instance.StopSFXCheering(0.1f);
        MySoundManager.Instance.PlaySFXJeering();

        GameManager.NumberOfDied += 1;

        // Try Submit high score
        MainGameManager.Instance.SubmitHighScoreOnServer();

        _delayChangeScene = 6f;

        // Fade Background volume
        MySoundManager.Instance.OnFadeToBGM(0f, 1f);
    }

    /// <summary>
    /// Every jump start goes through here. It leaves all contact states, restarts the arc timer,
    /// and sets the world speed for the flight.
    /// </summary>
    private void OnJump(float gameSpeed)
    {
        _isStandPet = false;
        _isStandObstacle = false;
        _isJumped = true;
        _isGrounded = false;
        _isSpinCling = false;

        IsFollowPet = true;

        _deltaTimeJump = 0f;
        MainGameManager.GameSpeed = gameSpeed;
    }

    /// <summary>
    /// Airtime of a double-spring bounce back to its starting height: t = -2v/g. For example, with
    /// v₀ = 8, g = -16 and a factor of 2, v = 16 and t = 32/16 = 2 s.
    /// </summary>
    public float GetTimeOnGroundAfterDoubleSpringJump()
    {
        float jumpVel = _initVelJump * _jumpSpringDoubleFactor;
        float totalTime = ((-2f * jumpVel) / _gravity);

        return totalTime;
    }

    #endregion

    #region Physics

    /// <summary>
    /// Only pet contact is handled here. It grounds the player on the pet, resets the arc and spin,
    /// and restores normal game speed.
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (_isDied)
        {
            return;
        }

        if (collision.CompareTag(TagManagement.PetTag))
        {
            _isJumped = false;
            _isGrounded = true;
            _isStandPet = true;
            _springJumpCounter = 0;
            _groundPos = transform.position;
            _jumpVelocity = 0f;
            _velocity.y = 0f;
            _deltaTimeJump = 0f;
            _isSpinned = false;
            MainGameManager.GameSpeed = MainGameManager.GameSpeedNormal;
            transform.localRotation = Quaternion.identity;

            if (_isSpawned)
            {
                _animator.SetBool(AnimatorParameterHelper.PlayerJumper, false);
                _animator.SetBool(AnimatorParameterHelper.PlayerLanding, true);

                _pet.OnStartLandingEvent();
                GameObject landingFxPs = fxLandingPS.Spawn(transform.position);
                landingFxPs.transform.localScale = Vector3.one;
            }
            else
            {
                _isSpawned = true;
            }
        }
    }

    public void PlayAnimation()
    {
        if (_animator != null)
        {
            _animator.enabled = true;
            _animator.SetBool(AnimatorParameterHelper.PlayerStandDoubleSpring, false);
            _animator.SetBool(AnimatorParameterHelper.PlayerDied, false);
            _animator.SetBool(AnimatorParameterHelper.PlayerGroundDied, false);
            _animator.SetBool(AnimatorParameterHelper.PlayerRevival, false);
            _animator.SetFloat(AnimatorParameterHelper.PlayerHeight, 100f);
            _animator.SetFloat(AnimatorParameterHelper.PlayerChoiceRandom, _randomChoiceAnim);
        }
    }

    /// <summary>
    /// A standard 2D rotation of v by angle radians around z, counterclockwise. z passes through
    /// unchanged.
    /// </summary>
    private Vector3 RotateVectorAroundAxisZ(Vector3 v, float angle)
    {
        float cosAngle = Mathf.Cos(angle);
        float sinAngle = Mathf.Sin(angle);
        Vector3 rotatedVectorZ = new Vector3((cosAngle * v.x) - (sinAngle * v.y), (sinAngle * v.x) + (cosAngle * v.y), v.z);

        return rotatedVectorZ;
    }

    private void OnDiedHitGround()
    {
        MySoundManager.Instance.PlaySFXPlayerFallOnGround();

        _animator.SetBool(AnimatorParameterHelper.PlayerGroundDied, true);
    }

    /// <summary>
    /// Counts as a landing only from above, inside an x window that runs from 0.85 of the current
    /// width behind the obstacle origin to one full width ahead. For example, with width 1 at x =
    /// 10 the window is 9.15 to 11. Any other hit kills the player.
    /// </summary>
    public void PlayerHitObstacleDouble(Obstacle obstacleCollision)
    {
        if (_isDied)
        {
            return;
        }

        Transform obstacleCollisionTransform = obstacleCollision.transform;

        _isSpinned = false;
        MainGameManager.GameSpeed = MainGameManager.GameSpeedNormal;
        Vector3 origin = obstacleCollisionTransform.position;
        float widthYOriginDelta = 0.43f;
        _velocity.y = 0f;
        _deltaTimeJump = 0f;
        // The live size replaces the 0.43 default before the window is computed.
        widthYOriginDelta = obstacleCollision.CurrentSize.x;

        float minXPlayerPos = origin.x - widthYOriginDelta * 0.85f;
        float maxXPlayerPos = origin.x + widthYOriginDelta;

        if ((transform.position.y > origin.y) && (transform.position.x > minXPlayerPos) && (transform.position.x < maxXPlayerPos))
        {
            _isGrounded = true;
            _isStandObstacle = true;
            _isStandObstacleDouble = true;
            _groundPos = transform.position;
            _animator.SetBool(AnimatorParameterHelper.PlayerStandDoubleSpring, true);

            obstacleCollision.OnStartJumpEvent();
            MainGameManager.Instance.FixBonusObstaclePosition(obstacleCollisionTransform.parent, transform.position);
        }
        else
        {
            MainGameManager.ObstaclePlayerDied = obstacleCollisionTransform;

            _isDiedOnRingFire = false;
            OnDied();
        }
    }

    /// <summary>
    /// Counts as a landing only when the player is more than 0.15 above the obstacle origin. A
    /// lower hit, such as from the side, is a death.
    /// </summary>
    public void PlayerHitObstacleNormal(Obstacle obstacleCollision)
    {
        if (_isDied)
        {
            return;
        }

        Transform obstacleCollisionTransform = obstacleCollision.transform;

        Vector3 origin = obstacleCollisionTransform.position;
        float originYDelta = 0.15f;

        _isSpinned = false;
        MainGameManager.GameSpeed = MainGameManager.GameSpeedNormal;
        _velocity.y = 0f;
        _deltaTimeJump = 0f;

        if (transform.position.y > origin.y + originYDelta)
        {
            _isStandObstacle = true;
            _isStandObstacleDouble = false;
            _isGrounded = true;
            _groundPos = transform.position;
            _animator.SetBool(AnimatorParameterHelper.PlayerStandDoubleSpring, false);

            obstacleCollision.OnStartJumpEvent();
        }
        else
        {
            MainGameManager.ObstaclePlayerDied = obstacleCollisionTransform;

            _isDiedOnRingFire = false;
            OnDied();
        }
    }

    public void PlayEffectColliderObstacle(Transform collisionTransform)
    {
        GameObject obstacleFxPs = fxColliderObstaclePS.Spawn(transform.position);
        obstacleFxPs.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Pins the rotation pivot to the rope and refills the spin speed. Grounded with _isSpinCling
    /// set, a tap in Update means release.
    /// </summary>
    public void PlayerHitSwingRope(Transform collision)
    {
        if (_isDied)
        {
            return;
        }

        MySoundManager.Instance.PlaySFXPlayerClingRope();

        _groundPos = collision.position;
        _springJumpCounter = 0;
        _deltaTimeJump = 0f;
        _velocity.y = 0f;
        _currentSpeedSpinFactor = CharacterManager.Instance.maxSpeedSpinFactor;

        _isSpinCling = true;
        _isSpinned = true;
        _isJumped = false;
        _isGrounded = true;

        _pet.OnPlayerClingSpin();

        _randomChoiceAnim = UnityEngine.Random.Range(0f, 1f);
        _animator.SetFloat(AnimatorParameterHelper.PlayerChoiceRandom, _randomChoiceAnim);

        _animator.SetTrigger(AnimatorParameterHelper.PlayerClingSpin);
    }

    /// <summary>
    /// Any contact with a ring of fire is fatal. The flag chooses the ring-fire death animation and
    /// sounds in OnDied.
    /// </summary>
    public void PlayerHitRingFire(Transform collision)
    {
        if (_isDied)
        {
            return;
        }

        MainGameManager.ObstaclePlayerDied = collision;

        _isDiedOnRingFire = true;
        OnDied();
    }

    /// <summary>
    /// Passing the bonus entry awards double the ring-fire score, with the popup drawn at depth 0.
    /// </summary>
    public void PlayerHitBonusEntryCollider(Transform collision)
    {
        if (_isDied)
        {
            return;
        }

        BackgroundManager.Instance.PlayViewerHappyAnimation();

        int addScore = CharacterManager.Instance.scoreOverRingFire * 2;
        MainGameManager.Score += addScore;

        Vector3 popupPosition = collision.position;
        popupPosition.z = 0f;
        ScoreFXManager.Instance.CreateScoreFX(popupPosition, addScore, true);
    }

    public void PlayerHitBodyDynamicObstacle(Transform collision)
    {
        if (_isDied)
        {
            return;
        }

        MainGameManager.ObstaclePlayerDied = collision;
        _isDiedOnRingFire = false;
        OnDied();
    }

    /// <summary>
    /// The game speed is raised to double before the landing test. The x window runs from 0.75 of
    /// the width behind the origin to one width ahead, and the y limit is 0.6 of the height below
    /// the origin. A landing bounces like a normal spring, not a double one.
    /// </summary>
    public void PlayerHitSpringDynamicObstacle(DynamicSpringJumper obstacleCollision)
    {
        if (_isDied)
        {
            return;
        }

        Transform obstacleCollisionTransform = obstacleCollision.transform;
        PlayEffectColliderObstacle(obstacleCollisionTransform);

        _isSpinned = false;
        MainGameManager.GameSpeed = MainGameManager.GameSpeedDouble;
        Vector3 origin = obstacleCollisionTransform.position;
        float widthYOriginDelta = 0.6375f;
        float heightYOriginDelta = 0.2f;
        _velocity.y = 0f;
        _deltaTimeJump = 0f;

        // The live size replaces the 0.6375 and 0.2 defaults.
        widthYOriginDelta = obstacleCollision.CurrentSize.x;
        heightYOriginDelta = obstacleCollision.CurrentSize.y;

        float minXPlayerPos = origin.x - widthYOriginDelta * 0.75f;
        float maxXPlayerPos = origin.x + widthYOriginDelta;

        if ((transform.position.y > origin.y - heightYOriginDelta * 0.6f) && (transform.position.x > minXPlayerPos) && (transform.position.x < maxXPlayerPos))
        {
            _isGrounded = true;
            _isStandObstacle = true;
            _isStandObstacleDouble = false;
            _groundPos = transform.position;
            _animator.SetBool(AnimatorParameterHelper.PlayerStandDoubleSpring, _isStandObstacleDouble);

            obstacleCollision.OnStartJumpEvent();
        }
        else
        {
            MainGameManager.ObstaclePlayerDied = obstacleCollisionTransform;

            _isDiedOnRingFire = false;
            OnDied();
        }
    }

    #endregion

    #region Animator Event

    /// <summary>
    /// Re-enables Update and starts the flight back: from ground height to the pet along a
    /// quadratic Bezier curve. The control point lies midway in x and 5 units up, and the flight
    /// takes 0.5 s. Update advances it.
    /// </summary>
    public void OnRevivalJumping()
    {
        _isUpdate = true;
        // Drops any tap made during the death sequence.
        _touchJump = false;

        Vector3 tempPos = transform.position;
        tempPos.y = -0.2f;
        tempPos.z = 0f;
        transform.position = tempPos;

        Vector3 petPos = MainGameManager.Instance.petManager.transform.position;
        var controlPointAction = Vector3.zero;
        controlPointAction.x = (transform.position.x + petPos.x) * 0.5f;
        controlPointAction.y = transform.position.y + 5f;
        controlPointAction.z = transform.position.z;

        _revivalAction = QuadBezierAction.BezierTo(controlPointAction, petPos, 0.5f);
        _revivalAction.Target = this.gameObject;
        _revivalAction.Play();

        MySoundManager.Instance.PlaySFXPlayerRevivalJumping();
    }

    /// <summary>
    /// Starts the fall-to-ground easing in the death branch of Update.
    /// </summary>
    public void OnFallGroundAfterDiedEvent()
    {
        _isFallDied = true;
    }

    /// <summary>
    /// Once the countdown has expired this does nothing. Otherwise it sets the remaining wait
    /// before the end-of-run flow to half a second.
    /// </summary>
    public void OnFinishedDiedAnimEvent()
    {
        if (_delayChangeScene <= 0f)
        {
            return;
        }

        _delayChangeScene = 0.5f;
    }

    #endregion
}
