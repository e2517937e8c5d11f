/*
 * Main-game banner naming a friend the player has just beaten; Create clears the avatar and name
 * and computes the banner's positions, and ShowNotification fills them in and slides it in.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainGameHasBeatedFriendNotification : MainGameNotificationController
{

    [SerializeField]
    private Canvas popupCanvas;
    [SerializeField]
    private Image userAvatar;
    [SerializeField]
    private Text userName;
	
	public void Create(Transform parent)
    {
        popupCanvas.worldCamera = NotificationManager.Instance.UICanvas.worldCamera;

        userAvatar.sprite = null;
        userName.text = string.Empty;
		Construct(parent);
    }

    public void ShowNotification(Sprite avatar, string name)
    {
        userAvatar.sprite = avatar;
        userName.text = name;
        Play();
    }
}
