/*
 * Mirrors FB.IsInitialized, FB.IsLoggedIn and GameManager.IsLogedInFacebook into three toggles
 * every frame. The result text is cleared on Awake and again whenever ClearText is called.
 */
using UnityEngine;

using Facebook.Unity;

using UnityEngine.UI;

//페이스북 연동 테스트
public class DebugFacebookConnect : MonoBehaviour 
{
    public Toggle fbInitialized;

    public Toggle fbLogined;

    public Toggle localLogined;

    public Text fbResultText;

    void Awake()
    {
        fbResultText.text = string.Empty;
    }

    void Update()
    {
        fbInitialized.isOn = FB.IsInitialized;
        fbLogined.isOn = FB.IsLoggedIn;
        localLogined.isOn = GameManager.IsLogedInFacebook;
    }

    public void ClearText()
    {
        fbResultText.text = string.Empty;
    }
}
