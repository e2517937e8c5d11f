/*
 * Shows a trail for a short time: ShowTrailFx sets the trail lifetime to 8 seconds, and Update
 * shrinks it in a straight line to zero over 2.5 seconds. After that the lifetime stays at zero.
 */
using UnityEngine;

public class TrailFxController : MonoBehaviour
{
    private TrailRenderer _trailRender;
    private float _duration;
    private float _counter;
    private float _timeTrail;

    public void Awake()
    {
        _trailRender = GetComponent<TrailRenderer>();
        _trailRender.startWidth = 0.7f;
        _trailRender.time = 0;
        _timeTrail = 8;
        _counter = 0;
        _duration = 2.5f;
    }

    public void ShowTrailFx()
    {
        _counter = _duration;
        _trailRender.time = _timeTrail;
    }

    private void Update()
    {
        if(_counter > 0)
        {
            _counter -= Time.deltaTime;
            // One second after the call the counter is 1.5, so the trail time is 8 × 1.5 / 2.5 =
            // 4.8 seconds.
            _trailRender.time = Mathf.Clamp(_timeTrail * _counter/_duration, 0f, _timeTrail);
        }
        else
        {
            _counter = 0f;
            _trailRender.time = 0f;
        }
    }
}
