using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the MainGameManager's object and moves the round on after a replay or a revival.
/// </summary>
public class ChangeScene : MonoBehaviour
{
    /// <summary>
    /// Starts a new round on the next frame, once the old characters destroyed this frame are gone.
    /// </summary>
    public void RestartGame()
    {
        StartCoroutine(StartNextFrame());
    }

    private IEnumerator StartNextFrame()
    {
        yield return null;
        MainGameManager.Instance.GamePrepareStart();
    }

    /// <summary>
    /// Places the characters and the camera for the revival, once the new characters exist. A
    /// heart flying to the player revives him when it lands; without one (the lucky wheel
    /// tutorial's reward) he is revived once he is back on the pet.
    /// </summary>
    public void RevivalGame()
    {
        MainGameManager.Instance.OnPrepareRevival();
        if (!EndGamePopup.Instance.luckyWheelControllerScript.heartObject.activeSelf)
        {
            StartCoroutine(ReviveOnThePet());
        }
    }

    private IEnumerator ReviveOnThePet()
    {
        while (!MainGameManager.Instance.playerManager.IsFollowPet)
        {
            yield return null;
        }
        Revive();
    }

    /// <summary>
    /// Brings the characters back to life and resumes the round, after the heart animation.
    /// </summary>
    public void Revive()
    {
        MainGameManager.Instance.OnCharacterRevival();
    }
}
