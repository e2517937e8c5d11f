/*
 * Moves one UI image along a cubic Bezier curve from a start transform to an end transform after a
 * delay, using scaled or unscaled time. On the first frame after the delay it counts itself in its
 * FlyerController, and while that count is below the controller's maximum it fires an onStart
 * callback. On arrival it disables and hides itself and fires onCompleted. The controller wires
 * these callbacks so that each flyer's start enables the next one.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class Flyer : MonoBehaviour
{
    public enum TimeScaleType
    {
        Scale,
        UnScale
    }
    [HideInInspector]
    public FlyerController flyerController;
    [HideInInspector]
    public Transform startTransform;
    [HideInInspector]
    public Transform endTransform;
    [HideInInspector]
    public Transform startControlTransform;
    [HideInInspector]
    public Transform endControlTransform;

    public float delayTime;
    public float duration;

    public Image image;
    float _delayCounter;
    float _elapsedTime;

    bool _started;
    public Vector3 StartControlPoint { get; set; }
    public Vector3 EndControlPoint { get; set; }
    [HideInInspector]
    public EaseType easeType;
    Easer _easer;
    [HideInInspector]
    public TimeScaleType timScaleType;

    System.Action onStart;
    System.Action onCompleted;
    void Awake()
    {
        image = gameObject.GetSafeComponent<Image>();
    }

    void OnEnable()
    {
        Reset();
    }

    /// <summary>
    /// Called on both enable and disable so a reused flyer restarts its delay and timing;
    /// startTransform may still be unset before the controller's Start assigns it. The easer is
    /// rebuilt here, so an easeType change applies on the next enable.
    /// </summary>
    void Reset()
    {
        _started = false;
        _elapsedTime = 0f;
        _delayCounter = 0f;

        if (startTransform != null)
        {
            transform.position = startTransform.position;
        }
        _easer = Ease.FromType(easeType);
    }

    void OnDisable()
    {
        Reset();
    }

    void Update()
    {
        // While the delay runs, the frame ends here, so nothing moves and OnStart is not called.
        if (_delayCounter < delayTime)
        {
            switch (timScaleType)
            {
                case TimeScaleType.Scale:
                    _delayCounter += Time.deltaTime;
                    break;
                case TimeScaleType.UnScale:
                    _delayCounter += Time.unscaledDeltaTime;
                    break;
                default:
                    break;
            }
            return;
        }

        if (!_started)
        {
            _started = true;
            OnStart();
        }

        switch (timScaleType)
        {
            case TimeScaleType.Scale:
                _elapsedTime += Time.deltaTime;
                break;
            case TimeScaleType.UnScale:
                _elapsedTime += Time.unscaledDeltaTime;
                break;
            default:
                break;
        }

        // Snaps to the exact end point, since the last frame's step can carry elapsed time past
        // duration.
        if (_elapsedTime >= duration)
        {
            transform.position = endTransform.position;
            OnCompleted();
            return;
        }

        var ratio = _elapsedTime / duration;
        transform.position = GetBezierPoint(startTransform.position, endTransform.position, StartControlPoint, EndControlPoint, _easer(ratio));
    }

    /// <summary>
    /// Cubic Bezier in Horner form: ratio 0 returns startPoint, ratio 1 sums to endPoint, and the
    /// two control points shape the path between them.
    /// </summary>
    Vector3 GetBezierPoint(Vector3 startPoint, Vector3 endPoint, Vector3 startControlPoint, Vector3 endControlPoint, float ratio)
    {
        //Formula to calculate parameter of bezier curve
        return ((
            (-startPoint + 3 * (startControlPoint - endControlPoint) + endPoint) * ratio +
            (3 * (startPoint + endControlPoint) - 6 * startControlPoint)) * ratio +
            3 * (startControlPoint - startPoint)) * ratio +
            startPoint;
    }

    void OnStart()
    {
        flyerController.CurrentNumber++;

        // The count is raised before the check, so with maxNumber 10 the tenth start does not
        // trigger another flyer.
        if (onStart != null && flyerController.CurrentNumber < flyerController.maxNumber)
        {
            onStart();
        }
    }

    void OnCompleted()
    {
        enabled = false;
        gameObject.SetActive(false);

        if (onCompleted != null)
        {
            onCompleted();
        }
    }

    public void SetOnStart(System.Action callBack)
    {
        onStart = callBack;
    }

    public void SetOnCompleted(System.Action callBack)
    {
        onCompleted = callBack;
    }

    public void OnStartCallBack()
    {
        enabled = true;
        gameObject.SetActive(true);
    }
}
