using UnityEngine;

/// <summary>
/// Base for timed actions. An action is finished until Play is called, and Update returns true once
/// it is finished.
/// </summary>
public class BaseAction
{
    /// <summary>
    /// These are starting values that subclasses replace with the target's real values in Play.
    /// FadeAction, for instance, begins with DefaultAlpha until then.
    /// </summary>
    protected static readonly Vector3 DefaultPosition = Vector3.zero;
    protected static readonly Vector3 DefaultScale = Vector3.one;
    protected static readonly Vector3 DefaultRotation = Vector3.zero;
    protected static readonly Vector3 DefaultRGB = Vector3.one;
    protected static readonly float DefaultAlpha = 1f;

    protected GameObject _target;

    protected bool _isFinished;

    /// <summary>
    /// Initializes a new instance of the <see cref="BaseAction"/> class.
    /// </summary>
    public BaseAction()
    {
        // A fresh action counts as finished, so updating it before Play does nothing.
        _isFinished = true;
    }

    #region Property

    public GameObject Target
    {
        get
        {
            return _target;
        }
        set
        {
            _target = value;
        }
    }

    #endregion


    #region Interface

    /// <summary>
    /// Begin the action for object.
    /// </summary>
    public virtual void Play()
    {
        _isFinished = false;
    }

    /// <summary>
    /// Replay the action.
    /// </summary>
    /// <param name="isReset">If set to <c>true</c> is reset.</param>
    public virtual void Replay(bool isReset = true)
    {
        // Without a reset, Play restarts from the state the target is in now rather than the state
        // saved at the last Play.
        if (isReset)
        {
            Reset();
        }

        Play();
    }

    /// <summary>
    /// Stop the action and set to finish.
    /// </summary>
    /// <param name="isEnd">If set to <c>true</c> is end.</param>
    public virtual void Stop(bool isEnd = false)
    {
        _isFinished = true;
    }

    /// <summary>
    /// Reset this action and set it to finished.
    /// </summary>
    public virtual void Reset()
    {
        _isFinished = true;
    }

    /// <summary>
    /// Determines whether this instance is finished.
    /// </summary>
    /// <returns><c>true</c> if this instance is finished; otherwise, <c>false</c>.</returns>
    public virtual bool IsFinished()
    {
        return _isFinished;
    }

    /// <summary>
    /// Implement this method to execute the action changes.
    /// </summary>
    /// <returns><c>true</c> if the action is finished; otherwise, <c>false</c>.</returns>
    /// <param name="deltaTime">Delta time.</param>
    public virtual bool Update(float deltaTime)
    {
        return _isFinished;
    }

    #endregion



}
