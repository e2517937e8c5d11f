using UnityEngine;

public class FacebookFanPage : MonoBehaviour 
{
    //페이스북 팬페이지 링크
    public static readonly string FacebookFanPageLink = "https://www.facebook.com/ExampleGameStudio";

    // 페이스북 팬 페이지에 들어감
    public void GotoFacebookFanPage()
    {
        // 사운드
        MySoundManager.Instance.PlaySFXTapButton();
        // The button sound is played before the browser opens, so it can be heard before the app
        // loses focus.
        Application.OpenURL(FacebookFanPageLink);
    }
}
