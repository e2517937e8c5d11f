using UnityEngine;

public static class UIController
{
	/// <summary>
	/// Copies anchors and local position; size and pivot stay as they were.
	/// </summary>
	public static void SetRectTransform(ref RectTransform from, RectTransform to)
	{
		from.anchorMin = to.anchorMin;
		from.anchorMax	= to.anchorMax;
		from.localPosition = to.localPosition;
	}
}
