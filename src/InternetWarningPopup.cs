/*
 * Shows a full-view warning popup that fades in, accepts input once fully opaque, and fades out
 * and recycles itself when closed. OnEnable centres it on the main menu UI camera and resets the
 * fade. Update then moves _alpha each frame in the direction that OnEnable or OnClosePopup last
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class InternetWarningPopup : MonoBehaviour {

    [SerializeField] private Canvas popupCanvas = null ;

    private RectTransform _canvasRectTransform = null ;
    private CanvasGroup _canvasGrp = null ;

    [SerializeField] private float fadeDuration = 1f ;
    private float _alpha = 0f ;
    private float _directionFading = 1f ;

    private bool _isShowed = false ;

    private void Awake()
    {
        _canvasRectTransform = popupCanvas.GetComponent<RectTransform>() ;
        _canvasGrp = popupCanvas.GetSafeComponent<CanvasGroup>() ;
        _canvasGrp.alpha = _alpha ;
        _canvasGrp.interactable = false ;
    }

    private void OnEnable()
    {
        Camera camera = MainMenuUIManager.Instance.uiCamera ;
        Vector3 cameraPosition = camera.transform.position ;
        cameraPosition.z = 0 ;
        transform.position = cameraPosition ;

        float width = camera.GetWidth() ;
        float height = camera.GetHeight() ;

        Vector2 cameraSize = new Vector2(width, height) ;
        // The offsets span 100 times the camera size: a 10 by 6 view gives offsetMin (-500, -300)
        // and offsetMax (500, 300).
        _canvasRectTransform.offsetMin = -50 * cameraSize ;
        _canvasRectTransform.offsetMax = 50 * cameraSize ;
        popupCanvas.worldCamera = camera ;

        _alpha = 0f ;
        _isShowed = true ;
        _directionFading = 1 ;

        _canvasGrp.alpha = _alpha ;
        _canvasGrp.interactable = false ;
        _canvasGrp.blocksRaycasts = true ;
    }
    private void OnDisable()
    {
        _alpha = 0f ;
        _isShowed = false ;
    }
    private void Update()
    {
        if(_isShowed)
        {
            _alpha += Time.deltaTime * _directionFading / fadeDuration ;
            // Recycling needs a negative direction, so only a fade started by OnClosePopup ends
            // here; with the default fadeDuration of 1 it takes about one second from full alpha.
            if(_alpha <= 0f && _directionFading < 0)
            {
                _alpha = 0f ;
                gameObject.Recycle() ;
                _isShowed = false ;
            }
            else if(_alpha >= 1f)
            {
                _alpha = 1f ;
                _canvasGrp.interactable = true ;
            }
            _canvasGrp.alpha = _alpha ;
        }
    }
    public void OnClosePopup()
    {
        MySoundManager.Instance.PlaySFXTapButton() ;
        _directionFading = -1f ;
        _canvasGrp.interactable = false ;
    }
}
