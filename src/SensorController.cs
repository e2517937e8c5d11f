/*
 * Moves a UI element with device tilt. Each frame while enabled, its anchored position eases
 * toward originPosition plus the x and y of Input.acceleration, scaled by pixels per unit and
 * speed and reversed when isInvert is set. Enabling snaps it back to originPosition first. With
 * isScale, Start may stretch it horizontally to cover wide screens.
 */
using UnityEngine;

public class SensorController : MonoBehaviour
{
    public Canvas uiCanvas;
    public Vector2 speed = Vector2.one;
    public bool isScale;
    public bool isInvert;
    public Vector3 originPosition = Vector3.zero;

    private float _pixelPerUnit = 100f;
    private float _lerpSmoothTime = 4f;
    private float _direction = 1f;
    private bool _isUpdate;
    private RectTransform _ownerRectTransform;

    public void Awake()
    {
        // The canvas's pixels per unit turn acceleration into UI units: with 100, speed 1 and an
        // acceleration x of 0.3, the target sits 30 to the right.
        _pixelPerUnit = uiCanvas.referencePixelsPerUnit;
        _ownerRectTransform = GetComponent<RectTransform>();
    }

    public void OnEnable()
    {
        _ownerRectTransform.anchoredPosition3D = originPosition;
        _direction = isInvert ? -1f : 1f;
        _lerpSmoothTime = 4f;
        _isUpdate = true;
    }

    public void OnDisable()
    {
        _isUpdate = false;
    }
    // Use this for initialization
    void Start()
    {
        if (isScale)
        {
            // Visible width in canvas units from the orthographic camera. Only widths over 2048
            // stretch x, so 2560 gives a scale x of 1.25.
            float screenWidth = _pixelPerUnit * (uiCanvas.worldCamera.orthographicSize * 2f) * Screen.width / Screen.height;
            float diffScale = screenWidth / 2048f;
            Vector3 scale = diffScale > 1f ? new Vector3(diffScale, 1, 1) : Vector3.one;
            transform.localScale = scale;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_isUpdate)
        {
            Vector3 localPos = Vector3.zero;
            localPos.x = _direction * _pixelPerUnit * Input.acceleration.x * speed.x;
            localPos.y = _direction * _pixelPerUnit * Input.acceleration.y * speed.y;
            Vector3 targetPos = originPosition + localPos;
            if (_ownerRectTransform.anchoredPosition3D != targetPos)
            {

                // Moves 4 × deltaTime of the remaining gap each frame instead of jumping to the
                // target.
                _ownerRectTransform.anchoredPosition3D = Vector3.Lerp(_ownerRectTransform.anchoredPosition3D, targetPos, _lerpSmoothTime * Time.deltaTime);
            }
        }
    }
}
