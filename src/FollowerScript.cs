/*
 * Resizes its own RectTransform's width to 100 units per digit, so 3 digits give a width of 300,
 * and leaves the height unchanged.
 */
using UnityEngine;

public class FollowerScript : MonoBehaviour {

	RectTransform _ownerRectTransform;

	void Awake () {
		_ownerRectTransform = GetComponent<RectTransform>();
	}

	public void Relocate (int noDigits) {

		if (_ownerRectTransform == null) {
			_ownerRectTransform = gameObject.GetSafeComponent<RectTransform>();
		}

		var newWidth = noDigits * 100f;
		var currentSizeDelta = _ownerRectTransform.sizeDelta;
		currentSizeDelta.x = newWidth;
		_ownerRectTransform.sizeDelta = currentSizeDelta;
	}

}
