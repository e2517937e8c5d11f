/*
 * Shows the signed-in player's name with buttons for the platform leaderboard and achievement
 * screens. On enable it sets the name and points its canvas at the UI camera of the main menu
 * (build index 0) or of the game scene; outside the menu scene it hides the ad banner while open.
 * Update refreshes the name whenever the sign-in state changes, and closing the popup shows the
 * banner again outside the menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GPGSPopupController : MonoBehaviour
{
    [SerializeField] private Canvas _ownerCanvas;
    [SerializeField] private Text _userNameDisplay;

    private bool _isLogged;
    private Scene _currentScene;

    private void OnEnable()
    {
        SetUsername();
        _currentScene = SceneManager.GetActiveScene();
        int buildIndex = _currentScene.buildIndex;
        _ownerCanvas.worldCamera = (buildIndex == 0) ? MainMenuUIManager.Instance.uiCamera : MainGameManager.Instance.UICanvas.worldCamera;
        if (buildIndex != 0)
        {
            HZManager.Instance.HideBanner();
        }
    }

    private void Update()
    {
        // The last seen sign-in state is kept in _isLogged so the name is fetched only when that
        // state changes.
        if (_isLogged != GameCenterManager.IsLogged)
        {
            SetUsername();
        }
    }

    public void OnShowLeaderboardUI()
    {
        MySoundManager.Instance.PlaySFXTapButton();
        GameCenterManager.Instance.ShowLeaderboardUI();
    }

    public void OnShowAchievementUI()
    {
        MySoundManager.Instance.PlaySFXTapButton();
        GameCenterManager.Instance.ShowAchievementUI();
    }

    public void OnClosePopup()
    {
        MySoundManager.Instance.PlaySFXTapButton();
        gameObject.SetActive(false);
        
        if (_currentScene.buildIndex != 0)
        {
            HZManager.Instance.ShowBanner(MainGameManager.EndGameBannerTag);
        }
    }

    private void SetUsername()
    {
        _isLogged = GameCenterManager.IsLogged;
        _userNameDisplay.text = GameCenterManager.Instance.GetUserDisplayName();
    }
}
