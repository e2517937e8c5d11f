// The MainGame scene's end-of-round chain after the popup's first step: the persistent listeners that
// carry it from the score to the best score and on to the notifications, the rating popup, the
// new-best celebration (fading background, podium, congratulator, cup) or the lucky wheel, and to the
// end buttons; the popup's appear animation; the rating and replay-confirm popups; the EndGame*
// notification prefabs; and the two firework controllers (touches on the end screen, the wheel's bursts).
using UnityEngine;
using UnityEngine.UI;

public static class EndGameChain
{
    public static void Build(EndGamePopup popup, Canvas canvas)
    {
        AchievementManager achievements = Object.FindObjectOfType<AchievementManager>();
        EndGameTransition transition = popup.endGameTransition;
        // The popup's appear animation: once it has faded in over the game, the game behind is
        // cleared and the button panel comes on (its buttons still hidden until the chain ends).
        AnimatorController appear = SceneKit.Animator(popup.gameObject);
        appear.AddState("Appear", 0.5f).AddEvent(0.5f, "EndGamePopupFadingFinished");
        appear.AddState("Shown", 1f, true);
        appear.AddExitTransition("Appear", "Shown");

        SceneKit.Wire(transition.scoreFader.OnFadeInFinished, transition.OnScoreTransitionFinished);
        SceneKit.Wire(transition.bestScroreFader.OnFadeInFinished, transition.OnBestScoreTransitionFinished);
        SceneKit.Wire(transition.luckyWheelFader.OnFadeInFinished, transition.OnLuckyWheelTransitionFinished);
        SceneKit.Wire(achievements.OnAchievementFinished, transition.OnAchivementFinished);
        Celebration(achievements, popup.transform);

        popup.ratingPopupPrefab = StaticPopup("RatingPopup", ShowStaticPopup.PopupType.RatingPopup, "Enjoying the show?\nRate it!", "RateButton");
        popup.confirmPopupPrefab = StaticPopup("ConfirmPopup", ShowStaticPopup.PopupType.ConfirmPopup, "So close to your best!\nReplay?", "YesButton");
        Fireworks(popup, canvas);
        Notifications();
    }

    /// <summary>
    /// The new best's celebration: the background fades in, the podium rises under the UI camera
    /// and plays its animation, the congratulator drops onto it, the background fades out and the
    /// cup flies to its place. The pieces' positions are offsets from the camera (the manager adds
    /// the camera's position in Awake).
    /// </summary>
    private static void Celebration(AchievementManager m, Transform popup)
    {
        Vector3 camera = m.referenceCamera.transform.position;
        m.congratulatorStartedPosition.localPosition = new Vector3(camera.x, camera.y + m.congratulatorStartedHeight, 0f);
        m.congratulatorEndPosition.localPosition = new Vector3(camera.x, camera.y + 8f, 0f);
        m.newBestCupEndPosition.localPosition = new Vector3(camera.x, camera.y + 3f, 0f);
        m.podium.transform.localPosition = new Vector3(0f, m.podiumStartedHeight, 0f);

        // One look of the congratulator, one icon and one size for each level.
        int levels = m.MaxLevel;
        m.congratulatorSprite = new SpriteRenderer[levels];
        m.iconSprite = new SpriteRenderer[levels];
        m.iconScale = new Vector3[levels];
        m.iconImages = new Image[levels];
        GameObject looks = SceneKit.Go("LevelSprites", m.transform);
        looks.SetActive(false);
        for (int i = 0; i < levels; i++)
        {
            m.congratulatorSprite[i] = SceneKit.SpriteRenderer("CongratulatorLevel" + (i + 1), looks.transform);
            m.iconSprite[i] = SceneKit.SpriteRenderer("AchievementIconLevel" + (i + 1), looks.transform, 64, 64);
            m.iconScale[i] = Vector3.one * (1f + 0.1f * i);
            m.iconImages[i] = SceneKit.Image("LevelIcon" + (i + 1), popup);
            SceneKit.Fader(m.iconImages[i].gameObject);
        }

        GameObject congratulator = m.congratulator;
        congratulator.AddComponent<BoxCollider2D>();
        CurveMover flight = congratulator.GetComponent<CurveMover>();
        flight.useYCurveMoving = true;
        flight.yAnimationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        SceneKit.Wire(flight.OnMovedEvent, m.OnCongartulatorFlewUp);
        AchievementAttacher attacher = m.attacher.AddComponent<AchievementAttacher>();
        attacher.spriteRenderer = m.attacher.GetComponent<SpriteRenderer>();
        attacher.targetTransform = congratulator.transform;
        m.attacherScript = attacher;

        CurveMover cup = m.newBestCup.GetComponent<CurveMover>();
        cup.useXCurveMoving = true;
        cup.useYCurveMoving = true;
        cup.xAnimationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        cup.yAnimationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        cup.useScale = true;
        cup.scaleAnimationCurve = AnimationCurve.Linear(0f, 1f, 1f, 1.2f);
        SceneKit.Wire(cup.OnMovedEvent, m.OnNewBestCupMoved);
        m.newBestCup.SetActive(false);

        AchievementTransition fading = m.transitionScript;
        SceneKit.Wire(fading.OnFadeInFinished, m.OnFadeInFinished);
        SceneKit.Wire(fading.OnFadeOutFinished, m.OnFadeOutFinished);

        // The podium: it rises (its mover), appears (animation), catches the congratulator (a
        // collision), congratulates with the points to the next level, and hands back.
        GameObject podium = m.podium;
        podium.AddComponent<BoxCollider2D>();
        PodiumController controller = podium.AddComponent<PodiumController>();
        controller.targetTransform = congratulator.transform;
        controller.attachedCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
        controller.totalDistance = 0.3f;
        controller.totalTime = 0.5f;
        controller.achievementParticles = m.achievementParticles;
        SceneKit.Wire(controller.podiumAppearedEvent, m.OnPodiumAppeared);
        SceneKit.Wire(controller.congratulatedEvent, m.OnCongratulated);
        CurveMover rise = podium.GetComponent<CurveMover>();
        rise.useYCurveMoving = true;
        rise.yAnimationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        SceneKit.Wire(rise.OnMovedEvent, controller.OnMoved);

        GameObject next = SceneKit.Ui("NextLevelCanvas", podium.transform);
        next.AddComponent<Canvas>();
        m.nextLevelText = SceneKit.Text("NextLevelPoints", next.transform);
        m.PointLabel = SceneKit.Text("PointLabel", next.transform, "point to the next level").gameObject;
        m.PointsLabel = SceneKit.Text("PointsLabel", next.transform, "points to the next level").gameObject;
        CurveFader nextFader = next.AddComponent<CurveFader>();
        nextFader.targetTexts = next.GetComponentsInChildren<Text>(true);
        nextFader.targetImages = new Image[0];
        nextFader.targetSpriteRederers = new SpriteRenderer[0];
        nextFader.fadingCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        controller.nextLevelCanvas = next;
        controller.nextLevelCurveFader = nextFader;
        next.SetActive(false);

        AnimatorController c = SceneKit.Animator(podium);
        c.AddState("Hidden", 1f, true);
        c.AddState("Appear", 0.5f).AddEvent(0.5f, "OnPodiumAppeared");
        c.AddState("Waiting", 1f, true);
        c.AddState("Collided", 0.5f).AddEvent(0.5f, "OnCongratulatorAppeared");
        c.AddState("Congratulate", 1.5f).AddEvent(1.5f, "OnCongatulated");
        c.AddTransition(null, "Appear", "Started");
        c.AddTransition(null, "Collided", "Collided");
        c.AddTransition(null, "Congratulate", "Congratulated");
        c.AddTransition(null, "Hidden", "Reset");
        c.AddExitTransition("Appear", "Waiting");
        c.AddExitTransition("Collided", "Waiting");
        c.AddExitTransition("Congratulate", "Waiting");
    }

    /// <summary>A ShowStaticPopup prefab: a canvas fading in over a black background, a line and yes/no buttons.</summary>
    private static GameObject StaticPopup(string name, ShowStaticPopup.PopupType type, string message, string yesName)
    {
        GameObject root = SceneKit.Ui(name, null);
        root.AddComponent<Canvas>();
        ShowStaticPopup popup = root.AddComponent<ShowStaticPopup>();
        popup.popupType = type;
        popup.canvasGrp = root.AddComponent<CanvasGroup>();
        popup.blackBackground = SceneKit.FullScreen(SceneKit.Image("BlackBackground", root.transform)).GetComponent<RectTransform>();
        popup.contentPopup = SceneKit.Ui("Content", root.transform).GetComponent<RectTransform>();
        SceneKit.Text("Message", popup.contentPopup, message);
        UnityEngine.Events.UnityAction yes = type == ShowStaticPopup.PopupType.RatingPopup
            ? (UnityEngine.Events.UnityAction)popup.OnPressRateButton : popup.OnPressReplayButton;
        popup.yesButton = SceneKit.Button(yesName, popup.contentPopup, yes).gameObject;
        popup.noButton = SceneKit.Button("NoButton", popup.contentPopup, popup.OnPressNoButton).gameObject;
        popup.yesButtonHighlightedSprite = SceneKit.Sprite(yesName + "Highlighted", 64, 64);
        popup.noButtonHighlightedSprite = SceneKit.Sprite("NoButtonHighlighted", 64, 64);
        return SceneKit.Prefab(root);
    }

    /// <summary>
    /// Touches on the end screen's background burst fireworks in front of it; the wheel's bursts
    /// play on the backdrop's canvas. Each burst is a short particle effect that recycles itself.
    /// </summary>
    private static void Fireworks(EndGamePopup popup, Canvas canvas)
    {
        GameObject[] bursts = new GameObject[3];
        for (int i = 0; i < bursts.Length; i++)
        {
            ParticleSystem ps = SceneKit.Go<ParticleSystem>("Firework" + (i + 1));
            ParticleSystem.MainModule main = ps.main;
            main.loop = false;
            main.duration = 1f;
            ps.gameObject.AddComponent<FireworkPSEntry>();
            bursts[i] = SceneKit.Prefab(ps.gameObject);
        }

        FireworkEffectController ui = SceneKit.Ui<FireworkEffectController>("UiEndGameFireWork", popup.transform);
        ui.gameObject.tag = TagManagement.UiEndGameFireWorkController;
        ui.backgroundCanvas = canvas;
        ui.fireworkPSPrefabs = bursts;
        popup.uiEndGameFireWorkControllerScript = ui;
        Button tap = SceneKit.Button("TapArea", popup.endGameBackgroundCanvas, ui.OnTouchOnScreen);
        tap.GetComponent<Image>().color = Color.clear;
        tap.transform.SetAsFirstSibling();

        GameObject backdrop = GameObject.Find("BackgroundCanvas");
        Canvas behind = backdrop != null ? backdrop.GetComponent<Canvas>() : canvas;
        FireworkEffectController world = SceneKit.Ui<FireworkEffectController>("EndGameFireWork", behind.transform);
        world.backgroundCanvas = behind;
        world.fireworkPSPrefabs = bursts;
        popup.fireworkController = world;
    }

    /// <summary>The end-game notifications about friends (the near-best one is built with the manager).</summary>
    private static void Notifications()
    {
        NotificationManager manager = Object.FindObjectOfType<NotificationManager>();

        GameObject left = SceneKit.Go("EndGameLeftFriendScore");
        EndGameLeftFriendBestScoreNotification leftFriend = left.AddComponent<EndGameLeftFriendBestScoreNotification>();
        GameAssets.Set(leftFriend, "popupCanvas", left.AddComponent<Canvas>());
        GameAssets.Set(leftFriend, "notifyText", SceneKit.Text("LeftFriendScoreText", left.transform));
        GameAssets.Set(leftFriend, "userAvatar", SceneKit.Image("FriendAvatar", left.transform));
        GameAssets.Set(leftFriend, "userName", SceneKit.Text("FriendName", left.transform));
        GameAssets.Set(leftFriend, "userScore", SceneKit.Text("FriendScore", left.transform));
        GameAssets.Set(manager, "endgameLeftFriendScorePrefab", SceneKit.Prefab(left));

        GameObject passed = SceneKit.Go("EndGameFriendHasPassedYourScore");
        EndGameFriendHasPassBestScoreNotification friend = passed.AddComponent<EndGameFriendHasPassBestScoreNotification>();
        GameAssets.Set(friend, "popupCanvas", passed.AddComponent<Canvas>());
        GameAssets.Set(friend, "userAvatar", SceneKit.Image("FriendAvatar", passed.transform));
        GameAssets.Set(friend, "userName", SceneKit.Text("FriendName", passed.transform));
        GameAssets.Set(friend, "userScore", SceneKit.Text("FriendScore", passed.transform));
        GameAssets.Set(manager, "endgameFriendHasPassedYourScorePrefab", SceneKit.Prefab(passed));
    }
}
