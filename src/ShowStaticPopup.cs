/*
 * Shows a fading end-of-game popup whose buttons replay the game, open the store rating page, or
 * dismiss the popup. Each time the popup is enabled it looks up the tagged end-game transition and
 * firework controller, points the canvas at the main game's UI camera, and starts the fade-in.
 * Every button path runs ClosePopup, and the dismissing paths also call OnResumeEndGame to hand
 * input back to those end-game objects. When the fade-out ends, a RatingPopup also tells
 * EndGamePopup that it has closed, and then the object is recycled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShowStaticPopup : MonoBehaviour {

    /// <summary>
    /// Only RatingPopup changes behaviour: it makes FadeOutPopup call
    /// EndGamePopup.OnCloseRatingPopup, and the other values skip that call.
    /// </summary>
    public enum PopupType
    {
        NoneType,
        RatingPopup,
        ConfirmPopup
    }

    /// <summary>
    /// Store page that OnPressRateButton opens through Application.OpenURL.
    /// </summary>
    public static readonly string RatingUrl = "https://play.google.com/store/apps/details?id=com.zaldalia.piggyshow" ;

    public CanvasGroup canvasGrp = null ;
    public RectTransform blackBackground = null ;
    public RectTransform contentPopup = null ;

    public PopupType popupType = PopupType.NoneType ;
    
    private Canvas _popupCanvas = null ;
    private float _fadeDuration = 0f ;
    private float _alpha = 0f ;

    private EndGameTransition _endGameTransitionScript = null ;
    private FireworkEffectController _uiEndGameFireWorkControllerScript = null ;

    public GameObject yesButton = null ;
    public GameObject noButton = null ;
    public Sprite yesButtonHighlightedSprite = null ;
    public Sprite noButtonHighlightedSprite = null ;

    private void Awake()
    {
        // Unity runs Awake before the first OnEnable, so the first fade already divides by 0.5; at
        // 60 frames per second each frame adds about 0.033 alpha, reaching full in about 30
        // frames.
        _fadeDuration = .5f ;
    }
    private void OnEnable()
    {
        // This search runs on every enable. If no object carries the tag, the cached script keeps
        // its earlier value, which is null the first time, and OnResumeEndGame then skips it.
        GameObject uiEndGameFireWorkController = GameObject.FindGameObjectWithTag(TagManagement.UiEndGameFireWorkController) ;
        if(uiEndGameFireWorkController != null)
        {
           _uiEndGameFireWorkControllerScript = uiEndGameFireWorkController.GetComponent<FireworkEffectController>() ;
        }

        GameObject endGameTransition = GameObject.FindGameObjectWithTag(TagManagement.EndGameTransition) ;
        if(endGameTransition != null)
        {
            _endGameTransitionScript = endGameTransition.GetComponent<EndGameTransition>() ;
        }

        _popupCanvas = canvasGrp.GetComponent<Canvas>() ;
        if(MainGameManager.Instance != null)
        {
            _popupCanvas.worldCamera = MainGameManager.Instance.UICanvas.worldCamera ;
        }

        _alpha = 0f ;
        canvasGrp.alpha = _alpha ;
        canvasGrp.interactable = false ;

        StartCoroutine(FadeInPopup());
    }
    private void OnDisable()
    {
        StopAllCoroutines() ;
    }
    
    public void Start()
    {
        _popupCanvas.worldCamera = MainGameManager.Instance.UICanvas.worldCamera ;

        float height = MainGameManager.Instance.UICanvas.worldCamera.GetHeight() ;
        float width = height * Screen.width / Screen.height ;

        Vector3 blackBgTargetScale = Vector3.one ;
        blackBgTargetScale.x = width ;
        blackBgTargetScale.y = height ;
        blackBackground.localScale = blackBgTargetScale ;
    }

    public void OnPressReplayButton()
    {
        EndGamePopup.Instance.luckyWheelControllerScript.DisableUIButton() ;

        ClosePopup() ;

        HZManager.CanShowDoubleCoins = true ;
        MainGameManager.Instance.ReplayGame() ;
    }
    public void OnPressRateButton()
    {
        ClosePopup() ;
        // Rating grants 20 spins at once, before the store page opens; for example, 3 spins
        // becomes 23.
        GameManager.NumberOfSpin += 20 ;

        OnResumeEndGame() ;

        Application.OpenURL(RatingUrl) ;
    }
    public void OnPressNoButton()
    {
        OnResumeEndGame() ;
        ClosePopup() ;
    }
    private void OnResumeEndGame()
    {
        if(_endGameTransitionScript != null)
        {
            // User input comes back only when the run did not set a new best, while the firework
            // controller becomes interactable either way.
            if(!_endGameTransitionScript.IsNewBest)
            {
                _endGameTransitionScript.EnableUserInput() ;
            }
        }

        if(_uiEndGameFireWorkControllerScript != null)
        {
            _uiEndGameFireWorkControllerScript.Interactable = true ;
        }
    }
    private void ClosePopup()
    {
        MySoundManager.Instance.PlaySFXTapButton() ;
        StartCoroutine(FadeOutPopup()) ;
    }
    
    private IEnumerator FadeInPopup()
    {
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
        canvasGrp.interactable = false ;
        
        while(_alpha > 0f)
        {
            _alpha -= Time.deltaTime / _fadeDuration ;
            _alpha = Mathf.Clamp01(_alpha) ;
            canvasGrp.alpha = _alpha ;

            yield return null ;
        }

        canvasGrp.alpha = 0f ;

        if(popupType == PopupType.RatingPopup)
        {
            if(EndGamePopup.Instance != null)
            {
                EndGamePopup.Instance.OnCloseRatingPopup() ;
            }
        }

        gameObject.Recycle() ;
    }
}
