using UnityEngine;

/// <summary>
/// Gift count down panel.
/// </summary>
public class GiftCountDownPanel : MonoBehaviour
{
	/// <summary>
	/// The reference gift panelcontroller.
	/// </summary>
	public GiftPanelController giftPanelcontroller;
	
	/// <summary>
	/// Called when the gift request returns. The body is empty, so the call has no effect.
	/// </summary>
	public void OnGiftResponded()
	{
	}
}
