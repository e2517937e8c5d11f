using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AchievementManager : MonoBehaviour {

    public static readonly string NotificationLayerName = "NotificationLayer";

    private static AchievementManager _instance;
    /// <summary>
    /// Set by the first manager to wake up. Later copies destroy their own GameObject.
    /// </summary>
    public static AchievementManager Instance
    {
        get { return AchievementManager._instance; }
    }

    /// <summary>
    /// Game event to notify that should begin achievement display
    /// </summary>
    public delegate void OnNewBestScore();
    /// <summary>
    /// The manager subscribes to this in its own Awake, so raising it always runs
    /// OnNewBestScoreCallback.
    /// </summary>
    public OnNewBestScore OnNewBestScoreEvent;

    /// <summary>
    /// The refenrence camera.
    /// </summary>
    public Camera referenceCamera;

    /// <summary>
    /// The maximum level of achievement
    /// </summary>
    private int _maxLevel = 5;

    /// <summary>
    /// The current level of achievement
    /// </summary>
    private int _level;

    /// <summary>
    /// The score threshold to unclock level 2
    /// </summary>
    public int level2Threshold;

    /// <summary>
    /// The score threshold to unclock level 3
    /// </summary>
    public int level3Threshold;

    /// <summary>
    /// The score threshold to unclock level 4
    /// </summary>
    public int level4Threshold;

    /// <summary>
    /// The score threshold to unclock level 5
    /// </summary>
    public int level5Threshold;

    /// <summary>
    /// Common scale factor for limiting the size of the congratulator GameObject
    /// </summary>
    /// <remarks>This also effects the size of the icon attach to the mascot when it reaches the top</remarks>
    public float commonScaleFactor = 0.5f;

    /// <summary>
    /// The collector object, this GameObject is the container of conrgatulator image
    /// </summary>
    /// <remarks>The congratulator starts revolving from top which is near to cameras out of view
    /// to the medifum which is the center of the cameara</remarks>
    public GameObject congratulator;

    /// <summary>
    /// The container sprite renderer of congratulator
    /// </summary>
    /// <remarks>it contains the mascot images</remarks>
    private SpriteRenderer _congratulatorSpriteRenderer;

    /// <summary>
    /// The attacher object, this GameObject is the container of achievement icon image
    /// </summary>
    /// <remarks>The attacher appears at the top of mascot</remarks>
    public GameObject attacher;

    /// <summary>
    /// The container sprite renderer of attacher
    /// </summary>
    /// <remarks>it contains the achievement icon images</remarks>
    private SpriteRenderer _attacherSpriteRenderer;

    /// <summary>
    /// The attacher script experts function of handling attacher
    /// </summary>
    public AchievementAttacher attacherScript;

    /// <summary>
    /// The mascot scale values based on its actual sprite image
    /// </summary>
    public Vector3[] iconScale;

    /// <summary>
    /// The rigidbody attached to the congratulator object
    /// </summary>
    /// <remarks>this used for handing physics of the mascot while it collides with ground </remarks>
    public Rigidbody2D congratulatorRigidbody;

    /// <summary>
    /// The animator component atached to podium animation
    /// </summary>
    /// <remarks>The podium is the pedestal containing trophy cup </remarks>
	public Animator podiumAnimator;

    /// <summary>
    /// The podium GameObject, the pedestal containing trophy cup
    /// </summary>
	public GameObject podium;

    /// <summary>
    /// The congratulator sprites.
    /// </summary>
    public SpriteRenderer[] congratulatorSprite;

    /// <summary>
    /// The default congratulator sprite
    /// </summary>
    public SpriteRenderer congratulatorSpriteRenderer;

    /// <summary>
    /// Indexed by level minus one, so this needs at least MaxLevel entries.
    /// </summary>
    public SpriteRenderer[] iconSprite;
    /// <summary>
    /// Indexed by level minus one. Awake builds one CurveFader slot per entry.
    /// </summary>
    public Image[] iconImages;

    /// <summary>
    /// The icon image curve faders.
    /// </summary>
    /// <remarks>Curve fader contains function to fade in and out the game object</remarks>
    private CurveFader[] _iconImagesCurveFaders;

    /// <summary>
    /// The congratulator started position.
    /// </summary>
    public Transform congratulatorStartedPosition;

    /// <summary>
    /// The congratulator end positon.
    /// </summary>
    private Vector3 _congratulatorEndPositon;

    /// <summary>
    /// The congratulator initial scale.
    /// </summary>
    private Vector3 _congratulatorInitialScale;

    /// <summary>
    /// The congratulator end position.
    /// </summary>
	public Transform congratulatorEndPosition;

    /// <summary>
    /// The new best cup start position.
    /// </summary>
	private Vector3 _newBestCupStartedPosition;

    /// <summary>
    /// The new best cup end position.
    /// </summary>
	public Transform newBestCupEndPosition;

    /// <summary>
    /// The congratulator curve mover.
    /// </summary>
    private CurveMover _congratulatorCurveMover;

    /// <summary>
    /// The podium start position.
    /// </summary>
    private Vector3 _podiumStartedPosition;

    /// <summary>
    /// The podium end position.
    /// </summary>
    private Vector3 _podiumEndPosition;

    /// <summary>
    /// The podium curve mover.
    /// </summary>
    private CurveMover _podiumCurveMover;

    /// <summary>
    /// The transition script.
    /// </summary>
    public AchievementTransition transitionScript;

    /// <summary>
    /// The fading background.
    /// </summary>
    public GameObject fadingBackground;

    /// <summary>
    /// The achievement particles.
    /// </summary>
    public AchievementParticles achievementParticles;

    /// <summary>
    /// The achievement ui particles.
    /// </summary>
    public AchievementParticles uiParticles;

    /// <summary>
    /// True if it is still playing new best anmation.
    /// </summary>
    /// <remarks>The callback is on ovserver function fell into newbest achievement</remarks>
    private bool _isPlayingAnimation;

    /// <summary>
    /// The new best cup. This is the part can be attached to newbest establishment
    /// </summary>
    public GameObject newBestCup;

    /// <summary>
    /// The event will be play on ends achievement animation
    /// </summary>
    /// <remarks>Any actions requiring no involvenment of new best establishment will be placed here </remarks>
    public UnityEvent OnAchievementFinished;

    /// <summary>
    /// The cup curve mover.
    /// </summary>
    private CurveMover _cupCurveMover;

    /// <summary>
    /// The ui podium, this used for reusing the killed podium based on different positon in the ui canvas
    /// </summary>
    public GameObject uiPodium;

    /// <summary>
    /// The ui podium curve fader.
    /// </summary>
	private CurveFader _uiPodiumCurveFader;

    /// <summary>
    /// The ui cups. contained in uiPodium this used to redisplay deliver when scene changed from scene to scene
    /// </summary>
    public GameObject[] uiCups;

    /// <summary>
    /// The end game transition reference
    /// </summary>
    public EndGameTransition endGameTransition;

    /// <summary>
    /// The next level text.
    /// </summary>
    public Text nextLevelText;

    /// <summary>
    /// The point label.
    /// </summary>
    public GameObject PointLabel;

    /// <summary>
    /// The points label.
    /// </summary>
    public GameObject PointsLabel;

    /// <summary>
    /// The back up sorting layer name of ui canvas.
    /// </summary>
    private string _backUpSortingLayerName;

    /// <summary>
    /// The ui canvas.
    /// </summary>
    public Canvas uiCanvas;

    /// <summary>
    /// True if is new best.
    /// </summary>
    private bool _isNewBest = false;

    /// <summary>
    /// The starred height of congratulator.
    /// </summary>
    public float congratulatorStartedHeight = 10f;

    /// <summary>
    /// The podium started height.
    /// </summary>
    public float podiumStartedHeight = -10f;

    /// <summary>
    /// The fading threshold.
    /// </summary>
    public float fadingThreshold = 200f;

    /// <summary>
    /// The speed of fade in.
    /// </summary>
    public float fadeInSpeed = 3f;

    /// <summary>
    /// The speed of fade out.
    /// </summary>
    public float fadeOutSpeed = 5f;

    public bool IsPlayingAnimation
    {
        get
        {
            return _isPlayingAnimation;
        }

        set
        {
            _isPlayingAnimation = value;
        }
    }

    public bool IsNewBest
    {
        get
        {
            return _isNewBest;
        }

        set
        {
            _isNewBest = value;
        }
    }

    public int Level
    {
        get
        {
            return _level;
        }

        set
        {
            _level = value;
        }
    }

    public int MaxLevel
    {
        get
        {
            return _maxLevel;
        }

        set
        {
            _maxLevel = value;
        }
    }

    /// <summary>
    /// The duplicate branch still goes on to subscribe and cache components until the Destroy takes
    /// effect at the end of the frame.
    /// </summary>
    private void Awake()
    {
        if (_instance == null) {
            _instance = this;
        }
        else {
            Destroy(this.gameObject);
        }

        this.OnNewBestScoreEvent += this.OnNewBestScoreCallback;

        _congratulatorCurveMover = congratulator.GetComponent<CurveMover>();
        _podiumCurveMover = podium.GetComponent<CurveMover>();
        _cupCurveMover = newBestCup.GetComponent<CurveMover>();

        // Must run before the podium start position is saved below, so the saved value already
        // includes the camera offset.
        this.PadUiPosition();
        // The congratulator's curve starts at the camera position. ResetAnimStatus uses this as
        // its start point.
        _congratulatorEndPositon = referenceCamera.transform.position;
        _congratulatorInitialScale = congratulator.transform.localScale;

        _podiumStartedPosition = podium.transform.position;
        _podiumEndPosition = referenceCamera.transform.position;

        this.fadingBackground.SetActive(false);
        this._uiPodiumCurveFader = uiPodium.GetComponent<CurveFader>();

        _congratulatorSpriteRenderer = congratulator.GetComponent<SpriteRenderer>();
        _attacherSpriteRenderer = attacher.GetComponent<SpriteRenderer>();

        _iconImagesCurveFaders = new CurveFader[iconImages.Length];
        for (int i = 0; i < iconImages.Length; i++) {
            _iconImagesCurveFaders[i] = iconImages[i].GetComponent<CurveFader>();
        }
    }

    /// <summary>
    /// The inspector positions are treated as offsets from the camera. For example, with the camera
    /// at (3,2,-10), a cup at (1,1,0) ends up at (4,3,0), which is z = camera z + 10.
    /// </summary>
    private void PadUiPosition()
    {
        Vector3 iniPosition = congratulator.transform.position;
        Vector3 podiumPosition = podium.transform.position;
        Vector3 cupPosition = newBestCup.transform.position;
        Vector3 camPosition = referenceCamera.transform.position;

        cupPosition.x += camPosition.x;
        cupPosition.y += camPosition.y;
        cupPosition.z = camPosition.z + 10f;
        newBestCup.transform.position = cupPosition;
        // Saved after the offset so ResetAnimStatus returns the cup to its camera-relative spot.
        _newBestCupStartedPosition = cupPosition;

        iniPosition.x += camPosition.x;
        iniPosition.y += camPosition.y;
        iniPosition.z = camPosition.z + 10f;
        congratulator.transform.position = iniPosition;

        podiumPosition.x += camPosition.x;
        podiumPosition.y += camPosition.y;
        podiumPosition.z = camPosition.z + 10f;
        podium.transform.position = podiumPosition;
    }

    private void Start()
    {
        this.ResetAnimStatus();
    }

    /// <summary>
    /// Runs when the fade-in finishes, through OnFadeInFinished. It expects _level to have been set
    /// already by AchievementCheck.
    /// </summary>
    private void OnNewBestScoreCallback()
    {
        MySoundManager.Instance.PlaySFXPreNewBest();
        this.ResetAnimStatus();
        this.SetCongratulatorImage();

        congratulator.SetActive(true);
        podium.SetActive(true);
        _podiumCurveMover.StartMoving();

        // At level 5 and above there is no next threshold, so the text shows 0.
        int requirePoints = 0;
        if (_level < _maxLevel) {
            // The +1 is needed because GetLevel uses a strict greater-than. For example, with a
            // level 3 threshold of 100 and a score of 80, the player needs 21 more points to reach
            // 101.
            requirePoints = this.GetLevelThreshold(_level + 1) - MainGameManager.Score + 1;
        }

        this.nextLevelText.text = requirePoints.ToStringLookup();
        // Exactly 1 point, and the 0 shown at the top level, use the singular label.
        if (requirePoints > 1) {
            PointsLabel.SetActive(true);
            PointLabel.SetActive(false);
        }
        else {
            PointsLabel.SetActive(false);
            PointLabel.SetActive(true);
        }
    }

    /// <summary>
    /// Any value other than 3, 4 or 5 falls back to the level 2 threshold.
    /// </summary>
    private int GetLevelThreshold(int levelToGet)
    {
        int threshold = level2Threshold;
        switch (levelToGet) {
            case 3: {
                    threshold = level3Threshold;
                    break;
                }

            case 4: {
                    threshold = level4Threshold;
                    break;
                }

            case 5: {
                    threshold = level5Threshold;
                    break;
                }
        }

        return threshold;
    }

    /// <summary>
    /// Needs _level between 1 and the array length. There is no bounds check here, unlike
    /// SetAchievementIcon.
    /// </summary>
    private void SetCongratulatorImage()
    {
        _congratulatorSpriteRenderer.sprite = congratulatorSprite[_level - 1].sprite;
        this.congratulatorSpriteRenderer.enabled = true;
        _congratulatorCurveMover.SetTargetScale(iconScale[_level - 1].x * commonScaleFactor);
    }

    private void SetAchievementIcon()
    {
        if (_level <= 0 || _level > _maxLevel) {
            return;
        }

        _attacherSpriteRenderer.sprite = iconSprite[_level - 1].sprite;
        attacher.transform.localScale = new Vector3(commonScaleFactor, commonScaleFactor, 1f);

        for (int i = 0; i < iconImages.Length; i++) {
            iconImages[i].enabled = false;
        }

        iconImages[_level - 1].enabled = true;
        // The fade runs from 0 to 255, the same alpha scale as the background fade.
        _iconImagesCurveFaders[_level - 1].StartFading(0f, 255f, 1f, true);
    }

    /// <summary>
    /// Init runs before the score check, so a zero score still clears any earlier display and then
    /// exits without animating.
    /// </summary>
    public void AchievementCheck(bool newBest, bool showTutorial)
    {
        if (showTutorial) {
            return;
        }

        if (!newBest) {
            return;
        }

        Init();

        if (MainGameManager.Score <= 0) {
            return;
        }

        _level = this.GetLevel(MainGameManager.Score);

        // The rest of the sequence is driven by callbacks. The fade-in finishing leads to
        // OnNewBestScoreCallback.
        _isPlayingAnimation = true;
        fadingBackground.SetActive(true);
        transitionScript.FadingSpeed = fadeInSpeed;
        transitionScript.StartFadeIn(0f, fadingThreshold);
    }

    public void Init()
    {
        this.ResetAnimStatus();
        this.achievementParticles.StopAllParticles();
        this.uiParticles.StopRandommizing();

        for (int i = 0; i < uiCups.Length; i++) {
            uiCups[i].SetActive(false);
        }

        uiPodium.SetActive(false);
        for (int i = 0; i < iconImages.Length; i++) {
            iconImages[i].enabled = false;
        }

        congratulator.SetActive(false);
        podium.SetActive(false);
    }

    /// <summary>
    /// The thresholds must increase from level 2 to level 5, because they are checked from the top
    /// down. A score equal to a threshold stays at the lower level.
    /// </summary>
    private int GetLevel(int score)
    {
        int level;
        if (score > level5Threshold) {
            level = 5;
        }
        else if (score > level4Threshold) {
            level = 4;
        }
        else if (score > level3Threshold) {
            level = 3;
        }
        else if (score > level2Threshold) {
            level = 2;
        }
        else {
            level = 1;
        }

        return level;
    }

    /// <summary>
    /// Turning off kinematic lets physics drop the mascot onto the podium.
    /// </summary>
    public void OnPodiumAppeared()
    {
        congratulatorRigidbody.isKinematic = false;
        MySoundManager.Instance.PlaySFXNewBestDroppingCup(_level);
    }

    public void OnCongratulated()
    {
        transitionScript.FadingSpeed = fadeOutSpeed;
        transitionScript.FollowedUpFadeOut(0f);
    }

    public void OnCongartulatorFlewUp()
    {
        MySoundManager.Instance.PlaySFXNewBestOnFlew();
        fadingBackground.SetActive(false);
        this.congratulatorSpriteRenderer.enabled = false;
        this.SetAchievementIcon();
        achievementParticles.StartRandomizing();
        _isPlayingAnimation = false;

        // The finished event is raised only while the end-game popup is showing.
        if (EndGamePopup.Instance.gameObject.activeSelf) {
            this.OnAchievementFinished.Invoke();
        }
    }

    public void OnNewBestCupMoved()
    {
        fadingBackground.SetActive(false);
        this.SetAchievementIcon();
        this.uiPodium.SetActive(true);
        this._uiPodiumCurveFader.SetVisible(false);
        achievementParticles.StartRandomizing();
        this.uiParticles.StartRandomizing();
        _isPlayingAnimation = false;

        if (EndGamePopup.Instance.gameObject.activeSelf) {
            this.OnAchievementFinished.Invoke();
        }
    }

    /// <summary>
    /// The curve endpoints are set again on every run, so moving the camera or the end transforms
    /// takes effect on the next play.
    /// </summary>
    private void ResetAnimStatus()
    {
        podium.transform.position = _podiumStartedPosition;
        congratulator.transform.position = congratulatorStartedPosition.position;
        congratulator.transform.localScale = _congratulatorInitialScale;
        newBestCup.transform.position = this._newBestCupStartedPosition;
        newBestCup.transform.localScale = Vector3.one;

        _congratulatorCurveMover.SetStartedPosition(_congratulatorEndPositon);
        _congratulatorCurveMover.SetEndPosition(congratulatorEndPosition.position);
        congratulatorRigidbody.isKinematic = true;

        _podiumCurveMover.SetStartedPosition(_podiumStartedPosition);
        _podiumCurveMover.SetEndPosition(_podiumEndPosition);

        _cupCurveMover.SetStartedPosition(referenceCamera.transform.position);
        _cupCurveMover.SetEndPosition(newBestCupEndPosition.position);
        _cupCurveMover.SetTargetScale(1.2f);

        // If the congratulator is active, the podium is turned off first. The check below then
        // sees it inactive and skips the animator reset trigger.
        if (congratulator.activeSelf) {
            podium.SetActive(false);
        }

        if (podium.activeSelf) {
            podiumAnimator.SetTrigger(AnimatorParameterHelper.PodiumReset);
            podium.SetActive(false);
        }
    }

    public void OnExitAchevement()
    {
        this.PauseAllParticlesSystem();
        this.uiParticles.StopRandommizing();
        transitionScript.Reset();
    }

    public void OnFadeInFinished()
    {
        this.OnNewBestScoreCallback();
    }

    /// <summary>
    /// The cup's target scale is 1.2 by default and smaller at the top levels. It is restored to
    /// 1.2 in ResetAnimStatus.
    /// </summary>
    public void OnFadeOutFinished()
    {
        newBestCup.SetActive(true);

        if (_level == 4) {
            _cupCurveMover.SetTargetScale(1.1f);
        }
        else if (_level == 5) {
            _cupCurveMover.SetTargetScale(1.05f);
        }
        _cupCurveMover.StartMoving();

        // This method is called by name. Renaming it breaks the call without any compile error.
        this.Invoke("StopRandomizingParticlesSytem", 0.5f);
    }

    private void StopAllParticlesSystem()
    {
        achievementParticles.StopAllParticles();
        this.uiParticles.StopRandommizing();
    }

    private void PauseAllParticlesSystem()
    {
        achievementParticles.PauseAllParticles();
        this.uiParticles.StopRandommizing();
    }

    private void StopRandomizingParticlesSytem()
    {
        achievementParticles.StopRandommizing();
    }

    public void ShowIcon()
    {
        attacherScript.ShowIcon();
        achievementParticles.PlayAllParticles();
        this.uiParticles.StartRandomizing();
        this.ResetUiCanvasSortingLayer();
    }

    public void ResetUiCanvasSortingLayer()
    {
        // Stays null until HideIcon has run once, so an early ShowIcon leaves the layer unchanged.
        if (_backUpSortingLayerName != null) {
            uiCanvas.sortingLayerName = _backUpSortingLayerName;
        }
    }

    public void HideIcon()
    {
        attacherScript.HideIcon();
        this.PauseAllParticlesSystem();
        this.uiParticles.StopRandommizing();
        // The current layer is backed up before the switch. Calling HideIcon twice in a row saves
        // the notification layer as the backup.
        _backUpSortingLayerName = uiCanvas.sortingLayerName;
        uiCanvas.sortingLayerName = NotificationLayerName;
    }

    public void ShowIconParticles()
    {
        // StartRandomizing only sets a flag, so calling it once per enabled image has the same
        // effect as calling it once.
        for (int i = 0; i < iconImages.Length; i++) {
            if (iconImages[i].enabled) {
                this.uiParticles.StartRandomizing();
            }
        }

        achievementParticles.ResumeAllParticles();
        this.ResetUiCanvasSortingLayer();
    }

}
