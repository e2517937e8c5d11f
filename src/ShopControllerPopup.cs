/*
 * Runs the shop popup's open and close cycle through a CanvasGroup alpha and the IsReady flag.
 * OpenShopPopup shows the object and starts a coroutine by the name of a delegate's method. The
 * coroutine sets the pet content, turns on the shop camera, waits half a second, then sets the
 * player content, enables interaction, pauses time and sets IsReady. CloseShopPopup sets the alpha
 * to zero so that Update calls ResetPopup on the next frame, which hides everything, restores the
 * time scale and, outside build index 0, shows a banner. The scroll handlers play a scroll sound,
 * throttled by position change or by crossing an edge.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopControllerPopup : MonoBehaviour
{
    /// <summary>
    /// Holds the coroutine method so its name can be passed to the string overloads of
    /// StartCoroutine and StopCoroutine, letting OnDisable stop it.
    /// </summary>
    private delegate IEnumerator ShowContentEventHandler();

    private CanvasGroup _canvasGroup;
    [SerializeField] private Text totalCoinDisplay;

    public ScrollRect parentScrollView;
    public ScrollRect playerScrollView;
    public ScrollRect petScrollView;
    public Button backButton;
    public Button playGameInShopButton;

    private HorizontalScrollSnapHelper _horizontalScrollSnap;
    private Transform _playerContentTransform;
    private Transform _petContentTransform;
    /// <summary>
    /// Content Y positions at which the last scroll sound played; reset to zero on each open.
    /// </summary>
    private float _oldPlayerScrollY;
    private float _oldPetScrollY;
    /// <summary>
    /// Set while the parent scroll is away from both edges, so only one sound plays on reaching an
    /// edge.
    /// </summary>
    private bool _isPlaySFXHorizontalScroll;

    [Header("List buttons")]
    public Button[] playerButtonTVOS;
    public Button[] petButtonTVOS;

    [Header("Avatar shadow entry")]
    public Sprite[] shadowAvatarSprites;

    private Scene _currentScene;
    /// <summary>
    /// Alpha copied to the CanvasGroup each frame while shown; zero or below triggers ResetPopup.
    /// </summary>
    private float _alpha;

    private bool _isShowed;
    private int _totalCoin;
    private ShowContentEventHandler _showShopContentEventHandler;

    public bool IsReady { get; private set; }

    private void Awake()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        _playerContentTransform = playerScrollView.content;
        _petContentTransform = petScrollView.content;
        _showShopContentEventHandler += OnShowContentShops;
    }

    private void OnDisable()
    {
        // Stops the content coroutine so it cannot pause time or mark the popup ready after the
        // object is disabled.
        StopCoroutine(_showShopContentEventHandler.Method.Name);
    }

    private void Update()
    {
        if (_isShowed)
        {
            // The reset happens here on the frame after CloseShopPopup sets the alpha to zero.
            if (_alpha <= 0f)
            {
                ResetPopup(true);
                return;
            }

            if (_alpha >= 1f)
            {
                _alpha = 1f;
            }

            _canvasGroup.alpha = _alpha;

            // The coin text refreshes only when the total changes, and only after the content
            // coroutine has finished.
            if (IsReady)
            {
                if (_totalCoin != GameManager.TotalCoin)
                {
                    _totalCoin = GameManager.TotalCoin;
                    totalCoinDisplay.text = _totalCoin.ToStringLookup();
                }
            }
        }
    }
    
    public void OpenShopPopup()
    {
        // Opening again while shown does nothing.
        if (_isShowed) return;

        _totalCoin = GameManager.TotalCoin;
        totalCoinDisplay.text = _totalCoin.ToStringLookup();

        _currentScene = SceneManager.GetActiveScene();
        // The play button appears only when the active scene is build index 0.
        playGameInShopButton.gameObject.SetActive(_currentScene.buildIndex == 0);
        gameObject.SetActive(true);

        MySoundManager.Instance.PlaySFXTapButton();

        _isShowed = true;
        _alpha = 1f;
        _canvasGroup.blocksRaycasts = true;

        _oldPlayerScrollY = 0f;
        _oldPetScrollY = 0f;

        ShowContentAtOpenShop();
    }

    public void CloseShopPopup()
    {
        if (!_isShowed) return;

        ShopManager.Instance.OnEnableShopCamera(true, true);
        _canvasGroup.interactable = false;

        if (EndGamePopup.Instance != null)
        {
            EndGamePopup.Instance.luckyWheelControllerScript.OnShopClosed();
        }

        ShopManager.Instance.CloseShopPopup();

        MySoundManager.Instance.PlaySFXTapButton();
        IsReady = false;
        _alpha = 0f;
    }

    public void ResetPopup(bool isCloseShop = false)
    {
        _isShowed = false;
        _alpha = 0f;
        _canvasGroup.alpha = 0f;

        _canvasGroup.interactable = false;
        _canvasGroup.blocksRaycasts = false;
        IsReady = false;

        gameObject.SetActive(false);

        if (isCloseShop)
        {
            ShopManager.Instance.OnEnableShopCamera(false, true);

            // Undoes the pause set at the end of OnShowContentShops.
            Time.timeScale = 1f;
            if (_currentScene.buildIndex != 0)
            {
                HZManager.Instance.ShowBanner(MainGameManager.EndGameBannerTag);
            }
        }
    }

    public void ChangeParentHorizontalValueRect()
    {
        var normalizedPosition = parentScrollView.horizontalNormalizedPosition;
        // Example: moving from 0.5 to 0.95 plays one sound and clears the flag; no further sound
        // plays until the position passes back inside 0.1 to 0.9.
        if (normalizedPosition >= 0.9f || normalizedPosition <= 0.1f)
        {
            if (_isPlaySFXHorizontalScroll)
            {
                _isPlaySFXHorizontalScroll = false;
                MySoundManager.Instance.PlaySFXScrollLeaderboard();
            }
        }
        else
        {
            _isPlaySFXHorizontalScroll = true;
        }
    }

    public void ChangePlayerVerticalValueRect()
    {
        float newPostion = _playerContentTransform.position.y;
        float delta = Mathf.Abs(newPostion - _oldPlayerScrollY);

        // Example: with the last sound at Y 100, a move to 100.5 is silent, while a move to 101.2
        // plays a sound and stores 101.2.
        if (delta > 1f)
        {
            _oldPlayerScrollY = newPostion;
            MySoundManager.Instance.PlaySFXScrollLeaderboard();
        }
    }

    public void ChangePetVerticalValueRect()
    {
        float newPostion = _petContentTransform.position.y;
        float delta = Mathf.Abs(newPostion - _oldPetScrollY);

        if (delta > 1f)
        {
            _oldPetScrollY = newPostion;
            MySoundManager.Instance.PlaySFXScrollLeaderboard();
        }
    }

    public void VerticleScrollSoundFX()
    {
        MySoundManager.Instance.PlaySFXScrollLeaderboard();
    }

    public void OnSwitchShopElement()
    {
        // The helper is fetched in ShowContentAtOpenShop, so the shop must have been opened at
        // least once before this runs.
        _horizontalScrollSnap.OnSwitchContent();
    }

    public void PlayGameInShop()
    {
        // Guarded by the button's own active state, so calls made outside scene build index 0 do
        // nothing.
        if (playGameInShopButton.gameObject.activeSelf)
        {
            CloseShopPopup();
            MainMenuUIManager.Instance.PlayGame();
        }
    }

    private void ShowContentAtOpenShop()
    {
        _horizontalScrollSnap = parentScrollView.GetSafeComponent<HorizontalScrollSnapHelper>();

        StartCoroutine(_showShopContentEventHandler.Method.Name);
    }

    private IEnumerator OnShowContentShops()
    {
        yield return new WaitForEndOfFrame();

        _horizontalScrollSnap.SetPetContent();
        ShopManager.Instance.OnEnableShopCamera(true, false);
        yield return new WaitForSeconds(0.5f);

        _horizontalScrollSnap.SetPlayerContent();

        _canvasGroup.interactable = true;
        // Time is paused only after the half-second wait, because WaitForSeconds uses scaled time
        // and would never finish at a time scale of zero.
        Time.timeScale = 0f;
        IsReady = true;
    }
}
