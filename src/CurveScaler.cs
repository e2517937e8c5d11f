/*
 * Animates the object's x and y local scale along scaleActionCurve over totalTime seconds, with z
 * held at 1. StartScaleAction starts the coroutine by name unless one is running. Reset stops it
 * and clears the flag, and the finished event fires only with Inspector listeners.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;

public class CurveScaler : MonoBehaviour
{
	public bool useCallBack;
	public UnityEvent OnScaleActionFinishedEvent;

	public delegate IEnumerator ScaleActionDelegate();

	public AnimationCurve scaleActionCurve;

	ScaleActionDelegate ScaleActionTask;
	public float totalTime;

	private bool _isScaling;
	
	
	void Awake()
	{
		ScaleActionTask += CurveScaling;
	}
	
	void OnEnable()
	{
		_isScaling = false;
	}

   void OnDisable()
	{
		StopCoroutine (ScaleActionTask.Method.Name);
	}
	
	public void StartScaleAction()
	{
        if (!gameObject.activeSelf)
            return;

        if (!_isScaling)
        {
            StartCoroutine(ScaleActionTask.Method.Name);
        }
    }
	
	IEnumerator CurveScaling()
	{
		float elapsedTime = 0;
		_isScaling = true;
		Vector3 newScale = Vector3.one;

		while (elapsedTime < totalTime) {
		    // Time advances before sampling, so the first frame samples past 0 and the last may
		    // sample past 1; totalTime 0 skips the loop.
		    elapsedTime += Time.deltaTime;
			float normalTime = elapsedTime / totalTime;
			newScale.x = newScale.y = scaleActionCurve.Evaluate (normalTime);
			transform.localScale = newScale;

			yield return null;
		}
	
		_isScaling = false;

		if (OnScaleActionFinishedEvent.GetPersistentEventCount() > 0)
			OnScaleActionFinishedEvent.Invoke();

		yield break;
	}
	
	public void Reset()
	{
        if (!gameObject.activeSelf)
            return;

        StopAllCoroutines ();

		_isScaling = false;
	}
}
