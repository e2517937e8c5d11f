/*
 * Shows a skip-tutorial popup near the bottom-right of the screen. It fades in over half a second
 * and becomes interactable only once it is fully opaque. Its button handler plays a tap sound and
 * asks the tutorial manager to skip.
 */
using UnityEngine;
using System.Collections;

public class SkipTutorialHelper : MonoBehaviour
{
    private const float FadeInDuration = 0.5f;

    public CanvasGroup canvasGrp;
    public GameObject skipButton;

    private Canvas _popupCanvas;

    public void OnEnable()
    {
        // The canvas is looked up here because Start, which runs after the first OnEnable, needs
        // it.
        _popupCanvas = canvasGrp.GetComponent<Canvas>();
        canvasGrp.alpha = 0f;
        canvasGrp.interactable = false;
        StartCoroutine(FadeInPopup());
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }
    private void Start()
    {
        _popupCanvas.worldCamera = TutorialManager.Instance.UICanvas.worldCamera;
        // The popup sits 91% across and 11% up the screen, which on 1920x1080 is pixel (1747.2,
        // 118.8).
        var screenPosition = new Vector3(
            0.91f * Screen.width,
            0.11f * Screen.height, 0f);
        var worldPos = _popupCanvas.worldCamera.ScreenToWorldPoint(screenPosition);
        worldPos.z = 0;
        transform.position = worldPos;
    }

    private IEnumerator FadeInPopup()
    {
        float alpha = canvasGrp.alpha;
        while (alpha < 1f)
        {
            alpha += Time.deltaTime / FadeInDuration;
            alpha = Mathf.Clamp01(alpha);
            canvasGrp.alpha = alpha;
            yield return null;
        }
        canvasGrp.alpha = 1f;
        canvasGrp.interactable = true;
    }

    public void OnSkipTutorial()
    {
        MySoundManager.Instance.PlaySFXTapButton();
        TutorialManager.Instance.SkipTutorial();
    }
}
