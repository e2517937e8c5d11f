/*
 * Copies anchorMin, anchorMax and localPosition from source to target. Size, pivot, rotation and
 * scale are not copied.
 */
using UnityEngine;

public static class UIController
{
	public static void SetRectTransform(ref RectTransform target, RectTransform source)
	{
		target.anchorMin = source.anchorMin;
		target.anchorMax	= source.anchorMax;
		target.localPosition = source.localPosition;
	}
}
