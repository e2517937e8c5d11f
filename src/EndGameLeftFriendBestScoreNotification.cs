/*
 * Shows the friend whose score is next to pass, with avatar, name and score, plus a line saying
 * how many points are left to pass them; the popup is centred and scaled in like the other
 * end-game notifications.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;


public class EndGameLeftFriendBestScoreNotification : EndGameNotificationController
{

    [SerializeField]
    private Canvas  popupCanvas;
    [SerializeField]
    private Text    notifyText;
    [SerializeField]
    private Image userAvatar;
    [SerializeField]
    private Text userName;
    [SerializeField]
    private Text userScore;
	
    public void Create(Sprite avatar, string name, int score, int remainScore)
    {
        StringBuilder stringBuilder = new StringBuilder();
        // There is no singular case here, so a remainScore of 1 reads "Only 1 points left to
        // pass".
        stringBuilder.AppendFormat("Only {0} points left to pass", remainScore);
        userAvatar.sprite = avatar;
        userName.text = name;
        userScore.text = score.ToStringLookup();
        notifyText.text = stringBuilder.ToString();
        Canvas gameCanvas = NotificationManager.Instance.UICanvas;
        popupCanvas.worldCamera = gameCanvas.worldCamera;

        Vector3 screenPos = new Vector3(0.5f * Screen.width, 0.5f * Screen.height, 0f);
        Vector3 notifyPos = gameCanvas.worldCamera.ScreenToWorldPoint(screenPos);
        notifyPos.z = 0f;
        Construct(notifyPos);
    }
}
