/*
 * Moves the pet, which carries the player, to the right while the game is played. Each step is
 * GameSpeed × Speed × smoothDeltaTime. It shrinks Distance and snaps the player's x to the pet,
 * and it is published as Movement while linked to the camera. After OnPlayerDied the pet runs 2.5
 * units on, plays a died animation and stops updating. An animation event then starts the
 * PetMoveBack coroutine. OnPrepareRevival, OnPetRevival and OnRevivalReady, called in that order,
 * reset this state and resume movement. OnPlayGame must come before play, because it fetches the
 * player manager that SetPlayerPosition uses.
 */
using UnityEngine;
using System.Collections;
using NORLETECUnityLibrary;

/// <summary>
/// Pet that carries the player
/// </summary>
public class PetManager : MonoBehaviour {
    /// <summary>
    /// After death the pet keeps moving until it is 2.5 units right of the position saved in
    /// OnPlayerDied.
    /// </summary>
    private const float _distanceMovingAfterDied = 2.5f;
    /// <summary>
    /// How far PetMoveBack retreats from the stop point; ring-fire deaths without barking replace
    /// it with float.MaxValue.
    /// </summary>
    private const float _distanceMovebackLimit = 1.4f;
    private Animator _animator;
    public Transform fxMovingPSPrefab;
    private ParticleSystem _fxMovingPS;
    private PlayerManager _playerManager;
    private Vector3 _diedPosition;
    private bool _isUpdate = false;
    private bool _isLinkedToCamera = false;
    /// <summary>
    /// Step of the last update, published through Movement; it is zero while not linked to the
    /// camera.
    /// </summary>
    private float _movement;
    private float _currentSpeed = 4;
    /// <summary>
    /// Shrinks by each step in Mover and can go below zero; while it is nonzero the moving
    /// particles play.
    /// </summary>
    private float _currentDistance;
    private bool _movedBack = false;

    private bool _isRingFireDied = false;
    private bool _isBark = false;
    private bool _isRevival = false;

    private bool _isPlayerStand = false;
    private bool _isPlayerCling = false;

    /// <summary>
    /// get and set for Speed of pet
    /// </summary>
    public float Speed
    {
        get { return _currentSpeed; }
        set { _currentSpeed = value; }
    }

    /// <summary>
    /// Movement of pet
    /// </summary>
    public float Movement
    {
        get
        {
            return _movement;
        }
    }

    /// <summary>
    /// get and set for distance of Pet with Player
    /// </summary>
    public float Distance
    {
        get { return _currentDistance; }
        set { _currentDistance = value; }
    }

    public void Awake()
    {
        this._animator = base.GetComponent<Animator>();
        this._animator.enabled = true;
        this._isLinkedToCamera = false;

        base.StopAllCoroutines();
        _animator.SetBool(AnimatorParameterHelper.PetStopMove, false);

        _isUpdate = false;
        _currentDistance = 0;
        _movement = 0;
        _movedBack = false;
        _isRingFireDied = false;
        _isBark = false;
        _isRevival = false;
        _isLinkedToCamera = true;

        // The particle effect is parented under the pet, offset slightly, and stays stopped until
        // the pet moves with a nonzero Distance.
        Transform fx = this.fxMovingPSPrefab.Spawn(base.transform);
        fx.localPosition = new Vector3(-0.05f, -0.143f, 0);
        _fxMovingPS = fx.GetComponent<ParticleSystem>();
        _fxMovingPS.Stop();
    }

    void Update()
    {
        // While paused or before OnPlayGame nothing moves, and Movement keeps its last value.
        if (!base.gameObject.activeSelf || !_isUpdate || MainGameManager.GamePause) { return; }

        float movement = 0;
        if (MainGameManager.IsGamePlayed)
        {
            // Example: GameSpeed 1, Speed 4 and smoothDeltaTime 0.02 give a step of 0.08.
            movement = MainGameManager.GameSpeed * _currentSpeed * Time.smoothDeltaTime;

            // An exact comparison, so the particles stop only when Distance is exactly zero, as
            // after revival.
            if (_currentDistance != 0)
            {
                if (_fxMovingPS.isStopped)
                {
                    _fxMovingPS.Play();
                }
            }
            else
            {
                _fxMovingPS.Stop();
            }

            Mover(movement);
            _isLinkedToCamera = true;
        }
        else
        {
            if (_fxMovingPS.isPlaying) { _fxMovingPS.Stop(); }
            // Pet movement after player died
            if (base.transform.position.x - _diedPosition.x < _distanceMovingAfterDied)
            {
                this.transform.Translate(new Vector3(4, 0, 0) * Time.deltaTime);
            }
            else
            {
                // Stop move after moved a range
                this._animator.SetFloat(AnimatorParameterHelper.PetChoiceRandom, UnityEngine.Random.Range(0f, 1f));
                this._animator.SetTrigger(AnimatorParameterHelper.PetPlayerDied);
                this._animator.SetBool(AnimatorParameterHelper.PetStopMove, false);

                // Ends updating and overwrites _diedPosition with the stop point, which
                // PetMoveBack measures from.
                _isUpdate = false;
                _diedPosition = base.transform.position;
                this._animator.SetFloat(AnimatorParameterHelper.PetChoiceRandom, Random.Range(0f, 1f));
            }
        }

        // After OnPlayerDied unlinks it, Movement reports 0 until the next played Update links it
        // again.
        if (_isLinkedToCamera)
        {
            _movement = movement;
        }
        else
        {
            _movement = 0;
        }
    }

    public void OnPlayGame()
    {
        _isPlayerCling = false;
        _isPlayerStand = false;

        // Must run before Update reaches Mover, because SetPlayerPosition dereferences
        // _playerManager.
        _playerManager = MainGameManager.Instance.playerManager;
        _isUpdate = true;
    }

    public void StopMoving(bool isStop)
    {
        // Sets the shared game speed, so every reader of GameSpeed is affected, not only the pet.
        MainGameManager.GameSpeed = isStop ? 0 : MainGameManager.GameSpeedNormal;
        _fxMovingPS.Stop();
    }

    #region Revival After Died

    public void OnPrepareRevival()
    {
        _isUpdate = false;
        // _isRevival also makes a running PetMoveBack leave its loop at its next check.
        _isRevival = true;

        _animator.SetTrigger(AnimatorParameterHelper.PetRevival);
        _isLinkedToCamera = true;
    }

    public void OnPetRevival()
    {
        _movedBack = false;
        _isBark = false;

        // Stops a running PetMoveBack (started by name for this); the moved-back flag reset is
        // what allows a new one.
        base.StopCoroutine("PetMoveBack");
        // A zero Distance stops the moving particles on the next played Update.
        _currentDistance = 0;
        _isLinkedToCamera = true;
    }

    public void OnRevivalReady()
    {
        _isPlayerCling = false;
        _isPlayerStand = false;
        _playerManager = MainGameManager.Instance.playerManager;
        _isRevival = false;
        _isUpdate = true;

        _animator.SetTrigger(AnimatorParameterHelper.PetResetToMove);
    }

    #endregion

    #region Died

    /// <summary>
    /// Player died post event to cmd pet
    /// </summary>
    /// <param name="playerDiedPosX">position</param>
    /// <param name="ringFireDied">player died by ring fire?</param>
    /// <param name="bark">died from barking?</param>
    public void OnPlayerDied(float playerDiedPosX, bool ringFireDied, bool bark)
    {
        _isBark = bark;
        _isRingFireDied = ringFireDied;

        _animator.SetTrigger(AnimatorParameterHelper.PetResetToMove); // Player died jump up, need set for Animator
        _movement = 0;
        // Unlinking makes Movement read 0 in Update while the pet runs on after the death.
        _isLinkedToCamera = false;
        _diedPosition = base.transform.position;
    }

    #endregion

    #region Mover

    /// <summary>
    /// Moving pet
    /// </summary>
    /// <param name="step"></param>
    void Mover(float step)
    {
        this.transform.Translate(step * Vector3.right);
        // Example: a Distance of 3 with a step of 0.08 becomes 2.92.
        _currentDistance -= step;
        SetPlayerPosition();
    }

    void SetPlayerPosition()
    {
        // While the player clings during a spin, the pet does not drive the player's position.
        if (_isPlayerCling) { return; }
        Vector3 petPos = base.transform.position;
        Vector3 playerPos = _playerManager.transform.position;
        playerPos.x = petPos.x;

        if (_isPlayerStand)
        {
            // The lerp factor is 2 × deltaTime; with pet y 0, player y 1 and deltaTime 0.02,
            // heightDrop is 0.04 and the player drops to 0.96.
            float heightDrop = Mathf.Lerp(petPos.y, playerPos.y, 2 * Time.deltaTime);

            // Only lowers the player; a player at or below zero is set to exactly 0.
            if (playerPos.y > 0)
            {
                playerPos.y -= heightDrop;
            }
            else
            {
                playerPos.y = 0;
            }
        }

        _playerManager.transform.position = playerPos;
    }

    #endregion

    public void PlayerStandOnPet(bool isStandOn)
    {
        _isPlayerStand = isStandOn;
    }

    #region Animator

    public void OnStartJumpEvent()
    {
        if (_animator != null)
        {
            _animator.SetTrigger(AnimatorParameterHelper.PetJumping);
        }
    }

    public void OnStartLandingEvent()
    {
        MySoundManager.Instance.PlaySFXPetLanding();

        if (_animator != null)
        {
            _animator.SetTrigger(AnimatorParameterHelper.PetLanding);
        }
    }

    public void OnPlayerClingSpin()
    {
        _isPlayerCling = true;
        if (_animator != null)
        {
            _animator.SetTrigger(AnimatorParameterHelper.PetPlayerSpin);
        }
    }

    public void OnPlayerReleaseSpin()
    {
        _isPlayerCling = false;
        if (_animator != null)
        {
            _animator.SetTrigger(AnimatorParameterHelper.PetResetToMove);
        }
    }

    public void PlayAnimation()
    {
        if (_animator != null)
        {
            _animator.enabled = true;
            _animator.SetBool(AnimatorParameterHelper.PetStopMove, false);
        }
    }

    public void OnMoveBackAfterDiedEvent()
    {
        if (_animator == null) { return; }

        // Only one move-back runs until OnPetRevival clears the flag.
        if (_movedBack) { return; }

        _movedBack = true;
        // Started by name so that StopCoroutine("PetMoveBack") in OnPetRevival can stop it.
        base.StartCoroutine("PetMoveBack");
    }

    IEnumerator PetMoveBack()
    {
        float rangeMoveBack = _distanceMovebackLimit;
        // After a ring-fire death without barking, the pet backs away without limit until the end
        // popup shows or revival begins.
        if (this._isRingFireDied && !_isBark)
        {
            rangeMoveBack = float.MaxValue;
        }

        _animator.SetBool(AnimatorParameterHelper.PetStopMove, false);
        yield return null;

        // Measured from the stop point saved in Update; at 0.3 units per second a 1.4 retreat
        // takes about 4.7 seconds.
        while (_diedPosition.x - base.transform.position.x < rangeMoveBack)
        {
            if (EndGamePopup.Instance.gameObject.activeSelf)
            {
                // Leaving here skips setting PetStopMove to true below.
                yield break;
            }

            if (_isRevival)
            {
                // float.MinValue makes the loop condition fail at its next check, so the pet stops
                // unless OnPetRevival has already stopped the coroutine.
                rangeMoveBack = float.MinValue;
            }
            this.transform.Translate(0.3f * Vector3.left * Time.deltaTime);
            yield return null;
        }
        _animator.SetBool(AnimatorParameterHelper.PetStopMove, true);
    }

    #endregion
}
