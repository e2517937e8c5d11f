/*
 * Fades a UI tooltip in and out through its CanvasGroup alpha. SetupTooltip parents and places it,
 * ShowTooltip sets the text and restarts the fade-in, and Update raises alpha to full over 0.5
 * seconds, begins fading out once 2 seconds have passed since the show, and clears the text when
 * alpha reaches zero. CloseTooltip only reverses the direction to start the fade-out early.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooltipHelper : MonoBehaviour {

    private const float FadeDuration = 0.5f;
    private const float Lifetime = 2.0f;

    [SerializeField] private Text tooltipText;

    private CanvasGroup _groupCanvas;
	
    private float _alpha;
    private float _counter;
    private bool _isShow;
    private float _direction = 1.0f;

	// Use this for initialization
	void Awake ()
	{
	    _groupCanvas = GetComponent<CanvasGroup>();
        _alpha = 0f;
	    _isShow = false;
	    _groupCanvas.alpha = _alpha;
	}

    void OnDisable()
    {
        _alpha = 0f;
        _isShow = false;
        _groupCanvas.alpha = _alpha;
    }

	// Update is called once per frame
	void Update ()
	{
	    if (_isShow)
	    {
	        // Falls back to unscaled time so the tooltip still fades while the game is paused with
	        // a timeScale of zero.
	        var deltaTime = Time.timeScale > 0.0f ? Time.deltaTime : Time.unscaledDeltaTime;
            _counter += deltaTime;
	        if (_counter >= Lifetime)
	        {
	            _direction = -1f;
	        }

	        _alpha += _direction * deltaTime / FadeDuration; 
	        if (_alpha < 0f)
	        {
	            _alpha = 0f;
	            if (_direction < 0f)
	            {
	                _isShow = false;
                    tooltipText.text = string.Empty;
	            }
	        }
	        else if(_alpha > 1f)
	        {
	            _alpha = 1f;
	        }

            _groupCanvas.alpha = _alpha;
	    }
	}


    public void SetupTooltip(Transform parent, Vector3 uiPosition)
    {
        transform.SetParent(parent);
        transform.localPosition = uiPosition;
        transform.localScale = 0.01f * Vector3.one;
    }

    public void ShowTooltip(string tooltip)
    {
        _direction = 1f;
        _alpha = 0f;
        _counter = 0f;

        _isShow = true;
        tooltipText.text = tooltip;
    }

    public void CloseTooltip()
    {
        _direction = -1f;
    }
}
