/*
 * Activates the countdown object when the state starts, then on exit calls
 * OnAnimationRevivalDidFinished on the CoundownNotification cached at entry.
 */
using UnityEngine;

public class RevivalStateMachine : StateMachineBehaviour {

    private CoundownNotification _coundownNotify = null ;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _coundownNotify = animator.GetComponent<CoundownNotification>() ;
        _coundownNotify.gameObject.SetActive(true) ;
    }
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _coundownNotify.OnAnimationRevivalDidFinished() ;
    }
}
