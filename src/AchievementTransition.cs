/*
 * Fades the alpha of fadingBackground, on a 0 to 255 scale, through two coroutines that each ease
 * toward a target and raise a finish event. _isFading blocks a second coroutine while one runs,
 * but the new start and end values are still stored. FollowedUpFadeOut continues from wherever the
 * last fade left off. Reset and OnDisable stop the coroutines and clear the flag, without raising
 * either finish event.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;

public class AchievementTransition : MonoBehaviour {

    public delegate IEnumerator FadeInDelegate();
    public delegate IEnumerator FadeOutDelegate();

    /// <summary>
    /// The fading background.
    /// </summary>
    public Image fadingBackground;

    private bool _isFading = false;
    private Color _fadingColor;
    private float _fadingValue;
    private float _fadingSpeed;

    /// <summary>
    /// The pading value.
    /// </summary>
    public float padingValue = 5f;

    private float _fadeInStartedValue;
    private float _fadeInEndValue;
    private float _fadeOutStartedValue;
    private float _fadeOutEndValue;

    public UnityEvent OnFadeInFinished;
    public UnityEvent OnFadeOutFinished;

    /// <summary>
    /// The fade in task.
    /// </summary>
    private FadeInDelegate FadeInTask;
    private FadeOutDelegate FadeOutTask;

    public float FadingSpeed
    {
        get
        {
            return _fadingSpeed;
        }

        set
        {
            _fadingSpeed = value;
        }
    }

    private void Awake()
    {
        // The delegates only supply the method names, because StopCoroutine needs the same string
        // that StartCoroutine used.
        this.FadeInTask += this.FadeIn;
        this.FadeOutTask += this.FadeOut;
    }

    /// <summary>
    /// The coroutines were started by their method name, so they must be stopped by that same
    /// string. A stopped fade no longer counts as running, so the next one can start.
    /// </summary>
    private void OnDisable()
    {
        this.StopCoroutine(FadeInTask.Method.Name);
        this.StopCoroutine(FadeOutTask.Method.Name);
        _isFading = false;
    }

    public void StartFadeIn(float startedValue, float endValue)
    {
        if (!gameObject.activeSelf) {
            return;
        }

        _fadeInStartedValue = startedValue;
        _fadeInEndValue = endValue;

        // A running FadeIn re-reads _fadeInEndValue every frame, so a new end value passed here
        // still takes effect.
        if (!_isFading) {
            StartCoroutine(FadeInTask.Method.Name);
        }
    }

    public void StartFadeOut(float startedValue, float endValue)
    {
        if (!this.gameObject.activeSelf) {
            return;
        }

        _fadeOutStartedValue = startedValue;
        _fadeOutEndValue = endValue;

        if (!_isFading) {
            this.StartCoroutine(FadeOutTask.Method.Name);
        }
    }

    public void FollowedUpFadeOut(float endValue)
    {
        // For example, a fade-in toward 200 that stopped at 196 fades out starting from 196.
        this.StartFadeOut(_fadingValue, endValue);
    }

    IEnumerator FadeIn()
    {
        _isFading = true;
        _fadingValue = _fadeInStartedValue;

        // Lerp covers a fraction of the remaining gap each frame and never lands exactly, hence
        // the padding margin: with target 200, speed 3 and 0.02 s frames, t is 0.06, the first
        // step reaches 12, and the loop ends at 195 or above.
        while (_fadingValue < _fadeInEndValue - padingValue) {
            _fadingValue = Mathf.Lerp(_fadingValue, _fadeInEndValue, Time.deltaTime * _fadingSpeed);
            _fadingColor = fadingBackground.color;
            _fadingColor.a = _fadingValue / 255f;
            fadingBackground.color = _fadingColor;
            yield return null;
        }
        _isFading = false;
        this.OnFadeInFinished.Invoke();
    }

    IEnumerator FadeOut()
    {
        _isFading = true;
        _fadingValue = _fadeOutStartedValue;
        // The loop stops once the value is at or below end plus padding, so a fade toward 0 leaves
        // alpha at most 5/255.
        while (_fadingValue > _fadeOutEndValue + padingValue) {
            _fadingValue = Mathf.Lerp(_fadingValue, _fadeOutEndValue, Time.deltaTime * _fadingSpeed);
            _fadingColor = fadingBackground.color;
            _fadingColor.a = _fadingValue / 255f;
            fadingBackground.color = _fadingColor;
            yield return null;
        }
        _isFading = false;
        this.OnFadeOutFinished.Invoke();
    }

    public void Reset()
    {
        this.StopAllCoroutines();
        _isFading = false;
    }
}
