/*
 * Base for main-game banners that slide up from just below the bottom centre of the screen, pause,
 * and slide back out. Construct must run first to store the parent and compute positions and
 * speed. Each Play then asks HZManager to hide its banner, slides in, waits delayTimeShow and
 * slides out, and the finishing callback shows the HZManager banner again and detaches the object.
 * Movement sequences are ticked by hand in Update.
 */
using UnityEngine;

public class MainGameNotificationController : MonoBehaviour
{

    protected SequenceAction _moveInAction;
    protected SequenceAction _moveOutAction;

    /// <summary>
    /// Static, so every banner shares one value and the latest Construct call sets it.
    /// </summary>
    protected static Vector3 _outOfScreenPos;
    protected float _moveDuration;
    protected Vector3 _notificationPosition;
    protected Transform _parrentTransform;

    void Start()
    {
        _moveInAction = null;
        _moveOutAction = null;
    }

    void Update()
    {
        if(_moveInAction != null)
        {
            if(_moveInAction.Update(Time.deltaTime))
            {
                _moveInAction = null;
            }
        }

        if (_moveOutAction != null)
        {
            if (_moveOutAction.Update(Time.deltaTime))
            {
                _moveOutAction = null;
            }
        }
    }

    protected void Construct(Transform parrent)
    {
        const float padding = 5f;
        _parrentTransform = parrent;

        Canvas gameCanvas       = NotificationManager.Instance.UICanvas;

        // 30 pixels up from the bottom centre; the hidden position is 5 world units lower.
        Vector3 screenPos       = new Vector3(0.5f * Screen.width, 30f, 0f);
        _notificationPosition   = gameCanvas.worldCamera.ScreenToWorldPoint(screenPos);
        _notificationPosition.z = 0f;
        _outOfScreenPos         = _notificationPosition;
        _outOfScreenPos.y       -= padding;

        // Time to cover the 5-unit slide at speedMove units per second: with the default 80 this
        // is 5 / 80 = 0.0625 s, and a speedMove of 0 gives an infinite duration.
        _moveDuration	= padding / NotificationManager.Instance.speedMove;
    }

    protected void Play()
    {
        HZManager.Instance.HideBanner();
        transform.SetParent(_parrentTransform);
        transform.position = _outOfScreenPos;
        // Clearing the exit sequence lets Play restart a banner that is still showing, so the old
        // slide-out stops being ticked.
        _moveOutAction = null;
        MoveAction moveInAction = MoveAction.MoveTo(_notificationPosition, _moveDuration, Ease.SineInOut, ActionDir.Forward);
        CallFuncAction showNotificationAction = CallFuncAction.Create(ShowNotification);
        _moveInAction = SequenceAction.Create(
            moveInAction,
            showNotificationAction
        );

        _moveInAction.Target = gameObject;
        _moveInAction.Play();
    }

    void Stop()
    {
        HZManager.Instance.ShowBanner(MainGameManager.MainGameBannerTag);
        _moveInAction	= null;
        _moveOutAction	= null;
        transform.SetParent(null);
        transform.position = _outOfScreenPos;
    }

    void ShowNotification()
    {
        DelayAction delayAction = DelayAction.Create(NotificationManager.Instance.delayTimeShow);
        MoveAction moveOutAction = MoveAction.MoveTo(_outOfScreenPos, _moveDuration, Ease.SineInOut, ActionDir.Forward);
        CallFuncAction endAction = CallFuncAction.Create(MoveOutOfScreenFinished);
        _moveOutAction = SequenceAction.Create(
            delayAction,
            moveOutAction,
            endAction
        );

        _moveOutAction.Target = gameObject;
        _moveOutAction.Play();
    }

    void MoveOutOfScreenFinished()
    {
        Stop();
    }
}
