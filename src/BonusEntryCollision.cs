/*
 * Passes this transform to PlayerManager.PlayerHitBonusEntryCollider when a player-tagged collider
 * enters, unless the manager is missing or the player has died.
 */
using UnityEngine;
using UnityEngine.Events;

public class BonusEntryCollision : MonoBehaviour
{
    public void OnTriggerEnter2D(Collider2D collision)
    {
        PlayerManager playerManager = MainGameManager.Instance.playerManager;
        if (playerManager != null)
        {
            if (playerManager.IsPlayerDied)
            {
                return;
            }

            if (collision.CompareTag(TagManagement.PlayerTag))
            {
                playerManager.PlayerHitBonusEntryCollider(transform);
            }
        }
    }
}
