/*
 * Launches fireworks at random points inside a screen area while IsFired is true. After a delay
 * drawn from delayTimeValues, Update moves one randomly chosen firework to a random position and
 * plays its particle system and the firework sound, then draws a new delay. Enabling resets the
 * timer and disabling clears IsFired, so firing must be switched on again after each re-enable.
 */
using UnityEngine;

public class ParticleController : MonoBehaviour
{
    public GameObject[] firework;
    private GameObject _currentFirework;
    public RectTransform boundaryReference;
    private float _minX;
    private float _maxX;
    private float _minY;
    private float _maxY;
    private float _verticalOffset;
    /// <summary>
    /// Needs at least one value, because ResetTimer indexes it at random.
    /// </summary>
    public float[] delayTimeValues;
    private float _currentDelayTime;
    private float _delayCounter;
    private Transform[] _fireWorkTransforms;
    private ParticleSystem[] _fireWorkParticles;
    private bool _isFired;

    public bool IsFired
    {
        get { return _isFired; }
        set { _isFired = value; }
    }

    void Awake()
    {
        _fireWorkTransforms = new Transform[firework.Length];
        _fireWorkParticles = new ParticleSystem[firework.Length];
        for (var i = 0; i < firework.Length; i++)
        {
            _fireWorkTransforms[i] = firework[i].transform;
            _fireWorkParticles[i] = firework[i].GetComponent<ParticleSystem>();
        }
    }

    void Start()
    {
        // Rect x and y are the rect's lower-left corner relative to its pivot.
        var position = new Vector3(boundaryReference.rect.x, boundaryReference.rect.y, 0);
        _verticalOffset = boundaryReference.transform.position.y;

        // Rect values are divided by 100, and only the vertical bounds are shifted by the
        // boundary's world y. For example, rect x -500, y -300, size 1000×600 and world y 2 give X
        // in [-5, 5] and Y in [-1, 5].
        _minX = position.x / 100;
        _minY = position.y / 100;
        _maxX = (position.x + boundaryReference.rect.width) / 100;
        _maxY = (position.y + boundaryReference.rect.height) / 100;

        _minY += _verticalOffset;
        _maxY += _verticalOffset;
    }

    void OnEnable()
    {
        ResetTimer();
    }

    void OnDisable()
    {
        _isFired = false;
    }

    void ResetTimer()
    {
        _currentDelayTime = delayTimeValues[Random.Range(0, delayTimeValues.Length)];
        _delayCounter = 0;
    }

    void Update()
    {
        if (!_isFired)
            return;
        _delayCounter += Time.deltaTime;
        if (_delayCounter >= _currentDelayTime)
        {
            ResetTimer();
            var position = new Vector3(Random.Range(_minX, _maxX), Random.Range(_minY, _maxY), 0);
            // Integer Random.Range excludes its max, so any firework can be chosen, including the
            // same one twice in a row.
            var indexFirework = Random.Range(0, firework.Length);
            _fireWorkTransforms[indexFirework].position = position;
            _fireWorkParticles[indexFirework].Play();
            MySoundManager.Instance.PlaySFXFirework();
        }
    }
}
