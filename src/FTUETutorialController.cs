/*
 * Runs the tutorial screen that waits for the player's first touch to jump. On enable it takes the
 * world camera from the main UI canvas and clears the touched flag. The first PlayerTouchToJump
 * call sets the pet moving again, allows jump control, gives the player touch-jumping and stops
 * the tutorial. Later calls do nothing until the object is disabled and enabled again.
 */
using UnityEngine;
using UnityEngine.UI;

public class FTUETutorialController : MonoBehaviour
{
    [SerializeField]
    private Button mobilePlatform;
    [SerializeField]
    private Button tvosPlatform;
    [SerializeField]
    private FTUETVOSControl tvosControlScript;

    private Canvas _ownerCanvas;
    private bool _playerTouched;

    private void Awake()
    {
        _ownerCanvas = GetComponent<Canvas>();
        tvosPlatform.gameObject.SetActive(false);
        mobilePlatform.gameObject.SetActive(true);
    }

    private void OnEnable()
    {
        _ownerCanvas.worldCamera = MainGameManager.Instance.UICanvas.worldCamera;
        _playerTouched = false;
    }

    private void OnDisable()
    {
        _playerTouched = false;
    }

    public void PlayerTouchToJump()
    {
        if (!_playerTouched)
        {
            _playerTouched = true;
            MainGameManager.Instance.petManager.StopMoving(false);
            MainGameDisplay.IsAllowPlayerJumpControl = true;
            // set the touch to jump to player
            var player = MainGameManager.Instance.playerManager;
            if (player != null)
            {
                player.TouchJump = true;
                TutorialManager.Instance.StopTutorial();
            }
        }
    }
}
