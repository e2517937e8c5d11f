/*
 * Base for timed actions: Update advances _time by each frame's delta, turns it into an eased
 * progress value and passes it to OnUpdate, which subclasses override to apply it to the target.
 * Forward runs progress from 0 to 1 and Backward from 1 to 0, while the ping-pong modes use the
 * sign of _time to mark the leg, nonnegative going out and negative coming back. Endpoints pass
 * exactly 1 or 0 without the easer.
 */
using BaseActionExample.Eases;
using UnityEngine;

public class IntervalAction : BaseAction
{
    protected float _duration;

    protected Easer _easer;
    protected ActionDir _dir;

    protected float _time;

    /// <summary>
    /// Initializes a new instance of the <see cref="IntervalAction"/> class.
    /// </summary>
    /// <param name="duration">Duration.</param>
    /// <param name="easer">Easer.</param>
    /// <param name="dir">Dir.</param>
    public IntervalAction(float duration, Easer easer, ActionDir dir)
    {
        _duration = duration;
        _easer = easer;
        _dir = dir;
        _time = 0f;
    }

    #region Interface

    /// <para>Play the <see cref="IntervalAction"/>.</para>
    public override void Play()
    {
        base.Play();

        _time = 0f;
    }

    /// <para>Stop the <see cref="IntervalAction"/>.</para>
    /// <param name="isEnd">If set to <c>true</c> is end.</param>
    public override void Stop(bool isEnd = false)
    {
        // An already finished action ignores Stop. With isEnd, the target is snapped to the value
        // its direction, or its current ping-pong leg, ends on.
        if (!_isFinished)
        {
            if (isEnd)
            {
                if (_dir == ActionDir.Forward)
                {
                    _time = _duration;
                    OnUpdate(1f);
                }
                else if (_dir == ActionDir.Backward)
                {
                    _time = _duration;
                    OnUpdate(0);
                }
                else if (_dir == ActionDir.PingPong || _dir == ActionDir.PingPongForever)
                {
                    if (_time >= 0)
                    {
                        _time = _duration;
                        OnUpdate(1f);
                    }
                    else
                    {
                        _time = -_duration;
                        OnUpdate(0);
                    }
                }
            }

            _isFinished = true;
        }
    }

    /// <para>Reset the <see cref="IntervalAction"/>.</para>
    public override void Reset()
    {
        base.Reset();

        _time = 0f;
    }

    /// <para>Implement each check action is complete for the <see cref="IntervalAction"/>.</para>
    /// <returns><c>true</c> if the action is finished; otherwise, <c>false</c>.</returns>
    /// <param name="deltaTime">Delta time.</param>
    public override bool Update(float deltaTime)
    {
        if (_isFinished)
        {
            return true;
        }

        if (_dir == ActionDir.Forward)
        {
            _time += deltaTime;
            if (_time >= _duration)
            {
                // The last step passes exactly 1, so an overshooting delta never drives the value
                // past the end.
                OnUpdate(1f);
                _isFinished = true;
            }
            else
            {
                OnUpdate(_easer(_time / _duration));
            }
        }
        else if (_dir == ActionDir.Backward)
        {
            _time += deltaTime;
            if (_time >= _duration)
            {
                OnUpdate(0);
                _isFinished = true;
            }
            else
            {
                OnUpdate(_easer(1f - (_time / _duration)));
            }
        }
        else if (_dir == ActionDir.PingPong || _dir == ActionDir.PingPongForever)
        {
            if (_time >= 0)
            {
                _time += deltaTime;
                if (_time >= _duration)
                {
                    OnUpdate(1f);
                    // Carries the overshoot into the return leg: with duration 1, _time 0.9 and
                    // delta 0.3, _time becomes -0.2. An exact hit uses -Epsilon so the negative
                    // sign still marks the return leg.
                    _time = _time == _duration ? -Mathf.Epsilon : _duration - _time;
                }
                else
                {
                    OnUpdate(_easer(_time / _duration));
                }
            }
            else
            {
                _time -= deltaTime;
                if (-_time >= _duration)
                {
                    OnUpdate(0);
                    if (_dir == ActionDir.PingPong)
                    {
                        _isFinished = true;
                    }
                    else
                    {
                        // PingPongForever restarts the outward leg with the leftover time: _time
                        // -1.1 and duration 1 give 0.1.
                        _time = -_time - _duration;
                    }
                }
                else
                {
                    // Progress climbs back down from 1: _time -0.2 with duration 1 gives 1 +
                    // (-0.2) = 0.8 before easing.
                    OnUpdate(_easer(1f + (_time / _duration)));
                }
            }
        }

        return _isFinished;
    }

    /// <summary>
    /// Receives the progress value each update; the base does nothing, so a plain IntervalAction
    /// only keeps time.
    /// </summary>
    protected virtual void OnUpdate(float t)
    {
    }

    #endregion
}
