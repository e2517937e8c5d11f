using UnityEngine;

/// <summary>
/// Sits on the MainGameManager's object and moves the round on after a replay or a revival.
/// </summary>
public class ChangeScene : MonoBehaviour
{
    /// <summary>
    /// Starts a new round once the old one has been cleared.
    /// </summary>
    public void RestartGame()
    {
        MainGameManager.Instance.GamePrepareStart();
    }

    /// <summary>
    /// Places the characters and the camera for the revival, once the new characters exist.
    /// </summary>
    public void RevivalGame()
    {
        MainGameManager.Instance.OnPrepareRevival();
    }

    /// <summary>
    /// Brings the characters back to life and resumes the round, after the heart animation.
    /// </summary>
    public void Revive()
    {
        MainGameManager.Instance.OnCharacterRevival();
    }
}
