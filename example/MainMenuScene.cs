// The MainMenu scene as the host builds it: the GameObjects the Unity scene holds, with the game's
// own components, wired as the inspector would.
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class MainMenuScene
{
    /// <summary>
    /// Persistent managers come first, because their sound manager and overlay fader are wired at
    /// the end. Every object the menu manager refers to is built before that manager. The
    /// back-references and listeners are added once the manager exists.
    /// </summary>
    public static void Build()
    {
        MenuManagers managers = BuildPersistentManagers();

        // Both cameras sit at z = −10 with an orthographic size of 3.84. That makes the view 7.68
        // units high, which at 100 pixels a unit is 768 pixels, the canvas height.
        Camera mainCamera = SceneKit.Go<Camera>("Main Camera", null, new Vector3(0f, 0f, -10f));
        mainCamera.tag = TagManagement.MainCamera;
        mainCamera.orthographicSize = 3.84f;
        // Only the main camera gets a CameraSetup. By the overlay comment below, that is what fits
        // the black overlay to this camera's view.
        mainCamera.gameObject.AddComponent<CameraSetup>();
        Camera uiCamera = SceneKit.Go<Camera>("UICamera", null, new Vector3(0f, 0f, -10f));
        uiCamera.tag = TagManagement.UICameraTag;
        uiCamera.orthographicSize = 3.84f;

        // The menu canvas: 100 pixels a world unit, so the UI's pixel positions meet the world's.
        GameObject canvasObject = SceneKit.Ui("MainMenuCanvas", null, Vector2.zero, new Vector2(1366f, 768f));
        // At a scale of 0.01, the 1366 × 768 canvas measures 13.66 × 7.68 world units. Its height
        // matches the cameras' 2 × 3.84.
        canvasObject.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
        Canvas canvas = canvasObject.AddComponent<Canvas>();
        // The UI camera also reaches the menu manager later, as uiCamera.
        canvas.worldCamera = uiCamera;
        Transform ui = canvasObject.transform;

        // The audience and the stage lights.
        MainMenuViewerController viewers = SceneKit.Ui<MainMenuViewerController>("Viewers", ui, new Vector2(0f, -250f));
        // uiCanvas is set by name through GameAssets rather than assigned directly.
        GameAssets.Set(viewers, "uiCanvas", canvas);
        SceneKit.Image("ViewersImage", viewers.transform);
        MainMenuLightingManager lighting = SceneKit.Ui<MainMenuLightingManager>("Lighting", ui, new Vector2(0f, 384f));
        // The starting tilt is read from the component's own minAngle, which this code leaves
        // unset.
        lighting.transform.localRotation = Quaternion.Euler(0f, 0f, lighting.minAngle);
        lighting.lightingImages = new[] { SceneKit.Image("LightLeft", lighting.transform), SceneKit.Image("LightRight", lighting.transform) };
        // Each of the three lighting lists gets three entries.
        lighting.lightColor = new[] { Color.white, Color.yellow, new Color(1f, 0.6f, 0.8f) };
        lighting.changingColorTime = new[] { 2f, 3f, 4f };
        lighting.delayTimeValues = new[] { 0.5f, 1f, 1.5f };

        Image gameNameImage = SceneKit.Image("GameNameImage", ui, new Vector2(0f, 250f));
        SceneKit.Text("BestScoreLabel", ui, "BEST", new Vector2(0f, 150f));
        // The best score label starts at "0". The menu gets this text's GameObject as
        // bestScoreValue.
        Text bestScoreValue = SceneKit.Text("BestScoreValue", ui, "0", new Vector2(0f, 110f));

        // The play button the characters land on, with its shadow and the fireworks it starts.
        GameObject container = SceneKit.Ui("PlayButtonContainer", ui, new Vector2(0f, -150f), new Vector2(300f, 120f));
        Button play = SceneKit.Button("Play", container.transform);
        play.GetComponent<RectTransform>().sizeDelta = new Vector2(300f, 120f);
        play.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(300f, 120f);
        AnimatorController playAnimation = SceneKit.Animator(play.gameObject);
        // The play button runs the same Collided/Run/FastRun states as the characters, but starts
        // in Idle instead of Falling.
        RunStates(playAnimation, "Idle");
        Image shadow = SceneKit.Image("Shadow", container.transform, new Vector2(0f, 70f));
        AnimatorController shadowAnimation = SceneKit.Animator(shadow.gameObject);
        // Hidden and Shown loop, while Collided plays once for 0.5 s and then exits to Shown.
        shadowAnimation.AddState("Hidden", 1f, true);
        shadowAnimation.AddState("Collided", 0.5f);
        shadowAnimation.AddState("Shown", 1f, true);
        // This Collided transition has no source state, whereas every other transition in this
        // scene names one.
        shadowAnimation.AddTransition(null, "Collided", "Collided");
        shadowAnimation.AddExitTransition("Collided", "Shown");

        // The fireworks object itself sits at the scene root. Only its boundary lies under the
        // canvas, 1200 × 400 pixels centred 200 pixels up.
        RectTransform fireworkBoundary = SceneKit.Ui("FireworkBoundary", ui, new Vector2(0f, 200f), new Vector2(1200f, 400f)).GetComponent<RectTransform>();
        ParticleController fireworks = SceneKit.Go<ParticleController>("Fireworks");
        fireworks.boundaryReference = fireworkBoundary;
        fireworks.delayTimeValues = new[] { 0.5f, 1f, 1.5f };
        // Three firework children, named Firework1 to Firework3 from i + 1, each carry a
        // ParticleSystem. They are stored as GameObjects.
        fireworks.firework = new GameObject[3];
        for (int i = 0; i < fireworks.firework.Length; i++)
        {
            fireworks.firework[i] = SceneKit.Go<ParticleSystem>("Firework" + (i + 1), fireworks.transform).gameObject;
        }

        // The characters wait above the screen until the intro lets them fall onto the play button.
        SpriteRenderer characters = SceneKit.SpriteRenderer("Characters", null, 200, 150, new Vector3(0f, 3f, 0f));
        characters.tag = TagManagement.MainMenuCharacters;
        Rigidbody2D charactersBody = characters.gameObject.AddComponent<Rigidbody2D>();
        // The body is kinematic, so physics does not move it. The menu receives this body as
        // characterReference.
        charactersBody.isKinematic = true;
        characters.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2f, 1.5f);
        AnimatorController charactersAnimation = SceneKit.Animator(characters.gameObject);
        RunStates(charactersAnimation, "Falling");
        MainMenuCharacterManager characterManager = characters.gameObject.AddComponent<MainMenuCharacterManager>();
        // The character manager gets the play button, which the characters land on, and three
        // fast-run times.
        characterManager.playButtonReference = play.gameObject;
        characterManager.fastRunTimeValues = new[] { 2f, 3f, 5f };

        // PlayButtonScript reaches the characters, the shadow, the fireworks and the container
        // through these fields. Its menu reference, maimMenuUiManager, is set once the menu
        // exists.
        PlayButtonScript playScript = play.gameObject.AddComponent<PlayButtonScript>();
        playScript.charactersReference = characters.gameObject;
        playScript.shadowReference = shadow.gameObject;
        playScript.fireworkController = fireworks;
        playScript.playButtonContainer = container.GetComponent<RectTransform>();

        // The menu buttons: each pops and fades in when the characters land.
        Button soundButton = MenuButton("Sound Button", ui, new Vector2(-375f, -330f));
        Button soundOffButton = MenuButton("Sound Off Button", ui, new Vector2(-375f, -330f));
        soundOffButton.gameObject.SetActive(false);
        Button gamecenterButton = MenuButton("GameCenterButton", ui, new Vector2(-225f, -330f));
        // This is the only menu button switched to sprite swap.
        gamecenterButton.transition = Selectable.Transition.SpriteSwap;
        Button noAdsButton = MenuButton("NoAdsButton", ui, new Vector2(-75f, -330f));
        Button shopButton = MenuButton("ShopButton", ui, new Vector2(75f, -330f));
        ShopNotification shopNotification = shopButton.gameObject.AddComponent<ShopNotification>();
        // The notification dot is a child of the shop button, offset 40 pixels right and up.
        // ShopNotification keeps it as its notification.
        shopNotification.notification = SceneKit.Image("Notification", shopButton.transform, new Vector2(40f, 40f)).gameObject;
        Button likeButton = MenuButton("LikeButton", ui, new Vector2(225f, -330f));
        // The like button's click goes straight to this component rather than through the menu.
        FacebookFanPage fanPage = likeButton.gameObject.AddComponent<FacebookFanPage>();

        // The splash: the game name drops onto its box; its animation events tell the menu.
        GameObject splash = SceneKit.Go("SplashScreen", null, new Vector3(0f, 2.5f, 0f));
        SpriteRenderer gameName = SceneKit.SpriteRenderer("GameName", splash.transform, 400, 150);
        gameName.sortingLayerName = "Splash";
        gameName.sortingOrder = 10;
        SpriteRenderer gameNameBox = SceneKit.SpriteRenderer("GameNameBox", splash.transform, 450, 200);
        // The box idles in a loop, plays Hit once for 0.5 s on Start, and then exits back to Idle.
        AnimatorController boxAnimation = SceneKit.Animator(gameNameBox.gameObject);
        boxAnimation.AddState("Idle", 1f, true);
        boxAnimation.AddState("Hit", 0.5f);
        boxAnimation.AddTransition("Idle", "Hit", "Start");
        boxAnimation.AddExitTransition("Hit", "Idle");
        SplashScreenScript splashScript = splash.AddComponent<SplashScreenScript>();
        splashScript.gameNameSprite = gameName;
        // SceneKit.Animator returns only the controller, so the Animator component itself is
        // fetched with GetComponent.
        splashScript.gameNameBoxAnimator = gameNameBox.GetComponent<Animator>();
        AnimatorController splashAnimation = SceneKit.Animator(splash);
        splashAnimation.AddState("Idle", 1f, true);
        // The Appear state lasts 2 s. Its events fire at 0.8 s and at 1.8 s, both before the exit
        // to Shown.
        splashAnimation.AddState("Appear", 2f)
            .AddEvent(0.8f, "HitGameNameBox")
            .AddEvent(1.8f, "OnGameNameAppeared");
        splashAnimation.AddState("Shown", 1f, true);
        splashAnimation.AddTransition("Idle", "Appear", "Start");
        splashAnimation.AddExitTransition("Appear", "Shown");
        // Once the characters drop, the splash name rolls away and the menu's game name shows.
        CurveFader gameNameFader = splash.AddComponent<CurveFader>();
        // One fader covers both the name and its box, on a linear curve from 0 to 1. The menu
        // keeps it as gameNameCurveFader.
        gameNameFader.targetSpriteRederers = new[] { gameName, gameNameBox };
        gameNameFader.fadingCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        gameNameFader.useInProgressEvent = true;
        // The InProgressEvent gets two persistent listeners in this order: first the game-name
        // sound, then the menu's game name image.
        SceneKit.Wire(gameNameFader.InProgressEvent, managers.soundManager.PlaySFXGameNameAppear);
        // SceneKit.Wire takes only parameterless calls. This listener needs the bound argument
        // true for SetActive, so it uses the editor API directly.
        UnityEditor.Events.UnityEventTools.AddBoolPersistentListener(gameNameFader.InProgressEvent, gameNameImage.gameObject.SetActive, true);

        GameObject eventSystem = SceneKit.Go("EventSystem");
        // InputModuleSetting sits on the event system. Like the menu, it points at the
        // EasyInputHelper object, which is identified by its tag.
        eventSystem.AddComponent<EventSystem>();
        GameObject easyInputHelper = SceneKit.Go("EasyInputHelper");
        easyInputHelper.tag = TagManagement.EasyInputHelper;
        eventSystem.AddComponent<InputModuleSetting>().easyInputHelper = easyInputHelper;

        // The menu manager is a plain GameObject under the canvas, made with Go and so without a
        // RectTransform.
        GameObject menuObject = SceneKit.Go("MainMenuUIManager", ui);
        menuObject.tag = TagManagement.MenuManager;
        MainMenuUIManager menu = menuObject.AddComponent<MainMenuUIManager>();
        menu.splashScreenScript = splashScript;
        menu.gameNameAnimator = splash.GetComponent<Animator>();
        menu.gameNameCurveFader = gameNameFader;
        menu.bestScoreValue = bestScoreValue.gameObject;
        menu.soundButtonReference = soundButton.gameObject;
        menu.soundOffButtonReference = soundOffButton.gameObject;
        menu.playButtonReference = play.gameObject;
        menu.gamecenterButton = gamecenterButton.gameObject;
        menu.likeButton = likeButton.gameObject;
        // shopButton and shopButtonReference hold the same GameObject.
        menu.shopButton = shopButton.gameObject;
        menu.shopButtonReference = shopButton.gameObject;
        menu.noAdsButton = noAdsButton.gameObject;
        menu.gameNameImage = gameNameImage.gameObject;
        menu.characterReference = charactersBody;
        // uiButton has all seven buttons. uiButtonTransition leaves out the play button, which
        // keeps only the six that MenuButton gave a scaler and a fader.
        menu.uiButton = new[] { play, soundButton, soundOffButton, gamecenterButton, noAdsButton, shopButton, likeButton };
        menu.uiButtonTransition = new[] { soundButton, soundOffButton, gamecenterButton, noAdsButton, shopButton, likeButton };
        menu.uiCamera = uiCamera;
        menu.googlePlayButtonNormalSprite = SceneKit.Sprite("GooglePlayButton", 100, 100);
        menu.googlePlayButtonHighlightSprite = SceneKit.Sprite("GooglePlayButtonHighlighted", 100, 100);
        menu.easyInputHelperObject = easyInputHelper;
        menu.mainMenuCharacterManager = characterManager;
        // MenuButton adds exactly one CurveFader to each button, so GetComponent finds that one.
        // Only these three faders are handed to the menu by field.
        menu.soundButtonFader = soundButton.GetComponent<CurveFader>();
        menu.soundOffButtonFader = soundOffButton.GetComponent<CurveFader>();
        menu.gamecenterButtonFader = gamecenterButton.GetComponent<CurveFader>();
        menu.heyZapManager = managers.heyZapManagerPrefab;
        menu.shopNotificationScript = shopNotification;
        // The splash and play scripts were made before the menu, so they get their menu reference
        // only now.
        splashScript.mainMenuManager = menu;
        playScript.maimMenuUiManager = menu;
        // Every button starts non-interactable, including the sound-off button, which is also
        // inactive.
        foreach (Button button in menu.uiButton)
        {
            button.interactable = false;
        }

        SceneKit.Wire(play.onClick, menu.PlayGame);
        // Both sound buttons get the same two listeners in the same order: the option switch runs
        // before the navigation update.
        SceneKit.Wire(soundButton.onClick, menu.SwitchSoundOption);
        SceneKit.Wire(soundButton.onClick, menu.UpdateSoundUINavigation);
        SceneKit.Wire(soundOffButton.onClick, menu.SwitchSoundOption);
        SceneKit.Wire(soundOffButton.onClick, menu.UpdateSoundUINavigation);
        SceneKit.Wire(gamecenterButton.onClick, menu.OpenRankingMenu);
        SceneKit.Wire(noAdsButton.onClick, menu.BuyNoAdsHandle);
        SceneKit.Wire(shopButton.onClick, menu.OpenShopMenu);
        SceneKit.Wire(likeButton.onClick, fanPage.GotoFacebookFanPage);

        // The overlay fader only reports a finished fade with an inspector listener; the menu's
        // navigation reset is the one it has (a target gone after a scene load is skipped).
        SceneKit.Wire(managers.overlayFader.OnFadeOutFinished, menu.ResetUINavigation);
        SceneKit.Wire(managers.overlayFader.OnFadeInFinished, menu.ResetHighlightObject);
    }

    /// <summary>A menu button that pops (CurveScaler) and fades in (CurveFader) from invisible.</summary>
    private static Button MenuButton(string name, Transform parent, Vector2 position)
    {
        // The image starts fully transparent, and the fader's 0-to-1 curve targets it. Without the
        // fader the button would stay invisible.
        Button button = SceneKit.Button(name, parent);
        button.GetComponent<RectTransform>().anchoredPosition = position;
        Image image = button.GetComponent<Image>();
        image.color = new Color(1f, 1f, 1f, 0f);
        CurveScaler scaler = button.gameObject.AddComponent<CurveScaler>();
        // The scale starts at half size, overshoots to 1.2 at 0.6 along the curve, and settles at
        // 1. The total time is 0.5 s.
        scaler.scaleActionCurve = new AnimationCurve(new Keyframe(0f, 0.5f), new Keyframe(0.6f, 1.2f), new Keyframe(1f, 1f));
        scaler.totalTime = 0.5f;
        CurveFader fader = button.gameObject.AddComponent<CurveFader>();
        fader.targetImages = new[] { image };
        fader.fadingCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        // The button is returned without click listeners; Build wires each one.
        return button;
    }

    /// <summary>The run the characters and the play button share: landing on Collided, then running, fast while FastRun.</summary>
    private static void RunStates(AnimatorController controller, string first)
    {
        // The first state loops for 1 s. Collided plays once for 0.5 s and then exits to Run,
        // which loops at 0.6 s. FastRun loops faster, at 0.4 s.
        controller.AddState(first, 1f, true);
        controller.AddState("Collided", 0.5f);
        controller.AddState("Run", 0.6f, true);
        controller.AddState("FastRun", 0.4f, true);
        controller.AddTransition(first, "Collided", "Collided");
        controller.AddExitTransition("Collided", "Run");
        // One name, FastRun, drives both directions: true moves from Run to FastRun, and false
        // moves back.
        controller.AddTransition("Run", "FastRun", "FastRun", true);
        controller.AddTransition("FastRun", "Run", "FastRun", false);
    }

    /// <summary>
    /// The managers the menu holds that keep themselves across scene loads (DontDestroyOnLoad in
    /// their Awake): GameManager with the InternetDetector, MySoundManager, AnalyticsManager,
    /// GameCenterManager, PurchaseManager, FadingManager with the black overlay, ShopManager with
    /// the shop popup; and the HZManager prefab that MainMenuUIManager instantiates. The overlay
    /// fader's inspector listeners, without which it reports no finished fade, are wired by Build.
    /// </summary>
    public static MenuManagers BuildPersistentManagers()
    {
        // Only three references leave this method. The other managers are reached through their
        // own components.
        MenuManagers managers = new MenuManagers();

        GameManager gameManager = SceneKit.Go<GameManager>("GameManager");
        gameManager.sceneType = GameManager.SceneType.MainMenu;
        // The InternetDetector sits on the GameManager's own object and is assigned to it by
        // field.
        gameManager.internetDetectorScript = gameManager.gameObject.AddComponent<InternetDetector>();

        MySoundManager sound = SceneKit.Go<MySoundManager>("SoundManager");
        // The sounds are filled here, before Build wires the splash fader to this manager.
        MainMenuKit.Sounds(sound);
        managers.soundManager = sound;

        // The AnalyticsManager has no fields set, and no reference to it is kept.
        SceneKit.Go<AnalyticsManager>("AnalyticsManager");

        GameCenterManager gameCenter = SceneKit.Go<GameCenterManager>("GameCenterManager");
        // Both popup prefabs are built and set by field name before the method moves on to
        // purchases.
        GameAssets.Set(gameCenter, "unavailablePopupPrefab", ServiceUnavailablePopupPrefab());
        GameAssets.Set(gameCenter, "gpgsPopupControllerPrefab", GPGSPopupPrefab());

        PurchaseManager purchase = SceneKit.Go<PurchaseManager>("PurchaseManager");
        purchase.internetConnectionPopupPrefab = InternetWarningPopupPrefab();
        // The indicator is made with no parent and coloured black at half alpha (0.5). It is then
        // turned into a prefab and never placed in the scene.
        GameObject noAdsIndicator = SceneKit.Image("NoAdsBlackOverlayIndicator", null).gameObject;
        noAdsIndicator.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.5f);
        GameAssets.Set(purchase, "noAdsBlackOverlayIndicatorPrefab", SceneKit.Prefab(noAdsIndicator));

        // The black overlay: a sprite that each scene's CameraSetup fits over its camera's view
        // (OverlayScreen), and whose fader the menu and the game fade through.
        FadingManager fading = SceneKit.Go<FadingManager>("FadingManager");
        SpriteRenderer overlaySprite = SceneKit.SpriteRenderer("BlackOverlay", fading.transform);
        overlaySprite.color = Color.black;
        GameObject overlay = overlaySprite.gameObject;
        overlay.AddComponent<OverlayScreen>().spriteRenderer = overlaySprite;
        // The overlay has neither a Text nor an Image, so Fader gives it empty target lists. The
        // next line then replaces the empty sprite list with the overlay sprite.
        CurveFader overlayFader = SceneKit.Fader(overlay);
        overlayFader.targetSpriteRederers = new[] { overlaySprite };
        fading.blackOverlay = overlay;
        fading.curveFader = overlayFader;
        managers.overlayFader = overlayFader;

        GameObject heyZap = SceneKit.Go("HeyZapManager");
        ServicesScene.HeyZapDebugCanvas(heyZap.AddComponent<HZManager>());
        // The HZManager and its debug canvas are added first, so the prefab carries both. The
        // prefab reaches the menu through heyZapManagerPrefab.
        managers.heyZapManagerPrefab = SceneKit.Prefab(heyZap);

        // The shop: its own camera and the popup canvas (its entries come with the shop).
        ShopManager shop = SceneKit.Go<ShopManager>("ShopManager");
        shop.characterPrefsSO = GameAssets.CharacterPrefs();
        Camera shopCamera = SceneKit.Go<Camera>("ShopCamera", shop.transform);
        // A depth of 1 draws the shop camera after any camera with a lower depth. The shop popup's
        // canvas draws through this camera.
        shopCamera.depth = 1f;
        GameAssets.Set(shop, "shopCamera", shopCamera);
        GameObject popup = SceneKit.Ui("ShopPopup", shop.transform);
        popup.AddComponent<Canvas>().worldCamera = shopCamera;
        popup.AddComponent<CanvasGroup>();
        SceneKit.FullScreen(SceneKit.Image("ShopBackground", popup.transform));
        ShopControllerPopup shopController = popup.AddComponent<ShopControllerPopup>();
        GameAssets.Set(shopController, "totalCoinDisplay", SceneKit.Text("TotalCoin", popup.transform));
        shopController.parentScrollView = ScrollView("ParentScrollView", popup.transform);
        shopController.parentScrollView.gameObject.AddComponent<HorizontalScrollSnapHelper>();
        // The player and pet scroll views are nested inside the parent view's content, and the
        // horizontal snap helper sits on that parent view.
        shopController.playerScrollView = ScrollView("PlayerScrollView", shopController.parentScrollView.content);
        shopController.petScrollView = ScrollView("PetScrollView", shopController.parentScrollView.content);
        // Both buttons are wired as persistent listeners to the shop controller's own methods.
        shopController.backButton = SceneKit.Button("BackButton", popup.transform, shopController.CloseShopPopup);
        shopController.playGameInShopButton = SceneKit.Button("PlayGameInShopButton", popup.transform, shopController.PlayGameInShop);
        shop.shopController = shopController;
        // ShopPart.Build is called once the controller has its scroll views and buttons.
        ShopPart.Build(shopController);

        return managers;
    }

    /// <summary>GameCenterManager's popup when the game service is not signed in.</summary>
    private static GameObject ServiceUnavailablePopupPrefab()
    {
        // The popup shows a fixed message and a close button wired to OnClosePopup. It builds both
        // the GameCenter header and the Google Play header.
        GameCenterPopup popup = SceneKit.Go<GameCenterPopup>("ServiceUnavailablePopup");
        Transform canvas = PopupCanvas(popup);
        SceneKit.Text("Message", canvas, "The game service is not available.");
        GameAssets.Set(popup, "closeButton", SceneKit.Button("CloseButton", canvas, popup.OnClosePopup));
        GameAssets.Set(popup, "gameCenterHeader", SceneKit.Image("GameCenterHeader", canvas).gameObject);
        GameAssets.Set(popup, "googlePlayServiceHeader", SceneKit.Image("GooglePlayServiceHeader", canvas).gameObject);
        return SceneKit.Prefab(popup.gameObject);
    }

    /// <summary>A popup's own canvas, drawn over the scene's (sorting order 1), with its fading group; the popup's popupCanvas.</summary>
    private static Transform PopupCanvas(MonoBehaviour popup)
    {
        // A child canvas with sorting order 1 draws over canvases left at the default order of 0.
        // The CanvasGroup sits on the same object.
        GameObject canvas = SceneKit.Ui("PopupCanvas", popup.transform);
        canvas.AddComponent<CanvasGroup>();
        Canvas popupCanvas = canvas.AddComponent<Canvas>();
        popupCanvas.sortingOrder = 1;
        GameAssets.Set(popup, "popupCanvas", popupCanvas);
        return canvas.transform;
    }

    /// <summary>GameCenterManager's leaderboard and achievements popup.</summary>
    private static GameObject GPGSPopupPrefab()
    {
        // This popup puts its Canvas on its own root instead of using PopupCanvas, so it has no
        // CanvasGroup. It stores the canvas as _ownerCanvas.
        GPGSPopupController popup = SceneKit.Go<GPGSPopupController>("GPGSPopup");
        Canvas canvas = popup.gameObject.AddComponent<Canvas>();
        canvas.sortingOrder = 1;
        GameAssets.Set(popup, "_ownerCanvas", canvas);
        GameAssets.Set(popup, "_userNameDisplay", SceneKit.Text("UserName", popup.transform));
        // The three buttons are only wired, not kept in fields.
        SceneKit.Button("GameServiceLeaderboardButton", popup.transform, popup.OnShowLeaderboardUI);
        SceneKit.Button("GameServiceAchievementButton", popup.transform, popup.OnShowAchievementUI);
        SceneKit.Button("CloseButton", popup.transform, popup.OnClosePopup);
        return SceneKit.Prefab(popup.gameObject);
    }

    /// <summary>
    /// PurchaseManager's popup when there is no connection: a canvas over the menu that places
    /// itself at the UI camera, fades in over a full-screen background, takes its close once
    /// opaque, then fades out and returns to the pool.
    /// </summary>
    private static GameObject InternetWarningPopupPrefab()
    {
        InternetWarningPopup popup = SceneKit.Go<InternetWarningPopup>("InternetWarningPopup");
        Transform canvas = PopupCanvas(popup);
        // The background is black at alpha 200/255, about 0.78. Because it stretches over the
        // parent, taps that reach it stop there.
        SceneKit.FullScreen(SceneKit.Image("PopupsBackground", canvas)).color = new Color(0f, 0f, 0f, 200f / 255f);
        SceneKit.Text("Message", canvas, "No internet connection.");
        // The close button is wired to OnClosePopup but not stored in any field.
        SceneKit.Button("CloseButton", canvas, popup.OnClosePopup);
        return SceneKit.Prefab(popup.gameObject);
    }

    /// <summary>A scroll view with its content.</summary>
    public static ScrollRect ScrollView(string name, Transform parent)
    {
        ScrollRect scroll = SceneKit.Ui<ScrollRect>(name, parent);
        // The content is a child named after the view plus "Content". The view's own RectTransform
        // serves as its viewport.
        scroll.content = SceneKit.Ui(name + "Content", scroll.transform).GetComponent<RectTransform>();
        scroll.viewport = scroll.GetComponent<RectTransform>();
        return scroll;
    }
}
