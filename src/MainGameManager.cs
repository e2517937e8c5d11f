/*
 * Runs one endless-runner session: it spawns the pet and player, streams obstacle groups ahead of
 * them, raises difficulty over time, and handles scoring, achievements, revival, pause and
 * restart. Start (or, on first launch, a pool warm-up coroutine) calls GamePrepareStart, which
 * calls StartGame; StartGame resets the run and starts a countdown, and
 * FinishedCoundownNotification then enables obstacle spawning. Update advances the game level on a
 * timer and spawns the next group whenever the pet's remaining distance falls below zero.
 * LateUpdate recycles groups the player has passed and reports score achievements. The static
 * properties read the single instance set in Awake, so Awake must run before they are used.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// One live instance is kept: Awake stores the first one in _instance and destroys the GameObject
/// of any later one.
/// </summary>
public class MainGameManager : MonoBehaviour
{
    public static readonly string MainGameBannerTag = "banner-main-game";
    public static readonly string EndGameBannerTag = "banner-end-game";

    /// <summary>
    /// Score thresholds for the three score achievements checked in LateUpdate.
    /// </summary>
    private const int _achieScoreLimit1 = 10;
    private const int _achieScoreLimit2 = 100;
    private const int _achieScoreLimit3 = 200;
    
    public Canvas 		UICanvas;
    [HideInInspector]
    public Connect 		fbConnect;

    private List<GameObject>    _initializeLevels;
    private List<GameObject>    _initializeObstacles;

    /// <summary>
    /// True while the pause-resume countdown popup is showing; false before Start has created that
    /// popup.
    /// </summary>
    public bool IsCountingDown
    {
        get
        {
            return _coundownPauseGamePopup != null && _coundownPauseGamePopup.activeSelf;
        }
    }

    [HideInInspector]
    public 		GameObject	mainGameCamera;

    private 	Camera		_cameraMainGame;
    private     MainCameraController _cameraController;

    private		float		_timeSegmentCounter;
    private		int			_currentGameLevel;
    private		float		_petCurrentSpeed;

    [HideInInspector]
    public 		PlayerManager	playerManager;
    [HideInInspector]
    public 		PetManager		petManager;
    
    /// <summary>
    /// Used both as the camera's starting position and as the camera's offset from the pet when the
    /// camera is reset.
    /// </summary>
    private 	Vector3		_initCameraPosition = Vector3.zero;

    [HideInInspector]
    public 		float		timeDelayStartGame = 1f;

    /// <summary>
    /// Starting at Count means the first spawn or revival sees a different selected type, so the
    /// shop prefab is taken on that first pass.
    /// </summary>
    private 	PlayerType  _playerType = PlayerType.Count;
    private 	PetType     _petType = PetType.Count;

    // Singleton instance.
    private static 	MainGameManager _instance;
    public 			ChangeScene 	ChangeSceneComponent 
    { 
    	get
    	{
    		return _changeSceneCom; 
    	}
    }
    
    public GameObject playerPrefab;
    private GameObject _player;
    
    public GameObject petPrefab;
    private GameObject _pet;

    public GameObject coundownNotificationPrefab;
    private CoundownNotification _coundownNotificationScript;

    public GameObject coundownPauseGamePopupPrefab;
    private GameObject _coundownPauseGamePopup;

    public GameObject tvosTooltipPrefab;
    
    // Obstacle
    private List<GroupObstacleHelper> 	_levelObstaclePrefabs;
    private List<GroupObstacleHelper> 	_bonusObstaclePrefabs;
    
    private LevelObstacles				_currentGameLevelObstacles;
    private List<GroupObstacleHelper> 	_obstacles;

    /// <summary>
    /// Double-spring transform of the most recently spawned group, or null; when set, the next
    /// SpawnObstacle call places a bonus group past the jump.
    /// </summary>
    private Transform 	_doubleSpringTransform;

    private int 		_score;
    /// <summary>
    /// Counts normal groups spawned after a bonus; level changes resume once it passes 2.
    /// </summary>
    private int 		_autoSpawnObstacleTimes;

    private bool    	_isNewBestScore;
    private bool		_isShowNorifyPassHighScore;

    private float 		_gameSpeed;
    private float		_gameSpeedDouble;
    private float		_gameSpeedNormal;

    private bool 		_isGamePlayed;
    private bool 		_isGamePause;

    private float 		_randomMinDistanceSpawnObstacle;
    private float 		_randomMaxDistanceSpawnObstacle;

    private float 		_durationSegmentIncreaseLevel;

    /// <summary>
    /// Speed added on each level change; Start replaces this default with a value derived from the
    /// character settings.
    /// </summary>
    private float		_increaseSpeedStep = .075f;

    private GameObject  _checkpointTutorial;

    private DecisionTable	_levelDecisionTable;
    private DecisionTable   _bonusDecisionTable;

    /// <summary>
    /// Index picked from the level decision table for the current group, and the previous pick,
    /// which is disabled in the table so it is not picked twice in a row.
    /// </summary>
    private int 	_currentChoiceDecision;
    private int 	_lastChoiceDecision;

    /// <summary>
    /// Width of the last spawned group; the next normal gap starts from it so groups do not
    /// overlap.
    /// </summary>
    private float	_sizeGroupObstacles;
    private Vector3 _lastObstaclePosition = Vector3.zero;

    private bool	_allowSpawnObstacle;
    private float	_cameraHalfWidth;

    /// <summary>
    /// Cleared while a bonus sequence is running so the level and its obstacle set are not swapped
    /// mid-sequence.
    /// </summary>
    private bool 	_allowChangeGameLevel = true;

    [SerializeField]
    private GameObject 		_doubleCoinsPanelPrefab;
    private GameObject 		_doubleCoinsPanel;

    private ChangeScene		_changeSceneCom;
    private Transform 		_obstaclePlayerDied;
    private float 			_backUpTimeScale;

    // Achievement
    private bool	_isAchievementScore10;
    private bool	_isAchievementScore100;
    private bool	_isAchievementScore200;

    public bool useFadeIn = true;

    /// <summary>
    /// Like the other static accessors, reads _instance directly with no lookup, so it relies on
    /// Awake having run.
    /// </summary>
    public static bool HasNewBest
    {
        get {
            return _instance._isNewBestScore;
        }
    }

    public static Transform ObstaclePlayerDied
    {
    	set
    	{
    		_instance._obstaclePlayerDied = value;
    	}
    }

    public static int Coin {get; set;}

    /// <summary>
    /// Falls back to searching the scene when no instance has registered yet.
    /// </summary>
    public static MainGameManager Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = FindObjectOfType<MainGameManager>();
            }

            return _instance;
        }
    }

    public static bool IsGamePlayed
    {
        get
        {
            return _instance._isGamePlayed;
        }
        set
        {
            _instance._isGamePlayed = value;
        }
    }

    public static float GameSpeed
    {
        get
        {
            return _instance._gameSpeed;
        }
        set
        {
            _instance._gameSpeed = value;
        }
    }

    public static float GameSpeedDouble
    {
        get
        {
            return _instance._gameSpeedDouble;
        }
    }

    public static float GameSpeedNormal
    {
        get
        {
            return _instance._gameSpeedNormal;
        }
    }

    public static int Score
    {
        get
        {
            return _instance._score;
        }
        set
        {
            _instance._score = value;
        }
    }
        
    public static bool GamePause
    {
        get
        {
            return _instance._isGamePause;
        }
        set
        {
            _instance._isGamePause = value;
        }
    }

    public static Vector3 DistanceCamera
    {
        get
        {
            return _instance._initCameraPosition;
        }
    }

    public GameObject DoubleCoinsPanel
    {
    	get
    	{
    		return _doubleCoinsPanel;
    	}
    	set
    	{
    		_doubleCoinsPanel = value;
    	}
    }

    /// <summary>
    /// Resets the coin count, the speed multipliers and the camera references, registers the
    /// singleton, and keeps the current time scale so PauseGame has a value to restore.
    /// </summary>
    public void Awake(){
    	Coin = 0;
    	
        _isGamePlayed 				= false;
        _isNewBestScore     		= false;
        _isShowNorifyPassHighScore  = false;

        _gameSpeedDouble 			= 1.5f;
        _gameSpeedNormal 			= 1.0f;

        _timeSegmentCounter 		= 0f;
        _lastObstaclePosition 		= Vector3.zero;
        
        // camera
        mainGameCamera 	= GameObject.FindWithTag(TagManagement.MainCamera);
        _cameraMainGame = mainGameCamera.GetComponent<Camera>();
        _cameraController = mainGameCamera.GetComponent<MainCameraController>();
        _initCameraPosition = new Vector3(2.5f, 2f, -10f);
        
        if(_instance == null)
        {
            _instance = this;
        }
        else if(this != _instance)
        {
            Destroy(gameObject);
        }

        _changeSceneCom = gameObject.GetComponent<ChangeScene>();
        _backUpTimeScale = Time.timeScale;
        
    }
    
    /// <summary>
    /// Unity calls this after a scene loads; it marks the scene type, re-finds the main camera and
    /// shows the main-game banner.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
    	GameManager.Instance.sceneType = GameManager.SceneType.MainGame;
    	mainGameCamera 	= GameObject.FindGameObjectWithTag(TagManagement.MainCamera);
    	
    	if(mainGameCamera != null) {
	        _cameraMainGame = mainGameCamera.GetComponent<Camera>();
	    }

        HZManager.Instance.ShowBanner(MainGameBannerTag);
    }
    
    // Use this for initialization
    void Start (){
        // Start may run after obstacles were already added, so the list is only created when
        // missing.
        if(_obstacles == null)
        {
            _obstacles = new List<GroupObstacleHelper>();
        }

        _allowSpawnObstacle = false;

        CreateStartGameCountdown();

        // Find Facebook Manager
        GameObject objFacebookManger = GameObject.FindWithTag(TagManagement.FacebookManagerTag);
        this.fbConnect = objFacebookManger.GetComponent<Connect>();

        // Create Notification and Countdown

        if(_coundownPauseGamePopup == null)
        {
            // The prefab is deactivated before instantiating so the popup copy starts hidden;
            // IsCountingDown reads its active state.
            coundownPauseGamePopupPrefab.SetActive(false);
            _coundownPauseGamePopup = Instantiate(coundownPauseGamePopupPrefab);
            _coundownPauseGamePopup.transform.position = Vector3.zero;
        }

        _gameSpeed 			= _instance._gameSpeedNormal;

        // Spreads the speed range evenly over the levels, e.g. base 5, max 8 and 4 levels give
        // 0.75 per step. StartGame calls ChangeGameLevel at once, so a run starts at 5.75 and
        // reaches the 8 cap after four more level changes.
        _increaseSpeedStep 	= (CharacterManager.Instance.maxSpeedMovement - CharacterManager.Instance.speedMovement) / (float)CharacterManager.Instance.levelObstacles.Count;

        _durationSegmentIncreaseLevel = CharacterManager.Instance.timeSegmentIncreaseLevel;

        playerManager 		= null;

        _isAchievementScore10   = false;
        _isAchievementScore100  = false;
        _isAchievementScore200 	= false;

        BackgroundManager.Instance.OnUnLayoutBackground();
        OnLayoutBackground(true);

        MainGameDisplay.Instance.gameObject.SetActive(true);
        EndGamePopup.Instance.gameObject.SetActive(false);

        if(!MainGameDisplay.Instance.isActiveAndEnabled){
        	MainGameDisplay.Instance.ShowMainGameDisplay();
        }

        timeDelayStartGame = 1.25f;
        // Half the camera width, used by LateUpdate to recycle a group only after it is a
        // half-screen behind the player.
        _cameraHalfWidth 	= 0.5f * _cameraMainGame.GetWidth();

        // On the first open of the app the level and obstacle pools are filled first; the obstacle
        // warm-up coroutine then calls GamePrepareStart and the fade itself. Otherwise the game
        // starts here.
        if(GameManager.OpenGameApp) {
        	GameManager.OpenGameApp = false;
        	InitializeAllGameLevel();
        	InitializeAllObstacle();

        	GameCenterManager.Instance.ReportAchievement(GameCenterManager.AchievementType.WelcomeToTheShow);
        }
        else {
        	GamePrepareStart();
        	
        	if(useFadeIn) {
        		FadingManager.Instance.StartFadeOut();
        	}
        }

        // The double-coins panel comes from the pool and is parented under the end-game popup with
        // worldPositionStays false, so it takes the container's local layout.
        _doubleCoinsPanel = ObjectPoolExtensions.Spawn(_doubleCoinsPanelPrefab);
        _doubleCoinsPanel.SetActive(false);
        _doubleCoinsPanel.transform.SetParent(EndGamePopup.Instance.doubleCoinsContainer.transform, false);
        _doubleCoinsPanel.transform.localScale = Vector3.one;
    }
    
    /// <summary>
    /// Creates the pet and player only when none exist, taking the shop's prefab only if the
    /// selected type changed since the last spawn, then points the camera at the pet and starts the
    /// run.
    /// </summary>
    public void GamePrepareStart (){
    	
        if(_pet == null)
        {
            if(ShopManager.PetToSpawn != null && _petType != GameManager.CurrentPetType) {
                _petType = GameManager.CurrentPetType;
            	petPrefab = ShopManager.PetToSpawn;
            }

            if(ShopManager.PlayerToSpawn != null && _playerType != GameManager.CurrentPlayerType) {
                _playerType = GameManager.CurrentPlayerType;
            	playerPrefab = ShopManager.PlayerToSpawn;
            }

        	_pet 	= Instantiate(petPrefab, Vector3.zero, Quaternion.identity);
			_player = Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
		}

        petManager 	= _pet.GetComponent<PetManager>();

	    playerManager = _player.GetComponent<PlayerManager>();

        // The camera is placed relative to the pet's actual position.
        _cameraController.ResetCamera(_pet.transform.position + _initCameraPosition);

	    StartGame();
    }

    /// <summary>
    /// Resets every per-run value (score, coins, level, pet speed, spawn counters), clears leftover
    /// obstacles and starts the countdown. Obstacles do not spawn until the countdown finishes,
    /// because StartCoundownNotification clears _allowSpawnObstacle.
    /// </summary>
    public void StartGame (){
    	if(useFadeIn && !MainGameDisplay.Instance.isActiveAndEnabled){
        	MainGameDisplay.Instance.ShowMainGameDisplay();
        }

        GameManager.TutorialPlaying 		= false;
        _isGamePause 			= false;
        _isGamePlayed			= true;
        
        _isShowNorifyPassHighScore = false;

        _obstaclePlayerDied 	= null;
        _doubleSpringTransform	= null;

        _instance._score 		= 0;
        MainGameManager.Coin 	= 0;

        _autoSpawnObstacleTimes = 0;

        _allowChangeGameLevel 	= true;

        _timeSegmentCounter 	= 0.0f;

        _petCurrentSpeed 		= CharacterManager.Instance.speedMovement;

        MainGameDisplay.Instance.ShowScoreMainGame(true);

        // Level 0 plus ChangeGameLevel loads level 0's obstacle set and applies the first speed
        // step.
        _currentGameLevel 		= 0;
        ChangeGameLevel();

        ClearAllCurrentObstacles();

		petManager.OnPlayGame();
		playerManager.OnPlayGame();

        GameManager.NumberOfTimesPlay++;

        StartCoundownNotification(true, timeDelayStartGame);
    }

    /// <summary>
    /// Stops play and spawning; the popup is told whether this run set a new best, a flag set by
    /// SubmitHighScoreOnServer.
    /// </summary>
    public void EndGame(){
    	_isGamePlayed 		= false;
    	_allowSpawnObstacle = false;

        EndGamePopup.Instance.ShowEndGamePopup(_isNewBestScore);
    }

    /// <summary>
    /// Clears obstacles, detaches the camera, destroys both characters and their manager
    /// references, and asks the ChangeScene component to restart, so the next GamePrepareStart
    /// builds new characters.
    /// </summary>
    public void ReplayGame (){
        ClearAllCurrentObstacles();

        _isGamePlayed 		= false;
        _gameSpeed 			= _instance._gameSpeedNormal;
        MainGameManager.Coin 	= 0;

        mainGameCamera.transform.SetParent(null);
        BackgroundManager.Instance.ShowMainCamera(true);

        if(_pet != null && _player != null){
        	Vector3 petPos 	= _pet.transform.position;
        	petPos.x 		= 1f;
        	_pet.transform.position = petPos;

			Destroy(_pet);
			Destroy(_player);

			_pet 				= null;
			_player 			= null;
			petManager 			= null;
			playerManager 		= null;
		}

		_instance._score = 0;

        MySoundManager.Instance.OnCrossFadeBGM(MySoundManager.BGMType.BGMMainGame, 1, 1);

        _changeSceneCom.RestartGame();

    }
    
    /// <summary>
    /// Rebuilds the pet or player only when the selected type differs from the one spawned, and
    /// puts both at the origin with the camera reset to match. DestroyImmediate removes the old
    /// object before its replacement is instantiated.
    /// </summary>
    public void OnRevivalGame(){
        Vector3 posSpawn 	= Vector3.zero;
        _isGamePlayed = false;
        
        if(_petType != GameManager.CurrentPetType) {
        	petManager = null;
        	DestroyImmediate(_pet);
        	_pet = null;
        	if(ShopManager.PetToSpawn != null) {
                _petType = GameManager.CurrentPetType;
        		petPrefab = ShopManager.PetToSpawn;
        	}

	        _pet 	= Instantiate(petPrefab);
        }

        if(_playerType != GameManager.CurrentPlayerType) {
        	playerManager = null;
        	DestroyImmediate(_player);
        	_player = null;

            if(ShopManager.PlayerToSpawn != null) {
                _playerType = GameManager.CurrentPlayerType;
            	playerPrefab = ShopManager.PlayerToSpawn;
            }

            _player = Instantiate(playerPrefab);
        }

        _pet.transform.position 	= posSpawn;
        _player.transform.position 	= posSpawn;

        petManager 					= _pet.GetComponent<PetManager>();
        playerManager 				= _player.GetComponent<PlayerManager>();
        BackgroundManager.Instance.ShowMainCamera(true);
        
	    _cameraController.ResetCamera(posSpawn + _initCameraPosition);

        _changeSceneCom.RevivalGame();
    }
    
    /// <summary>
    /// Moves the pet to the camera's x, the player 1.5 units behind it, and the camera to the pet
    /// plus the start offset. For example, a camera at x 40 puts the pet at 40, the player at 38.5
    /// and the camera at 42.5.
    /// </summary>
    public void OnPrepareRevival(){

        MySoundManager.Instance.OnCrossFadeBGM(MySoundManager.BGMType.BGMMainGame, 0.5f, 0.5f);
        MainGameDisplay.Instance.ShowMainGameDisplay();

		ClearAllCurrentObstacles();

        _obstaclePlayerDied 		= null;
        _doubleSpringTransform 		= null;

        _autoSpawnObstacleTimes 	= 0;

        _allowChangeGameLevel 		= true;

        if(_pet != null){

        	Vector3 cloneCamPos 	= _pet.transform.position;
        	Vector3 newplayerPos 	= cloneCamPos;

			Vector3 vecCam 			= mainGameCamera.transform.position;
			cloneCamPos.x 			= vecCam.x;
			newplayerPos.x			= cloneCamPos.x - 1.5f;
			
			_pet.transform.position = cloneCamPos;
			_player.transform.position = newplayerPos;

			vecCam.x   = cloneCamPos.x + _initCameraPosition.x;
			mainGameCamera.transform.position 	= vecCam;

			petManager.OnPrepareRevival();
			playerManager.OnPrepareRevival();
		}
    }

    /// <summary>
    /// Resumes play at normal speed after a revival, reports the revival achievements, and starts
    /// the revival countdown after 2.3 seconds, which later respawns obstacles 8 units ahead.
    /// </summary>
    public void OnCharacterRevival(){
        MySoundManager.Instance.PlaySFXPlayerRevival();
        GameManager.TutorialPlaying 			= false;

        GameCenterManager.Instance.ReportAchievement(GameCenterManager.AchievementType.FirstRevive);
        GameCenterManager.Instance.ReportAchievementByStep(GameCenterManager.AchievementType.KeepTheShowGoing);
        
        _isGamePause 					= false;
        _isGamePlayed					= true;
        _gameSpeed						= _instance._gameSpeedNormal;

    	if(_pet != null){
    		petManager.OnPetRevival();
    	}

    	if(_player != null){
    		playerManager.OnPlayerRevival();
    	}

        GameManager.NumberOfRevival ++;

        StartCoundownNotification(false, 2.3f);
    }
    
    /// <summary>
    /// Removing the tutorial checkpoint here also starts normal obstacle spawning if a checkpoint
    /// was present. A new best is recorded only when the score is strictly above the stored high
    /// score, and the stored best, not this run's score, is reported.
    /// </summary>
    public void SubmitHighScoreOnServer (){
        FTUEDestroyCheckpoint();

        _instance._isNewBestScore = false;

    	if(_instance._score > GameManager.HighScore) {
    		GameManager.HighScore    = _instance._score;

            _instance._isNewBestScore = true;
    	}

        fbConnect.OnSubmitScore();
        GameCenterManager.Instance.ReportScore(GameManager.HighScore);
    }

    /// <summary>
    /// Removes groups from the end of the list and returns each to the pool; an empty list does
    /// nothing.
    /// </summary>
    public void ClearAllCurrentObstacles(){
    	while(_obstacles.Count > 0) {
    		GroupObstacleHelper obstacle 	= _obstacles[_obstacles.Count - 1];
    		_obstacles.Remove(obstacle);
    		obstacle.gameObject.Recycle();
    	}
    }

    public void StartSpawnObstacleAfterTutorial(float deltaX = 10f){
        StartSpawnObstacle(_pet.transform.position + deltaX * Vector3.right);
    }

    /// <summary>
    /// Reads the gap range, enables spawning and places the first group. That group lands at
    /// firstObstaclePos plus the current _sizeGroupObstacles plus a random gap.
    /// </summary>
    private void StartSpawnObstacle(Vector3 firstObstaclePos){
    	_randomMinDistanceSpawnObstacle = CharacterManager.Instance.minDistanceSpawnObstacle;
    	_randomMaxDistanceSpawnObstacle = CharacterManager.Instance.maxDistanceSpawnObstacle;

        _allowSpawnObstacle 		= true;
        _doubleSpringTransform 		= null;
        _lastObstaclePosition 		= firstObstaclePos;

        SpawnObstacle();
    }
    
    /// <summary>
    /// Places the tutorial obstacle and a checkpoint 2.3 units before it, reusing the checkpoint if
    /// one exists. The obstacle is added to _obstacles so LateUpdate recycles it, and its width is
    /// stored for the next gap.
    /// </summary>
    private void SpawnFTUETutorialObstacle(Vector3 ftuePosition)
    {
    	
        GameObject ftueObstaclePrefab 	= TutorialManager.Instance.ftueObstaclePrefab;
        GameObject checkpointPrefab		= TutorialManager.Instance.checkpointPrefab;

        // SpawnParticle CheckpointTutorial
        Vector3 checkpointPosition 	= ftuePosition;
        checkpointPosition.x -= 2.3f;

        if(_checkpointTutorial == null) {
            _checkpointTutorial = checkpointPrefab.Spawn();
        }
        _checkpointTutorial.transform.localPosition = checkpointPosition;

        // FTUE Obstacle
        GameObject ftueObstacle			= ftueObstaclePrefab.Spawn(transform, ftuePosition);

        GroupObstacleHelper obstacle 	= ftueObstacle.GetSafeComponent<GroupObstacleHelper>();
        _obstacles.Add(obstacle);
        _sizeGroupObstacles             = obstacle.groupObstacleWidth;
    }

    /// <summary>
    /// Only acts while a checkpoint exists: it recycles the checkpoint and starts normal spawning
    /// 10 units ahead of the pet.
    /// </summary>
    public void FTUEDestroyCheckpoint()
    {
        if(_checkpointTutorial) {
            _checkpointTutorial.Recycle();
            _checkpointTutorial = null;
            
            StartSpawnObstacleAfterTutorial(10f);
        }
    }
    
    /// <summary>
    /// Shifts the group after the spring's group by the gap between the jump point and the spring.
    /// For example, a spring at x 30 and a jump at 31.5 move the next group 1.5 units further.
    /// </summary>
    public void FixBonusObstaclePosition(Transform doubleSpring, Vector3 jumpPosition)
    {
    	GameObject obstacle 	= doubleSpring.parent.gameObject;

    	int bonusObstacleIndex 	= _obstacles.IndexOf(obstacle.GetSafeComponent<GroupObstacleHelper>()) + 1;

    	if(_obstacles.Count > bonusObstacleIndex) {
    		GroupObstacleHelper bonuNextObstacle 	= _obstacles[bonusObstacleIndex];
    		float distance 	= jumpPosition.x - doubleSpring.position.x;
    		Vector3 posBonus 	= bonuNextObstacle.transform.position;
    		posBonus.x			+= distance;
    		bonuNextObstacle.transform.position = posBonus;
    	}

    }

    /// <summary>
    /// Places the next obstacle group ahead of the last one and sets petManager.Distance to the
    /// gap, which Update watches to trigger the following spawn. A group with a double spring makes
    /// the next call take the bonus branch.
    /// </summary>
    private void SpawnObstacle (){
    	if(!_allowSpawnObstacle)
    		return;

        GroupObstacleHelper groupObstacleScript 		= null;

        // Xay ra khi Pet o vi tri bonus DoubleSpring
        if(_doubleSpringTransform != null) {
        	_autoSpawnObstacleTimes = 0;
        	_allowChangeGameLevel 	= false;

            Vector3 doubleObstaclePos 	= _doubleSpringTransform.position;


            // Distance covered during the double-spring jump: air time × level speed × double
            // multiplier, e.g. 0.8 s × 6 × 1.5 = 7.2 units past the spring.
            float animOnAirLength   	= playerManager.GetTimeOnGroundAfterDoubleSpringJump();
            float distance = animOnAirLength * _petCurrentSpeed * _gameSpeedDouble;
            doubleObstaclePos.x 		+= distance;
            doubleObstaclePos.z 		= 0.5f;
            doubleObstaclePos.y 		= 0f;

            petManager.Distance 		= distance;
            _sizeGroupObstacles			= 0f;
            _lastObstaclePosition		= doubleObstaclePos;

        	if(_bonusObstaclePrefabs != null && _bonusObstaclePrefabs.Count > 0)
        	{
	            int index = 0;
	            if(_bonusDecisionTable != null){
	                index = _bonusDecisionTable.Select();
	            }
	            groupObstacleScript  = _bonusObstaclePrefabs[index].Spawn(transform, doubleObstaclePos);
	        }
        } 
        
        // Xay ra khi Pet o vi tri binh thuong
        else
        {
            Vector3 obstaclePos      = _lastObstaclePosition;
            
            // Gap = previous group width + random value in [min, max], e.g. width 4 with range
            // 6–10 gives 10–14 units.
            float randomDistance = _sizeGroupObstacles + Random.Range(_randomMinDistanceSpawnObstacle, _randomMaxDistanceSpawnObstacle);
            obstaclePos.x 	+= randomDistance;
            obstaclePos.z   = 0.5f;
            obstaclePos.y   = 0f;

            petManager.Distance 		= randomDistance;
            _sizeGroupObstacles			= 0f;
            _lastObstaclePosition		= obstaclePos;

            if(_levelDecisionTable != null){
	            _currentChoiceDecision 	= _levelDecisionTable.Select();
	        }

            // With more than one group the pick is disabled so the next Select cannot choose it
            // again; the previous pick is then re-enabled.
            if(_levelObstaclePrefabs.Count > 1){
            	_levelDecisionTable.SetChoiceEnabled(_currentChoiceDecision, false);
            }

            if(_lastChoiceDecision != _currentChoiceDecision)
            {
        		if(_lastChoiceDecision >= 0 && _lastChoiceDecision < _levelObstaclePrefabs.Count){
        			_levelDecisionTable.SetChoiceEnabled(_lastChoiceDecision, true);
            		_lastChoiceDecision 	= _currentChoiceDecision;	
        		}
            }

        	groupObstacleScript 	= _levelObstaclePrefabs[_currentChoiceDecision].Spawn(transform, obstaclePos);

	        // thong nhat vien level cua Pet
	        if(!_allowChangeGameLevel)
	        {
	        	// The third normal group after a bonus sequence re-allows level changes; the
	        	// counter is clamped at 2.
	        	_autoSpawnObstacleTimes ++;
	        	if(_autoSpawnObstacleTimes > 2) {
	        		_autoSpawnObstacleTimes = 2;
	        		_allowChangeGameLevel 	= true;
	        	}
	        }
        }

		// The new group's width and spring become the inputs for the next call.
		_sizeGroupObstacles			= groupObstacleScript.groupObstacleWidth;

		_doubleSpringTransform 		= groupObstacleScript.doubleSpringTransform;

        if(_doubleSpringTransform != null) {
        	_allowChangeGameLevel 		= false;
        }

        _obstacles.Add(groupObstacleScript);
    }

    // Thay doi game level va toc do Pet
    private void ChangeGameLevel() {
        // Loads the obstacle set for _currentGameLevel, wrapping to level 0 past the last level,
        // and raises pet speed by one step, capped at the maximum. Speed is not reset on wrap, so
        // once capped it stays at the cap.
        int levelGameObjectCount = CharacterManager.Instance.levelObstacles.Count;

        int levelIndex = _currentGameLevel < levelGameObjectCount ? _currentGameLevel : 0;
        
        // The old table's current pick is re-enabled before the table is replaced.
        if(_levelObstaclePrefabs != null && _levelObstaclePrefabs.Count > _currentChoiceDecision)
        {
        	_levelDecisionTable.SetChoiceEnabled(_currentChoiceDecision, true);
        }

        _levelObstaclePrefabs 							= null;
        _bonusObstaclePrefabs 							= null;

        if(_currentGameLevelObstacles != null)
        {
        	_currentGameLevelObstacles.Recycle<LevelObstacles>();
            _currentGameLevelObstacles 					= null;
        }

        // The previous level's set goes back to the pool before the new one is spawned.
        _currentGameLevelObstacles 						= CharacterManager.Instance.levelObstacles[levelIndex].Spawn<LevelObstacles>();

        if(_currentGameLevelObstacles != null)
        {
            _levelObstaclePrefabs 						= _currentGameLevelObstacles.groupNormalObstacles;
            _levelDecisionTable 						= _currentGameLevelObstacles.LevelDecisionTable;

            // FTUE obstacle
            if(levelIndex == 0)
            {
            	// The tutorial group stays disabled in level 0 until the tutorial has shown 3
            	// times, and is enabled after that.
            	if(GameManager.NumberOfFTUEShowTimes < 3) {
            		if(_levelDecisionTable.IsChoiceEnabled((int)GeneralStructure.LevelZeroObstacle.FTUE))
            			_levelDecisionTable.SetChoiceEnabled((int)GeneralStructure.LevelZeroObstacle.FTUE, false);
            	}
            	else {
            		if(!_levelDecisionTable.IsChoiceEnabled((int)GeneralStructure.LevelZeroObstacle.FTUE))
            			_levelDecisionTable.SetChoiceEnabled((int)GeneralStructure.LevelZeroObstacle.FTUE, true);
            	}
            }

            _bonusObstaclePrefabs 						= _currentGameLevelObstacles.groupBonusObstacles;
            _bonusDecisionTable 						= _currentGameLevelObstacles.BonusDecisionTable;
            // An empty bonus list is stored as null so the bonus branch in SpawnObstacle skips
            // spawning.
            if(_bonusObstaclePrefabs.Count == 0) {
            	_bonusObstaclePrefabs = null;
            	_bonusDecisionTable   = null;
            }

            _currentChoiceDecision 						= _lastChoiceDecision = 0;
        }

        _currentGameLevel 								= levelIndex;

        // Thay doi toc do Pet
        float maxSpeed 									= CharacterManager.Instance.maxSpeedMovement;
        if(_petCurrentSpeed < maxSpeed) {
            _petCurrentSpeed 							+= _increaseSpeedStep;
        }

        if(_petCurrentSpeed > maxSpeed) {
            _petCurrentSpeed = maxSpeed;
        }
    }

    /// <summary>
    /// While playing and not paused, checks score notifications, advances the level every
    /// _durationSegmentIncreaseLevel seconds while spawning is on, eases the pet toward its target
    /// speed, and spawns when the pet's remaining distance goes negative.
    /// </summary>
    private void Update()
    {
    	if(GamePause)
    		return;

        if(_isGamePlayed) {
        	CheckShowScoreNotification();

            // Xu ly thay doi cap do game level
            if(_allowSpawnObstacle && _allowChangeGameLevel) {
                _timeSegmentCounter += Time.deltaTime;
                if(_timeSegmentCounter >= _durationSegmentIncreaseLevel) {
					// Resets the counter to zero.
					_timeSegmentCounter -= _timeSegmentCounter;

					_currentGameLevel ++;

                    ChangeGameLevel();
                }
            }

        	// Xu ly tinh toan van toc cua pet
			if(_pet != null) {
	        	// Thay doi toc do Pet
	        	if(petManager.Speed != _petCurrentSpeed){
	                // Using deltaTime as the blend factor closes about deltaTime of the remaining
	                // gap each frame, e.g. roughly 1/60 per frame at 60 fps, so speed changes ease
	                // in.
	                petManager.Speed = Mathf.Lerp(petManager.Speed, _petCurrentSpeed, Time.deltaTime);
	        	}

	        	// Xu ly spawn obstacle 
	            if(petManager.Distance < 0) {
		        	// Distance is set to MaxValue first so that, if SpawnObstacle returns early
		        	// because spawning is off, the spawn is not retried every frame; a successful
		        	// spawn overwrites it with the new gap.
		        	petManager.Distance = float.MaxValue;
		            SpawnObstacle();
	            }
			}
        }
    }

    /// <summary>
    /// Recycles at most one passed group per frame, and reports at most one score achievement per
    /// frame.
    /// </summary>
    public void LateUpdate(){
    	if(GamePause)
    		return;
    	
    	// Xu ly destroy participated obstacle
		if(_obstacles.Count > 0) {
			GroupObstacleHelper firstObstacle	= _obstacles[0];
			float posX 							= firstObstacle.transform.position.x;
			float witdhWithHalftCam 			= firstObstacle.groupObstacleWidth + _cameraHalfWidth;
			// The oldest group is recycled once the player passes its x + width + half camera
			// width, e.g. a group at 50 with width 6 and half width 4.5 goes when the player
			// passes 60.5.
			if(_player.transform.position.x > (posX + witdhWithHalftCam)) {
				_obstacles.Remove(firstObstacle);
				firstObstacle.gameObject.Recycle();
			}
		}

		// Highest threshold first; a score that jumps to 200 reports the three achievements on
		// three consecutive frames.
		if(!_isAchievementScore200 && Score >= _achieScoreLimit3) {
			_isAchievementScore200 = true;
			GameCenterManager.Instance.ReportAchievement(GameCenterManager.AchievementType.BeASuperstar);
		} else if(!_isAchievementScore100 && Score >= _achieScoreLimit2) {
			_isAchievementScore100 = true;
			GameCenterManager.Instance.ReportAchievement(GameCenterManager.AchievementType.BeAStar);
		} else if(!_isAchievementScore10 && Score >= _achieScoreLimit1) {
			_isAchievementScore10 = true;
			GameCenterManager.Instance.ReportAchievement(GameCenterManager.AchievementType.AGoodStart);
		}

    }

    #region Coundown Start Game
    
    /// <summary>
    /// Spawning stays off until FinishedCoundownNotification runs.
    /// </summary>
    private void StartCoundownNotification(bool startGame = true, float delayTime = 1f) {
        // Disable allow spawn obstacle
        _allowSpawnObstacle = false;

        CreateStartGameCountdown();

        // Start play anim Coundown
        StartCoroutine(PlayAnimCoundownNotification(startGame, delayTime));
    }

    /// <summary>
    /// After the start countdown it plays the character animations and either places the tutorial
    /// obstacle or starts normal spawning 10 units ahead. After a revival it restores jump control
    /// and the score display and spawns 8 units ahead.
    /// </summary>
    public void FinishedCoundownNotification(bool startGame) {
        if(startGame) {
            // Add force cho pet
            petManager.PlayAnimation();
            // MaxValue keeps Update from spawning before spawning is set up below.
            playerManager.PlayAnimation();
            // Spawn cham trang
            petManager.Distance 		= float.MaxValue;

        	if(TutorialManager.Instance.CheckAndPlayMainGameTutorial()) {
                SpawnFTUETutorialObstacle(_pet.transform.position + 10f * Vector3.right);
        	}
        	else {
                MainGameDisplay.IsAllowPlayerJumpControl = true;
                StartSpawnObstacle(_pet.transform.position + 10f * Vector3.right);
        	}
        }
        else {
            // Cho phep nhan vat jump
            MainGameDisplay.IsAllowPlayerJumpControl = true;
            // Hien thong tin score
            MainGameDisplay.Instance.ShowScoreMainGame(false);

            // Spawn cham trang
            StartSpawnObstacle(_pet.transform.position + 8f * Vector3.right);
        }
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so the delay does not advance while Time.timeScale is 0.
    /// </summary>
    private IEnumerator PlayAnimCoundownNotification(bool startGame, float delay) {
        yield return new WaitForSeconds(delay);

        _coundownNotificationScript.gameObject.SetActive(true);

        if(startGame) {
            _coundownNotificationScript.PlayAnimationStartGame();
        }
        else {
            _coundownNotificationScript.PlayAnimationRevival();
        }
    }

    #endregion
    
    /// <summary>
    /// Only a fresh start moves the camera back to its initial position before the background is
    /// laid out.
    /// </summary>
    public void OnLayoutBackground(bool startGame = true) {
        if(startGame) {
            mainGameCamera.transform.position = _initCameraPosition;    
        }
        
        BackgroundManager.Instance.OnLayoutBackground(startGame);
    }
    
	/// <summary>
	/// Losing focus during a run shows the resume popup.
	/// </summary>
	public void OnApplicationFocus(bool focus){
		if(!focus){
			if(_isGamePlayed) {
				MainGameDisplay.Instance.ShowResumePopup();
			}

		}
	}

	/// <summary>
	/// On pause the Facebook login state and user data are saved; on resume during a run the resume
	/// popup is shown.
	/// </summary>
	public void OnApplicationPause(bool pause){
		if(!pause){
			if(_isGamePlayed) {
				MainGameDisplay.Instance.ShowResumePopup();
			}
		}else{
			GameManager.IsLogedInFacebook = fbConnect.IsConnected;
			UserDataHelper.SaveData();
		}
	}
	
	/// <summary>
	/// Shows at most one notification per call and only when no notification is on screen. Only the
	/// last friend target is compared; once beaten, it is removed with its local entry at the same
	/// index, and the next last entry becomes the target.
	/// </summary>
	private void CheckShowScoreNotification(){
		if(!MainGameDisplay.Instance.gameObject.activeSelf || GameManager.TutorialPlaying)
			return;
			
		bool allowShow = NotificationManager.Instance.transform.childCount == 0;
		if(allowShow) {
        	if(fbConnect.scoreTargets.Count > 0) {
        		int idx = fbConnect.scoreTargets.Count - 1;
        		if(_score > fbConnect.scoreTargets[idx]) {
        			fbConnect.scoreTargets.RemoveAt(idx);
        			GameManager.Instance.localScoreTargets.RemoveAt(idx);
        			LeaderboardRecordData leaderboardRecordData = fbConnect.userRecordDatas[idx];
        			NotificationManager.Instance.OnShowNotificationHaveBeatedFriend(leaderboardRecordData.useravatar, leaderboardRecordData.username);
        			return;
        		}
    		}
    		else {
        		// Local targets are used only when the Facebook target list is empty.
        		List<int> localScoreTargets 			= GameManager.Instance.localScoreTargets;
        		if(localScoreTargets.Count > 0) {
	        		int idx 				= localScoreTargets.Count - 1;
	        		if(_score > localScoreTargets[idx]) {
	        			GameManager.Instance.localScoreTargets.RemoveAt(idx);
	        			LeaderboardRecordData leaderboardRecordData = GameManager.Instance.localUserRecordDatas[idx];
	        			NotificationManager.Instance.OnShowNotificationHaveBeatedFriend(leaderboardRecordData.useravatar, leaderboardRecordData.username);
	        			return;
	        		}
	        	}
        	}

        	if(!_isShowNorifyPassHighScore){
        		// Shown once per run, and not when the stored high score is 0.
        		if(GameManager.HighScore > 0 && _score > GameManager.HighScore) {
        			_isShowNorifyPassHighScore = true;
        			NotificationManager.Instance.OnShowNotificationPassYourBestScore();
        			return;
        		}
        	}
		}
	}

	public string GetPlayerDiedOnObstacle(){
		string tagObstacle 	= string.Empty;
		// Walks up from the collided transform to the ancestor whose parent is this manager, which
		// is the spawned group, and returns that group's name. It returns an empty string when
		// nothing was recorded or no such ancestor is found.
		while(_obstaclePlayerDied != null) {
			// The walk moves the field itself, so after a match a second call starts from the
			// group, climbs past this manager and returns an empty string.
			_obstaclePlayerDied	= _obstaclePlayerDied.parent;
			if(_obstaclePlayerDied != null && _obstaclePlayerDied.parent == transform){
				tagObstacle = _obstaclePlayerDied.name;
				break;
			}
		}

		return tagObstacle;
	}
	
	/// <summary>
	/// If jump control is off, the game is unpaused at once with time scale 1 and no popup.
	/// Otherwise the popup is centered on the camera at z 0 and the countdown sound plays at the
	/// given offsets.
	/// </summary>
	public void ShowCountdownPauseGamePopup() {
		if(MainGameDisplay.IsAllowPlayerJumpControl == false) {
			Time.timeScale = 1;
			GamePause = false;
			return;
		}

		if(mainGameCamera == null)
			return;

		Vector3 camPos = mainGameCamera.transform.position;
		camPos.z = 0;
		_coundownPauseGamePopup.SetActive(true);
		_coundownPauseGamePopup.transform.position = camPos;
        MySoundManager.Instance.PlaySFXCoundown(new float[]{0.2f, 0.65f, 1.1f});
	}

    /// <summary>
    /// Created once, as a child of the camera one unit in front at half scale, so it moves with the
    /// view.
    /// </summary>
    private void CreateStartGameCountdown() {
        if(_coundownNotificationScript == null) {
            GameObject cdObj 		= Instantiate(coundownNotificationPrefab);
            cdObj.transform.SetParent(mainGameCamera.transform);
            cdObj.transform.localPosition 	= Vector3.forward;
            cdObj.transform.localRotation 	= Quaternion.identity;
            cdObj.transform.localScale		= 0.5f * Vector3.one;

            _coundownNotificationScript 	= cdObj.GetComponent<CoundownNotification>();
        }
    }
    
    /// <summary>
    /// Spawns one instance of each prefab in the first GameLevel pool group, then the coroutine
    /// returns them to the pool.
    /// </summary>
    void InitializeAllGameLevel()
    {
    	if(_initializeLevels == null) {
    		_initializeLevels = new List<GameObject>();
    	}

		foreach(ObjectPool.GroupPool childPool in ObjectPool.Instance.mainPool) {

			if(childPool.groupType == ObjectPool.Type.GameLevel) {
				ObjectPool.Pool[] poolObjects 	= childPool.poolObject;
				var i = 0;
				var len = poolObjects.Length;
				while(i < len) {
					_initializeLevels.Add(poolObjects[i].prefab.Spawn());
					++i;
				}
				break;
			}

		}

		StartCoroutine(RecyleAllInitLevelCoroutine());
    }
    
    private IEnumerator RecyleAllInitLevelCoroutine() {

    	// Two end-of-frame waits pass before recycling, and then one instance is recycled per
    	// frame.
    	yield return new WaitForEndOfFrame();
    	yield return new WaitForEndOfFrame();

	    while(_initializeLevels.Count > 0) {
			GameObject levelInit = _initializeLevels[_initializeLevels.Count - 1];
			_initializeLevels.Remove(levelInit);
			levelInit.Recycle();
            yield return null;
		}

    }

    /// <summary>
    /// Spawns one instance of each obstacle prefab at (100, 100, 0) under this manager; the
    /// coroutine recycles them and then starts the game on first launch.
    /// </summary>
    void InitializeAllObstacle()
    {
    	if(_initializeObstacles == null) {
    		_initializeObstacles 	= new List<GameObject>();
    	}
    	Vector3 posInit 	= new Vector3(100, 100, 0);
		foreach(ObjectPool.GroupPool childPool in ObjectPool.Instance.mainPool) {

			if(childPool.groupType == ObjectPool.Type.SetObstacle) {
				ObjectPool.Pool[] poolObjects = childPool.poolObject;
				var i = 0;
				var len = poolObjects.Length;
				while(i < len) {
					_initializeObstacles.Add(poolObjects[i].prefab.Spawn(transform, posInit));
					++i;
				}
				break;
			}

		}

		StartCoroutine(RecyleAllInitObstacleCoroutine());
    }

    private IEnumerator RecyleAllInitObstacleCoroutine() {
    	yield return new WaitForEndOfFrame();
    	yield return new WaitForEndOfFrame();


	    while(_initializeObstacles.Count > 0) {
			GameObject obstacleInit = _initializeObstacles[_initializeObstacles.Count - 1];
			_initializeObstacles.Remove(obstacleInit);
			obstacleInit.Recycle();
            yield return null;
		}

		// On first launch the game starts here, after all obstacle instances are back in the pool;
		// the level recycling coroutine runs on its own and is not awaited.
		GamePrepareStart();

        if(useFadeIn) {
    		FadingManager.Instance.StartFadeOut();
    	}
    }

    /// <summary>
    /// Both tooltip methods return at once, so tooltips are never shown or closed.
    /// </summary>
    public void ShowTVOSTooltip(string tooltip) {
        return;
    }

    public void CloseTVOSTooltip() {
        return;
    }
    
    /// <summary>
    /// Each branch runs only on a real state change, so a second pause cannot overwrite the saved
    /// time scale with 0. Resuming restores the saved scale and fades music back in only when music
    /// is on.
    /// </summary>
    public void PauseGame(bool pauseGame = true) {
    	if(pauseGame && !GamePause) {
    		_backUpTimeScale = Time.timeScale;
    		MySoundManager.Instance.OnFadeToBGM(0f, 1.5f, Time.deltaTime);
    		Time.timeScale = 0;
	        GamePause = true;
    	}
    	else if(!pauseGame && GamePause) {
    		Time.timeScale = _backUpTimeScale;
        	if(MySoundManager.Instance.MusicOn) {
    			MySoundManager.Instance.OnFadeToBGM(1f, 2, -1);
        	}
        	GamePause = false;
    	}
    }
}
