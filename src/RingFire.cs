/*
 * Attaches a shadow object to a ring of fire and keeps it at a fixed floor height. It also turns
 * player contact into a ring-fire death through the player manager.
 */
using UnityEngine;

public class RingFire : MonoBehaviour
{
    public Transform shadowObstaclePrefab;

    private Transform _shadowObstacle;

    private void Awake()
    {
        if (shadowObstaclePrefab != null)
        {
            if (_shadowObstacle == null)
            {
                // The shadow is created once and then reused whenever the ring is re-enabled.
                _shadowObstacle = Instantiate<Transform>(shadowObstaclePrefab);
            }

            _shadowObstacle.SetParent(this.transform);
            _shadowObstacle.localPosition = Vector3.zero;
            _shadowObstacle.localScale = Vector3.one;
            // The shadow keeps the ring's x but is forced to world y = -0.2, whatever the ring's
            // height.
            Vector3 obstaclePos = _shadowObstacle.position;
            obstaclePos.y = -0.2f;
            _shadowObstacle.position = obstaclePos;
        }
    }

    /// <summary>
    /// Re-centres the shadow under the ring and puts it back at floor height each time the ring is
    /// enabled.
    /// </summary>
    public void OnEnable()
    {
        if (_shadowObstacle != null)
        {
            _shadowObstacle.localPosition = Vector3.zero;
            Vector3 obstaclePos = _shadowObstacle.position;
            obstaclePos.y = -0.2f;
            _shadowObstacle.position = obstaclePos;
        }
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        PlayerManager player = MainGameManager.Instance.playerManager;
        if (player != null)
        {
            // Hits after death are ignored. Only the player tag counts.
            if (player.IsPlayerDied)
            {
                return;
            }

            if (collision.CompareTag(TagManagement.PlayerTag))
            {
                player.PlayerHitRingFire(transform);
            }
        }
    }
}
