/*
 * Shows the mobile button and hides the tvOS button in both Awake and Start, with the device flag
 * fixed to false.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopElementControl : MonoBehaviour
{
    public Button onMobileControl;
    public Button onTVOSControl;

    void Awake()
    {
        SetControl();
    }

    // Use this for initialization
    void Start()
    {
        SetControl();
    }

    private void SetControl()
    {
        var isTVOSDevices = false;
        onMobileControl.gameObject.SetActive(!isTVOSDevices);
        onTVOSControl.gameObject.SetActive(isTVOSDevices);
    }
}
