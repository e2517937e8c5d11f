/*
 * When the attached state exits, hides the countdown object, sets time back to normal speed and
 * clears MainGameManager.GamePause.
 */
using UnityEngine;

public class PauseGameCountdownEndStateMachine : StateMachineBehaviour {

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.SetActive(false) ;
        Time.timeScale = 1f ;

        if(MainGameManager.GamePause) MainGameManager.GamePause = false ;
    }
}
