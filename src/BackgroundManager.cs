/*
 * Coordinates the stage background as a scene singleton. At Awake it gathers looping, animated and
 * moving components from its serialized layer transforms. Its layout and unlayout calls then fan
 * out to those components and to the lighting, air and rayrace controllers. The quality level read
 * at Awake decides whether the far viewers loop as animation or as sprites, and whether lighting
 * and air effects run at all. OnLayoutBackground turns the cameras on and lays everything out, and
 * ShowMainCamera(false) turns them off and unlays it; the viewer methods pass crowd reactions to
 * both viewer layers.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundManager : MonoBehaviour
{
    public enum BackgroundType
    {
        Theatre,
        Country,
        Count
    }

    public BackgroundType backgroundType;

    [SerializeField] private Transform _curtainAboveLayer;
    [SerializeField] private Transform _curtainBelowLayer;
    [SerializeField] private Transform _farViewerStaticLayer;
    [SerializeField] private Transform _farViewerLayer;
    [SerializeField] private Transform _farBarrierLayer;
    [SerializeField] private Transform _windowLayer;
    [SerializeField] private Transform _nearBarrierLayer;
    [SerializeField] private Transform _nearViewerLayer;

    public BlurLightingSpriteControl blurLightingSpriteScript;
    public BackgroundRayrace rayraceController;
    public BackgroundAirStatic airStaticController;

    private static BackgroundManager _instance = null;

    private BackgroundPlayAnimation _nearViewerPlayAnimation;
    private BackgroundPlayAnimation _farViewerPlayAnimation;

    private BackgroundLooping[] _spriteLoopings;
    private BackgroundAnimLooping[] _animationLoopings;
    private BackgroundLayerMover[] _layerMovers;
    /// <summary>
    /// Replaced in Awake by GameManager.QualityLevelDisableEffect; only quality levels strictly
    /// above it enable the animated far viewers, lighting and air effects.
    /// </summary>
    private int _qualityLevelDisableAnim = 1;
    private int _currentQualityLevel;

    public bool showBackground = true;

    /// <summary>
    /// Falls back to a scene search when read before this component's Awake has stored itself, so
    /// early callers still get the instance.
    /// </summary>
    public static BackgroundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<BackgroundManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Keeps the first instance as the singleton, and a later one destroys its own GameObject. The
    /// quality level is cached once here, before InitBackground branches on it, so a quality change
    /// after Awake does not alter which effects are used.
    /// </summary>
    public void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (this != _instance)
        {
            GameObject.Destroy(this.gameObject);
        }
        backgroundType = BackgroundType.Theatre;
        _qualityLevelDisableAnim = GameManager.QualityLevelDisableEffect;
        _currentQualityLevel = QualitySettings.GetQualityLevel();
        InitBackground();
    }

    private void InitBackground()
    {
        // Example with a threshold of 1: quality level 2 takes the animated branch, while levels 0
        // and 1 take the static one.
        bool isActive = _currentQualityLevel > _qualityLevelDisableAnim;

        _farViewerPlayAnimation = _farViewerLayer.GetSafeComponent<BackgroundPlayAnimation>();
        _nearViewerPlayAnimation = _nearViewerLayer.GetSafeComponent<BackgroundPlayAnimation>();

        BackgroundLooping farViewerLooping = _farViewerLayer.GetSafeComponent<BackgroundLooping>();
        BackgroundAnimLooping farViewerAnimLooping = _farViewerLayer.GetSafeComponent<BackgroundAnimLooping>();

        // Exactly one of the far viewer's two looping components survives. The other is destroyed
        // and its local reference nulled, so its array slot below holds null and the layout loops
        // skip it rather than calling into a destroyed component.
        if (isActive)
        {
            Destroy(farViewerLooping);
            farViewerAnimLooping.enabled = true;
            _farViewerPlayAnimation.enabled = true;

            farViewerLooping = null;
        }
        else
        {
            farViewerLooping.enabled = true;
            Destroy(farViewerAnimLooping);
            // At low quality the far viewer's BackgroundPlayAnimation is removed too, so the
            // viewer reaction methods skip the far layer through their null checks.
            Destroy(_farViewerPlayAnimation);

            farViewerAnimLooping = null;
            _farViewerPlayAnimation = null;
        }

        _spriteLoopings = new BackgroundLooping[7];
        _spriteLoopings[0] = _curtainAboveLayer.GetSafeComponent<BackgroundLooping>();
        _spriteLoopings[1] = _curtainBelowLayer.GetSafeComponent<BackgroundLooping>();
        _spriteLoopings[2] = _farViewerStaticLayer.GetSafeComponent<BackgroundLooping>();
        _spriteLoopings[3] = farViewerLooping;
        _spriteLoopings[4] = _farBarrierLayer.GetSafeComponent<BackgroundLooping>();
        _spriteLoopings[5] = _windowLayer.GetSafeComponent<BackgroundLooping>();
        _spriteLoopings[6] = _nearBarrierLayer.GetSafeComponent<BackgroundLooping>();

        _animationLoopings = new BackgroundAnimLooping[2];
        _animationLoopings[0] = farViewerAnimLooping;
        _animationLoopings[1] = _nearViewerLayer.GetSafeComponent<BackgroundAnimLooping>();

        _layerMovers = new BackgroundLayerMover[3];
        _layerMovers[0] = _curtainAboveLayer.GetSafeComponent<BackgroundLayerMover>();
        _layerMovers[1] = _curtainBelowLayer.GetSafeComponent<BackgroundLayerMover>();
        _layerMovers[2] = _farViewerStaticLayer.GetSafeComponent<BackgroundLayerMover>();
    }

    /// <summary>
    /// Switches the rayrace camera and the main game camera together, and switching them off also
    /// unlays the whole background, so hiding is a full teardown.
    /// </summary>
    public void ShowMainCamera(bool isShow)
    {
        rayraceController.OnEnableCamera(isShow);
        MainGameManager.Instance.mainGameCamera.GetComponent<Camera>().enabled = isShow;

        if (!isShow)
        {
            OnUnLayoutBackground();
        }
    }

    public void RandomBackground()
    {
        backgroundType = Random.value < 0.5f ? BackgroundType.Theatre : BackgroundType.Country;
    }

    /// <summary>
    /// The cameras are enabled before the showBackground check, so with the background hidden they
    /// still turn on but no layer is laid out. With startGame false, the background type chosen
    /// earlier is kept.
    /// </summary>
    public void OnLayoutBackground(bool startGame = true)
    {
        ShowMainCamera(true);

        if (!showBackground)
        {
            return;
        }

        if (startGame)
        {
            RandomBackground();
        }

        for (int i = 0; i < _spriteLoopings.Length; i++)
        {
            BackgroundLooping looping = _spriteLoopings[i];
            if (looping)
            {
                looping.OnLayout();
            }
        }

        for (int i = 0; i < _animationLoopings.Length; i++)
        {
            BackgroundAnimLooping animLooping = _animationLoopings[i];
            if (animLooping)
            {
                animLooping.OnLayout();
            }
        }

        for (int i = 0; i < _layerMovers.Length; i++)
        {
            BackgroundLayerMover layerMover = _layerMovers[i];
            if (layerMover != null)
            {
                layerMover.OnLayout();
            }
        }

        // Uses the same quality test as InitBackground, so lighting and air are laid out and
        // unlaid only when the animated path was chosen.
        if (_currentQualityLevel > _qualityLevelDisableAnim)
        {
            blurLightingSpriteScript.OnLayoutLighting();
            airStaticController.OnLayout();
        }

        // Laid out last at every quality level; it reads backgroundType through Instance, so
        // RandomBackground has to run before it.
        rayraceController.OnLayout();
    }

    /// <summary>
    /// Mirrors OnLayoutBackground step by step but without the showBackground check, so it also
    /// runs when nothing was laid out; the rayrace ignores it unless it was laid out.
    /// </summary>
    public void OnUnLayoutBackground()
    {
        for (int i = 0; i < _spriteLoopings.Length; i++)
        {
            BackgroundLooping looping = _spriteLoopings[i];
            if (looping)
            {
                looping.OnUnlayout();
            }
        }

        for (int i = 0; i < _animationLoopings.Length; i++)
        {
            BackgroundAnimLooping animLooping = _animationLoopings[i];
            if (animLooping)
            {
                animLooping.OnUnlayout();
            }
        }

        for (int i = 0; i < _layerMovers.Length; i++)
        {
            BackgroundLayerMover layerMover = _layerMovers[i];
            if (layerMover != null)
            {
                layerMover.OnUnLayout();
            }
        }

        if (_currentQualityLevel > _qualityLevelDisableAnim)
        {
            blurLightingSpriteScript.OnUnLayoutLighting();
            airStaticController.OnUnLayout();
        }

        rayraceController.OnUnLayout();
    }

    public void PlayViewerHappyAnimation()
    {
        if (!showBackground)
        {
            return;
        }

        MySoundManager.Instance.PlaySFXCheering();

        //near viewer
        if (_nearViewerPlayAnimation != null)
        {
            _nearViewerPlayAnimation.PlayNearViewerHappyAnimation();
        }

        //far viewer
        if (_farViewerPlayAnimation != null)
        {
            _farViewerPlayAnimation.PlayFarViewerHappyAnimation();
        }
    }

    /// <summary>
    /// The far viewers have no disappointment animation here and fall back to their view animation.
    /// </summary>
    public void PlayViewerDisappointmentAnimation()
    {
        if (!showBackground)
        {
            return;
        }

        //near viewer
        if (_nearViewerPlayAnimation != null)
        {
            _nearViewerPlayAnimation.PlayNearViewerDisappointmentAnimation();
        }

        //far viewer
        if (_farViewerPlayAnimation != null)
        {
            _farViewerPlayAnimation.PlayFarViewerViewAnimation();
        }
    }

    public void PlayViewerViewAnimation()
    {
        if (!showBackground)
        {
            return;
        }

        //near viewer
        if (_nearViewerPlayAnimation != null)
        {
            _nearViewerPlayAnimation.PlayNearViewerViewAnimation();
        }

        //far viewer
        if (_farViewerPlayAnimation != null)
        {
            _farViewerPlayAnimation.PlayFarViewerViewAnimation();
        }
    }
}
