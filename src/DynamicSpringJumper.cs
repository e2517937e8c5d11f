/*
 * Trigger on top of the spring that tells PlayerManager when the player lands on it and records
 * that contact in IsCollisionWithPlayer. DynamicObstacleScoreHelper reads that flag to decide
 * whether to double the score. The flag is cleared on every enable.
 */
using UnityEngine;

public class DynamicSpringJumper : MonoBehaviour
{
    public DynamicSpring dynamicSpringScript;
    public DynamicObstacle dynamicObstacleScript;

    private Vector2 _size = Vector2.zero;

    public Vector2 CurrentSize
    {
        get
        {
            return _size;
        }
    }

    public bool IsCollisionWithPlayer { get; private set; }

    public void OnEnable()
    {
        IsCollisionWithPlayer = false;
    }
    
    private void Start()
    {
        IsCollisionWithPlayer = false;
        // CurrentSize is the collider size scaled by the obstacle's LocalObstacleScale, which is
        // Vector3.one until that obstacle's OnEnable has run; it is computed once here.
        _size = GetComponent<BoxCollider2D>().size;
        _size.x *= dynamicObstacleScript.LocalObstacleScale.x;
        _size.y *= dynamicObstacleScript.LocalObstacleScale.y;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        PlayerManager playerManager = MainGameManager.Instance.playerManager;
        if(playerManager != null)
        {
            if (playerManager.IsPlayerDied)
            {
                return;
            }

            if (collision.CompareTag(TagManagement.PlayerTag))
            {
                IsCollisionWithPlayer = true;
                playerManager.PlayerHitSpringDynamicObstacle(this);
            }
        }
    }

    /// <summary>
    /// Called by PlayerManager when the player lands on the spring; starts the spring's jump.
    /// </summary>
    public void OnStartJumpEvent()
    {
        dynamicSpringScript.OnStartJump();
    }
}
