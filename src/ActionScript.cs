using BaseActionExample.Eases;
using UnityEngine;

/// <summary>
/// Hosts one BaseAction on this object and advances it every frame by Time.deltaTime.
/// </summary>
public class ActionScript : MonoBehaviour
{
    protected BaseAction _action;
    private bool _isStarted;

    #region Interface

    /// <summary>
    /// Plays the assigned action when the script starts.
    /// </summary>
    private void Start()
    {
        // This plays an action assigned before Start, such as the one a subclass builds in Awake.
        _isStarted = true;
        PlayAction();
    }

    /// <summary>
    /// Plays the action.
    /// </summary>
    public void Play(BaseAction action)
    {
        if (_action != null)
        {
            // The previous action is stopped where it is and is not jumped to its end.
            _action.Stop(false);
        }

        _action = action;

        // On an inactive object that has not started yet, the action is only stored and Start
        // plays it later; once started, it is played at once and runs when the object is active.
        if (gameObject.activeSelf || _isStarted) {
            PlayAction();
        }

    }

    /// <summary>
    /// Replays the action.
    /// </summary>
    /// <param name="isReset">If set to <c>true</c> is reset.</param>
    public void Replay(bool isReset = true)
    {
        if (_action != null)
        {
            _action.Replay(isReset);
        }
    }

    /// <summary>
    /// Stops the action.
    /// </summary>
    /// <param name="isEnd">If set to <c>true</c> is end.</param>
    public void Stop(bool isEnd = false)
    {
        if (_action != null)
        {
            _action.Stop(isEnd);
        }
    }

    #endregion

    private void PlayAction()
    {
        if (_action != null)
        {
            // Target must be set before Play, because subclasses read the target in Play.
            _action.Target = gameObject;
            _action.Play();
        }
    }

    private void Update()
    {
        if (_action != null)
        {
            _action.Update(Time.deltaTime);
        }
    }
}
