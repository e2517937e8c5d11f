/*
 * Highlights one spot on the screen during the tutorial by writing a circle position and radius
 * into the Image's material. It also sets the linked TutorialIgnoreRaycast so that canvas raycasts
 * pass only inside a rectangle around that spot. Hiding keeps the old circle values and widens the
 * allowed rectangle to the screen size read in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialCircleFocus : MonoBehaviour
{
    private const float _scaleFactor = 1.45f;
    public Canvas UICanvas;

    private CanvasGroup _canvasGrp;
    private Image _ownerImage;
    private Material _ownMaterial;
    private TutorialIgnoreRaycast _tutIgnoreRaycast;
    private Rect _screenRect;

    public void Awake()
    {
        Color col = Color.white;
        col.a = 180f / 255f;
        _ownerImage = gameObject.GetComponent<Image>();
        _ownMaterial = _ownerImage.material;
        _ownMaterial.SetColor("_Color", col);

        _canvasGrp = GetComponent<CanvasGroup>();
        _canvasGrp.alpha = 1f;
        _canvasGrp.blocksRaycasts = false;

        _tutIgnoreRaycast = UICanvas.GetComponent<TutorialIgnoreRaycast>();
        _tutIgnoreRaycast.allowIgnoreTouch = false;

        _screenRect = new Rect(0f, 0f, Screen.width, Screen.height);
    }

    public void SetCircleFocus(bool show, Vector3 worldPosition, Vector2 sizeTouch, float scaleFactor)
    {
        _tutIgnoreRaycast.allowIgnoreTouch = show;
        if (show)
        {
            var screenPosition = UICanvas.worldCamera.WorldToScreenPoint(worldPosition);
            // sizeTouch is multiplied by the canvas scale factor, and the rectangle is centred on
            // the screen point.
            var bound = sizeTouch * UICanvas.scaleFactor;

            Rect rect = new Rect();
            rect.Set(screenPosition.x - bound.x / 2f, screenPosition.y - bound.y / 2f, bound.x, bound.y);
            _tutIgnoreRaycast.touchSize = rect;

            var width = UICanvas.pixelRect.width;
            var circlePosX = screenPosition.x / width;
            // Both coordinates are divided by the pixel width, so on a 1920x1080 canvas the point
            // (960, 540) becomes (0.5, 0.28125).
            var circlePosY = screenPosition.y / width;

            bound = bound / _scaleFactor;
            Vector3 point = new Vector3(circlePosX, circlePosY, 0);
            // A 290-pixel bound divided by 1.45 gives 200, and 200 / 1920 × 0.9 ≈ 0.094.
            _ownMaterial.SetFloat("_Radius", (bound.x / width) * 0.9f);
            _ownMaterial.SetFloat("_RadiusTransparent", 0.75f);
            _ownMaterial.SetFloat("_Scale", scaleFactor);
            _ownMaterial.SetVector("_CirclePos", point);
            _ownerImage.SetMaterialDirty();
        }
        else
        {
            _tutIgnoreRaycast.touchSize = _screenRect;
        }
    }
}
