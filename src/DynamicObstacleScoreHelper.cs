/*
 * Awards the score for getting past a dynamic spring obstacle when the player leaves this trigger,
 * at most once per activation. The score is doubled if the player never touched the spring's
 * jumper trigger. OnEnable re-arms the award, and Start loads the base score from
 * CharacterManager.
 */
using UnityEngine;

public class DynamicObstacleScoreHelper : MonoBehaviour
{
    private PlayerManager _playerManager;

    [SerializeField]
    private DynamicSpringJumper dynamicSpringJumper;

    private bool _isAddedScore;
    private int _scoreDynamicSpring;

    private void OnEnable()
    {
        transform.rotation = Quaternion.identity;

        _playerManager = MainGameManager.Instance.playerManager;
        _isAddedScore = false;
    }

    private void OnDisable()
    {
        _playerManager = null;
    }

    void Start()
    {
        // Start runs once per object, so the loaded value is kept across later enables.
        if(_scoreDynamicSpring == 0)
        {
            _scoreDynamicSpring = CharacterManager.Instance.scoreOverDynamicSpring;
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (!_isAddedScore)
        {
            // With no cached PlayerManager the death check is skipped and scoring goes ahead.
            if(_playerManager != null && _playerManager.IsPlayerDied)
            {
                return;
            }

            if (collision.CompareTag(TagManagement.PlayerTag))
            {
                // Set before the score check, so even a zero score ends the award for this
                // activation.
                _isAddedScore = true;

                int score = _scoreDynamicSpring;

                bool isJumpedDouble = false;
                if (!dynamicSpringJumper.IsCollisionWithPlayer)
                {
                    isJumpedDouble = true;
                    // A clear jump, with IsCollisionWithPlayer still false, doubles the award: a
                    // base of 5 becomes 10.
                    score *= 2;
                    BackgroundManager.Instance.PlayViewerHappyAnimation();
                }

                if(score > 0)
                {
                    MainGameManager.Score += score;
                    Vector3 showFXPosition = dynamicSpringJumper.transform.position;

                    // increase Y position by half of Unit's Size
                    showFXPosition.y += 0.5f;

                    // z position = 0 to set up on Animal in Ground Level
                    showFXPosition.z = 0;
                    ScoreFXManager.Instance.CreateScoreFX(showFXPosition, score, isJumpedDouble);                        
                }
            }
        }        
    }
}
