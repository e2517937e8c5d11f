/*
 * Reacts to the player passing through a fire ring trigger. Entering plays a jump sound. Leaving
 * awards the ring score, reports achievements, cheers the viewers and shows a floating score
 * effect. Both handlers do nothing while the player manager is missing or the player has died.
 */
using UnityEngine;

public class RingScoreCollision : MonoBehaviour
{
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
                MySoundManager.Instance.PlaySFXPlayerFireJump();
            }
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        var playerManager = MainGameManager.Instance.playerManager;
        if (playerManager != null)
        {
            if (playerManager.IsPlayerDied)
            {
                return;
            }

            // Checks against the player manager's own object rather than the tag, so only that
            // object earns the reward.
            if (collision.gameObject == playerManager.gameObject)
            {
                GameCenterManager.Instance.ReportAchievement(GameCenterManager.AchievementType.FireRing);
                GameCenterManager.Instance.ReportAchievementByStep(GameCenterManager.AchievementType.FireRingMaster);
                BackgroundManager.Instance.PlayViewerHappyAnimation();

                var score = CharacterManager.Instance.scoreOverRingFire;
                MainGameManager.Score += score;

                // Places the effect 0.75 units right of the ring with z cleared, because the value
                // becomes a local position under the score effect manager.
                var fxPosition = transform.position;
                fxPosition.x += 0.75f;
                fxPosition.z = 0f;
                ScoreFXManager.Instance.CreateScoreFX(fxPosition, score);
            }
        }
    }
}
