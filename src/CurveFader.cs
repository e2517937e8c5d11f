/*
 * Fades the alpha of every assigned Image, Text and SpriteRenderer along an AnimationCurve whose
 * first and last keys are rewritten on each call. StartFading sets the direction and duration,
 * rewrites the curve and starts the CurveFading coroutine by name. The coroutine writes alpha each
 * frame and can raise InProgressEvent once at 20% of the duration. It then raises the fade-in or
 * fade-out finished event. _fadingColor is shared scratch state holding the last colour written,
 * which lets a fade started mid-fade resume from the current alpha.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;

public class CurveFader : MonoBehaviour
{
	public Text[] targetTexts;
	public Image[] targetImages;
	public SpriteRenderer[] targetSpriteRederers;

	public delegate IEnumerator FadingDelegate();

	private bool _isFading;
	private Color _fadingColor;
	public UnityEvent OnFadeInFinished;
	public UnityEvent OnFadeOutFinished;
    public UnityEvent InProgressEvent;

    FadingDelegate _fadingTask;
    public AnimationCurve fadingCurve;
    Keyframe[] _keyframes;
    public bool useInProgressEvent;
    bool _callNextTranstion;
    float _fadingTime = 1;
    bool _isFadeIn = true;

    const float QuickDuration = 0.5f;

	public bool IsFading
	{
		get { return _isFading; }
		set { _isFading = value; }
	}

    void Awake()
    {
        // The delegate supplies the method name used by the string-based StartCoroutine and
        // StopCoroutine calls.
        _fadingTask += CurveFading;
    }

    void OnDisable()
	{
		StopCoroutine (_fadingTask.Method.Name);
	}

	/// <summary>
	/// Values are on a 0–255 scale; while a fade runs, startedValue is ignored and the new fade
	/// starts from the last alpha written, e.g. alpha 0.4 gives 102.
	/// </summary>
	public void StartFading(float startedValue = 0, float endValue = 255, float fadingTime = 1, bool isFadeIn = true)
	{
        if (!gameObject.activeSelf)
            return;

        _isFadeIn = isFadeIn;
		_fadingTime = fadingTime;

        if (!_isFading)
        {
            // set keyframes
            SetFadingKeyframes(startedValue, endValue);
        }
        else
        {
            StopAllCoroutines();
            SetFadingKeyframes(_fadingColor.a * 255f, endValue);
        }

        StartCoroutine (_fadingTask.Method.Name);
	}

    /// <summary>
    /// Only the first and last keys change, to times 0 and 1 with values divided by 255, so inner
    /// keys keep their shape; the curve needs at least one key.
    /// </summary>
    void SetFadingKeyframes(float startedValue, float endValue)
    {
        _keyframes   = fadingCurve.keys;
        _keyframes[0] = new Keyframe(0, startedValue /255.0f);
        _keyframes[_keyframes.Length - 1] = new Keyframe(1, endValue / 255.0f);

        fadingCurve = new AnimationCurve(_keyframes);
    }

	public void SetVisible(bool visible)
	{
		if (targetImages != null && targetImages.Length > 0)
		{
			for (int i = 0; i < targetImages.Length; i++)
			{
				_fadingColor = targetImages [i].color;
				_fadingColor.a = visible ? 1 : 0;
				targetImages [i].color = _fadingColor;
			}
		}
		
		if (targetTexts != null && targetTexts.Length > 0)
		{
			for (int i = 0; i < targetTexts.Length; i++)
			{
				_fadingColor = targetTexts [i].color;
				_fadingColor.a = visible ? 1 : 0;
				targetTexts [i].color = _fadingColor;
			}
		}

		if (targetSpriteRederers != null && targetSpriteRederers.Length > 0)
		{
			for (int i = 0; i < targetSpriteRederers.Length; i++)
			{
				_fadingColor = targetSpriteRederers [i].color;
				_fadingColor.a = visible ? 1 : 0;
                targetSpriteRederers[i].color = _fadingColor;
			}
		}
	}
    /// <summary>
    /// Clears the once-only flag so InProgressEvent can fire again during this 0.5 s fade from full
    /// to zero alpha.
    /// </summary>
    public void QuickRolling()
    {
        _callNextTranstion = false;
        StartFading(255, 0,QuickDuration, false);
    }

	IEnumerator CurveFading()
	{
		float elapsedTime = 0;
		_isFading = true;

		while (elapsedTime < _fadingTime) {
			float normalTime = elapsedTime / _fadingTime;
			float evaluateValue = fadingCurve.Evaluate (normalTime);

			if (targetImages != null && targetImages.Length > 0) {
				for (int i = 0; i < targetImages.Length; i++) {
					_fadingColor = targetImages [i].color;
					_fadingColor.a = evaluateValue;
					targetImages [i].color = _fadingColor;
				}
			}
			
			if (targetTexts != null && targetTexts.Length > 0) {
				for (int i = 0; i < targetTexts.Length; i++) {
					_fadingColor = targetTexts [i].color;
					_fadingColor.a = evaluateValue;
					targetTexts [i].color = _fadingColor;
				}
			}

			if (targetSpriteRederers != null && targetSpriteRederers.Length > 0) {
				for (int i = 0; i < targetSpriteRederers.Length; i++) {
					_fadingColor = targetSpriteRederers [i].color;
					_fadingColor.a = evaluateValue;
                    targetSpriteRederers[i].color = _fadingColor;
                }
			}

            // With _fadingTime 1 this fires on the first frame at or after 0.2 s; only
            // QuickRolling clears the flag.
            if (useInProgressEvent && elapsedTime >= 0.2 * _fadingTime && !_callNextTranstion)
            {
                _callNextTranstion = true;
                InProgressEvent.Invoke();
            }

			elapsedTime += Time.deltaTime;
			yield return null;
		}

        _isFading = false;

        if (_isFadeIn)
        {
            // Only Inspector-added listeners are counted, so an event with only runtime listeners
            // is not invoked.
            if (OnFadeInFinished.GetPersistentEventCount() > 0)
                OnFadeInFinished.Invoke();
        }
        else
        {
            if (OnFadeOutFinished.GetPersistentEventCount() > 0)
                OnFadeOutFinished.Invoke();
        }
        yield break;
	}

	void OnEnable()
	{
        // Disabling stops the coroutine before it clears the flag, so it is reset here.
        _isFading = false;
	}
}
