using UnityEngine;

public class UnityAdsRetryPopup : MonoBehaviour
{
    public LuckyWheelController luckyWheelController;
    public GameObject popupsBackground;

    private CurveFader _backgroundCurfader;
    private Animator _animator;

    private bool _isClosed;

    void Awake()
    {
        _animator = GetComponent<Animator>();

        _backgroundCurfader = popupsBackground.GetComponent<CurveFader>();
    }

    void OnEnable()
    {
        _isClosed = false;
    }

    /// <summary>
    /// Invokes by Close button event
    /// </summary>
    public void OnClose()
    {
        // A button event can still arrive while the popup is inactive; it is ignored.
        if (!gameObject.activeInHierarchy)
            return;

        // Guards against a second tap before the disappear animation ends, which would fire the
        // trigger twice.
        if (_isClosed)
            return;

        _isClosed = true;

        // It is for the button clicked. No more need
        MySoundManager.Instance.PlaySFXTapButton();

        _animator.SetTrigger(AnimatorParameterHelper.PopupsDisappear);
    }

    /// <summary>
    /// Invokes from animator when the popup animation for disappear
    /// is finsihed
    /// </summary>
    public void OnPopupsBackgroundFadeOutFinished()
    {
        // Input and the UI button are given back only after the background has fully faded out.
        luckyWheelController.AllowUserInput = true;
        luckyWheelController.EnableUIButton();
        popupsBackground.SetActive(false);

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Invokes from animator when this popup is moved away.
    /// </summary>
    public void OnDisappeared()
    {
        // Listeners are cleared first so repeated openings never stack several callbacks on the
        // same fade.
        _backgroundCurfader.OnFadeOutFinished.RemoveAllListeners();
        _backgroundCurfader.OnFadeOutFinished.AddListener(OnPopupsBackgroundFadeOutFinished);

        _backgroundCurfader.StartFading(200, 0.0f, 0.5f, false);
    }

}
