/*
 * Filters canvas raycasts. When allowIgnoreTouch is set, only points inside touchSize are
 * accepted; otherwise every point passes. The result is also stored in interactable.
 */
using UnityEngine;

public class TutorialIgnoreRaycast : MonoBehaviour, ICanvasRaycastFilter
{
    [HideInInspector]
    public bool allowIgnoreTouch;
    [HideInInspector]
    public bool interactable;
    [HideInInspector]
    public Rect touchSize;

    public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        if (allowIgnoreTouch)
            interactable = touchSize.Contains(screenPoint);
        else
        {
            interactable = true;
        }
        return interactable;
    }
}
