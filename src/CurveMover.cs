/*
 * Moves, scales and drops its object with animation curves, each run as a coroutine that steps
 * once per frame. After the start and end positions are set, StartMoving offsets x and y from the
 * start by curve value times distance, scales x and y, then invokes the finished events after
 * moveTime. StartDropping sets y to the drop curve times the y it began at. _isMoving and
 * _isDropping keep one instance of each coroutine running, and Reset, OnEnable and Start clear
 * them.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class CurveMover : MonoBehaviour {

    public AnimationCurve xAnimationCurve;
    public AnimationCurve yAnimationCurve;
    public AnimationCurve scaleAnimationCurve;
    public AnimationCurve dropAnimationCurve;
    public float totalScale 	= 0.5f;
    public float dropTime 		= 0.5f;
    public float moveTime 		= 1f;
    public float xDirection 	= 1f;
    public float yDirection 	= 1f;

    public bool useScale;
    public bool useXCurveMoving;
    public bool useYCurveMoving;
    public bool useCurveMovingCallBack;
    public UnityEvent curveMovingFinishedEvent;
    public UnityEvent OnMovedEvent;

    private float _totalTime;
    private float _elapsedTime;
    private float _normalTime;
    private float _xDistance;
    private float _yDistance;

    private bool _isMoving;
    private bool _isDropping;
    /// <summary>
    /// Holding the coroutine methods as delegates gives their names for the string overloads of
    /// StartCoroutine and StopCoroutine, which only stop coroutines started by name.
    /// </summary>
    private delegate IEnumerator CurveMoving();
    private delegate IEnumerator CurveDropping();
    private CurveMoving CurveMovingTask;
    private CurveDropping CurveDroppingTask;

    private Vector3 _startedPosition;
    private Vector3 _endPosition;

    // For curve creation
    public Keyframe[] scaleAnimationKeys;
    public bool linearGraph;

    void Awake()
    {
        CurveMovingTask += CurveMovingCoroutine;
        CurveDroppingTask += CurveDroppingCoroutine;
    }
	
    void OnDisable()
    {
        StopCoroutine (CurveMovingTask.Method.Name);
        StopCoroutine (CurveDroppingTask.Method.Name);
    }

    /// <summary>
    /// Initialize the variables for it's moving.
    /// </summary>
    void Start()
    {
        _isMoving = false;
        _isDropping = false;
    }

    #region Interface

    public void SetStartedPosition(Vector3 startedPos)
    {
        _startedPosition = startedPos;
    }
    public void SetEndPosition(Vector3 endPos)
    {
        _endPosition = endPos;
    }

    /// <summary>
    /// Computes the distance of x-axis and y-axis by the relative position.
    /// </summary>
    private void CalculateDistance(Vector3 startedPos, Vector3 endPos)
    {
        _xDistance = endPos.x - startedPos.x;
        _yDistance = endPos.y - startedPos.y;
    }


    /// <summary>
    /// Starts the moving.
    /// </summary>
    public void StartMoving()
    {
        // StartCoroutine fails on an inactive object, so the call is dropped rather than queued.
        if (!gameObject.activeSelf) {
			return;
		}
        // The coroutine sets _isMoving before its first yield, so a second call in the same frame
        // is already refused here.
        if (!_isMoving)
        {

            StartCoroutine (CurveMovingTask.Method.Name);
        }
    }

    /// <summary>
    /// Reset the target scale of the animation curve.
    /// </summary>
    public void SetTargetScale(float targetScale)
    {
        if (useScale)
        {
            // Replaces the last key with value targetScale at time 1, so the curve needs at least
            // one key; earlier keys are kept. With keys (0, 0) and (1, 1), SetTargetScale(2) gives
            // (0, 0) and (1, 2).
            scaleAnimationKeys = scaleAnimationCurve.keys;
            scaleAnimationKeys [scaleAnimationKeys.Length - 1] = new Keyframe (1f, targetScale);

            scaleAnimationCurve = new AnimationCurve(scaleAnimationKeys);

            if (linearGraph)
                for (int i = 0; i < scaleAnimationKeys.Length; i++) {
				    scaleAnimationCurve.SmoothTangents(i, 0.5f);
			    }
        }
    }

    /// <summary>
    /// Start dropping this object by animation curve.
    /// </summary>
    public void StartDropping()
    {
        if (!gameObject.activeSelf) {
			return;
		}

        if (!_isDropping)
        {
            StartCoroutine(CurveDroppingTask.Method.Name);
        }
    }

    /// <summary>
    /// Curve moving coroutine.
    /// </summary>
    IEnumerator CurveMovingCoroutine()
    {
        CalculateDistance(_startedPosition, _endPosition);

        _isMoving = true;

        _elapsedTime = 0f;
        _totalTime = moveTime;

        Vector3 newPos = new Vector3();
        Vector3 thisPos = new Vector3();
        Vector3 newScale = Vector3.one;

        // With moveTime at zero or below the loop never runs and the finished events fire at once;
        // on the last frame _normalTime can land slightly above 1.
        while (_elapsedTime < _totalTime)
        {
            _elapsedTime += Time.deltaTime;
            _normalTime = _elapsedTime/_totalTime;

            if (useXCurveMoving || useYCurveMoving)
            {
                thisPos = transform.position;

                if (useXCurveMoving) {
                    // Example: start x 0, end x 4, xDirection 1 and curve value 0.5 give x 2;
                    // xDirection -1 mirrors it to -2.
                    newPos.x = xAnimationCurve.Evaluate(_normalTime) * _xDistance * xDirection;
                    thisPos.x = _startedPosition.x + newPos.x;
                }
                if (useYCurveMoving) {
                    newPos.y = yAnimationCurve.Evaluate(_normalTime) * _yDistance * yDirection;
                    thisPos.y = _startedPosition.y + newPos.y;
                }

                transform.position = thisPos;
            }

            if (useScale)
            {
                var newScaleFactor = scaleAnimationCurve.Evaluate(_normalTime) * totalScale;

                newScale.x = newScale.y = newScaleFactor;
                transform.localScale = newScale;
            }

            yield return null;
        }

        _isMoving = false;

        if (OnMovedEvent != null) {
            OnMovedEvent.Invoke();
        }

        if (useCurveMovingCallBack && curveMovingFinishedEvent != null) {
            curveMovingFinishedEvent.Invoke();
        }

    }

    IEnumerator CurveDroppingCoroutine()
    {
        _isDropping = true;

        // Its own times, so a move running at the same time keeps its elapsed and total time.
        float elapsedTime = 0f;
        float totalTime = dropTime;

        Vector3 newPos;
        Vector3 thisPos;

        // The y at drop start scales the whole drop, so the object lands at the last curve value
        // times that y. Example: from y 4, a curve value 0.25 gives y 1.
        float dropDistance = transform.position.y;

        while (elapsedTime < totalTime)
        {
            elapsedTime += Time.deltaTime;
            // Writes the shared _normalTime, which a move running in the same frame also
            // overwrites.
            _normalTime = elapsedTime/totalTime;

            newPos = new Vector3();

            newPos.y = dropAnimationCurve.Evaluate(_normalTime) * dropDistance;

            thisPos = transform.position;
            thisPos.y = newPos.y;
            transform.position = thisPos;

            yield return null;
        }

        _isDropping = false;
    }

    #endregion

    /// <summary>
    /// Reset to begin status.
    /// </summary>
    public void Reset()
    {
        // Stops every coroutine on this behaviour and clears both flags so moves and drops can
        // start again; position and scale stay where they are.
        StopAllCoroutines();

        _isMoving = false;
        _isDropping = false;
    }

    void OnEnable()
    {
        _isMoving = false;
        _isDropping = false;
    }
}
