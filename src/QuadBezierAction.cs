/*
 * Moves a target along a quadratic Bezier curve in its local x and y, leaving z as it is. The
 * constructor only stores the control and end points. Play captures the current local position as
 * the curve start and as the value Reset restores, so Play must run before OnUpdate or Reset.
 * BezierTo treats control and end as absolute positions, BezierBy treats them as offsets from the
 * start, and both default to Ease.Linear.
 */
using UnityEngine;

public class QuadBezierAction : IntervalAction
{
    private Vector3 _start;
    private Vector3 _control;
    private Vector3 _end;
    
    private bool _isRelative; // 상대적인지

    private Vector3 _oldPosition;

    public QuadBezierAction(Vector3 control, Vector3 end, bool isRelative, float duration, Easer easer, ActionDir dir) :
    base(duration, easer, dir)
    {
        _start = DefaultPosition;
        _control = control;
        _end = end;

        _isRelative = isRelative;
    }

    public static QuadBezierAction Create(Vector3 control, Vector3 end, bool isRelative, float duration, Easer easer, ActionDir dir)
    {
        return new QuadBezierAction(control, end, isRelative, duration, easer, dir);
    }

    public static QuadBezierAction BezierTo(Vector3 control, Vector3 end, float duration, Easer easer = null, ActionDir dir = ActionDir.Forward)
    {
        return Create(control, end, false, duration, easer == null ? Ease.Linear : easer, dir);
    }

    public static QuadBezierAction BezierBy(Vector3 control, Vector3 end, float duration, Easer easer = null, ActionDir dir = ActionDir.Forward)
    {
        return Create(control, end, true, duration, easer == null ? Ease.Linear : easer, dir);
    }

    public override void Play()
    {
        base.Play();

        _start = _target.transform.localPosition;
        _oldPosition = _start;
    }

    public override void Reset()
    {
        base.Reset();

        _target.transform.localPosition = _oldPosition;
    }

    //베지어 곡선 
    //m_v0 = (1-t)^2 * P0 + 2(1-t)t * P1 + t^2 * P2;
    protected override void OnUpdate(float t)
    {
        // At t=0.5 the three weights are 0.25, 0.5 and 0.25, so in absolute mode a start of (0,0),
        // control of (2,4) and end of (4,0) give the point (2,2).
        float t2 = t * t;
        float one_minus_t = 1 - t;
        float one_minus_t2 = one_minus_t * one_minus_t;
        float two_mutl_t_one_minus_2 = 2 * t * one_minus_t;

        Vector3 pos = _target.transform.localPosition;

        // Relative mode adds the start to control and end, so BezierBy((0,2,0),(2,0,0)) from (1,1)
        // ends at (3,1) when t is 1.
        if (_isRelative)
        {
            pos.x = one_minus_t2 * _start.x + two_mutl_t_one_minus_2 * (_start.x + _control.x) + t2 * (_start.x + _end.x);
            pos.y = one_minus_t2 * _start.y + two_mutl_t_one_minus_2 * (_start.y + _control.y) + t2 * (_start.y + _end.y);
        }
        else
        {
            pos.x = one_minus_t2 * _start.x + two_mutl_t_one_minus_2 * _control.x + t2 * _end.x;
            pos.y = one_minus_t2 * _start.y + two_mutl_t_one_minus_2 * _control.y + t2 * _end.y;
        }

        _target.transform.localPosition = pos;
    }
}
