/*
 * Spawns blur lighting sprites as its children and keeps a spawn rectangle that follows the main
 * game camera; each child reads that rectangle through RectRandomPosition when it respawns.
 * OnLayoutLighting clears and respawns the children above the quality threshold, and
 * OnUnLayoutLighting recycles them.
 */
using UnityEngine;

public class BlurLightingSpriteControl : MonoBehaviour
{
    public GameObject blurLightingPrefab;
    public Color[] blurLightingColors;

    public int numberBlurSpawnOneTime = 10;
    public float maxTimeDelayShow = 3f;

    private Rect _rectPosition;
    private Vector2 _offsetRect;
    private float _widthRect = 1f;
    private float _heightRect = 2f;
    private float _distanceCamera;

    private Transform _mainCameraTransform;
    public float speedFactor;

    private int _qualityLevelDisableAnim = 1;
    private int _currentQualityLevel;

    private bool _isLayout;

    public Rect RectRandomPosition
    {
        get
        {
            return _rectPosition;
        }
    }

    public void Awake()
    {
        _qualityLevelDisableAnim = GameManager.QualityLevelDisableEffect;
        _currentQualityLevel = QualitySettings.GetQualityLevel();

        _rectPosition = new Rect();
        // Width of the camera view in world units. For example, orthographic size 5 on a 1920 by
        // 1080 screen gives 5*2*1920/1080 ≈ 17.78, so the camera distance is ≈ 3.56 and the
        // rectangle starts ≈ 8.89 left of that point.
        float widthCameraSize = Camera.main.orthographicSize * 2 * Screen.width / Screen.height;
        _widthRect = widthCameraSize;
        _heightRect = 2f;
        _distanceCamera = 0.2f * widthCameraSize;
        _offsetRect = new Vector2(-0.5f * _widthRect, 1.2f);
        _isLayout = false;
    }

    public void Start()
    {
        _mainCameraTransform = MainGameManager.Instance.mainGameCamera.transform;
    }

    private void LateUpdate()
    {
        if (_isLayout && MainGameManager.IsGamePlayed)
        {
            Vector3 _camPos = _mainCameraTransform.position;
            _camPos.x += _distanceCamera;
            // Rebuilt each frame only while laid out during play. With the numbers above, it spans
            // x from the camera minus ≈ 5.33 to the camera plus ≈ 12.44, and y from the camera
            // plus 1.2 to plus 3.2.
            _rectPosition.Set(_camPos.x + _offsetRect.x, _camPos.y + _offsetRect.y, _widthRect, _heightRect);
        }
    }

    public void OnLayoutLighting()
    {
        _mainCameraTransform = MainGameManager.Instance.mainGameCamera.transform;
        if (_currentQualityLevel > _qualityLevelDisableAnim)
        {
            DispawnBlurLight();
            SpawnBlurLight();
        }
        _isLayout = true;
    }

    public void OnUnLayoutLighting()
    {
        _isLayout = false;
        DispawnBlurLight();
    }

    /// <summary>
    /// Dùng Pool
    /// </summary>
    private void SpawnBlurLight()
    {
        // Initial spawns use a fixed rectangle, x from -100 to 0 and y from 100 to 200, until
        // LateUpdate replaces it.
        _rectPosition.Set(-100f, 100f, 100f, 100f);
        for (int i = 0; i < numberBlurSpawnOneTime; i++)
        {
            Vector3 spawnPos = Vector3.zero;
            spawnPos.x = Random.Range(_rectPosition.xMin, _rectPosition.xMax);
            spawnPos.y = Random.Range(_rectPosition.yMin, _rectPosition.yMax);

            var blur = blurLightingPrefab.Spawn(transform, spawnPos);
            blur.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        }
    }

    /// <summary>
    /// Despawn tất cả các blur lighting theo pools
    /// </summary>
    private void DispawnBlurLight()
    {
        // Unparenting each child lowers childCount, which ends the loop, and always taking the
        // last child keeps the index valid.
        while (transform.childCount > 0)
        {
            var child = transform.GetChild(transform.childCount - 1);
            child.SetParent(null);
            child.gameObject.Recycle();
        }
    }
}
