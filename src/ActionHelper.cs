using UnityEngine;

/// <summary>
/// Reuses an existing ActionScript, so each object runs one action and a new Play stops the old
/// one.
/// </summary>
public static class ActionHelper
{
    /// <summary>
    /// Play the specified action.
    /// </summary>
    /// <param name="go">Go.</param>
    /// <param name="action">Action.</param>
    public static void Play(this GameObject go, BaseAction action)
    {
        ActionScript script = go.GetComponent<ActionScript>();
        if (script == null)
        {
            script = go.AddComponent<ActionScript>();
        }

        script.Play(action);
    }
}
