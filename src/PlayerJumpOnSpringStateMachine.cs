/*
 * On entering the state, clears the Jumped and Landing bools, leaving both false until something
 * sets them again.
 */
using UnityEngine;

public class PlayerJumpOnSpringStateMachine : StateMachineBehaviour {
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(animator == null) return ;

        animator.SetBool(AnimatorParameterHelper.PlayerJumper, false) ;
        animator.SetBool(AnimatorParameterHelper.PlayerLanding, false) ;
    }
}
