/*
 * Shows a badge on a shop button when some character or pet can be afforded. Update polls
 * ShopManager while the shop is closed and mirrors the result, but only while the button is
 * interactable; HideNotification pauses this and ShowNotification resumes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopNotification : MonoBehaviour {

    public GameObject notification;
    private bool _isShopReady;
    private bool _currentShopStatus;

    private Button _parrentButton;
    private bool _isParrentActive;
    private bool _isHiding;

    void Start()
    {
        _parrentButton = gameObject.GetSafeComponent<Button>();
    }

    void OnDisable()
    {
        _isParrentActive = false;
        if (notification != null)
        {
            notification.SetActive(false);
        }
    }

    void Update ()
	{
        if (_isHiding)
        {
            return;
        }
		
        if (_parrentButton == null)
        {
            return;
        }
		
        // Re-reads interactable each frame until it turns true, then stops checking until
        // ShowNotification or OnDisable clears the flag.
        if (!_isParrentActive)
		{
			_isParrentActive = _parrentButton.interactable;
			notification.SetActive(_currentShopStatus && _isParrentActive);
		}
		
		// While the shop is open, the last known status is kept.
		if (!ShopManager.IsOpenShop)
		{
			_currentShopStatus = ShopManager.Instance.CanUnlockCharacter();
			if (_isShopReady != _currentShopStatus)
			{
				_isShopReady = _currentShopStatus;
				notification.SetActive(_currentShopStatus && _isParrentActive);
			}
		}
	}

    public void HideNotification()
    {
        _isHiding = true;
        notification.SetActive(false);
    }

    public void ShowNotification()
    {
        _isHiding = false;
        _isParrentActive = false;
    }
}
