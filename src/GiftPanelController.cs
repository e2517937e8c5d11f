using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gift panel controller.
/// </summary>
public class GiftPanelController : MonoBehaviour
{
	/// <summary>
	/// Deal with enum control menu.
	/// MainMenu which is a real world application as gift panel prefab will be use
	/// EndGame which is use to controll game purpose.
	/// </summary>
	public enum MenuType { MainMenu, EndGame }
	
	/// <summary>
	/// The reward per time. default is 1 spin
	/// </summary>
	public TextMesh rewardText;
	
	/// <summary>
	/// The type of the menu. default is main menu
	/// </summary>
	public MenuType menuType = MenuType.MainMenu;

	/// <summary>
	/// The content display on count down panel.
	/// </summary>
	public Text countDownText;
	
	/// <summary>
	/// The count down panel.
	/// </summary>
	public GameObject countDownPanel;

	/// <summary>
	/// The number of spin reward minimum approxy.
	/// </summary>
	public int minNumberOfSpinReward;
	
	/// <summary>
	/// The number of spin reward maximum approxy.
	/// </summary>
	public int maxNumberOfSpinReward;
	
	/// <summary>
	/// The menu gift animatior.
	/// </summary>
	public Animator giftAnimatior;
	
	/// <summary>
	/// The open button.
	/// </summary>
	public GameObject openButton;
	
	/// <summary>
	/// The gift button.
	/// The click button CountDownPanel will doanimation if it is not countdown to zero
	/// </summary>
	public GameObject giftButton;
	
	/// <summary>
	/// The number of spin panel.
	/// </summary>
	public GameObject numberOfSpinPanel;

	/// <summary>
	/// Time to trigger free gift. default is 24 hours
	/// </summary>
	public int freeGiftTime = 24;

	/// <summary>
	/// The endgame members.
	/// </summary>
	[Header("End Game Members")]
	public EndGameTransition endGameTransition;

	/// <summary>
	/// Raises the click menu gift event.
	/// </summary>
	public void OnClick()
	{
	}
	
	/// <summary>
	/// The body is empty, so calling this changes nothing.
	/// </summary>
	public void ResetHighlightObject()
	{
	}
	
	/// <summary>
	/// Raises the open button clicked event.
	/// </summary>
	public void OnOpenButtonClicked()
	{
	}
}
