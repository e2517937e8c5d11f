/*
 * Animates one blurred light spot in a cycle: it fades in, drifts its color toward the next
 * palette color, holds, fades out, waits, then picks a new color, position and size and starts
 * again. Construct takes the palette from the BlurLightingControl on the parent and derives the
 * fade speed and both wait times from the given cycle length. Update drives the cycle only while
 * _isUpdate is set, and OnEnable, OnDisable, Construct and Despose toggle that flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlurLightingEntry : MonoBehaviour 
{
    public Sprite blurLightingSprite;

    private Image _imageOwner;
    private RectTransform _rectTransformOwner;
    private BlurLightingControl _blurLightingController;
    private float _speed;
    private float _alpha;
    private bool _isFadeIn;
    private Color[] _randomListColors;
    private Color _currentColor;
    private Color _targetColor;
    private float _timeDelayHide;
    private float _timeDelayShow;
    private float _counter;
    private Rect _randomPositionRect;
    private bool _isUpdate;

    public void Awake()
    {
        _rectTransformOwner = GetComponent<RectTransform>();
        _imageOwner = GetComponent<Image>();
        _isFadeIn = true;
    }

    public void OnEnable()
    {
        _isUpdate = true;
    }

    public void OnDisable()
    {
        _isUpdate = false;
    }

	// Update is called once per frame
	private void Update () 
    {
        if (_isUpdate)
        {
            // Alpha is clamped before it is shown, because the step below can push it just past 1
            // or below 0 for one frame.
            _alpha = Mathf.Clamp01(_alpha);
            _currentColor.a = _alpha;
            // Giving the target the same alpha keeps the Lerp below from changing transparency, so
            // only the RGB values move.
            _targetColor.a = _alpha;
            _imageOwner.color = _currentColor;

            if (_isFadeIn)
            {
                _alpha += _speed * Time.deltaTime;
                if (_alpha >= 0.9f)
                {
                    _currentColor = Color.Lerp(_currentColor, _targetColor, Time.deltaTime);
                    _counter += Time.deltaTime;
                    if (_counter > _timeDelayShow)
                    {
                        _isFadeIn = !_isFadeIn;
                        // Resets the counter to 0 so the fade-out wait starts fresh.
                        _counter -= _counter;
                    }
                }
            }
            else
            {
                _alpha -= _speed * Time.deltaTime;
                // The hide wait only starts counting once the spot is fully transparent.
                if (_alpha <= 0)
                {
                    _counter += Time.deltaTime;
                    if (_counter > _timeDelayHide)
                    {
                        RandomLighting();
                    }
                }
            }
        }
	}

    public void Construct(Rect rectRandomPosition, float duration)
    {
        Transform parent = transform.parent;
        if (parent != null)
        {
            _blurLightingController = parent.GetComponent<BlurLightingControl>();
        }

        _randomListColors = _blurLightingController.blurLightingColors;
        _randomPositionRect = rectRandomPosition;
        // Example: a duration of 6 gives a 2 s hold, a speed of 0.5 per second (alpha goes from 0
        // to 0.9 in 1.8 s), and a 1 s hide wait.
        _timeDelayShow = duration / 3;
        _speed = 1 / _timeDelayShow;
        _timeDelayHide = _timeDelayShow * 0.5f;

        _imageOwner.sprite = blurLightingSprite;
        _imageOwner.color = _currentColor;
        _rectTransformOwner.localScale = Vector3.one;

        RandomLighting();

        _counter = 0;
        _isUpdate = true;
    }

    public void Despose()
    {
        _isUpdate = false;
        _alpha = 0;
        _currentColor.a = _alpha;
        _targetColor.a = _alpha;
        gameObject.Recycle();
    }

    private void RandomLighting()
    {
        _isFadeIn = true;
        _alpha = 0;
        _counter = 0;

        int colorLength = _randomListColors.Length;
        int currentColorIndex = Random.Range(0, colorLength);
        // The second color wraps around: with 3 colors, index 2 pairs with index 0.
        int nextColorIndex = currentColorIndex + 1 < colorLength ? currentColorIndex + 1 : 0;

        _currentColor = _randomListColors[currentColorIndex];
        _targetColor = _randomListColors[nextColorIndex];

        Vector3 localPos = Vector3.zero;
        localPos.x = Random.Range(_randomPositionRect.xMin, _randomPositionRect.xMax);
        localPos.y = Random.Range(_randomPositionRect.yMin, _randomPositionRect.yMax);
        _rectTransformOwner.anchoredPosition3D = localPos;

        // One random side length is used for both width and height, so the spot stays square.
        float sizeRandom = Random.Range(60f, 180f);
        _rectTransformOwner.sizeDelta = new Vector2(sizeRandom, sizeRandom);
    }
}
