/*
 * On entering the state, sets the player's jump, spring, death and revival bools back to false,
 * and sets Height to 100 and RandomChoice to 0.
 */
using UnityEngine;

public class PlayerLandingStateMachine : StateMachineBehaviour {

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(animator == null) return ;

        animator.SetBool(AnimatorParameterHelper.PlayerJumper, false) ;
        animator.SetBool(AnimatorParameterHelper.PlayerLanding, false) ;
        animator.SetBool(AnimatorParameterHelper.PlayerStandDoubleSpring, false) ;
        // Death and revival flags are cleared as well, so after a landing none of those parameters
        // is left true.
        animator.SetBool(AnimatorParameterHelper.PlayerDied, false) ;
        animator.SetBool(AnimatorParameterHelper.PlayerGroundDied, false) ;
        animator.SetBool(AnimatorParameterHelper.PlayerRevival, false) ;
        animator.SetFloat(AnimatorParameterHelper.PlayerHeight, 100) ;
        animator.SetFloat(AnimatorParameterHelper.PlayerChoiceRandom, 0) ;
    }
}
