/*
 * Base for end-game popups: a subclass's Create fills in content and calls Construct, which resets
 * the scale and runs a sequence that grows the popup, holds it, then either shrinks and recycles
 * it or hands over to OnExecute. The sequences are ticked by hand in Update, and the manager's
 * durationFading and delayTimeShow set their timing.
 */
using UnityEngine;

public class EndGameNotificationController : MonoBehaviour {

    protected SequenceAction _scaleInAction;
    protected SequenceAction _scaleOutAction;
    /// <summary>
    /// Shared start and end scales; z stays 1 so only x and y animate.
    /// </summary>
    private static Vector3 _minScale = new Vector3(0.1f, 0.1f, 1f);
    private static Vector3 _maxScale = new Vector3(1f, 1f, 1f);
    private float _scaleDuration;
    public bool AutoDestroy = true;

    /// <summary>
    /// Enabling and disabling both reset the scale and drop running sequences, so a pooled object
    /// that is reused starts small with no leftover animation.
    /// </summary>
    public void OnEnable()
    {
        transform.localScale = _minScale;

        _scaleInAction = null;
        _scaleOutAction = null;
    }

    public void OnDisable()
    {
        transform.localScale = _minScale;

        _scaleInAction = null;
        _scaleOutAction = null;
    }

    void Update()
    {
        if (_scaleInAction != null)
        {
            // A true result from Update is taken as finished, so the sequence is dropped and not
            // ticked again.
            if (_scaleInAction.Update(Time.deltaTime))
            {
                _scaleInAction = null;
            }
        }

        if (_scaleOutAction != null)
        {
            if (_scaleOutAction.Update(Time.deltaTime))
            {
                _scaleOutAction = null;
            }
        }

    }

    public void Construct(Vector3 notifyPos)
    {
        // Read before Play so scale-in and scale-out share one length; with the defaults 0.25 and
        // 1, the popup grows for 0.25 s, holds for 1 s, then shrinks for 0.25 s.
        _scaleDuration		= NotificationManager.Instance.durationFading;
        transform.position	= notifyPos;
        transform.localScale = _minScale;
        
        _scaleInAction	= null;
        _scaleOutAction = null;

        Play();
    }

    protected void Play()
    {
        DelayAction delayAction	= DelayAction.Create(NotificationManager.Instance.delayTimeShow);
        ScaleAction scaleInAction = ScaleAction.ScaleTo(_maxScale, _scaleDuration, Ease.SineInOut, ActionDir.Forward);
        CallFuncAction showNotificationAction = CallFuncAction.Create(OnShowNotification);
        _scaleInAction = SequenceAction.Create(
            scaleInAction,
            delayAction,
            showNotificationAction
        );

        _scaleInAction.Target = gameObject;
        _scaleInAction.Play();
    }

    protected void Stop()
    {
        gameObject.Recycle();
    }

    void OnShowNotification()
    {
        if (AutoDestroy)
        {
            StartHideNotification();
        }
        else
        {
            OnExecute();
        }
    }

    protected void StartHideNotification()
    {
        ScaleAction scaleOutAction = ScaleAction.ScaleTo(_minScale, _scaleDuration, Ease.SineInOut, ActionDir.Forward);
        CallFuncAction endAction = CallFuncAction.Create(OnScaleOutDidFinished);
        _scaleOutAction = SequenceAction.Create(
            scaleOutAction,
            endAction
        );

        _scaleOutAction.Target = gameObject;
        _scaleOutAction.Play();
    }

    void OnScaleOutDidFinished()
    {
        Stop();
    }

    public virtual void OnExecute()
    {
        
    }

}
