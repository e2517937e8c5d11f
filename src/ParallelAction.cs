using UnityEngine;

/// <summary>
/// Runs its actions together on the parallel's target, and finishes when all of them have.
/// </summary>
public class ParallelAction : BaseAction
{
    private BaseAction[] _actions;

    private bool _isPlayed;

    /// <summary>
    /// Initializes a new instance of the <see cref="ParallelAction"/> class.
    /// </summary>
    /// <param name="actions">Actions to run together.</param>
    public ParallelAction(params BaseAction[] actions)
    {
        _actions = actions;
        _isPlayed = false;
    }

    #region Interface

    /// <summary>
    /// Creates a <see cref="ParallelAction"/> running all the actions together.
    /// </summary>
    /// <param name="actions">Actions to run together.</param>
    public static ParallelAction ParallelAll(params BaseAction[] actions)
    {
        return new ParallelAction(actions);
    }

    /// <para>Plays every action. Instant ones are finished at once.</para>
    public override void Play()
    {
        base.Play();

        _isPlayed = true;
        for (int i = 0; i < _actions.Length; i++)
        {
            _actions[i].Target = _target;
            _actions[i].Play();
        }

        _isFinished = AreAllFinished();
    }

    /// <para>Stops every action.</para>
    /// <param name="isEnd">If set to <c>true</c> is end.</param>
    public override void Stop(bool isEnd = false)
    {
        if (!_isFinished)
        {
            for (int i = 0; i < _actions.Length; i++)
            {
                _actions[i].Stop(isEnd);
            }

            _isFinished = true;
        }
    }

    /// <para>Resets every action once they have been played.</para>
    public override void Reset()
    {
        base.Reset();

        if (_isPlayed)
        {
            for (int i = 0; i < _actions.Length; i++)
            {
                _actions[i].Reset();
            }

            _isPlayed = false;
        }
    }

    /// <para>Advances every action.</para>
    /// <returns><c>true</c> if all the actions are finished; otherwise, <c>false</c>.</returns>
    /// <param name="deltaTime">Delta time.</param>
    public override bool Update(float deltaTime)
    {
        if (_isFinished)
        {
            return true;
        }

        for (int i = 0; i < _actions.Length; i++)
        {
            _actions[i].Update(deltaTime);
        }

        _isFinished = AreAllFinished();
        return _isFinished;
    }

    #endregion

    private bool AreAllFinished()
    {
        for (int i = 0; i < _actions.Length; i++)
        {
            if (!_actions[i].IsFinished())
            {
                return false;
            }
        }

        return true;
    }
}
