/*
 * Interpolates a target's local scale linearly by t. Play stores the current scale as both the
 * start and the value Reset restores. ScaleTo heads for an absolute scale and ScaleBy adds a
 * delta; both default to Ease.Linear.
 */
using UnityEngine;

public class ScaleAction : IntervalAction
{
    private Vector3 _start;
    private Vector3 _end;

    private bool _isRelative;

    private Vector3 _oldScale;

    public ScaleAction(Vector3 end, bool isRelative, float duration, Easer easer, ActionDir dir) :
    base(duration, easer, dir)
    {
        _start = DefaultScale;
        _end = end;

        _isRelative = isRelative;
    }

    public static ScaleAction Create(Vector3 end, bool isRelative, float duration, Easer easer, ActionDir dir)
    {
        return new ScaleAction(end, isRelative, duration, easer, dir);    
    }

    public static ScaleAction ScaleTo(Vector3 end, float duration, Easer easer = null, ActionDir dir = ActionDir.Forward)
    {
        return Create(end, false, duration, easer == null ? Ease.Linear : easer, dir);
    }

    public static ScaleAction ScaleBy(Vector3 delta, float duration, Easer easer = null, ActionDir dir = ActionDir.Forward)
    {
        return Create(delta, true, duration, easer == null ? Ease.Linear : easer, dir);
    }

    public override void Play()
    {
        base.Play();

        _start = _target.transform.localScale;
        _oldScale = _start;
    }

    public override void Reset()
    {
        base.Reset();

        _target.transform.localScale = _oldScale;
    }

    protected override void OnUpdate(float t)
    {
        // Relative: a start of (1,1,1) with delta (1,0,0) at t=0.5 gives (1.5,1,1). Absolute: an
        // end of (3,1,1) gives (2,1,1) at the same t.
        if (_isRelative)
        {
            _target.transform.localScale = _start + _end * t;
        }
        else
        {
            _target.transform.localScale = _start + (_end - _start) * t;
        }
    }
}
