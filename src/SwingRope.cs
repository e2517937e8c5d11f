/*
 * A rope trigger that hands the player to the player manager on contact. It disables its collider
 * on a hit and re-enables it on every enable and on each frame while no game is being played.
 */
using UnityEngine;

public class SwingRope : MonoBehaviour
{
    private BoxCollider2D _boxCollider2D;

    public void Awake()
    {
        _boxCollider2D = GetComponent<BoxCollider2D>();
    }

    public void OnEnable()
    {
        _boxCollider2D.enabled = true;
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        var playerManager = MainGameManager.Instance.playerManager;
        if (playerManager != null)
        {
            if (playerManager.IsPlayerDied)
            {
                return;
            }

            if (collision.CompareTag(TagManagement.PlayerTag))
            {
                // Disabling the collider first keeps a single pass from calling PlayerHitSwingRope
                // again.
                _boxCollider2D.enabled = false;
                playerManager.PlayerHitSwingRope(transform);
            }
        }
    }

    public void Update()
    {
        if (!MainGameManager.IsGamePlayed)
            _boxCollider2D.enabled = true;
    }
}
