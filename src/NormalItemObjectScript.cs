/*
 * Flies a reward item from a target's position and rotation to endPosition along a curve over 0.4
 * seconds while rotating it, then runs animation events that blink, zoom out and finally report to
 * the lucky wheel controller and hide the item.
 */
using UnityEngine;

public class NormalItemObjectScript : MonoBehaviour
{
    public LuckyWheelController luckywheelController;

    public Transform targetRectTrasnform;

    public CurveMover curveMover;
    public CurveRotater curveRotater;

    public Transform endPosition;

    public Animator animator;

    public Transform itemTransform;
    
    private void OnDisable()
    {
        // Deactivation in OnItemAnimPlayed lands here, so the next showing starts at unit scale.
        itemTransform.localScale = Vector3.one;
    }

    public void StartMovement()
    {
        // Set the position
        transform.position = targetRectTrasnform.position;
        // Set the rotation
        transform.eulerAngles = targetRectTrasnform.transform.eulerAngles;

        // Reset the moving script

        curveMover.Reset();
        // The start point is the position just copied from the target.
        curveMover.SetStartedPosition(transform.position);
        curveMover.SetEndPosition(endPosition.position);
        curveMover.moveTime = 0.4f;
        // Start the movement 
        curveMover.StartMoving();

        curveRotater.StartRotating();
    }

    // Several animation events
    #region animationevents
    public void OnItemZoomedIn()
    {
        animator.SetTrigger(AnimatorParameterHelper.ItemBlink);
    }

    public void StartZoomingOut()
    {
        animator.SetTrigger(AnimatorParameterHelper.ItemZoomOut);
    }

    public void OnItemAnimPlayed()
    {
        // Reset the rewards
        luckywheelController.OnItemAnimPlayed();

        gameObject.SetActive(false);
    }

    #endregion
}
