/*
 * Makes an Image blink by moving its alpha between 0 and 1 at five units per second, holding at
 * each end for half a second before turning back. Every enable restarts it fully opaque, but the
 * direction carries over from the last run. With unscaled time the blink keeps going even when the
 * time scale is zero.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class FadingImageHelper : MonoBehaviour
{
    private const float MinAlpha = 0f;
    private const float Delay = 0.5f;

    private Image _ownerImage;
    private bool _isUpdate;
    private float _speed;
    private float _delayCounter;
    private float _alpha = 1;
    private float _direction = 1;
    [SerializeField]
    private bool isUnscaleTime = true;

    private void Awake()
    {
        _ownerImage = GetComponent<Image>();
    }

    private void OnEnable()
    {
        _delayCounter = 0f;
        _speed = 5f;
        _isUpdate = true;
        _alpha = 1f;
        SetAlpha(_alpha);
    }

    private void OnDisable()
    {
        _isUpdate = false;
    }

    private void Update()
    {
        if (_isUpdate)
        {
            var time = isUnscaleTime ? Time.unscaledDeltaTime : Time.deltaTime;
            _alpha += _direction * _speed * time;
            // Alpha passes a bound before the clamp below, so the counter runs while it stays
            // there. Starting at 1 with direction +1, it holds for 0.5 s and then falls to 0 in
            // 0.2 s.
            if (_alpha <= MinAlpha || _alpha >= 1f)
            {
                _delayCounter += time;
                if (_delayCounter >= Delay)
                {
                    _delayCounter -= _delayCounter;
                    _direction = _direction * -1f;
                }
            }
            _alpha = Mathf.Clamp(_alpha, MinAlpha, 1f);
            SetAlpha(_alpha);
        }
    }

    private void SetAlpha(float a)
    {
        Color originCol = _ownerImage.color;
        originCol.a = a;
        _ownerImage.color = originCol;
    }
}
