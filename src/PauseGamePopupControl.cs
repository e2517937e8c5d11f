/*
 * Blinks the resume hint while the popup is enabled. The hint's alpha moves between 0 and 1 and
 * holds at each end for 0.75 seconds before it reverses. Awake hides both hint images and then
 * shows only the tap image. OnEnable restarts the fade from full opacity.
 */
using UnityEngine;
using UnityEngine.UI;
using NORLETECUnityLibrary;
using DG.Tweening;

/// <summary>
/// Pause popup - blinks the resume hint image
/// </summary>
public class PauseGamePopupControl : MonoBehaviour
{
    private const float MinAlpha = 0;
    private const float Delay = 0.75f;

    public Image tapToResumeImg;
    public Image pressToResumeImg;

    private Image _resumeImg;

    private bool _isUpdate;
    private float _speed;
    private float _delayCounter;
    private float _alpha = 1;
    private float _direction = 1; // direction FadeInOut = (1 or -1) *
    private float _deltaTime;

    void Awake()
    {
        tapToResumeImg.gameObject.SetActive(false);
        pressToResumeImg.gameObject.SetActive(false);

        // _resumeImg is always the tap image; the press image stays hidden.
        _resumeImg = tapToResumeImg;
        _resumeImg.gameObject.SetActive(true);
    }

    public void OnEnable()
    {
        _delayCounter = 0;
        _speed = 5;
        _isUpdate = true;

        _alpha = 1;
        SetAlpha(_alpha);

        // The step uses the frame time sampled once here, so every Update changes alpha by the
        // same amount; at 60 fps that is 5 × 0.0167 ≈ 0.083, about 12 frames from 1 to 0.
        _deltaTime = Time.deltaTime;
    }

    public void OnDisable()
    {
        _isUpdate = false;
    }

    void Update()
    {
        if (_isUpdate)
        {
            _alpha += _direction * _speed * _deltaTime;

            // Past a limit, alpha keeps drifting each frame but the clamp holds it at the limit,
            // while the counter runs until 0.75 seconds and the direction flips.
            if (_alpha <= MinAlpha || _alpha >= 1)
            {
                _delayCounter += _deltaTime;
                if (_delayCounter >= Delay)
                {
                    // Subtracting the counter from itself resets it to zero.
                    _delayCounter -= _delayCounter;
                    _direction *= -1;
                }
            }
            _alpha = Mathf.Clamp(_alpha, MinAlpha, 1);
            SetAlpha(_alpha);
        }
    }

    private void SetAlpha(float curAlpha)
    {
        Color colorAlpha = _resumeImg.color;
        colorAlpha.a = curAlpha;
        _resumeImg.color = colorAlpha;
    }
}
