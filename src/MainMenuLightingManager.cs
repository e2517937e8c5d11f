/*
 * Animates the main-menu lights by tinting and swinging them. One coroutine picks a random target
 * color from lightColor at random intervals from changingColorTime. Update eases the shared
 * current color toward that target and writes it to every image in lightingImages. A second
 * coroutine sweeps this transform around Z between minAngle and maxAngle, pausing once at
 * midPointAngle on each sweep and again at each end before it reverses.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuLightingManager : MonoBehaviour
{
    public Image[] lightingImages;
    public Color[] lightColor;
    public float[] changingColorTime; // time in seconds
    private float _timer;
    public float[] delayTimeValues;
    private float _delayTime;
    private bool _canStop;
    /// <summary>
    /// Both start white, so the first color change eases in from white.
    /// </summary>
    private Color _currentColor, _targetColor;
    private float _currentDirection;
    private readonly float _colorLerpSpeed = 1.0f;
    private readonly float _positiveDirection = 1.0f;
    private readonly float _negativeDirection = -1.0f;
    public float rotSpeed = 20f;
    public float minAngle = 265.0f, midPointAngle = 315.0f, maxAngle = 355.0f;
    /// <summary>
    /// Lerp targets are placed this far past the limits, so that the &gt;= and &lt;= end checks are
    /// actually reached instead of only approached.
    /// </summary>
    private float _angleOffset = 5.0f;
    public bool useLerp = true;

    private void Start()
    {
        _currentDirection = _positiveDirection;
        // The first color change and the first pause each come after 2 seconds; later values are
        // drawn from changingColorTime and delayTimeValues.
        _timer = 2.0f;
        _delayTime = 2.0f;
        _canStop = true;
        _currentColor = Color.white;
        _targetColor = Color.white;
        StartCoroutine("ChangeLightColor");
        StartCoroutine("RotateLight");
    }

    private void Update()
    {
        // T is 1 × deltaTime, so at 60 fps each frame closes about 1.7% of the remaining gap,
        // giving a gradual exponential fade rather than one of fixed length.
        _currentColor = Color.Lerp(_currentColor, _targetColor, _colorLerpSpeed * Time.deltaTime);
        for (var i = 0; i < lightingImages.Length; i++)
        {
            lightingImages[i].color = _currentColor;
        }
    }

    IEnumerator ChangeLightColor()
    {
        while (true)
        {
            yield return new WaitForSeconds(_timer);
            // Each target color is held for the interval drawn right after it, because the next
            // wait uses that new _timer.
            _targetColor = lightColor[Random.Range(0, lightColor.Length)];
            _timer = changingColorTime[Random.Range(0, changingColorTime.Length)];
        }
    }

    IEnumerator RotateLight()
    {
        var targetRotation = Vector3.zero;

        while (true)
        {
            if (!useLerp)
            {
                // Without lerp the light turns at a constant rotSpeed degrees per second in world
                // space.
                var angle = _currentDirection * rotSpeed * Time.deltaTime;
                transform.Rotate(Vector3.forward, angle, Space.World);
            }
            else
            {
                if (_currentDirection == _positiveDirection)
                {
                    // With the default angles the target is 360 while moving up and 260 while
                    // moving down.
                    targetRotation.z = maxAngle + _angleOffset;
                }
                else if (_currentDirection == _negativeDirection)
                {
                    targetRotation.z = minAngle - _angleOffset;
                }

                transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(targetRotation),
                    rotSpeed * Time.deltaTime);
            }


            if (_currentDirection == _positiveDirection)
            {
                // The midpoint stop applies only while _canStop is true. With defaults moving up,
                // the light waits at 315, clears _canStop and keeps turning. At 355 it waits
                // again, reverses, and sets _canStop so the downward sweep also stops at 315.
                if (transform.localEulerAngles.z >= maxAngle ||
                    (transform.localEulerAngles.z >= midPointAngle && _canStop))
                {
                    yield return new WaitForSeconds(_delayTime);
                    // The delay just waited is replaced by a random one for the next pause.
                    _delayTime = delayTimeValues[Random.Range(0, delayTimeValues.Length)];
                    if (transform.localEulerAngles.z >= midPointAngle && _canStop)
                    {
                        _canStop = false;
                    }

                    if (transform.localEulerAngles.z >= maxAngle)
                    {
                        _currentDirection = _negativeDirection;
                        _canStop = true;
                    }
                }
            }
            else if (_currentDirection == _negativeDirection)
            {
                if (transform.localEulerAngles.z <= minAngle ||
                    (transform.localEulerAngles.z <= midPointAngle && _canStop))
                {
                    yield return new WaitForSeconds(_delayTime);
                    _delayTime = delayTimeValues[Random.Range(0, delayTimeValues.Length)];
                    if (transform.localEulerAngles.z <= midPointAngle && _canStop)
                    {
                        _canStop = false;
                    }

                    if (transform.localEulerAngles.z <= minAngle)
                    {
                        _currentDirection = _positiveDirection;
                        _canStop = true;
                    }
                }
            }

            // Yields one frame, so the movement step runs once per frame.
            yield return null;
        }
    }
}
