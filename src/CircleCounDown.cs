/*
 * Shows a radial ring that drains over five seconds of scaled time and, once empty, disables
 * itself and asks the DoubleCoinsHandler on the same object to close the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CircleCounDown : MonoBehaviour
{
    [SerializeField]
    private Image CircleImage;
    private float _duration = 5; // in seconds
    private float _elapsedTime;
    private DoubleCoinsHandler _doubleCoinHanler;

    private void Awake()
    {
        CircleImage.raycastTarget = false;
        // A filled radial image, starting full at the top and running counter-clockwise, lets
        // Update animate the ring through fillAmount alone.
        CircleImage.type = Image.Type.Filled;
        CircleImage.fillMethod = Image.FillMethod.Radial360;
        CircleImage.fillOrigin = (int)Image.Origin360.Top;
        CircleImage.fillAmount = 1;
        CircleImage.fillClockwise = false;
        _doubleCoinHanler = this.GetSafeComponent<DoubleCoinsHandler>();
    }

    private void OnEnable()
    {
        _elapsedTime = 0;
    }

    void Update()
    {
        _elapsedTime += Time.deltaTime;
        if (_elapsedTime < _duration)
        {
            // Example: after 2 s of 5 the fill is 1 - 2/5 = 0.6.
            CircleImage.fillAmount = 1 - _elapsedTime / _duration;
        }
        else
        {
            CircleImage.fillAmount = 0;
            OnCompleted();
        }
    }

    private void OnCompleted()
    {
        Debug.Log("OnCompleted.");
        // Disabling stops further Update calls, so OnCompleted runs once per enable.
        this.enabled = false;
        _doubleCoinHanler.OnDisappear();
    }
}
