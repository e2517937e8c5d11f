// The MainGame scene as the host builds it: the GameObjects the Unity scene holds, with the game's
// own components, wired as the inspector would. The pieces are in MainGameObstacles (obstacles and
// levels), MainGameBackground (the backdrop) and MainGameEndPopup (the end of a round); the player
// and pet prefabs come from GameAssets.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class MainGameScene
{
    /// <summary>Layer 5 (UI): what only the UI and background cameras draw.</summary>
    private const int UiMask = 1 << 5;

    public static void Build()
    {
        // The game camera follows the pet; the UI and backdrop cameras draw only their canvases.
        Camera camera = SceneKit.Go<Camera>("MainCamera", null, new Vector3(2.5f, 2f, -10f));
        camera.tag = TagManagement.MainCamera;
        camera.orthographicSize = 5f;
        camera.gameObject.AddComponent<MainCameraController>();
        camera.gameObject.AddComponent<CameraSetup>();
        Camera uiCamera = SceneKit.Go<Camera>("UICamera", null, new Vector3(0f, -100f, -10f));
        uiCamera.cullingMask = UiMask;
        Camera backgroundCamera = SceneKit.Go<Camera>("BackgroundCamera", null, new Vector3(0f, -200f, -10f));
        backgroundCamera.cullingMask = UiMask;
        EventSystem eventSystem = SceneKit.Go<EventSystem>("EventSystem");
        eventSystem.gameObject.AddComponent<StandaloneInputModule>();

        CharacterPrefsScriptableObject characters = GameAssets.CharacterPrefs();
        MainGameLevels levels = MainGameObstacles.Build();

        CharacterManager tuning = SceneKit.Go<CharacterManager>("CharacterManager");
        tuning.levelObstacles = levels.levels;
        ObjectPool pool = SceneKit.Go<ObjectPool>("ObjectPool");
        ObjectPool.Pool[] levelPools = levels.levels.ConvertAll(l => new ObjectPool.Pool { prefab = l.gameObject }).ToArray();
        ObjectPool.Pool[] groupPools = levels.groups.ConvertAll(g => new ObjectPool.Pool { prefab = g }).ToArray();
        pool.mainPool = new[]
        {
            new ObjectPool.GroupPool { groupType = ObjectPool.Type.GameLevel, poolObject = levelPools },
            new ObjectPool.GroupPool { groupType = ObjectPool.Type.SetObstacle, poolObject = groupPools }
        };

        // The ground: what the player's rays land on when the pet is not under it.
        GameObject ground = SceneKit.Go("Ground");
        ground.layer = GameAssets.GroundLayer;
        BoxCollider2D groundBox = ground.AddComponent<BoxCollider2D>();
        groundBox.offset = new Vector2(0f, -0.5f);
        groundBox.size = new Vector2(100000f, 1f);

        Canvas backgroundCanvas = SceneKit.Ui<Canvas>("BackgroundCanvas", null);
        backgroundCanvas.worldCamera = backgroundCamera;
        MainGameBackground.Build(backgroundCamera, backgroundCanvas.transform);

        Canvas canvas = SceneKit.Ui<Canvas>("UICanvas", null);
        canvas.worldCamera = uiCamera;
        canvas.gameObject.AddComponent<TutorialIgnoreRaycast>();

        MainGameManager game = SceneKit.Go<MainGameManager>("MainGameManager");
        game.gameObject.AddComponent<ChangeScene>();
        game.UICanvas = canvas;
        game.playerPrefab = characters.listPlayerTypes[0].playerPrefab;
        game.petPrefab = characters.listPetTypes[0].petPrefab;
        game.coundownNotificationPrefab = Countdown();
        game.coundownPauseGamePopupPrefab = PauseCountdown();
        GameAssets.Set(game, "_doubleCoinsPanelPrefab", MainGameEndPopup.DoubleCoinsPanel());

        Display(canvas.transform);
        EndGamePopup popup = MainGameEndPopup.Build(canvas.transform, uiCamera, eventSystem);
        Tutorial(canvas, popup, levels);
        ScoreEffects();
        Notifications(canvas);
        EndGameChain.Build(popup, canvas);
        // The touch-blocking panel is drawn over the whole end popup.
        popup.ignoreAnyTouchsPanel.transform.SetAsLastSibling();
    }

    /// <summary>
    /// The in-game display: the full-screen tap area that makes the player jump, the header, the
    /// score and coins, the pause button and the pause popup with resume, home and sound buttons.
    /// </summary>
    private static void Display(Transform canvas)
    {
        GameObject root = SceneKit.Ui("MainGameDisplay", canvas);
        MainGameDisplay display = root.AddComponent<MainGameDisplay>();
        SceneKit.Button("TapArea", root.transform, display.TouchControlPlayer).GetComponent<Image>().color = Color.clear;

        // The header behind the score: its background sprite and panel follow the round's backdrop.
        MainGameHeaderController header = SceneKit.Ui<MainGameHeaderController>("Header", root.transform, new Vector2(0f, 480f));
        GameAssets.Set(header, "scoreBackground", SceneKit.Image("ScoreBackground", header.transform));
        GameAssets.Set(header, "theatreHeaderPanel", SceneKit.Image("TheatreHeaderPanel", header.transform).gameObject);
        GameAssets.Set(header, "countryHeaderPanel", SceneKit.Image("CountryHeaderPanel", header.transform).gameObject);
        GameAssets.Set(header, "scoreSprites", new[] { SceneKit.Sprite("TheatreScoreBackground", 200, 80), SceneKit.Sprite("CountryScoreBackground", 200, 80) });
        Text score = SceneKit.Text("Score", root.transform, "0", new Vector2(0f, 480f));
        display.scoreMainGameEffect = score.gameObject.AddComponent<ScoreMainGameEffect>();
        GameObject coins = SceneKit.Ui("Coins", root.transform, new Vector2(220f, 500f));
        CoinUIDisplay coinDisplay = coins.AddComponent<CoinUIDisplay>();
        GameAssets.Set(coinDisplay, "coinDisplay", SceneKit.Text("TotalCoin", coins.transform));
        display.coinUIDisplay = coinDisplay;
        display.pauseButton = SceneKit.Button("PauseButton", root.transform, display.ShowResumePopup);

        GameObject resume = SceneKit.Ui("ResumePopup", root.transform);
        SceneKit.Button("ResumeButton", resume.transform, display.ResumeGamePlay);
        PauseGamePopupControl blink = resume.AddComponent<PauseGamePopupControl>();
        blink.tapToResumeImg = SceneKit.Image("TapToResume", resume.transform);
        blink.pressToResumeImg = SceneKit.Image("PressToResume", resume.transform);
        display.resumePopup = resume;
        display.homeButtonReference = SceneKit.Button("HomeButton", resume.transform, display.OnHomeButtonClicked).gameObject;
        display.soundButtonReference = SceneKit.Button("Sound Button", resume.transform, display.SwitchSoundOption).gameObject;
        display.soundOffButtonReference = SceneKit.Button("Sound Off Button", resume.transform, display.SwitchSoundOption).gameObject;
    }

    /// <summary>
    /// The start countdown (3, 2, 1 under the camera): the StartGame state's exit starts the run,
    /// the Revival state's exit resumes after a revival, and Idle hides it.
    /// </summary>
    private static GameObject Countdown()
    {
        GameObject go = SceneKit.Go("CoundownNotification");
        AnimatorController c = SceneKit.Animator(go);
        c.AddState("Ready", 1f, true);
        c.AddState("StartGame", 1.8f).AddBehaviour(ScriptableObject.CreateInstance<StartGameCoundownStateMachine>())
            .AddEvent(1.5f, "OnAnimationPlayClapperBoard");
        c.AddState("Revival", 1.8f).AddBehaviour(ScriptableObject.CreateInstance<RevivalStateMachine>());
        c.AddState("Idle", 1f, true).AddBehaviour(ScriptableObject.CreateInstance<CoundownIdleStateMachine>());
        c.AddTransition(null, "StartGame", "StartGame");
        c.AddTransition(null, "Revival", "Revival");
        c.AddExitTransition("StartGame", "Idle");
        c.AddExitTransition("Revival", "Idle");
        go.AddComponent<CoundownNotification>();
        SceneKit.SpriteRenderer("CountdownArt", go.transform, 200, 200);
        return SceneKit.Prefab(go);
    }

    /// <summary>The countdown after a resume; it runs on unscaled time and its exit ends the pause.</summary>
    private static GameObject PauseCountdown()
    {
        GameObject go = SceneKit.Go("CoundownPauseGamePopup");
        AnimatorController c = SceneKit.Animator(go);
        go.GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
        c.AddState("Countdown", 1.5f).AddBehaviour(ScriptableObject.CreateInstance<PauseGameCountdownEndStateMachine>());
        c.AddState("Done", 1f, true);
        c.AddExitTransition("Countdown", "Done");
        SceneKit.SpriteRenderer("PauseCountdownArt", go.transform, 200, 200);
        return SceneKit.Prefab(go);
    }

    /// <summary>
    /// TutorialManager with the black overlay and the in-game tutorial (FTUE): the tutorial group,
    /// the checkpoint where the pet waits, and the tap-to-jump panel.
    /// </summary>
    private static void Tutorial(Canvas canvas, EndGamePopup popup, MainGameLevels levels)
    {
        TutorialManager tutorial = SceneKit.Go<TutorialManager>("TutorialManager");
        tutorial.UICanvas = canvas;
        tutorial.buttonPanel = popup.buttonPanel;
        TutorialPart.Build(tutorial, canvas);
        tutorial.luckyWheelTransform = popup.luckyWheelPanel.transform;
        tutorial.leaderboardBtnTransform = popup.buttonPanel.transform.Find("LeaderboardButton");
        tutorial.facebookConnectBtnTransform = popup.facebookPanel.transform.Find("LoginButton");
        tutorial.ftueObstaclePrefab = levels.ftueGroup;
        tutorial.checkpointPrefab = levels.checkpoint;
    }

    /// <summary>The points that pop up where an obstacle is passed (sprites for 1, 2, 3, 5, 10 and the bonus 2, 4, 6, 10, 20).</summary>
    private static void ScoreEffects()
    {
        ScoreFXManager manager = SceneKit.Go<ScoreFXManager>("ScoreFXManager");
        GameObject entry = SceneKit.Go<SpriteRenderer>("ScoreFX").gameObject;
        manager.scoreFXEntry = SceneKit.Prefab(entry.AddComponent<ScoreFXEntry>());
        Sprite[] scores = new Sprite[5];
        Sprite[] bonuses = new Sprite[5];
        int[] values = { 1, 2, 3, 5, 10 };
        for (int i = 0; i < 5; i++)
        {
            scores[i] = SceneKit.Sprite("Score" + values[i], 64, 64);
            bonuses[i] = SceneKit.Sprite("Bonus" + 2 * values[i], 64, 64);
        }
        GameAssets.Set(manager, "scoreSprites", scores);
        GameAssets.Set(manager, "bonusSprites", bonuses);
    }

    /// <summary>NotificationManager with the in-game banners (best score passed, friend beaten).</summary>
    private static void Notifications(Canvas canvas)
    {
        NotificationManager manager = SceneKit.Go<NotificationManager>("NotificationManager");
        manager.UICanvas = canvas;

        GameObject best = SceneKit.SpriteRenderer("MainGamePassBestScore", null, 400, 80).gameObject;
        best.AddComponent<MainGamePassBestScoreNotification>();
        GameAssets.Set(manager, "maingamePassBestScorePrefab", SceneKit.Prefab(best));

        GameObject friend = SceneKit.Go("MainGameHasBeatFriend");
        MainGameHasBeatedFriendNotification beat = friend.AddComponent<MainGameHasBeatedFriendNotification>();
        GameAssets.Set(beat, "popupCanvas", friend.AddComponent<Canvas>());
        GameAssets.Set(beat, "userAvatar", SceneKit.Image("FriendAvatar", friend.transform));
        GameAssets.Set(beat, "userName", SceneKit.Text("FriendName", friend.transform));
        GameAssets.Set(manager, "maingameHasBeatFriendPrefab", SceneKit.Prefab(friend));

        GameObject left = SceneKit.Go("EndGameLeftBestScore");
        EndGameLeftBestScoreNotification leftBest = left.AddComponent<EndGameLeftBestScoreNotification>();
        GameAssets.Set(leftBest, "popupCanvas", left.AddComponent<Canvas>());
        GameAssets.Set(leftBest, "notifyText", SceneKit.Text("LeftBestScoreText", left.transform));
        GameAssets.Set(manager, "endgameLeftBestScorePrefab", SceneKit.Prefab(left));
    }
}
