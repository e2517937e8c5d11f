/*
 * Builds a "try again" popup telling how many points remain to beat the player's best score, then
 * centres it on screen and starts the inherited scale-in.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class EndGameLeftBestScoreNotification : EndGameNotificationController
{
    [SerializeField]
    private Canvas  popupCanvas;
    [SerializeField]
    private Text    notifyText;

    public void Create(int remainScore)
    {
        Canvas gameCanvas = NotificationManager.Instance.UICanvas;
        popupCanvas.worldCamera = gameCanvas.worldCamera;

        StringBuilder stringBuilder = new StringBuilder();

        // Any remainScore of 1 or less, including 0 or a negative value, gets the fixed one-point
        // wording; a value of 5 gives "Only 5 points left".
        if (remainScore > 1)
        {
            stringBuilder.AppendFormat("Try again!\nOnly {0} points left to beat\nyour best!", remainScore);
        }
        else
        {
            stringBuilder.Append("Try again!\nOnly 1 point left to beat\nyour best!");
        }

        notifyText.text = stringBuilder.ToString();

        Vector3 screenPos = new Vector3(0.5f * Screen.width, 0.5f * Screen.height, 0f);
        Vector3 notifyPos = gameCanvas.worldCamera.ScreenToWorldPoint(screenPos);
        notifyPos.z = 0f;
        Construct(notifyPos);
    }
}
