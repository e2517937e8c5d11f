using UnityEngine;

/// <summary>
/// This class will track the sprite renderer and scale it as big as the screen
/// Useful for Popup (like Settings and Propaganda panels) and Pause overlay.
/// </summary>
public class OverlayScreen : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    private float _screenWidth;
    private float _screenHeight;
    private float _spriteWidth;
    private float _spriteHeight;
    private Vector3 _scaleFactor = Vector3.one;

    void Awake()
    {
        // Sprite size is cached once, so swapping the sprite later needs another Awake or the
        // scale is wrong.
        _spriteWidth = spriteRenderer.GetSpriteWidth();
        _spriteHeight = spriteRenderer.GetSpriteHeight();
        gameObject.SetActive(true);
    }

    public void UpdateOverlaySprite(Camera renderCamera)
    {
        var pos = renderCamera.transform.position;
        // Adding |z| to z moves a camera at negative z to z = 0, in front of it along +z.
        pos.z += Mathf.Abs(pos.z); // so the sprite is placed just in front of the rendering camera.

        var screenWorldSize = Vector2.zero; // height and width for final overlay
        // orthographicSize is half the view height, so width uses the half-height times aspect and
        // both are doubled below.
        screenWorldSize.x = renderCamera.orthographicSize * renderCamera.aspect;
        screenWorldSize.y = renderCamera.orthographicSize;

        // resize sprite to cover everything on screen
        _scaleFactor.x = screenWorldSize.x * 2 / _spriteWidth;
        _scaleFactor.y = screenWorldSize.y * 2 / _spriteHeight;

        spriteRenderer.transform.position = pos;
        spriteRenderer.transform.localScale = _scaleFactor;
    }
}
