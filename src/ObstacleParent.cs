/*
 * Sits on the parent of a spring. On Awake it spawns one shadow child and puts it at world height
 * -0.2, and it puts the shadow there again on every enable. It records whether the player touched
 * its trigger and clears that flag on each enable. On a touch it asks PlayerManager to play the
 * collision effect. ObstacleScoreHelper reads IsCollisionWithPlayer and IsDoubleSpring to pick and
 * double the score.
 */
using UnityEngine;

/// <summary>
/// Obstacle Parent, it useful for change color
/// </summary>
public class ObstacleParent : MonoBehaviour
{
    /// <summary>
    /// Is collisioned with the player?
    /// </summary>
    public bool IsCollisionWithPlayer { get; private set; }

    private Transform _shadowObstacle;
    private PlayerManager _playerManager;

    [SerializeField]
    private bool isDoubleSpring;
    public bool IsDoubleSpring
    {
        get { return this.isDoubleSpring; }
    }

    public Transform shadowObstaclePrefab;
    void Awake()
    {
        this.IsCollisionWithPlayer = false;

        // The null check keeps a single shadow per instance.
        if (shadowObstaclePrefab != null && _shadowObstacle == null)
        {
            _shadowObstacle = Object.Instantiate(shadowObstaclePrefab);
            _shadowObstacle.SetParent(base.transform);
            // Zeroing the local position first makes x and z follow the parent; y is then forced
            // to world -0.2 whatever the parent's height.
            _shadowObstacle.localPosition = Vector3.zero;

            Vector3 newPosition = _shadowObstacle.position;
            newPosition.y = -0.2f;
            _shadowObstacle.position = newPosition;
        }
    }

    public void OnEnable()
    {
        // Cached here and cleared in OnDisable; the trigger does nothing while it is null.
        _playerManager = MainGameManager.Instance.playerManager;
        IsCollisionWithPlayer = false;

        if (_shadowObstacle != null)
        {
            _shadowObstacle.localPosition = Vector3.zero;

            Vector3 newPosition = _shadowObstacle.position;
            newPosition.y = -0.2f;
            _shadowObstacle.position = newPosition;
        }
    }

    public void OnDisable()
    {
        _playerManager = null;
    }

    /// <summary>
    /// Change Color
    /// </summary>
    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (_playerManager != null)
        {
            if (_playerManager.IsPlayerDied) { return; }

            // Here the player is matched by tag, unlike Obstacle, which matches by instance id.
            if (collision.CompareTag(TagManagement.PlayerTag))
            {
                _playerManager.PlayEffectColliderObstacle(base.transform);
                this.IsCollisionWithPlayer = true;
            }
        }
    }
}
