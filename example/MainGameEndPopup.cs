// The MainGame scene's end of round as far as a death opening the popup with its score: the
// EndGamePopup with its EndGameTransition (its two fields point at the same object), the pieces
// the popup's first step touches (lucky wheel panel, score faders and scalers, the end buttons,
// the spin counter, the AchievementManager), the Facebook leaderboard panel (FacebookPart) with the Connect that
// fills it, and the double-coins panel a death may offer first.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the end-of-round popup under the given canvas and returns its EndGamePopup with the
/// references its transition needs already filled. Build creates the popup root and one
/// EndGameTransition, assigned to both popup fields. It then adds the score texts with their
/// scalers and faders, the hidden lucky wheel panel with its buttons, the spin counter, the +20
/// item and the six end buttons. After that it hands on to FacebookPart, Achievements, ShopPart and
/// LuckyWheelPart. DoubleCoinsPanel stands apart and builds a prefab for the offer a death may show
/// first.
/// </summary>
public static class MainGameEndPopup
{
    public static EndGamePopup Build(Transform canvas, Camera uiCamera, EventSystem eventSystem)
    {
        GameObject root = SceneKit.Ui("EndGamePopup", canvas);
        EndGamePopup popup = root.AddComponent<EndGamePopup>();

        GameObject background = SceneKit.Ui("EndGameBackground", root.transform);
        SceneKit.FullScreen(SceneKit.Image("EndGameBackgroundImage", background.transform));
        popup.endGameBackgroundCanvas = background.transform;
        // This full-screen image is a later sibling of the background, so it draws above it and
        // can catch touches across the whole screen.
        popup.ignoreAnyTouchsPanel = SceneKit.FullScreen(SceneKit.Image("IgnoreAnyTouchsPanel", root.transform)).gameObject;
        // The double-coins offer shows before the popup opens, so its container is outside it.
        popup.doubleCoinsContainer = SceneKit.Ui("DoubleCoinsContainer", canvas);

        popup.scoreDisplay = SceneKit.Text("EndScore", root.transform, "0");
        popup.bestScoreDisplay = SceneKit.Text("EndBestScore", root.transform, "0");
        Image bestScoreImage = SceneKit.Image("BestScoreImage", root.transform);

        GameObject transitionGo = SceneKit.Ui("EndGameTransition", root.transform);
        // The tag lets the transition be found by TagManagement.EndGameTransition.
        transitionGo.tag = TagManagement.EndGameTransition;
        EndGameTransition transition = transitionGo.AddComponent<EndGameTransition>();
        popup.endGameTransition = transition;
        // Both fields must hold the same instance. Assigning only one of them would leave the
        // popup with two different transitions.
        popup.endgameTrasition = transition;
        transition.endGamePopup = popup;
        transition.eventSystemScipt = eventSystem;
        // The score, the best score and its image each get a 0.3 s linear scaler and a fader on
        // their own object.
        transition.scoreScaler = Scaler(popup.scoreDisplay.gameObject);
        transition.scoreFader = SceneKit.Fader(popup.scoreDisplay.gameObject);
        transition.bestScoreScaler = Scaler(popup.bestScoreDisplay.gameObject);
        transition.bestScroreFader = SceneKit.Fader(popup.bestScoreDisplay.gameObject);
        transition.bestScoreImageScaler = Scaler(bestScoreImage.gameObject);
        transition.bestScoreImageFader = SceneKit.Fader(bestScoreImage.gameObject);

        // The lucky wheel (its workings come with the wheel): hidden until the score has shown.
        GameObject wheelPanel = SceneKit.Ui("LuckyWheelPanel", root.transform);
        // The wheel panel's fader, controller and buttons are all created while the panel is
        // active. The panel is hidden only at the end, and LuckyWheelPart adds further children to
        // it later.
        transition.luckyWheelFader = SceneKit.Fader(wheelPanel);
        LuckyWheelController wheel = wheelPanel.AddComponent<LuckyWheelController>();
        wheel.LuckyWheelPanel = wheelPanel;
        transition.luckyWheelPanel = wheelPanel;
        transition.luckyWheelController = wheel;
        transition.luckyWheelButton = SceneKit.Button("LuckyWheelButton", wheelPanel.transform).gameObject;
        transition.luckyWheelButtonCover = SceneKit.Image("LuckyWheelButtonCover", wheelPanel.transform).gameObject;
        transition.luckyWheelAdsButton = SceneKit.Button("LuckyWheelAdsButton", wheelPanel.transform).gameObject;
        transition.luckyWheelAdsButtonCover = SceneKit.Image("LuckyWheelAdsButtonCover", wheelPanel.transform).gameObject;
        wheelPanel.SetActive(false);
        popup.luckyWheelPanel = wheelPanel;
        popup.luckyWheelControllerScript = wheel;

        GameObject spinPanel = SceneKit.Ui("NumberOfSpinPanel", root.transform);
        transition.numberOfTurnText = SceneKit.Text("NumberOfSpin", spinPanel.transform);
        transition.iconSpinText = SceneKit.Text("IconSpin", spinPanel.transform);
        transition.followerScript = SceneKit.Ui<FollowerScript>("SpinFollower", spinPanel.transform);

        GameObject plus20 = SceneKit.Image("ItemPlus20", root.transform).gameObject;
        ItemPlus20 itemPlus20 = plus20.AddComponent<ItemPlus20>();
        itemPlus20.endGameTransition = transition;
        // The +20 item's target is the spin counter panel. It starts hidden, and LuckyWheelPart
        // builds its animator.
        itemPlus20.targetTransform = spinPanel.transform;
        plus20.SetActive(false);
        transition.itemPlus20 = plus20;
        transition.notificationLeaderBoardObject = SceneKit.Image("LeaderboardNotification", root.transform).gameObject;
        transition.crossPromotionPanel = SceneKit.Ui("CrossPromotionPanel", root.transform);
        transition.crossPromotionPanel.SetActive(false);
        transition.googlePlayButtonNormalSprite = SceneKit.Sprite("GooglePlayButton", 64, 64);
        transition.googlePlayButtonHighlightSprite = SceneKit.Sprite("GooglePlayButtonHighlighted", 64, 64);

        // The end buttons, shown once the chain has run.
        GameObject buttons = SceneKit.Ui("ButtonPanel", root.transform);
        popup.buttonPanel = buttons;
        popup.replayButton = EndButton("ReplayButton", buttons.transform, popup.Replay);
        Button home = EndButton("HomeButton", buttons.transform, popup.OnHomeButtonClick);
        Button leaderboard = EndButton("LeaderboardButton", buttons.transform, popup.OnShowFacebookLeaderboard);
        Button shop = EndButton("ShopButton", buttons.transform, popup.OpenShopEndGame);
        Button gameCenter = EndButton("GameCenterButton", buttons.transform, popup.OnShowGameCenter);
        // The screenshot button's name comes from EndGameTransition.TakeScreenButtonName rather
        // than from a literal.
        popup.takeScreenShotButton = EndButton(EndGameTransition.TakeScreenButtonName, buttons.transform, popup.OnTakeScreenShot);
        GameObject shopBadge = SceneKit.Image("ShopNotification", shop.transform).gameObject;
        transition.shopNotificatonScript = shop.gameObject.AddComponent<ShopNotification>();
        transition.shopNotificatonScript.notification = shopBadge;
        // The six end buttons go in this order. LuckyWheelPart copies this same array into the
        // wheel controller's uiButtonReference.
        transition.uiButtonReference = new[] { popup.replayButton.gameObject, home.gameObject, leaderboard.gameObject, shop.gameObject, gameCenter.gameObject, popup.takeScreenShotButton.gameObject };
        transition.gameCenterButton = gameCenter.gameObject;

        // FacebookPart needs the Canvas component on the canvas transform, and the returned panel
        // also becomes the transition's leaderboard panel.
        popup.facebookPanel = FacebookPart.Build(root.transform, canvas.GetComponent<Canvas>(), popup);
        transition.leaderBoardPanel = popup.facebookPanel;
        Achievements(root.transform, uiCamera, transition);
        ShopPart.WireEndPopup(popup);
        // This call must stay last. It reads the transition's wheel buttons, wheel fader, spin
        // texts, itemPlus20 and uiButtonReference, and the popup's wheel controller, all set
        // above.
        LuckyWheelPart.Build(popup, canvas, uiCamera);
        return popup;
    }

    /// <summary>
    /// Each end button gets the same fader and 0.3 s linear scaler as the score pieces, so the
    /// transition can fade and scale them all alike.
    /// </summary>
    private static Button EndButton(string name, Transform parent, UnityEngine.Events.UnityAction call)
    {
        Button button = SceneKit.Button(name, parent, call);
        SceneKit.Fader(button.gameObject);
        Scaler(button.gameObject);
        return button;
    }

    private static CurveScaler Scaler(GameObject go)
    {
        CurveScaler scaler = go.AddComponent<CurveScaler>();
        scaler.scaleActionCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        scaler.totalTime = 0.3f;
        return scaler;
    }

    /// <summary>
    /// The new-best celebration's manager with the objects its reset touches (the celebration itself
    /// comes with the end-of-round chain); its thresholds also rank the leaderboard icons.
    /// </summary>
    private static void Achievements(Transform parent, Camera camera, EndGameTransition transition)
    {
        AchievementManager manager = SceneKit.Go<AchievementManager>("AchievementManager");
        manager.referenceCamera = camera;
        manager.endGameTransition = transition;
        // The thresholds for levels 2 to 5 rise in order: 20, 50, 100 and 200.
        manager.level2Threshold = 20;
        manager.level3Threshold = 50;
        manager.level4Threshold = 100;
        manager.level5Threshold = 200;
        // GetComponentInParent searches upward starting from parent itself, so it finds the
        // popup's canvas.
        manager.uiCanvas = parent.GetComponentInParent<Canvas>();

        SpriteRenderer congratulator = SceneKit.SpriteRenderer("Congratulator", manager.transform);
        congratulator.gameObject.AddComponent<CurveMover>();
        manager.congratulatorRigidbody = congratulator.gameObject.AddComponent<Rigidbody2D>();
        // A kinematic body is not moved by gravity or forces, so only scripts such as the
        // CurveMover move the congratulator.
        manager.congratulatorRigidbody.isKinematic = true;
        manager.congratulator = congratulator.gameObject;
        manager.congratulatorSpriteRenderer = congratulator;
        // The sprite, icon and cup lists are set to empty arrays rather than null.
        manager.congratulatorSprite = new SpriteRenderer[0];
        manager.attacher = SceneKit.SpriteRenderer("Attacher", congratulator.transform).gameObject;
        GameObject podium = SceneKit.SpriteRenderer("Podium", manager.transform).gameObject;
        podium.AddComponent<CurveMover>();
        manager.podiumAnimator = podium.AddComponent<Animator>();
        manager.podium = podium;
        manager.newBestCup = SceneKit.SpriteRenderer("NewBestCup", manager.transform).gameObject;
        manager.newBestCup.AddComponent<CurveMover>();
        manager.congratulatorStartedPosition = SceneKit.Go("CongratulatorStart", manager.transform, new Vector3(0f, 10f, 0f)).transform;
        manager.congratulatorEndPosition = SceneKit.Go("CongratulatorEnd", manager.transform).transform;
        manager.newBestCupEndPosition = SceneKit.Go("NewBestCupEnd", manager.transform).transform;
        manager.iconImages = new Image[0];
        manager.iconSprite = new SpriteRenderer[0];
        manager.uiCups = new GameObject[0];

        manager.fadingBackground = SceneKit.Image("AchievementFading", parent).gameObject;
        AchievementTransition fading = manager.fadingBackground.AddComponent<AchievementTransition>();
        fading.fadingBackground = manager.fadingBackground.GetComponent<Image>();
        manager.transitionScript = fading;
        GameObject uiPodium = SceneKit.Image("UiPodium", parent).gameObject;
        SceneKit.Fader(uiPodium);
        manager.uiPodium = uiPodium;
        manager.achievementParticles = Particles("AchievementParticles", manager.transform);
        // The glitter stands higher behind the bigger cups: one position for each level.
        ParticlesPaddingPosition padding = manager.achievementParticles.backgroundParticle.gameObject.AddComponent<ParticlesPaddingPosition>();
        // There are five positions, one for each level, rising in 0.2 steps from 0.2 to 1.
        padding.paddingPosition = new[] { new Vector3(0f, 0.2f, 0f), new Vector3(0f, 0.4f, 0f), new Vector3(0f, 0.6f, 0f), new Vector3(0f, 0.8f, 0f), new Vector3(0f, 1f, 0f) };
        manager.uiParticles = Particles("UiParticles", parent);
    }

    private static AchievementParticles Particles(string name, Transform parent)
    {
        AchievementParticles particles = SceneKit.Go<AchievementParticles>(name, parent);
        particles.backgroundParticle = SceneKit.Go<ParticleSystem>(name + "Background", particles.transform);
        particles.randormParticles = new[] { SceneKit.Go<ParticleSystem>(name + "Random", particles.transform) };
        // There is one random particle system, with delay values of 1 and 2.
        particles.delayValues = new[] { 1f, 2f };
        return particles;
    }

    /// <summary>
    /// The double-coins offer a death with coins may show before the popup: it counts down five
    /// seconds, or plays a rewarded ad that doubles the round's coins.
    /// </summary>
    public static GameObject DoubleCoinsPanel()
    {
        // The panel is built with no parent and returned as a prefab, so every use works on a
        // copy.
        GameObject panel = SceneKit.Ui("DoubleCoinsPanel", null);
        AnimatorController c = SceneKit.Animator(panel);
        c.AddState("Hidden", 1f, true);
        c.AddState("Appear", 0.5f);
        c.AddState("Shown", 1f, true);
        c.AddState("FadeOutReward", 1f);
        c.AddTransition(null, "Appear", "Appear");
        c.AddExitTransition("Appear", "Shown");
        c.AddTransition(null, "FadeOutReward", "FadeOutReward");
        DoubleCoinsHandler handler = panel.AddComponent<DoubleCoinsHandler>();
        handler.doubleCoinsAnimator = panel.GetComponent<Animator>();
        handler.doubleCoinText = SceneKit.Text("DoubleCoin", panel.transform);
        handler.rewardCoinText = SceneKit.Text("RewardCoin", panel.transform);
        handler.plusImageRectTransform = SceneKit.Image("PlusImage", panel.transform).GetComponent<RectTransform>();
        // CircleCounDown's CircleImage field is set by name, in the same way as the other private
        // fields.
        GameAssets.Set(panel.AddComponent<CircleCounDown>(), "CircleImage", SceneKit.Image("CountDownCircle", panel.transform));
        DoubleCoinsEffectController effects = panel.AddComponent<DoubleCoinsEffectController>();
        GameObject blur = SceneKit.Image("BlurEffect", panel.transform).gameObject;
        AnimatorController blurController = SceneKit.Animator(blur);
        blurController.AddState("Normal", 1f, true);
        blurController.AddState("Blur", 1f, true);
        blurController.AddTransition("Normal", "Blur", "IsBlur", true);
        blurController.AddTransition("Blur", "Normal", "IsBlur", false);
        effects.blurEffect = blur.GetComponent<Animator>();
        effects.randomParticle = new[] { SceneKit.Go<ParticleSystem>("CoinsParticle", panel.transform) };
        // The watch-ad and skip buttons call the handler on this same panel, so the copy made from
        // the prefab keeps the wiring.
        SceneKit.Button("WatchAdButton", panel.transform, handler.PlayIncentivizedVideo);
        SceneKit.Button("SkipButton", panel.transform, handler.OnSkipDoubleCoins);
        return SceneKit.Prefab(panel);
    }
}
