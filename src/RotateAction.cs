/*
 * Interpolates a target's local rotation in Euler angles. Play records the current angles as the
 * start, and the quaternion that Reset restores. RotateTo moves toward absolute angles, while
 * RotateBy adds a delta scaled by t; both default to Ease.Linear.
 */
using UnityEngine;

public class RotateAction : IntervalAction
{
    private Vector3 _start;     //시작 값
    private Vector3 _end;       //목표 값

    private bool _isRelative;   // 상대적인지

    private Quaternion _oldRotation;    // 이전 회전값

    // 생성자
    public RotateAction(Vector3 end, bool isRelative, float duration, Easer easer, ActionDir dir) :
    base(duration, easer, dir)
    {
        _start = DefaultRotation;
        _end = end;

        _isRelative = isRelative;
    }

    public static RotateAction Create(Vector3 end, bool isRelative, float duration, Easer easer, ActionDir dir)
    {
        return new RotateAction(end, isRelative, duration, easer, dir);
    }

    // 회전 이동
    public static RotateAction RotateTo(Vector3 end, float duration, Easer easer = null, ActionDir dir = ActionDir.Forward)
    {
        return Create(end, false, duration, easer == null ? Ease.Linear : easer, dir);
    }

    // 회전 이동
    public static RotateAction RotateBy(Vector3 delta, float duration, Easer easer = null, ActionDir dir = ActionDir.Forward)
    {
        return Create(delta, true, duration, easer == null ? Ease.Linear : easer, dir);
    }

    public override void Play()
    {
        base.Play();

        _start = _target.transform.localRotation.eulerAngles;
        _oldRotation = _target.transform.localRotation;
    }

    public override void Reset()
    {
        base.Reset();

        _target.transform.localRotation = _oldRotation;
    }

    protected override void OnUpdate(float t)
    {
        if (_isRelative)
        {
            // A delta of (0,90,0) from (0,0,0) gives 45 degrees about y at t=0.5.
            _target.transform.localRotation = Quaternion.Euler(_start + _end * t);
        }
        else
        {
            // Angles are blended component by component, not by shortest path. Because eulerAngles
            // reports 0 to 360, a y start of 350 and end of 10 passes through 180.
            _target.transform.localRotation = Quaternion.Euler(_start + (_end - _start) * t);
        }
    }
}
