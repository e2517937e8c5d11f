/*
 * Sets up the rayrace backdrop for the current background type. OnLayout swaps the background,
 * rayrace and shadow sprites, places the shadow strip, enables the owner camera and registers
 * player control. OnUnLayout undoes the camera and control steps; the camera starts off from
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundRayrace : MonoBehaviour
{
    [SerializeField] private Camera ownerCamera;
    [SerializeField] private ControlPlayerScript controlPlayerScript;

    [SerializeField] private Image backgroundImg;
    [SerializeField] private Image rayraceImg;
    [SerializeField] private RectTransform shadowRectransform;
    [SerializeField] private Image[] shadowImgs;

    [Header("Sprites: 0-Theatre; 1-Country")]
    [SerializeField] private Sprite[] backgroundSprites;
    [SerializeField] private Sprite[] rayraceSprites;
    [SerializeField] private Sprite[] shadowSprites;

    private bool _isLayout;

    private void Awake()
    {
        _isLayout = false;
        OnEnableCamera(false);
    }

    public void OnLayout()
    {
        Vector2 pos;
        pos = shadowRectransform.offsetMax;
        Vector2 posMin = shadowRectransform.offsetMin;

        int index = 0;

        // Theatre uses sprite index 0 with shadow offsets at 0. Country uses index 1 and moves
        // both offsetMin.y and offsetMax.y to -16, shifting the shadow down 16 units without
        // changing its height. Any other type keeps index 0 and the current offsets.
        switch (BackgroundManager.Instance.backgroundType)
        {
            case BackgroundManager.BackgroundType.Theatre:
                index = 0;
                pos.y = 0;
                posMin.y = 0;
                break;
            case BackgroundManager.BackgroundType.Country:
                index = 1;
                pos.y = -16;
                posMin.y = -16;
                break;
        }

        shadowRectransform.offsetMax = pos;
        shadowRectransform.offsetMin = posMin;

        // Each sprite array needs at least two entries, indexed as the header states.
        backgroundImg.sprite = backgroundSprites[index];
        rayraceImg.sprite = rayraceSprites[index];

        for (int i = 0; i < shadowImgs.Length; i++)
        {
            shadowImgs[i].sprite = shadowSprites[index];
        }

        OnEnableCamera(true);
        controlPlayerScript.OnRegisteredControlEvent();

        _isLayout = true;
    }

    public void OnUnLayout()
    {
        // Only a laid-out rayrace unregisters control, so repeated or early unlayouts do nothing.
        if (_isLayout)
        {
            _isLayout = false;
            OnEnableCamera(false);
            controlPlayerScript.OnUnregisteredControlEvent();
        }
    }

    public void OnEnableCamera(bool showCam)
    {
        ownerCamera.enabled = showCam;
    }
}
