/*
 * Main-game banner for passing the best score; it has no content to fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainGamePassBestScoreNotification : MainGameNotificationController
{
	public void Create(Transform parent)
    {
		Construct(parent);
    }
	
	public void ShowNotification()
    {
		Play();
    }
}
