/*
 * Widens this object horizontally when the visible area is wider than 2048 canvas units, measured
 * once in Start.
 */
using UnityEngine;

public class MainMenuViewerController : MonoBehaviour
{
    [SerializeField] private Canvas uiCanvas;

    private void Start()
    {
        var actualHeight = uiCanvas.referencePixelsPerUnit * (uiCanvas.worldCamera.orthographicSize * 2f);
        var width = Screen.width;
        var height = Screen.height;
        var actualWidth = actualHeight * width / height;
        var ratio = actualWidth / 2048;
        // For example, size 7.68 at 100 pixels per unit on a 2436×1125 screen gives a width of
        // about 3326 and an x scale of about 1.62.
        transform.localScale = ratio > 1 ? new Vector3(ratio, 1, 1) : Vector3.one;
    }
}
