/*
 * Controls the tutorial character. Its animator stays off until OnShowPig, and triggers pick the
 * appear, instruction and disappear states. Animation events at the end of appear and disappear
 * hand control back to the tutorial manager, which then shows the text or stops the tutorial.
 * Movement uses a MoveAction stepped in Update. The disappear sound plays half a second after the
 * trigger through a coroutine, which OnDisable cancels.
 */
using UnityEngine;
using System.Collections;

public class PigTutorialController : MonoBehaviour
{
    private Animator _ownerAnimator;
    private MoveAction _moveAction;

    public void Awake()
    {
        _ownerAnimator = GetComponent<Animator>();
        // The animator stays off so nothing plays before the character is meant to appear.
        _ownerAnimator.enabled = false;
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    public void Update()
    {
        if (_moveAction != null)
        {
            if (_moveAction.Update(Time.deltaTime))
            {
                _moveAction = null;
            }
        }
    }

    public void MoveTo(Vector3 endPos, float speed)
    {
        // The duration comes from the distance to the target at call time, so 5 units at speed 2
        // takes 2.5 seconds.
        float duration = Vector3.Magnitude(endPos - transform.position) / speed;
        _moveAction = MoveAction.MoveTo(endPos, duration, null, ActionDir.Forward);
        _moveAction.Target = gameObject;
        _moveAction.Play();
    }

    public void OnShowPig()
    {
        _ownerAnimator.enabled = true;
        _ownerAnimator.SetTrigger(AnimatorParameterHelper.TutorialPigAppear);
        MySoundManager.Instance.PlaySFXTutorialCharacterAppear();
    }

    public void OnHidePig()
    {
        _ownerAnimator.SetTrigger(AnimatorParameterHelper.TutorialPigDisappear);
        StartCoroutine(PlaySFXTutorialDisappear());
    }

    public void OnPigIdle()
    {
        // Sets the instruction trigger with index 0, then fires the instruction-finished trigger
        // in the same frame.
        OnPigChangeToInstruction(0);
        _ownerAnimator.SetTrigger(AnimatorParameterHelper.TutorialPigInstructionFinished);
    }

    public void OnPigChangeToInstruction(int animIndex)
    {
        _ownerAnimator.SetTrigger(AnimatorParameterHelper.TutorialPigInstruction);
        _ownerAnimator.SetInteger(AnimatorParameterHelper.TutorialPigInstructionIndex, animIndex);
    }

    private IEnumerator PlaySFXTutorialDisappear()
    {
        yield return new WaitForSeconds(0.5f);
        MySoundManager.Instance.PlaySFXTutorialCharacterDisappear();
    }

    /******** Animation events *******/
    public void AnimationAppearFinishedEvent()
    {
        TutorialManager.Instance.ShowText();
    }

    public void AnimationDisappearFinishedEvent()
    {
        TutorialManager.Instance.StopTutorial();
    }
}
