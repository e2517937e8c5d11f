using UnityEngine;

public class AchievementAttacher : MonoBehaviour {

    /// <summary>
    /// The target transform, this is the transform which should be followed
    /// </summary>
    public Transform targetTransform;

    /// <summary>
    /// The sprite renderer which should be attached to target. Ususally this is the trophy icon sprite.
    /// </summary>
    public SpriteRenderer spriteRenderer;

    /// <summary>
    /// Starts hidden so the trophy icon does not show until ShowIcon is called.
    /// </summary>
    private void Awake()
    {
        spriteRenderer.enabled = false;
    }

    /// <summary>
    /// Reads AchievementManager.Instance, so the manager's Awake must already have run.
    /// </summary>
    private void Start()
    {
        Vector3 iconPosition = targetTransform.position;
        // Puts the icon 10 units in front of the camera, the same depth the manager gives its own
        // objects.
        iconPosition.z = AchievementManager.Instance.referenceCamera.transform.position.z + 10f;
        gameObject.transform.position = iconPosition;
    }

    public void ShowIcon()
    {
        spriteRenderer.enabled = true;
    }

    public void HideIcon()
    {
        spriteRenderer.enabled = false;
    }
}
