/*
 * Holds inspector references for a leaderboard panel: the scroll view, entry prefabs, rank icons,
 * entry backgrounds, an avatar placeholder, and logout and claim controls. Every lifecycle method
 * and handler declared here has an empty body, so calling any of them leaves the panel and these
 * fields unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainMenuLeaderboard : MonoBehaviour
{
    public GameObject leaderboardButton;
    public PanelFadingHelper panelFadingScript;
    public ScrollRect leaderboardScrollRect;
    public GameObject userEntryPrefab;
    public GameObject userEmptyEntryPrefab;
    public List<Sprite> iconRanks;
    public List<Sprite> backgroundEntrys;
    public Sprite avatarEmptySprite;
    public Button logoutButton;
    public Button claimButon;
    public Text claimSpinText;

    public float speedLerp = 1.0f;
    public float autoScrollSpeed = 10.0f;

    void Awake()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    public void ChangeValueRect(Vector2 delta)
    {
    }

    public void OnLogOutFB()
    {
    }

    public void OnClaimSpin()
    {
    }

    public void ShowLeaderboard()
    {
    }

    public void CloseLeaderboard()
    {
    }

    void ShowLocalLeaderboard()
    {
    }

    public void ResetLeaderboard()
    {
    }
}
