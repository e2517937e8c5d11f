/*
 * Blends the red, green and blue of a target's color toward a value, leaving alpha untouched. Play
 * picks the color source: the Renderer's material if the target has a Renderer, otherwise a UI
 * Image. The current RGB becomes both the start and the value Reset writes back. If neither
 * component is found, OnUpdate and Reset change nothing. Relative mode adds end scaled by t to the
 * start; absolute mode blends from start to end.
 */
using UnityEngine;

using UnityEngine.UI;

public class TintAction : IntervalAction
{
    private Vector3 _start; // 시작값
    private Vector3 _end;   // 목표값

    private bool _isRelative;   // 상대적인지

    private Renderer _renderer;
    private Image _image;

    private Vector3 _oldRGB; // 이전 rgb값

    public TintAction(Vector3 end, bool isRelative, float duration, Easer easer, ActionDir dir) :
    base(duration, easer, dir)
    {
        _start = DefaultRGB;
        _end = end;
        _isRelative = isRelative;

        _renderer = null;
        _image = null;
    }

    public static TintAction Create(Vector3 end, bool isRelative, float duration, Easer easer, ActionDir dir = ActionDir.Forward)
    {
        return new TintAction(end, isRelative, duration, easer, dir);
    }

    public override void Play()
    {
        base.Play();
        // 이전 값 설정
        _renderer = _target.GetComponent<Renderer>();

        if (_renderer != null)
        {
            // Reading Renderer.material gives this renderer its own material instance, so the tint
            // does not spread to other objects sharing that material.
            _start = _renderer.material.color.RGB();
        }
        else
        {
            // The Image is looked up only when no Renderer was found, so a Renderer takes
            // priority.
            _image = _target.GetComponent<Image>();

            if (_image != null)
            {
                _start = _image.color.RGB();
            }
        }

        _oldRGB = _start;
    }

    public override void Reset()
    {
        base.Reset();
        // 이전 값으로 설정
        if (_renderer != null)
        {
            Color color = _renderer.material.color;

            color.r = _oldRGB.x;
            color.g = _oldRGB.y;
            color.b = _oldRGB.z;

            _renderer.material.color = color;
        }
        else if (_image != null)
        {
            Color color = _image.color;

            color.r = _oldRGB.x;
            color.g = _oldRGB.y;
            color.b = _oldRGB.z;

            _image.color = color;
        }
    }

    protected override void OnUpdate(float t)
    {
        // 설정 한 값까지 이동
        if (_renderer != null)
        {
            Color color = _renderer.material.color;

            if (_isRelative)
            {
                // Channels are not clamped here: a relative red delta of 0.5 from 0.8 reaches 1.3
                // at t=1.
                color.r = _start.x + _end.x * t;
                color.g = _start.y + _end.y * t;
                color.b = _start.z + _end.z * t;
            }
            else
            {
                color.r = _start.x + (_end.x - _start.x) * t;
                color.g = _start.y + (_end.y - _start.y) * t;
                color.b = _start.z + (_end.z - _start.z) * t;
            }

            _renderer.material.color = color;
        }
        else if (_image != null)
        {
            Color color = _image.color;

            if (_isRelative)
            {
                color.r = _start.x + _end.x * t;
                color.g = _start.y + _end.y * t;
                color.b = _start.z + _end.z * t;
            }
            else
            {
                color.r = _start.x + (_end.x - _start.x) * t;
                color.g = _start.y + (_end.y - _start.y) * t;
                color.b = _start.z + (_end.z - _start.z) * t;
            }

            _image.color = color;
        }
    }
}
