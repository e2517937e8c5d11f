using UnityEngine;

/// <summary>
/// Obstacle showing helper, optimize for performance application
/// </summary>
public class ObstacleShowingHelper : MonoBehaviour
{
    [SerializeField]
    private Animator animator;

    /// <summary>
    /// Animator turns off on disable so a pooled obstacle does not animate when unseen.
    /// </summary>
    public void OnDisable()
    {
        this.animator.enabled = false;
    }

    /// <summary>
    /// Animates only while some camera renders it, to save work offscreen.
    /// </summary>
    public void OnBecameVisible()
    {
        this.animator.enabled = true;
    }

    public void OnBecameInvisible()
    {
        this.animator.enabled = false;
    }
}
