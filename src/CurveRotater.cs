/*
 * Eases a transform's z rotation back toward upright over totalTime when it is tilted near zero,
 * sampling an AnimationCurve each frame inside a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CurveRotater : MonoBehaviour
{

    public AnimationCurve rotatingCurve;
    private float _deltaZAngle = 0;
    private float _minThreshold = 35;
    private float _maxThreshold = 325;
    private float _direction = 1;

    public float totalTime = 0.5f;

    void OnDisable()
    {
        // The coroutine is started by name, so it can be stopped by name here when the object is
        // disabled.
        StopCoroutine("CurveRotating");
    }

    public void StartRotating()
    {
        if (!gameObject.activeSelf)
        {
            return;
        }

        var zAngle = transform.eulerAngles.z;
        // Example: z = 20 gives delta 20 and direction -1, so a curve ending at 1 brings z to 0; z
        // = 340 gives delta 20 upward toward 360. Between 35 and 325 the previous delta and
        // direction are reused.
        if (zAngle < _minThreshold)
        {
            _deltaZAngle = zAngle;
            _direction = -1;
        }
        else if (zAngle > _maxThreshold)
        {
            _deltaZAngle = 360 - zAngle;
            _direction = 1;
        }

        StartCoroutine("CurveRotating");
    }

    IEnumerator CurveRotating()
    {
        float elapsedTime = 0;
        float normalTime = 0;
        float currentAngle = 0;
        float originalZAngle = transform.eulerAngles.z;
        Vector3 newAngle = Vector3.zero;

        while (elapsedTime <= totalTime)
        {
            elapsedTime += Time.deltaTime;
            normalTime = elapsedTime / totalTime;
            currentAngle = rotatingCurve.Evaluate(normalTime) * _deltaZAngle * _direction;
            newAngle.z = originalZAngle + currentAngle;
            transform.eulerAngles = newAngle;
            yield return null;
        }
    }
}
