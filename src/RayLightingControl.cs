/*
 * Animates one light ray image. After PlayLightingRayEffect, a coroutine swings the ray's z
 * rotation around startAngle within amplitudeAngle, pausing a random time at each end. Meanwhile
 * Update drifts the color toward random picks from the helper's list and eases the width between
 * its Awake width and maxLightingSizeFactor times it. _isUpdate links the two: the coroutine sets
 * it after one frame, Update works only while it is true, and StopLightingRayEffect clears it,
 * which also ends the rotation loop. Colors go to every image in lightingOwners, with alpha forced
 * to _alpha.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class RayLightingControl : MonoBehaviour
{
    public LightingEffectHelper lightingEffectHelper;
    public Image[] lightingOwners;
    private RectTransform _ownerRectTransform;

    [Header("Lighting is left side")]
    public bool lightingLeftSide;

    [Header("Rotation")]
    public float startAngle;
    public float amplitudeAngle;

    private float _timeCounter;
    private Color _currentColor;
    private Color _targetColor;

    public float timeRotationDelay;
    public float speedRotation;
    private float _direction;

    private float _alpha = 30f;

    [Header("Size")]
    public float maxLightingSizeFactor;
    public float maxDurationChangeSize;
    private float _normalLightingSize;
    private float _maxLightingSize;
    private float _timeSizeCounter;
    private float _currentDurationChangeSize;
    private float _currentSize;
    private float _targetSize;
    private bool _isUpdate;

    public void Awake()
    {
        _ownerRectTransform = GetComponent<RectTransform>();
        _timeCounter = 0f;

        _direction = 1f;

        _timeSizeCounter = 0;
        _isUpdate = false;
        // Right-side rays mirror the angle, so startAngle 30 stays 30 on the left side and becomes
        // 330 on the right.
        startAngle = lightingLeftSide ? startAngle : 360 - startAngle;
        Quaternion rot = Quaternion.identity;
        rot.eulerAngles = startAngle * Vector3.forward;
        _ownerRectTransform.localRotation = rot;

        // The width at Awake is the base size, and targets are drawn between it and the max. The
        // max is recomputed in every Update, so changing maxLightingSizeFactor at runtime takes
        // effect.
        _normalLightingSize = _ownerRectTransform.sizeDelta.x;
        _maxLightingSize = _normalLightingSize * maxLightingSizeFactor;

        _currentSize = _normalLightingSize;
        _targetSize = _maxLightingSize;
        _currentDurationChangeSize = maxDurationChangeSize;
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    public void StopLightingRayEffect()
    {
        _isUpdate = false;
    }

    public void PlayLightingRayEffect()
    {
        Color starProductionColor = new Color(255, 255, 255, _alpha);
        _currentColor = _targetColor = starProductionColor;
        SetLightingColor(starProductionColor);
        // The first swing goes one way or the other at random.
        _direction = Random.Range(-1f, 1f) >= 0f ? 1f : -1f;
        _timeCounter = 0f;

        StartCoroutine(RotateLightingRay());
    }

    private void Update()
    {
        if (!_isUpdate)
        {
            return;
        }

        // Lighting and color
        int total = lightingEffectHelper.lightingRayColors.Count;
        if (total > 0)
        {
            // Update ray's color
            _timeCounter += Time.deltaTime;
            // Every changeColorDuration seconds, the counter resets to zero and a new random
            // target color is picked. The current color then lerps toward it by deltaTime per
            // frame, approaching with no fixed end time.
            if (_timeCounter >= lightingEffectHelper.changeColorDuration)
            {
                _timeCounter -= _timeCounter;
                int randomColorIdx = Random.Range(0, total);
                _targetColor = lightingEffectHelper.lightingRayColors[randomColorIdx];
                _targetColor.a = _alpha;
            }

            if (_targetColor != _currentColor)
            {
                _currentColor = Color.Lerp(_currentColor, _targetColor, Time.deltaTime);
                SetLightingColor(_currentColor);
            }
        }

        _maxLightingSize = _normalLightingSize * maxLightingSizeFactor;
        // Update ray's size
        _timeSizeCounter += Time.deltaTime;
        // When the interval passes, the next interval is drawn between 1 and maxDurationChangeSize
        // seconds, and a new width is drawn between base and max. The width then eases toward it
        // at 2 × deltaTime per frame.
        if (_timeSizeCounter > _currentDurationChangeSize)
        {
            _currentDurationChangeSize = Random.Range(1, maxDurationChangeSize);
            _targetSize = Random.Range(_normalLightingSize, _maxLightingSize);
            _timeSizeCounter -= _timeSizeCounter;
        }

        if (_currentSize != _targetSize)
        {
            _currentSize = Mathf.Lerp(_currentSize, _targetSize, 2f * Time.deltaTime);
            Vector2 sizeDelta = _ownerRectTransform.sizeDelta;
            sizeDelta.x = _currentSize;
            _ownerRectTransform.sizeDelta = sizeDelta;
        }
    }

    private void SetLightingColor(Color color)
    {
        _currentColor = color;
        _currentColor.a = _alpha;
        for (int i = 0; i < lightingOwners.Length; i++)
        {
            lightingOwners[i].color = _currentColor;
        }
    }

    private IEnumerator RotateLightingRay()
    {
        // Bounds are centred on startAngle; for example, 330 with an amplitude of 40 swings
        // between 310 and 350.
        float maxAngle = startAngle + amplitudeAngle * 0.5f;
        float minAngle = startAngle - amplitudeAngle * 0.5f;

        yield return null;
        _isUpdate = true;
        // For example, startAngle 10 with an amplitude of 40 gives bounds -10 and 30. An
        // eulerAngles.z of 355 is read as -5, which lies inside them.
        while (_isUpdate)
        {
            // The angles is calculated as anti-clockwise
            // So, the max is minAngle and min angle is maxAngle.
            float rotate = startAngle + Mathf.Repeat(transform.localRotation.eulerAngles.z - startAngle + 180f, 360f) - 180f;
            // eulerAngles.z is always in 0 to 360, so it is read as the angle nearest startAngle;
            // bounds below 0 on the left side or past 360 on the right side are then reached.
            if (rotate >= maxAngle && _direction > 0.0f)
            {
                // The direction flips only when the ray is past a bound and still moving outward,
                // then waits a random time up to timeRotationDelay.
                _direction = -1f;
                yield return new WaitForSeconds(timeRotationDelay * Random.value);
            }
            else if (rotate <= minAngle && _direction < 0.0f)
            {
                _direction = 1f;
                yield return new WaitForSeconds(timeRotationDelay * Random.value);
            }

            // The ray turns at speedRotation degrees per second in the current direction.
            transform.Rotate(Vector3.forward, speedRotation * _direction * Time.deltaTime);
            yield return null;
        }
    }
}
