/*
 * Makes a spring obstacle react to the player. A subclass's Awake calls InitObstacle, then sets
 * the type and a size scaled by the object's local scale. OnEnable caches the player's instance
 * id. When the player enters the trigger, the hit is passed to PlayerManager as a normal or double
 * spring hit, but only while the player is alive. The animation event OnStartJumpEvent plays the
 * jump animation, then either the normal spring sound or the double spring's sound, achievements
 * and viewer animation.
 */
using UnityEngine;

/// <summary>
/// Obstacle, a spring the player can jump on
/// </summary>
public class Obstacle : MonoBehaviour
{
    /// <summary>
    /// Count comes after the real kinds, so its value equals the number of kinds before it (2).
    /// </summary>
    public enum ObstacleType
    {
        Normal,
        Double,

        Count
    }

    /// <summary>
    /// Fetched and disabled by InitObstacle, so InitObstacle must run before any OnStartJumpEvent
    /// uses it.
    /// </summary>
    private Animator _animator;
    #region Export Composite parameters
    /// <summary>
    /// Set by subclasses in Awake; any value other than Normal takes the double branches below.
    /// </summary>
    protected ObstacleType _obstacleType;
    /// <summary>
    /// Base size times the local x and y scale, with z kept at the base value.
    /// </summary>
    protected Vector3 _size;
    #endregion

    private bool _autoDestroy;
    /// <summary>
    /// Holds the player object's instance id; zero matches nothing until OnEnable
    /// finds the player.
    /// </summary>
    private int _playerInstanceId = 0;

    void OnEnable()
    {
        if (MainGameManager.Instance)
        {
            PlayerManager playerManager = MainGameManager.Instance.playerManager;
            if (playerManager)
            {
                // The player is matched by object identity, not by tag, so other colliders never
                // count as hits.
                _playerInstanceId = playerManager.gameObject.GetInstanceID();
            }
        }
    }

    #region Can be get/set by Composition
    public Vector3 CurrentSize { get { return _size; } set { _size = value; } }
    #endregion

    /// <summary>
    /// Marks the obstacle to be destroyed 3 seconds after the next update.
    /// </summary>
    public void AutoDestroy()
    {
        this._autoDestroy = true;
    }

    protected virtual void UpdateObstacle()
    {
        if (this._autoDestroy)
        {
            Object.Destroy(base.gameObject, 3);
        }
    }

    protected virtual void InitObstacle()
    {
        this._animator = base.GetComponent<Animator>();
        this._animator.enabled = false;
        this._autoDestroy = false;
    }

    #region Animator Event

    public void OnStartJumpEvent()
    {
        _animator.SetTrigger(AnimatorParameterHelper.ObstacleJumping);

        if (this._obstacleType == ObstacleType.Normal)
        {
            MySoundManager.Instance.PlaySFXSpringNormal();
        }
        else
        {
            GameCenterManager.Instance.ReportAchievement(GameCenterManager.AchievementType.ToTheSky);
            GameCenterManager.Instance.ReportAchievementByStep(GameCenterManager.AchievementType.HighJumpMaster);
            MySoundManager.Instance.PlaySFXSpringDouble();
            BackgroundManager.Instance.PlayViewerHappyAnimation();
        }
    }
    #endregion

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Until OnEnable has found the player, the id is zero and no collider matches.
        if (collision.gameObject.GetInstanceID() == this._playerInstanceId)
        {
            PlayerManager playerManager = MainGameManager.Instance.playerManager;
            // A dead player gets no further spring hits.
            if (playerManager.IsPlayerDied) { return; }

            if (this._obstacleType == ObstacleType.Normal)
            {
				playerManager.PlayerHitObstacleNormal(this);
                
            }
            else
            {
				playerManager.PlayerHitObstacleDouble(this);
            }
        }
    }
}
