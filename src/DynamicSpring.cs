/*
 * Spring visual that stays frozen until a jump: its Animator is disabled in Awake and enabled by
 * OnStartJump, which fires the jump trigger and plays the spring sound. Player contact with its
 * trigger counts as a body hit, as on the rail.
 */
using UnityEngine;

public class DynamicSpring : MonoBehaviour
{
    private Animator _animator;
    
    public void Awake()
    {
        _animator = GetComponent<Animator>();
        _animator.enabled = false;
    }
    
    public void OnStartJump()
    {
        _animator.enabled = true;
        _animator.SetTrigger(AnimatorParameterHelper.ObstacleJumping);
        MySoundManager.Instance.PlaySFXSpringNormal();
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
                playerManager.PlayerHitBodyDynamicObstacle(transform);
            }
        }
    }
}
