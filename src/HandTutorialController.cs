/*
 * Drives the tutorial hand's animator. Disappear fires the disappear trigger, and the animation
 * event at the end of that animation asks the tutorial manager to destroy the hand.
 */
using UnityEngine;

public class HandTutorialController : MonoBehaviour
{
    private Animator _ownerAnimator;

    public void Awake()
    {
        _ownerAnimator = GetComponent<Animator>();
        _ownerAnimator.enabled = true;
    }

    public void Disappear()
    {
        _ownerAnimator.SetTrigger(AnimatorParameterHelper.TutorialHandDisappear);
    }

    public void OnAnimDisappearFinishedEvent()
    {
        TutorialManager.Instance.DestroyHandTutorial();
    }
}
