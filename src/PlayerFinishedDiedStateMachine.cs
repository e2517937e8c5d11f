/*
 * Calls OnFinishedDiedAnimEvent on the PlayerManager of the same object when the attached animator
 * state exits.
 */
using UnityEngine;

public class PlayerFinishedDiedStateMachine : StateMachineBehaviour {
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        PlayerManager playerManager = animator.GetComponent<PlayerManager>() ;
        playerManager.OnFinishedDiedAnimEvent() ;
    }
}
