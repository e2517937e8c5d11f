using BaseActionExample.Eases;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fade the renderer alpha or image color alpha.
/// </summary>
public class FadeAction : IntervalAction
{
    /// <summary>
    /// When _isRelative is set, _end is an alpha delta rather than a target alpha. Alpha runs from
    /// 0 to 1.
    /// </summary>
    private float _start;
    private float _end;
    private bool _isRelative;
    private Renderer _renderer;
    private Image _image;
    private float _oldAlpha = 1f;

    /// <summary>
    /// Initializes a new instance of the <see cref="FadeAction"/> class.
    /// </summary>
    /// <param name="end">End.</param>
    /// <param name="isRelative">If set to <c>true</c> is relative.</param>
    /// <param name="duration">Duration.</param>
    /// <param name="easer">Easer.</param>
    /// <param name="dir">Dir.</param>
    public FadeAction(float end, bool isRelative, float duration, Easer easer, ActionDir dir)
        : base(duration, easer, dir)
    {
        _start = DefaultAlpha;
        _end = end;
        _isRelative = isRelative;
        _renderer = null;
        _image = null;
    }

    #region Interface

    /// <summary>
    /// Creates a new instance of <see cref="FadeAction"/>.
    /// </summary>
    /// <returns>The create.</returns>
    /// <param name="end">End.</param>
    /// <param name="isRelative">If set to <c>true</c> is relative.</param>
    /// <param name="duration">Duration.</param>
    /// <param name="easer">Easer.</param>
    /// <param name="dir">Dir.</param>
    public static FadeAction Create(float end, bool isRelative, float duration, Easer easer, ActionDir dir)
    {
        return new FadeAction(end, isRelative, duration, easer, dir);
    }

    /// <summary>
    /// Fade to the specify alpha.
    /// </summary>
    /// <returns>The to.</returns>
    /// <param name="end">End of Alpha.</param>
    /// <param name="duration">Duration.</param>
    /// <param name="easer">Easer.</param>
    /// <param name="dir">Dir.</param>
    public static FadeAction FadeTo(float end, float duration, Easer easer = null, ActionDir dir = ActionDir.Forward)
    {
        return Create(end, false, duration, easer ?? Ease.Linear, dir);
    }

    /// <summary>
    /// Fade by alpha.
    /// </summary>
    /// <returns>The by.</returns>
    /// <param name="delta">Alpha delta.</param>
    /// <param name="duration">Duration.</param>
    /// <param name="easer">Easer.</param>
    /// <param name="dir">Dir.</param>
    public static FadeAction FadeBy(float delta, float duration, Easer easer = null, ActionDir dir = ActionDir.Forward)
    {
        return Create(delta, true, duration, easer ?? Ease.Linear, dir);
    }

    /// <summary>
    /// Fade In the specified duration, easer and dir.
    /// </summary>
    /// <param name="duration">Duration.</param>
    /// <param name="easer">Easer.</param>
    /// <param name="dir">Dir.</param>
    public static FadeAction FadeIn(float duration, Easer easer = null, ActionDir dir = ActionDir.Forward)
    {
        return Create(1f, false, duration, easer ?? Ease.Linear, dir);
    }

    /// <summary>
    /// Fade out the specified duration, easer and dir.
    /// </summary>
    /// <param name="duration">Duration.</param>
    /// <param name="easer">Easer.</param>
    /// <param name="dir">Dir.</param>
    public static FadeAction FadeOut(float duration, Easer easer = null, ActionDir dir = ActionDir.Forward)
    {
        return Create(0f, false, duration, easer ?? Ease.Linear, dir);
    }

    #endregion

    /// <para>See <see cref="IntervalAction"/>. </para>
    public override void Play()
    {
        base.Play();

        // A Renderer takes precedence, and an Image is only looked for when there is none. With
        // neither, the updates do nothing.
        _renderer = _target.GetComponent<Renderer>();
        if (_renderer != null)
        {
            // Reading material gives this renderer its own material instance, so objects sharing
            // the material are not faded.
            _start = _renderer.material.color.a;
        }
        else
        {
            _image = _target.GetComponent<Image>();
            if (_image != null)
            {
                _start = _image.color.a;
            }
        }
        // The alpha at Play is saved so Reset can put it back, and Replay(true) starts again from
        // that value.
        _oldAlpha = _start;
    }

    /// <para>See <see cref="IntervalAction"/>. </para>
    public override void Reset()
    {
        base.Reset();

        if (_renderer != null)
        {
            var color = _renderer.material.color;

            color.a = _oldAlpha;
            _renderer.material.color = color;
        }
        else if (_image != null)
        {
            var color = _image.color;

            color.a = _oldAlpha;
            _image.color = color;
        }
    }

    /// <para>See <see cref="IntervalAction"/>. </para>
    protected override void OnUpdate(float t)
    {
        // Updates the target's rendering or image's color alpha value.
        if (_renderer != null)
        {
            var color = _renderer.material.color;
            // Relative: start 1, delta -0.5 and t 0.5 give 0.75. Absolute: start 1, end 0 and t
            // 0.25 give 0.75.
            if (_isRelative) { color.a = _start + _end * t; }
            else { color.a = _start + (_end - _start) * t; }
            _renderer.material.color = color;
        }
        else if (_image != null)
        {
            var color = _image.color;
            if (_isRelative) { color.a = _start + _end * t; }
            else { color.a = _start + (_end - _start) * t; }
            _image.color = color;
        }
    }
}
