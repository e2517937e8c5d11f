using UnityEngine;

/// <summary>
/// Time delay action.
/// </summary>
public class DelayAction : BaseAction
{
    protected float _duration;

    protected float _time;

    /// <summary>
    /// Initializes a new instance of the <see cref="DelayAction"/> class.
    /// </summary>
    /// <param name="duration">Duration.</param>
    public DelayAction(float duration)
    {
        _duration = duration;
        _time = 0f;
    }

    #region Interface

    /// <summary>
    /// Creates a new instance of <see cref="DelayAction"/>.
    /// </summary>
    /// <returns>The create.</returns>
    /// <param name="duration">Duration.</param>
    public static DelayAction Create(float duration)
    {
        return new DelayAction(duration);
    }

    /// <para>Play the <see cref="DelayAction"/>.</para>
    public override void Play()
    {
        base.Play();

        _time = 0;
    }

    /// <para>Stop the <see cref="DelayAction"/>.</para>
    /// <param name="isEnd">If set to <c>true</c> is end.</param>
    public override void Stop(bool isEnd = false)
    {
        // Stopping an action that has already finished has no effect.
        if (!_isFinished)
        {
            if (isEnd)
            {
                // This only moves the clock to the end. A delay has no target state to apply.
                _time = _duration;
            }

            _isFinished = true;
        }
    }

    /// <para>Reset the <see cref="DelayAction"/>.</para>
    public override void Reset()
    {
        base.Reset();

        _time = 0f;
    }

    /// <para>Implement each check action is complete for the <see cref="DelayAction"/>.</para>
    /// <returns><c>true</c> if the action is finished; otherwise, <c>false</c>.</returns>
    /// <param name="deltaTime">Delta time.</param>
    public override bool Update(float deltaTime)
    {
        if (_isFinished)
        {
            return true;
        }

        _time += deltaTime;
        // Any overshoot past the duration is not carried over.
        if (_time >= _duration)
        {
            _isFinished = true;
        }

        return _isFinished;
    }

    #endregion
}
