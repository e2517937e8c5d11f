/*
 * Drives one blur light: it drifts left with the pet's movement, fades in, blends its colour
 * toward a target and holds. It then fades out, waits and picks a new target colour, over and
 * over. Once it is left of the main camera and not seen, it jumps to a random point in the parent
 * controller's rectangle with a new scale and timings. Its settings come from a
 * BlurLightingSpriteControl on the parent, which must exist when Start runs.
 */
using UnityEngine;

public class BlurLightingSpriteEntry : MonoBehaviour
{
    public Sprite blurLightingSpritePrefab;

    private BlurLightingSpriteControl _blurLightingController;
    private SpriteRenderer _ownerRenderer;

    private float _speed;
    private float _alpha;
    private bool _isFadeIn;

    private Color _currentColor;
    private Color _targetColor;

    private float _timeDelayHide;
    private float _timeDelayShow;

    private float _counter;
    private float _movement;

    private Color[] _randomListColors;

    private float _speedFactor;

    private float _maxTimeDelayShow;

    private Camera _mainCamera;

    private void Start()
    {
        Transform _parent = transform.parent;
        if (_parent != null)
        {
            _blurLightingController = _parent.GetComponent<BlurLightingSpriteControl>();
        }
        _isFadeIn = true;
        _alpha = 0f;
        _counter = 0f;
        _movement = 0f;
        if (_randomListColors == null)
        {
            _randomListColors = _blurLightingController.blurLightingColors;
        }
        _speedFactor = _blurLightingController.speedFactor;
        _maxTimeDelayShow = _blurLightingController.maxTimeDelayShow;
        _mainCamera = MainGameManager.Instance.mainGameCamera.GetComponent<Camera>();

        int _count = _randomListColors.Length;
        int _colorIndex = Random.Range(0, _count);
        // The next colour wraps round: with three colours, index 2 pairs with index 0.
        int _nextColorIndex = _colorIndex + 1 < _count ? _colorIndex + 1 : 0;
        _currentColor = _randomListColors[_colorIndex];
        _targetColor = _randomListColors[_nextColorIndex];
        _ownerRenderer = GetComponent<SpriteRenderer>();

        // Show time is random between 1 and the controller's maximum, hide time is a quarter of it
        // and speed is its inverse; for example, 2 s of show gives 0.5 s of hide and alpha rising
        // 0.5 per second.
        _timeDelayShow = Random.Range(1f, _maxTimeDelayShow);
        _timeDelayHide = _timeDelayShow * 0.25f;
        _speed = 1f / _timeDelayShow;
    }

    private void Update()
    {
        // Fading and drifting stop while the end-game popup is shown or the game is paused.
        if (EndGamePopup.Instance.gameObject.activeSelf)
        {
            return;
        }

        if (MainGameManager.GamePause)
        {
            return;
        }

        if (MainGameManager.IsGamePlayed)
        {
            _movement = _speedFactor * MainGameManager.Instance.petManager.Movement;
        }
        else
        {
            _movement = 0f;
        }
        // speedFactor scales the pet's Movement into a per-frame leftward shift, which is zero
        // outside active play.
        transform.TranslateX(-1 * _movement);

        // The alpha from the previous frame is clamped and applied before this frame's change, so
        // the renderer lags one frame and never sees values outside 0 to 1.
        _alpha = Mathf.Clamp01(_alpha);

        _currentColor.a = _alpha;
        _targetColor.a = _alpha;
        _ownerRenderer.color = _currentColor;

        if (_isFadeIn)
        {
            _alpha += _speed * Time.deltaTime;

            // Once alpha reaches 0.9, the colour blends toward the target while the hold time
            // counts; after timeDelayShow the light starts fading out.
            if (_alpha >= 0.9f)
            {
                _currentColor = Color.Lerp(_currentColor, _targetColor, Time.deltaTime);

                _counter += Time.deltaTime;
                if (_counter > _timeDelayShow)
                {
                    _isFadeIn = !_isFadeIn;
                    _counter -= _counter;
                }
            }
        }
        else
        {
            _alpha -= _speed * Time.deltaTime;

            if (_alpha <= 0f)
            {
                _counter += Time.deltaTime;
                // Reset at the switch, as on the fade-in side, so the next show period starts
                // from zero.
                if (_counter > _timeDelayHide)
                {
                    _isFadeIn = !_isFadeIn;
                    _counter -= _counter;
                    RandomColor();
                }
            }
        }
    }

    public void LateUpdate()
    {
        if (_mainCamera == null)
        {
            return;
        }

        // Respawns only when the light is left of the camera centre, the camera is enabled and the
        // renderer is not visible to it.
        if (transform.position.x < _mainCamera.transform.position.x && _mainCamera.enabled)
        {
            if (!_ownerRenderer.IsVisibleFrom2D(_mainCamera))
            {
                RandomTransform();
            }
        }
    }

    private void RandomColor()
    {
        int _count = _randomListColors.Length;
        int _colorIndex = Random.Range(0, _count);
        _targetColor = _randomListColors[_colorIndex];
        _targetColor.a = 0f;
    }

    private void RandomTransform()
    {
        // The current alpha is kept, so a respawned light carries on its fade from where it was.
        _currentColor.a = _alpha;
        _targetColor.a = _alpha;

        _timeDelayShow = Random.Range(1f, _maxTimeDelayShow);
        _timeDelayHide = _timeDelayShow * 0.25f;
        _speed = 1f / _timeDelayShow;

        Vector3 _spawnPos = transform.parent.position;
        Rect _randomRect = _blurLightingController.RectRandomPosition;
        _spawnPos.x = Random.Range(_randomRect.xMin, _randomRect.xMax);
        _spawnPos.y = Random.Range(_randomRect.yMin, _randomRect.yMax);
        transform.position = _spawnPos;

        float _scaleRandom = Random.Range(0.2f, 0.8f);
        transform.localScale = new Vector3(_scaleRandom, _scaleRandom, 1f);
    }
}
