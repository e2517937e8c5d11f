using UnityEngine;

/// <summary>
/// This action has no duration; it moves the target every frame until Stop is called.
/// </summary>
public class ScrollAction : BaseAction
{
    //스크롤 속도
    protected Vector3 _speed;

    // 현재 포지션
    protected Vector3 _position;

    // 이전 포지션
    protected Vector3 _oldPosition;

    //생성자
    public ScrollAction(Vector3 speed) 
    {
        _speed = speed;
        _position = DefaultPosition;
    }

    public static ScrollAction Create(Vector3 speed)
    {
        return new ScrollAction(speed);
    }

    // 시작했을 때
    public override void Play()
    {
        base.Play();

        _position = _target.transform.localPosition;
        _oldPosition = _position;
    }

    // 액션을 강제로 정지할 때
    public override void Stop(bool isEnd = false)
    {
        // Stop only raises the finished flag, and Update then returns true on the following call.
        _isFinished = true;
    }

    // 이전 값으로 리셋
    public override void Reset()
    {
        base.Reset();

        _target.transform.localPosition = _oldPosition;
    }

    // 계속 호출 되는 업데이트
    public override bool Update(float deltaTime)
    {
        if (_isFinished)
        {
            return true;
        }

        // The speed is applied using the caller's deltaTime.
        _position.x += _speed.x * deltaTime;
        _position.y += _speed.y * deltaTime;
        _position.z += _speed.z * deltaTime;

        // The position is accumulated in a field instead of being read back each frame, so any
        // other change to the target's position is overwritten.
        _target.transform.localPosition = _position;

        return false;
    }
}
