/*
 * Hides a gift popup when its appear animation ends. It then either shows the +20 item for a
 * pending Facebook or tutorial reward, or hands control back to the end-game lucky wheel and fades
 * the overlay out. SetType marks the popup as the tvOS variant, and in that case the
 * end-of-animation handler does nothing. ShowNormalGift fires the animator trigger that plays the
 * appearance.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdsGift : MonoBehaviour
{
    public enum MenuType
    {
        MainMenu,
        EndGame
    };

    public MenuType menuType;
    private LuckyWheelController _luckyWheelController;

    public EndGameTransition endGameTransitionScript;
    public float smoothTime = 2f;
    public Vector3 targetScale = new Vector3(1.5f, 1.5f, 1f);

    public GameObject itemPlus20;
    [HideInInspector] public bool rewardFacebookConnected;
    public bool rewardTutorialLuckyWheel;

    public bool isTVOSGift;
    Animator _animator;

    public GameObject tvosSpin;
    public GiftPanelController giftPanelController;
    public FollowerScript followerScript;
    public Button openTVOSGiftButton;
    public Animator countDownAnimator;

    public Text iconSpinText;
    public GameObject rewardTextGroup;

    /// <summary>
    /// Returns this so the call can be chained while the popup is being set up.
    /// </summary>
    public AdsGift SetType(bool isTVOSPlatform)
    {
        isTVOSGift = isTVOSPlatform;
        return this;
    }

    void Awake()
    {
        _animator = GetComponent<Animator>();
    }

    void OnEnable()
    {
    }

    /// <summary>
    /// Only one branch runs per call. Each reward flag is cleared as it is consumed, so the next
    /// call falls through to the lucky-wheel branch unless a flag is set again.
    /// </summary>
    public void OnAdsGiftAnimPlayed()
    {
        if (isTVOSGift)
        {
            return;
        }

        if (rewardFacebookConnected)
        {
            gameObject.SetActive(false);
            rewardFacebookConnected = false;
            itemPlus20.SetActive(true);
        }
        else if (rewardTutorialLuckyWheel)
        {
            gameObject.SetActive(false);
            rewardTutorialLuckyWheel = false;
            itemPlus20.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
            endGameTransitionScript.AllowSpinAnimation = true;
            if (EndGamePopup.Instance != null)
            {
                EndGamePopup.Instance.luckyWheelControllerScript.IsReceivingGift = false;
                EndGamePopup.Instance.luckyWheelControllerScript.AllowUserInput = true;
                EndGamePopup.Instance.luckyWheelControllerScript.EnableUIButton();
            }

            // Listeners are removed before the fade starts, so no earlier fade-out handler fires
            // when this fade ends.
            FadingManager.Instance.curveFader.OnFadeOutFinished.RemoveAllListeners();
            FadingManager.Instance.curveFader.StartFading(200, 0, 0.5f, false);
        }
    }

    public void ShowNormalGift()
    {
        _animator.SetTrigger(AnimatorParameterHelper.NormalGiftAppear);
    }

    public void OnTVOSGiftOpened()
    {
    }

    public void OnTVOSGiftAppeared()
    {
    }

    public void OnTVOSGiftDisappeared()
    {
        rewardTextGroup.SetActive(true);
    }

    public void OnRewardTextDisappeard()
    {
    }
}
