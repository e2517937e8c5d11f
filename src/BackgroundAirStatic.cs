/*
 * Shows a shadow backdrop for the theatre background or a sky backdrop for the country one, and
 * while laid out keeps its x on the main game camera. Both start hidden in Awake, OnLayout picks
 * one, and OnUnLayout stops the following.
 */
using UnityEngine;



public class BackgroundAirStatic : MonoBehaviour
{
    [SerializeField]
    private GameObject shadowBackground;

    [SerializeField]
    private GameObject skyBackground;

    private Camera _ownerCamera;
    private bool _isLayout;

    void Awake()
    {	
		skyBackground.SetActive(false);
		shadowBackground.SetActive(false);
        _isLayout = false;
	}

	void Start()
    {
        if (_ownerCamera == null)
        {
            _ownerCamera = MainGameManager.Instance.mainGameCamera.GetComponent<Camera>();

            // Width scale is 0.11 times the camera height times the screen aspect, e.g. a height
            // of 10 on a 1920x1080 screen gives about 1.96.
            float wLayer1 = 0.11f * _ownerCamera.GetHeight() * Screen.width / Screen.height;

            transform.localScale = new Vector3(wLayer1, 1, 1);
        }
    }

	public void OnLayout()
	{
        switch (BackgroundManager.Instance.backgroundType)
        {
            case BackgroundManager.BackgroundType.Theatre:
                skyBackground.SetActive(false);
                shadowBackground.SetActive(true);
                break;

            case BackgroundManager.BackgroundType.Country:
                shadowBackground.SetActive(false);
                skyBackground.SetActive(true);

                // Start may already have cached the camera and set the scale, in which case this
                // is skipped.
                if (_ownerCamera == null)
                {
                    _ownerCamera = MainGameManager.Instance.mainGameCamera.GetComponent<Camera>();

                    float wLayer1 = 0.11f * _ownerCamera.GetHeight() * Screen.width / Screen.height;

                    transform.localScale = new Vector3(wLayer1, 1, 1);
                }
                break;
        }

        _isLayout = true;	
	}

	public void OnUnLayout()
	{
		_isLayout = false;
	}

	public void LateUpdate()
	{
        if (!_isLayout || _ownerCamera == null)
            return;

        // Position only tracks while the camera component is enabled; otherwise the last x stays.
        if (_ownerCamera.enabled)
        {
            Vector3 position = transform.position;

            position.x = _ownerCamera.transform.position.x;

            transform.position = position;
        }
	}
}
