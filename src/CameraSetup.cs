/*
 * Once at start, hands this object's camera to the fading manager's black overlay, then removes
 * only this component.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]

public class CameraSetup : MonoBehaviour
{
	void Start()
	{
		if(FadingManager.Instance != null)
		{
			FadingManager.Instance.blackOverlay.GetSafeComponent<OverlayScreen>().UpdateOverlaySprite(gameObject.GetSafeComponent<Camera>());
		}
		GameObject.Destroy(this);
	}
}
