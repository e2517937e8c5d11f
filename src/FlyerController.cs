/*
 * Drives a pooled set of Flyer images as a staggered burst of coins or spins toward a target, and
 * reports each arrival to the LuckyWheelController. SetFlyersType picks the sprite, end transform
 * and control points. StartMovement re-initialises the chain, activates up to maxNumber flyers and
 * enables only the first. Each flyer's start enables the next after stepTime, and CurrentNumber,
 * shared by all flyers, stops the chain once maxNumber flyers have started.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyerController : MonoBehaviour
{
    public enum FlyerType
    {
        Coin,
        Spin
    }
    public LuckyWheelController luckyWheelController;
    public Sprite coinImage;
    public Sprite spinImage;

    [SerializeField]
    Flyer[] _flyers;

    public Transform startTransform;

    public Transform coinEndTransform;
    public Transform spinEndTransform;

    public Transform coinStartControlTransform;
    public Transform coinEndControlTransform;

    public Transform spinStartControlTransform;
    public Transform spinEndControlTransform;

    private Vector3 _startControlPoint;
    private Vector3 _endControlPoint;

    public float totalTime = 1f;
    public float stepTime = 0.05f;
    public EaseType easeType;

    public int maxNumber = 10;
    private FlyerType _flyerType;
    private float _maxDuration;
    private int _currentNumber = 0;
    public int CurrentNumber
    {
        get
        {
            return _currentNumber;
        }
        set
        {
            _currentNumber = value;
        }
    }


    /// <summary>
    /// Gives every flyer a back-reference and a start transform, which flyers read in Update and
    /// OnStart.
    /// </summary>
    void Start()
    {
        if (_flyers != null)
        {
            for (int i = 0; i < _flyers.Length; i++)
            {
                _flyers[i].flyerController = this;
                _flyers[i].startTransform = startTransform;
                _flyers[i].easeType = easeType;
                _flyers[i].transform.position = startTransform.position;
                if (_flyers[i].image == null)
                {
                    _flyers[i].image = _flyers[i].gameObject.GetSafeComponent<Image>();
                }
            }
        }
        Init();
    }

    void OnEnable()
    {
        Init();

        // Completion callbacks are set on enable and cleared on disable by ResetFlyers, so a
        // disabled controller receives no arrivals.
        for (int i = 0; i < _flyers.Length; i++)
        {
            _flyers[i].SetOnCompleted(OnCompleted);
        }
    }

    void OnDisable()
    {
        ResetFlyers();
    }

    /// <summary>
    /// Init indexes _flyers[1], so the array needs at least two flyers. Duration is the whole
    /// stagger minus 0.05: with 10 flyers and stepTime 0.05, that is 0.05 * 9 - 0.05 = 0.4 seconds.
    /// </summary>
    void Init()
    {
        var maxDelayCoinTime = stepTime * (_flyers.Length - 1);
        var newDuration = maxDelayCoinTime - 0.05f;

        _flyers[0].delayTime = 0;

        for (int i = 0; i < _flyers.Length; i++)
        {
            if (i > 0)
            {
                _flyers[i].delayTime = stepTime;
            }

            if (i < _flyers.Length - 1)
            {
                // Each flyer's start enables the one after it, which then waits its own stepTime
                // delay.
                _flyers[i].SetOnStart(_flyers[i + 1].OnStartCallBack);
            }
            _flyers[i].gameObject.SetActive(false);
            _flyers[i].enabled = false;
            _flyers[i].duration = newDuration;
        }

        // The last flyer links back to flyer 1, not flyer 0. When maxNumber exceeds the array
        // length, the chain therefore wraps around and reuses flyers from index 1 until
        // CurrentNumber reaches maxNumber.
        _flyers[_flyers.Length - 1].SetOnStart(_flyers[1].OnStartCallBack);
        _currentNumber = 0;
    }

    void ResetFlyers()
    {
        if (_flyers != null)
        {
            for (int i = 0; i < _flyers.Length; i++)
            {
                _flyers[i].SetOnCompleted(null);
                _flyers[i].SetOnStart(null);
            }
        }
    }

    public void StartMovement()
    {
        Init();

        // Caps activation at maxNumber; activated flyers stay script-disabled until their
        // predecessor's start enables them.
        var len = _flyers.Length < maxNumber ? _flyers.Length : maxNumber;
        for (int i = 0; i < len; i++)
        {
            _flyers[i].gameObject.SetActive(true);
        }

        _flyers[0].enabled = true;
    }

    public void OnExit()
    {
        for (int i = 0; i < _flyers.Length; i++)
        {
            _flyers[i].enabled = false;
        }
    }

    /// <summary>
    /// Runs once for every flyer arrival, not once per burst.
    /// </summary>
    void OnCompleted()
    {
        switch (_flyerType)
        {
            case FlyerType.Coin:
                OnCoinCompleted();
                break;
            case FlyerType.Spin:
                OnSpinCompleted();
                break;
        }
    }

    void OnCoinCompleted()
    {
        luckyWheelController.OnCoinCompleted();
    }

    void OnSpinCompleted()
    {
        luckyWheelController.OnSpinCompleted();
    }

    /// <summary>
    /// Must be called before StartMovement, because a flyer's endTransform is only assigned here
    /// and Update reads it; _flyerType also decides where OnCompleted reports.
    /// </summary>
    public void SetFlyersType(FlyerType flyerType)
    {
        _flyerType = flyerType;
        switch (_flyerType)
        {
            case FlyerType.Coin:
                for (int i = 0; i < _flyers.Length; i++)
                {
                    _flyers[i].image.sprite = coinImage;
                    _flyers[i].StartControlPoint = coinStartControlTransform.position;

                    _flyers[i].endTransform = coinEndTransform;
                    _flyers[i].EndControlPoint = coinEndControlTransform.position;
                }
                break;
            case FlyerType.Spin:
                for (int i = 0; i < _flyers.Length; i++)
                {
                    _flyers[i].image.sprite = spinImage;
                    _flyers[i].StartControlPoint = spinStartControlTransform.position;

                    _flyers[i].endTransform = spinEndTransform;
                    _flyers[i].EndControlPoint = spinEndControlTransform.position;
                }
                break;
        }
    }

    public void SetVisible(bool visible)
    {
        for (int i = 0; i < _flyers.Length; i++)
        {
            _flyers[i].image.enabled = visible;
        }
    }

    public void SetTimeScale(Flyer.TimeScaleType timeScaleType)
    {
        for (int i = 0; i < _flyers.Length; i++)
        {
            _flyers[i].timScaleType = timeScaleType;
        }
    }

}
