/*
 * Acts as a level trigger: when the player's object enters it, the pet stops moving and the
 * first-time tutorial opens. The player's instance ID is read once on enable and compared with
 * each collider that enters.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class FTUECheckpoint : MonoBehaviour
{
    private int _playerID;

    private void OnEnable()
    {
        if (MainGameManager.Instance)
        {
            _playerID = MainGameManager.Instance.playerManager.gameObject.GetInstanceID();
        }
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetInstanceID() == _playerID)
        {
            MainGameManager.Instance.petManager.StopMoving(true);
            // show tutorial
            TutorialManager.Instance.FTUEShowTutorial();
        }
    }
}
