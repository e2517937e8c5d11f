/*
 * Times the attached state itself and calls PlayerManager.OnFinishedDiedAnimEvent once the state's
 * length has elapsed.
 */
using UnityEngine;

public class PlayerExplodeOnRingFireStateMachine : StateMachineBehaviour {

    private float _timeCounter = 0f ;
    private float _animationClipLength = 4f ;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _timeCounter = 0f ;
        _animationClipLength = stateInfo.length ;
    }
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        _timeCounter += Time.deltaTime ;

        if(_timeCounter >= _animationClipLength)
        {
            // float.MinValue keeps the counter far below any clip length, so the event fires once
            // per state entry until OnStateEnter resets it.
            _timeCounter = float.MinValue ;

            PlayerManager playerManager = animator.GetComponent<PlayerManager>() ;
            playerManager.OnFinishedDiedAnimEvent() ;
        }
    }
}
