/*
 * A single persistent fade controller that other scripts reach through Instance to darken or
 * reveal the screen with its CurveFader.
 */
using UnityEngine;

public class FadingManager : MonoBehaviour
{
    private static FadingManager _instance = null;
    public GameObject blackOverlay;
    public CurveFader curveFader;

    public static FadingManager Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        // The first instance survives scene loads; any later copy destroys itself, so Instance
        // keeps pointing at the first.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Fades from 255 to 0 in 0.5s and hides the overlay when it ends; each call adds another
    /// listener.
    /// </summary>
    public void StartFadeOut()
    {
        curveFader.StartFading(255, 0, 0.5f, false);
        curveFader.OnFadeOutFinished.AddListener(OnFadeOutFinishedCallback);
    }

    public void StartFadeIn()
    {
        blackOverlay.SetActive(true);
        // The overlay is shown before the fade starts so the screen darkens over it.
        curveFader.StartFading(0f, 255f, 0.5f, true);
        // FindGameObjectWithTag returns null when no object has the tag; then no listener is added.
        var menuObject = GameObject.FindGameObjectWithTag(TagManagement.MenuManager);
        var menu = menuObject != null ? menuObject.GetComponent<MainMenuUIManager>() : null;
        if (menu != null)
        {
            curveFader.OnFadeInFinished.AddListener(menu.StartGame);
        }
    }

    public void RemoveAllListener()
    {
        curveFader.OnFadeInFinished.RemoveAllListeners();
        curveFader.OnFadeOutFinished.RemoveAllListeners();
    }

    private void OnFadeOutFinishedCallback()
    {
        blackOverlay.SetActive(false);
    }
}
