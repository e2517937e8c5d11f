/*
 * Closes a connection popup once. OnClose plays a tap sound and the disappear animation, the
 * disappear animation event fades the shared background, and the end of that fade hides both the
 * background and the popup.
 */
using UnityEngine;

public class InternetConnetionPopup : MonoBehaviour
{
    Animator _animator;
    public GameObject popupsBackground;
    CurveFader _backgroundCurfader;

    bool _isClosed;

    public GameObject closeButton;
    public Sprite closeButtonHighlightedSprite;

    void Awake()
    {
        _animator = GetComponent<Animator>();
        _backgroundCurfader = popupsBackground.GetComponent<CurveFader>();
    }

    void OnEnable()
    {
        // Re-arms closing each time the popup is shown, since _isClosed blocks repeated taps.
        _isClosed = false;
    }

    public void OnClose()
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (!_isClosed)
        {
            _isClosed = true;

            MySoundManager.Instance.PlaySFXTapButton();
            _animator.SetTrigger(AnimatorParameterHelper.PopupsDisappear);
        }
    }

    public void OnDisappeared()
    {
        // Listeners are replaced rather than added, so repeated closes do not stack handlers on
        // the shared fader.
        _backgroundCurfader.OnFadeOutFinished.RemoveAllListeners();
        _backgroundCurfader.OnFadeOutFinished.AddListener(OnInternetConnectionBackgroundFadeOutFinished);
        _backgroundCurfader.StartFading(200, 0, 0.5f, false);
    }

    public void OnInternetConnectionBackgroundFadeOutFinished()
    {
        popupsBackground.SetActive(false);
        gameObject.SetActive(false);
    }

    public void OnAppeared()
    {
    }
}
