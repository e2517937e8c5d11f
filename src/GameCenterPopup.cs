using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameCenterPopup : MonoBehaviour {

    [SerializeField] private Canvas popupCanvas = null ;
    [SerializeField] private Button closeButton = null ;
    [Header("Platform's header")]
    [SerializeField] private GameObject gameCenterHeader = null ;
    [SerializeField] private GameObject googlePlayServiceHeader = null ;

    private RectTransform _canvasRectTransform = null ;
    private CanvasGroup _canvasGrp = null ;

    [SerializeField] private float fadeDuration = 1f ;
    private float _alpha = 0f ;
    private float _directionFading = 1f ;

    private bool _isShowed = false ;

    private bool _isReady = false ;

    private Scene _currentScene ;

    private void Awake()
    {
        _canvasRectTransform = popupCanvas.GetComponent<RectTransform>() ;
        _canvasGrp = popupCanvas.GetSafeComponent<CanvasGroup>() ;

        bool isiOS = false ;
    #if UNITY_IOS
        isiOS = true ;
    #endif
        gameCenterHeader.SetActive(!isiOS) ;
        googlePlayServiceHeader.SetActive(isiOS) ;
    }
    private void OnEnable()
    {
        _currentScene = SceneManager.GetActiveScene() ;
        Camera camera = _currentScene.buildIndex == 0 ? MainMenuUIManager.Instance.uiCamera : MainGameManager.Instance.UICanvas.worldCamera ;
        Vector3 cameraPosition = camera.transform.position ;
        cameraPosition.z = 0f ;
        transform.position = cameraPosition ;

        float width = camera.GetWidth() ;
        float height = camera.GetHeight() ;

        Vector2 cameraSize = new Vector2(width, height) ;
        _canvasRectTransform.offsetMin = -50 * cameraSize ;
        _canvasRectTransform.offsetMax = 50 * cameraSize ;
        popupCanvas.worldCamera = camera ;

        _alpha = 0f ;
        _isShowed = true ;
        _isReady = false ;
        _directionFading = 1f ;

        _canvasGrp.alpha = _alpha ;
        _canvasGrp.interactable = true ;
        _canvasGrp.blocksRaycasts = true ;
    }
    private void OnDisable()
    {
        _alpha = 0f ;
        _isShowed = false ;

        _canvasGrp.alpha = _alpha ;
        _canvasGrp.interactable = false ;
    }
    private void Update()
    {
        if(_isShowed)
        {
            _alpha += Time.deltaTime * _directionFading / fadeDuration ;
            if(_alpha <= 0f && _directionFading < 0)
            {
                _alpha = 0f ;
                Destroy(gameObject) ;
                _isShowed = false ;
            }
            else if(_alpha >= 1)
            {
                _alpha = 1f ;
                _canvasGrp.interactable = true ;
                if(!_isReady) 
                {
                    _isReady = true ;
                    SetupControl() ;
                }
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

    private void SetupControl()
    {

    }
}
