/*
 * Runs one collectible coin. CoinObstacleEntry reports its visibility, and a visible, uncollected
 * coin plays its rotate trigger every few seconds. The first trigger contact while visible adds
 * one coin to both the run and total counts, with a sound and a collide animation.
 */
using UnityEngine;

public class CoinObstacleController : MonoBehaviour
{
    private Animator _ownerAnimator;
    private float _counterRotate;
    private float _delayRotate = 5f;
    private bool _isUpdate;

    /// <summary>
    /// True whenever the coin cannot be collected: before it becomes visible, after collection, and
    /// after it goes invisible.
    /// </summary>
    private bool _isCoinAdded;
    private int _coin = 1;

    private void Awake()
    {
        _ownerAnimator = GetComponent<Animator>();
        _isUpdate = false;
        _isCoinAdded = true;
        _ownerAnimator.enabled = true;
    }

    private void OnEnable()
    {
        _isUpdate = false;
        _isCoinAdded = true;
    }

    private void OnDisable()
    {
        _isUpdate = false;
    }

    private void Update()
    {
        if (_isUpdate && !_isCoinAdded)
        {
            _counterRotate += Time.deltaTime;

            if (_counterRotate > _delayRotate)
            {
                _counterRotate -= _counterRotate;
                PlayRotateAnimation();
            }
        }
    }

    #region Bonus collision

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (_isUpdate && !_isCoinAdded)
        {
            _isCoinAdded = true;
            MainGameManager.Coin += _coin;
            GameManager.TotalCoin += _coin;

            MySoundManager.Instance.PlaySFXGiftCoin();
            PlayCollideAnimation();
        }
    }

    #endregion Bonus collision

    #region Spawn or Despawn events
    public void OnVisibleCoin()
    {
        if (!_isUpdate)
        {
            _isUpdate = true;
            _isCoinAdded = false;
            // Starting the counter at the delay makes the rotation play on the first Update, then
            // every 5 seconds.
            _counterRotate = _delayRotate;
        }
    }

    public void OnInVisibleCoin()
    {
        if (_isUpdate)
        {
            _isUpdate = false;
            _isCoinAdded = true;
            // Clearing both triggers stops a pending one from firing when the coin is shown again.
            _ownerAnimator.ResetTrigger(AnimatorParameterHelper.CoinRotation);
            _ownerAnimator.ResetTrigger(AnimatorParameterHelper.CoinCollideWithPlayer);
        }
    }
    #endregion

    #region Animation

    private void PlayRotateAnimation()
    {
        _ownerAnimator.SetTrigger(AnimatorParameterHelper.CoinRotation);
    }

    private void PlayCollideAnimation()
    {
        _ownerAnimator.SetTrigger(AnimatorParameterHelper.CoinCollideWithPlayer);
    }
    #endregion
}
