/*
 * Animates a heart taken from the lucky wheel. It fades the wheel out, jumps to the chosen wheel
 * item, then curves to a fixed first position while rotating upright. After later animation events
 * it either finishes at once for the tutorial or flies toward the player's on-screen position. The
 * final event hands control back to the LuckyWheelController and hides the heart.
 */
using UnityEngine;

public class HeartObjectScript : MonoBehaviour
{
    public LuckyWheelController luckywheelController;
    public Transform[] heartItem;
    public CurveMover curveMover;
    public CurveRotater curveRotater;
    public Vector3 firstStandPosition;
    public GameObject particle;
    private Vector3 _secondStandPosition;
    public float paddingPositionY = 0.5f;
    public float paddingPositionX = 0.1f;
    public Animator animator;
    public Camera uiCamera; 
    public Camera mainCamera;
    public CurveFader luckyWheelCurveFader;
    public GameObject luckyWheelButton;
    public GameObject luckyWheelAdsButton;
    bool _tutorialLuckyWheel;

    public bool TutorialLuckyWheel
    {
        get
        {
            return _tutorialLuckyWheel;
        }
        set
        {
            _tutorialLuckyWheel = value;
        }
    }

    public void StartMovement()
    {
        luckyWheelCurveFader.StartFading(255, 0, 0.5f, false);
        luckyWheelButton.SetActive(false);
        luckyWheelAdsButton.SetActive(false);

        // HeartItemIndex selects the wheel slot the heart starts from; copying that slot's
        // position and rotation makes the flight begin exactly over it.
        transform.position = heartItem[luckywheelController.HeartItemIndex].position;
        transform.eulerAngles = heartItem[luckywheelController.HeartItemIndex].transform.eulerAngles;

        curveMover.Reset();
        curveMover.SetStartedPosition(transform.position);
        curveMover.SetEndPosition(firstStandPosition);
        curveMover.moveTime = 0.4f;
        curveMover.StartMoving();

        curveRotater.StartRotating();

        particle.SetActive(true);
    }

    public void OnHeartZoomedIn()
    {
        luckywheelController.OnHeartZoomedIn();
        animator.SetTrigger(AnimatorParameterHelper.HeartBlink);
    }

    public void OnHeartStartedZoomingOut()
    {
        // In the tutorial the fly-out is skipped, and the flag is cleared so the next run flies
        // normally.
        if (_tutorialLuckyWheel)
        {
            _tutorialLuckyWheel = false;
            OnHeartAnimPlayed();
            return;
        }
        animator.SetTrigger(AnimatorParameterHelper.HeartFlyOut);
        particle.SetActive(false);
        curveMover.Reset();
        curveMover.SetStartedPosition(transform.position);
        // Converts the player's world position to screen space with the main camera, then back to
        // world space with the UI camera, so the heart lands over the player in UI space.
        _secondStandPosition = mainCamera.WorldToScreenPoint(MainGameManager.Instance.playerManager.transform.position);
        _secondStandPosition = uiCamera.ScreenToWorldPoint(_secondStandPosition);
        _secondStandPosition.x += paddingPositionX;
        _secondStandPosition.y += paddingPositionY;
        curveMover.SetEndPosition(_secondStandPosition);
        curveMover.moveTime = 1f;
        curveMover.StartMoving();
    }

    public void OnHeartAnimPlayed()
    {
        luckywheelController.OnHeartAnimPlayed();
        gameObject.SetActive(false);
    }
}
