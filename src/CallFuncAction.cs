/*
 * Wraps a delegate as an action that runs it once when played and then marks itself finished
 * straight away.
 */
using UnityEngine;

/// <summary>
/// To control action.
/// </summary>
public class CallFuncAction : BaseAction {
	private System.Action _callback;

	public CallFuncAction(System.Action callback)
	{
		_callback = callback;
	}

	static public CallFuncAction Create(System.Action callback)
	{
		return new CallFuncAction(callback);
	}

	public override void Play()
	{
		base.Play();
		// A null callback is allowed; the action still finishes.
		if(_callback != null)
			_callback();
		_isFinished = true;
	}
}
