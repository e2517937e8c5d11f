using UnityEngine;

/// <summary>
/// Runs its actions one after another on the sequence's target. Each action is played only when
/// the one before it has finished, so it reads its start values then, and instant actions such as
/// CallFuncAction run in the same step as the action before them ends.
/// </summary>
public class SequenceAction : BaseAction
{
    private BaseAction[] _actions;

    // Index of the running action; equals the length once all have run.
    private int _index;

    // How many actions have been played since the last Play, so Reset touches only those.
    private int _playedCount;

    /// <summary>
    /// Initializes a new instance of the <see cref="SequenceAction"/> class.
    /// </summary>
    /// <param name="actions">Actions in the order they run.</param>
    public SequenceAction(params BaseAction[] actions)
    {
        _actions = actions;
        _index = 0;
        _playedCount = 0;
    }

    #region Interface

    /// <summary>
    /// Creates a new instance of <see cref="SequenceAction"/>.
    /// </summary>
    /// <param name="actions">Actions in the order they run.</param>
    public static SequenceAction Create(params BaseAction[] actions)
    {
        return new SequenceAction(actions);
    }

    /// <para>Play the first action, and any instant actions after it.</para>
    public override void Play()
    {
        base.Play();

        _index = 0;
        _playedCount = 0;
        PlayCurrent();
    }

    /// <para>Stop the running action. With isEnd, the remaining actions are also run to their end.</para>
    /// <param name="isEnd">If set to <c>true</c> is end.</param>
    public override void Stop(bool isEnd = false)
    {
        if (_isFinished)
        {
            return;
        }

        _isFinished = true;

        if (_index < _actions.Length)
        {
            _actions[_index].Stop(isEnd);
        }

        if (isEnd)
        {
            for (int i = _index + 1; i < _actions.Length; i++)
            {
                _actions[i].Target = _target;
                _actions[i].Play();
                _playedCount = i + 1;
                _actions[i].Stop(true);
            }
        }

        _index = _actions.Length;
    }

    /// <para>Reset the played actions, last first, and set the sequence to finished.</para>
    public override void Reset()
    {
        base.Reset();

        for (int i = _playedCount - 1; i >= 0; i--)
        {
            _actions[i].Reset();
        }

        _index = 0;
        _playedCount = 0;
    }

    /// <para>Advances the running action and moves on to the next when it finishes.</para>
    /// <returns><c>true</c> if the action is finished; otherwise, <c>false</c>.</returns>
    /// <param name="deltaTime">Delta time.</param>
    public override bool Update(float deltaTime)
    {
        if (_isFinished)
        {
            return true;
        }

        if (_actions[_index].Update(deltaTime))
        {
            _index++;
            PlayCurrent();
        }

        return _isFinished;
    }

    #endregion

    /// <summary>
    /// Plays the action at _index and passes on through the ones that finish as soon as they are
    /// played. The sequence is finished when none is left.
    /// </summary>
    private void PlayCurrent()
    {
        while (_index < _actions.Length)
        {
            BaseAction action = _actions[_index];
            action.Target = _target;
            action.Play();
            _playedCount = _index + 1;

            // A callback may have stopped this sequence.
            if (_isFinished || !action.IsFinished())
            {
                return;
            }

            _index++;
        }

        _isFinished = true;
    }
}
