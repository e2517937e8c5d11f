/*
 * When the attached state exits, calls OnFallGroundAfterDiedEvent on the PlayerManager found on
 * the same object.
 */
using UnityEngine;

public class PlayerStartFallingStateMachine : StateMachineBehaviour {

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        PlayerManager playerManager = animator.GetComponent<PlayerManager>() ;
        playerManager.OnFallGroundAfterDiedEvent() ;
    }
}
