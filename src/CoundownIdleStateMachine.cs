/*
 * Hides the animator's GameObject as soon as the attached state is entered.
 */
using UnityEngine;

public class CoundownIdleStateMachine : StateMachineBehaviour {

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SetActive(false) ;
    }
}
