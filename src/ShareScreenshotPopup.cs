/*
 * Shows a fading popup that offers to share the current or best score with a prepared caption.
 * OnEnable picks the wording from MainGameManager.HasNewBest, fills the two Text fields, builds
 * the caption into _defaultCaption and starts the fade-in. Start sizes the black backdrop to the
 * UI camera's view. Confirming passes the caption to fbConnect's share event and cancelling sends
 * its cancel event. Both then fade the popup out and recycle it.
 */
using System.Text;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShareScreenshotPopup : MonoBehaviour {

    public CanvasGroup canvasGrp = null ;
    public RectTransform blackBackground = null ;
    public RectTransform contentPopup = null ;

    public Text aboveNotification = null ;
    public Text scoreNotification = null ;

    private Canvas _popupCanvas = null ;

    private float _alpha = 0f ;
    private float _fadeDuration = .5f ;

    private string _defaultCaption = string.Empty ;

    private static string _newbestNotify = "My best score is" ;
    private static string _normalNotify = "I've just reached" ;
    public void OnEnable()
    {
        _popupCanvas = canvasGrp.GetComponent<Canvas>() ;
        if(MainGameManager.Instance != null)
        {
            _popupCanvas.worldCamera = MainGameManager.Instance.UICanvas.worldCamera ;
        }

        _alpha = 0f ;
        canvasGrp.alpha = _alpha ;
        canvasGrp.interactable = false ;

        StringBuilder builder = new StringBuilder() ;

        // A new best shows and shares GameManager.HighScore; any other run uses
        // MainGameManager.Score.
        if(MainGameManager.HasNewBest)
        {
            aboveNotification.text = _newbestNotify ;
            scoreNotification.text = GameManager.HighScore.ToStringLookup() ;
            builder.AppendFormat("My best score is {0} in Piggy Show game #piggyshow", GameManager.HighScore) ;
        }
        else
        {
            aboveNotification.text = _normalNotify ;
            scoreNotification.text = MainGameManager.Score.ToStringLookup() ;
            builder.AppendFormat("I've just reached {0} in Piggy Show game #piggyshow", MainGameManager.Score) ;
        }

        _defaultCaption = builder.ToString() ;

        StartCoroutine(FadeInPopup());
    }
    private void OnDisable()
    {
        StopAllCoroutines() ;
    }
    
    private void Start()
    {
        _popupCanvas.worldCamera = MainGameManager.Instance.UICanvas.worldCamera ;

        float height = MainGameManager.Instance.UICanvas.worldCamera.GetHeight() ;
        // The width follows the screen aspect: a camera height of 10 on a 1920 by 1080 screen
        // gives 10 * 1920 / 1080, about 17.8.
        float width = height * Screen.width / Screen.height ;

        Vector3 blackBgTargetScale = Vector3.one ;
        blackBgTargetScale.x = width ;
        blackBgTargetScale.y = height ;
        blackBackground.localScale = blackBgTargetScale ;
    }
    public void OnEnterCaption()
    {
        MainGameManager.Instance.fbConnect.OnShareScreenshotEvent(_defaultCaption) ;
        ClosePopup() ;
    }
    public void OnCancelPopup()
    {
        MainGameManager.Instance.fbConnect.OnCancelShareScreenshotEvent() ;
        ClosePopup() ;
    }
    private void ClosePopup()
    {
        MySoundManager.Instance.PlaySFXTapButton() ;
        StartCoroutine(FadeOutPopup()) ;
    }

    private IEnumerator FadeInPopup()
    {
        // The fade starts from the group's current alpha and clamps each step, so the loop ends on
        // exactly 1; the popup takes input only after that.
        _alpha = canvasGrp.alpha ;
        while(_alpha < 1f)
        {
            _alpha += Time.deltaTime / _fadeDuration ;
            _alpha = Mathf.Clamp01(_alpha) ;
            canvasGrp.alpha = _alpha ;

            yield return null ;
        }

        canvasGrp.alpha = 1f ;
        canvasGrp.interactable = true ;
    }
    private IEnumerator FadeOutPopup()
    {
        _alpha = canvasGrp.alpha ;
        // Input is cut before fading, so a second tap cannot trigger another share or cancel call
        // while the popup disappears.
        canvasGrp.interactable = false ;
        
        while(_alpha > 0f)
        {
            _alpha -= Time.deltaTime / _fadeDuration ;
            _alpha = Mathf.Clamp01(_alpha) ;
            canvasGrp.alpha = _alpha ;

            yield return null ;
        }

        canvasGrp.alpha = 0f ;
        gameObject.Recycle() ;
    }
}
