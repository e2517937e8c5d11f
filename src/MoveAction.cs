using BaseActionExample.Eases;
using UnityEngine;

/// <summary>
/// Move the local position to change the target transform.
/// </summary>
public class MoveAction : IntervalAction
{
    /// <summary>
    /// When _isRelative is set, _end is an offset from the local position at Play, not a target
    /// position.
    /// </summary>
    private Vector3 _start;
    private Vector3 _end;
    private bool _isRelative;
    private Vector3 _oldPosition;

    /// <summary>
    /// Initializes a new instance of the <see cref="MoveAction"/> class.
    /// </summary>
    /// <param name="end">End.</param>
    /// <param name="isRelative">If set to <c>true</c> is relative.</param>
    /// <param name="duration">Duration.</param>
    /// <param name="easer">Easer.</param>
    /// <param name="dir">Dir.</param>
    public MoveAction(Vector3 end, bool isRelative, float duration, Easer easer, ActionDir dir) : base(duration, easer, dir)
    {
        _start = DefaultPosition;
        _end = end;
        _isRelative = isRelative;
    }

    #region Interface

    /// <summary>
    /// Creates a new instance of <see cref="MoveAction"/>.
    /// </summary>
    /// <returns>The create.</returns>
    /// <param name="end">End.</param>
    /// <param name="isRelative">If set to <c>true</c> is relative.</param>
    /// <param name="duration">Duration.</param>
    /// <param name="easer">Easer.</param>
    /// <param name="dir">Dir.</param>
    public static MoveAction Create(Vector3 end, bool isRelative, float duration, Easer easer, ActionDir dir)
    {
        return new MoveAction(end, isRelative, duration, easer, dir);
    }

    /// <summary>
    /// Move to the specify position.
    /// </summary>
    /// <returns>The to.</returns>
    /// <param name="end">End.</param>
    /// <param name="duration">Duration.</param>
    /// <param name="easer">Easer.</param>
    /// <param name="dir">Dir.</param>
    public static MoveAction MoveTo(Vector3 end, float duration, Easer easer = null, ActionDir dir = ActionDir.Forward)
    {
        return Create(end, false, duration, easer ?? Ease.Linear, dir);
    }

    /// <summary>
    /// Move by the specify position.
    /// </summary>
    /// <returns>The by.</returns>
    /// <param name="delta">Delta.</param>
    /// <param name="duration">Duration.</param>
    /// <param name="easer">Easer.</param>
    /// <param name="dir">Dir.</param>
    public static MoveAction MoveBy(Vector3 delta, float duration, Easer easer = null, ActionDir dir = ActionDir.Forward)
    {
        return Create(delta, true, duration, easer ?? Ease.Linear, dir);
    }

    #endregion

    /// <para>See <see cref="IntervalAction"/>. </para>
    public override void Play()
    {
        base.Play();

        // The start is read at Play, so a move always begins from where the target is now.
        _start = _target.transform.localPosition;
        _oldPosition = _start;
    }

    /// <para>See <see cref="IntervalAction"/>. </para>
    public override void Reset()
    {
        base.Reset();

        // This puts back the local position saved at the last Play.
        _target.transform.localPosition = _oldPosition;
    }

    /// <para>See <see cref="IntervalAction"/>. </para>
    protected override void OnUpdate(float t)
    {
        if (_isRelative)
        {
            // For example, start (1,0,0), delta (2,0,0) and t 0.5 give (2,0,0).
            _target.transform.localPosition = _start + _end * t;
        }
        else
        {
            // For example, start (0,0,0), end (4,0,0) and t 0.25 give (1,0,0).
            _target.transform.localPosition = _start + (_end - _start) * t;
        }
    }
}
