/*
 * Marks a button with its tooltip kind, its menu, flags for special buttons, a gift-panel rect and
 * scale values. The four handlers have empty bodies, so invoking them has no effect.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class OnSelectedButtonHandler : MonoBehaviour
{
    public enum TooltipButton
    {
        /// <summary>
        /// None is the first member, so it is the serialized default when no tooltip is chosen.
        /// </summary>
        None,
        PlayGameTooltip,
        OpenLeaderboardTooltip,
        SpinTooltip,
        RetryTooltip,
        OpenGiftTooltip,
        SoundOnTooltip,
        SoundOffTooltip,
        ShopTooltip,
        PlayInShopTooltip,
        HomeTooltip
    }

    public TooltipButton buttonTypeTooltip;

    public enum MenuType
    {
        MainMenu,
        MainGame,
        EndGame
    }

    public MenuType menuType;
    public bool isButtonLuckyWheel;
    public bool isLeanderBoardUiEndGameButton;
    public bool isTakeScreenButton;
    public bool isGiftPanel;
    public RectTransform giftFakeButton;
    public float scaleFactor = 1.3f;
    public Vector3 originalScale = Vector3.one;

    public void OnSelected()
    {
    }

    public void OnDeselected()
    {
    }

    public void OnClickStart()
    {
    }

    public void OnClickEnd()
    {
    }
}
