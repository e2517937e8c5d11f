/*
 * Fills a popup with a friend's avatar, name and score, points its canvas at the UI camera, and
 * centres it on screen before the inherited scale-in starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGameFriendHasPassBestScoreNotification : EndGameNotificationController
{

    [SerializeField]
    private Canvas popupCanvas;
    [SerializeField]
    private Image userAvatar;
    [SerializeField]
    private Text userName;
    [SerializeField]
    private Text userScore;

    public void Create(Sprite avatar, string name, int score)
    {
        Canvas gameCanvas = NotificationManager.Instance.UICanvas;
        popupCanvas.worldCamera = gameCanvas.worldCamera;
        userAvatar.sprite = avatar;
        userName.text = name;
        userScore.text = score.ToStringLookup();

        Vector3 screenPos = new Vector3(0.5f * Screen.width, 0.5f * Screen.height, 0f);
        Vector3 notifyPos = gameCanvas.worldCamera.ScreenToWorldPoint(screenPos);
        notifyPos.z = 0f;
        Construct(notifyPos);
    }

    /// <summary>
    /// Empty, so with AutoDestroy turned off nothing in this class hides the popup after it has
    /// scaled in.
    /// </summary>
    public override void OnExecute()
    {
    }
}
