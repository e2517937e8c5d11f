// The lucky wheel in the end popup and what it pays out: the wheel with its eight slots (hearts at
// slots 0 and 4, coins and spins between), the arrow, the centre button's animator, the coin and
// spin items that zoom out of a slot, the flyers that carry them to the counters, the heart that
// flies to the player and revives him, the rewarded-ad button with its tip, the gift and the "+20"
// the gift hands on, and the retry and no-internet popups with their shared background.
using UnityEngine;
using UnityEngine.UI;

public static class LuckyWheelPart
{
    /// <summary>Slot rewards in index order; hearts must sit at 0 and 4 (the controller's constants).</summary>
    private static readonly LuckyWheelController.LWItem.RewardType[] Rewards =
    {
        LuckyWheelController.LWItem.RewardType.Revival, LuckyWheelController.LWItem.RewardType.Coin,
        LuckyWheelController.LWItem.RewardType.Spin, LuckyWheelController.LWItem.RewardType.Coin,
        LuckyWheelController.LWItem.RewardType.Revival, LuckyWheelController.LWItem.RewardType.Coin,
        LuckyWheelController.LWItem.RewardType.Spin, LuckyWheelController.LWItem.RewardType.Coin
    };

    private static readonly int[] Amounts = { 1, 5, 1, 10, 1, 3, 2, 20 };

    /// <summary>Starting weights, adding up to 1.</summary>
    private static readonly float[] Weights = { 0.1f, 0.15f, 0.15f, 0.15f, 0.1f, 0.15f, 0.1f, 0.1f };

    public static void Build(EndGamePopup popup, Transform canvas, Camera uiCamera)
    {
        EndGameTransition transition = popup.endGameTransition;
        LuckyWheelController controller = popup.luckyWheelControllerScript;
        Transform panel = controller.LuckyWheelPanel.transform;
        controller.endGameTransition = transition;
        controller.uiButtonReference = transition.uiButtonReference;
        controller.luckyWheelButton = transition.luckyWheelButton;
        controller.adsButton = transition.luckyWheelAdsButton;
        controller.initialRotAngle = 22.5f;
        // Fast at first, easing to a stop exactly at the end.
        controller.rotationSpeedCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 2f), new Keyframe(1f, 1f, 0f, 0f));

        // The wheel takes the press; the centre button lets it through (its image is no raycast
        // target) and the ads button takes its own.
        Button wheel = SceneKit.Button("LuckyWheel", panel, controller.OnPointerDownOnLuckyWheel);
        wheel.transform.SetAsFirstSibling();
        controller.wheel = wheel.gameObject;
        controller.luckyWheelArrow = SceneKit.Image("LuckyWheelArrow", panel, new Vector2(0f, 230f)).gameObject;
        SceneKit.Wire(transition.luckyWheelButton.GetComponent<Button>().onClick, controller.OnLuckyWheelButtonClick);
        SceneKit.Wire(transition.luckyWheelAdsButton.GetComponent<Button>().onClick, controller.OnAdsButtonClick);
        CentreButtonAnimator(SceneKit.Animator(transition.luckyWheelButton));

        LuckyWheelController.LWItem[] items = new LuckyWheelController.LWItem[Rewards.Length];
        for (int i = 0; i < items.Length; i++)
        {
            items[i] = Slot(i, wheel.transform);
        }
        GameAssets.Set(controller, "lwItem", items);

        GameObject tips = SceneKit.Image("AdsTips", panel, new Vector2(0f, -260f)).gameObject;
        controller.adsTipsObject = tips;
        controller.adsTipsFader = SceneKit.Fader(tips);
        controller.adsTipsScaler = tips.AddComponent<CurveScaler>();
        controller.adsTipsScaler.scaleActionCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        controller.adsTipsScaler.totalTime = 0.3f;
        tips.SetActive(false);

        // The total coins shown over the popup; the wheel counts it up coin by coin.
        GameObject coins = SceneKit.Ui("EndCoins", popup.transform, new Vector2(220f, 500f));
        CoinUIDisplay coinDisplay = coins.AddComponent<CoinUIDisplay>();
        controller.coinText = SceneKit.Text("EndTotalCoin", coins.transform);
        GameAssets.Set(coinDisplay, "coinDisplay", controller.coinText);
        controller.coinUIDisplayScript = coinDisplay;
        controller.spinText = transition.iconSpinText;
        controller.spinOnLuckyWheelText = transition.numberOfTurnText;

        Transform stand = SceneKit.Ui("ItemStand", panel).transform;
        controller.coinObject = Item("CoinItem", panel, controller, stand);
        controller.spinObject = Item("SpinItem", panel, controller, stand);
        controller.flyerController = Flyers(panel, controller, stand, coins.transform, transition.numberOfTurnText.transform);

        Popups(panel, controller);

        GameObject heart = Heart(canvas, controller, transition, items, uiCamera, panel.position);
        controller.heartObject = heart;
        transition.heartObjectScript = heart.GetComponent<HeartObjectScript>();

        // The "+20" the tutorial and Facebook gifts hand on: it plays once each time it shows.
        AnimatorController plus20 = SceneKit.Animator(transition.itemPlus20);
        plus20.AddState("Play", 1f).AddEvent(1f, "OnAnimPlayed");
        plus20.AddState("Done", 1f, true);
        plus20.AddExitTransition("Play", "Done");

        LuckyWheelItemsReferences references = SceneKit.Ui<LuckyWheelItemsReferences>("LuckyWheelItems", popup.transform);
        references.gameObject.tag = TagManagement.LuckyWheelItemsReferences;
        references.uiCamera = uiCamera;
        references.heartObject = heart;
        references.plusTwentyObject = transition.itemPlus20;
        references.adsGiftPrefabs = AdsGiftPrefab();
        references.endGameTranistionScript = transition;
        transition.lwItemReferences = references;
    }

    /// <summary>
    /// Slot i: its image round the rim (slot i is under the arrow while the wheel's angle is in
    /// [45*(7-i), 45*(8-i))), its blink, the highlight behind it and its sparkle.
    /// </summary>
    private static LuckyWheelController.LWItem Slot(int i, Transform wheel)
    {
        float angle = 45f * i + 112.5f;
        Vector2 position = 160f * new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
        Image image = SceneKit.Image("Item" + i, wheel, position);
        image.transform.localRotation = Quaternion.Euler(0f, 0f, angle - 90f);
        AnimatorController blink = SceneKit.Animator(image.gameObject);
        blink.AddState("Normal", 1f, true);
        blink.AddState("Blink", 0.2f, true);
        blink.AddTransition("Normal", "Blink", "IsBlink", true);
        blink.AddTransition("Blink", "Normal", "IsBlink", false);
        GameObject background = SceneKit.Image("Background" + i, image.transform).gameObject;
        background.SetActive(false);
        GameObject fx = SceneKit.Go<ParticleSystem>("Fx" + i, image.transform).gameObject;
        fx.SetActive(false);
        return new LuckyWheelController.LWItem
        {
            id = i,
            rewardType = Rewards[i],
            rewardAmount = Amounts[i],
            animator = image.GetComponent<Animator>(),
            background = background,
            rectTransform = image.GetComponent<RectTransform>(),
            BaseFrequency = Weights[i],
            fx = fx
        };
    }

    /// <summary>The centre button: blurred while the wheel is pressed, back to normal on reset.</summary>
    private static void CentreButtonAnimator(AnimatorController c)
    {
        c.AddState("Normal", 1f, true);
        c.AddState("Blur", 1f, true);
        c.AddTransition("Normal", "Blur", "Blur", true);
        c.AddTransition("Blur", "Normal", "Blur", false);
        c.AddTransition(null, "Normal", "Reset");
    }

    /// <summary>
    /// The coin or spin item that leaves the won slot for the stand, blinks there and zooms out;
    /// its art is what the zoom scales.
    /// </summary>
    private static GameObject Item(string name, Transform panel, LuckyWheelController controller, Transform stand)
    {
        GameObject go = SceneKit.Ui(name, panel);
        NormalItemObjectScript item = go.AddComponent<NormalItemObjectScript>();
        item.luckywheelController = controller;
        item.curveMover = Mover(go);
        item.curveRotater = Rotater(go);
        item.endPosition = stand;
        item.itemTransform = SceneKit.Image(name + "Art", go.transform).transform;
        AnimatorController c = SceneKit.Animator(go);
        c.AddState("ZoomIn", 0.4f).AddEvent(0.4f, "OnItemZoomedIn");
        c.AddState("Shown", 1f, true);
        c.AddState("Blink", 0.3f, true);
        c.AddState("ZoomOut", 0.3f).AddEvent(0.3f, "OnItemAnimPlayed");
        c.AddExitTransition("ZoomIn", "Shown");
        c.AddTransition("Shown", "Blink", "Blink");
        c.AddTransition(null, "ZoomOut", "ZoomOut");
        item.animator = go.GetComponent<Animator>();
        go.SetActive(false);
        return go;
    }

    /// <summary>Ten coin or spin icons that fly one after another from the stand to the counter.</summary>
    private static FlyerController Flyers(Transform panel, LuckyWheelController controller, Transform stand, Transform coinCounter, Transform spinCounter)
    {
        FlyerController flyers = SceneKit.Ui<FlyerController>("Flyers", panel);
        flyers.luckyWheelController = controller;
        flyers.coinImage = SceneKit.Sprite("FlyingCoin", 48, 48);
        flyers.spinImage = SceneKit.Sprite("FlyingSpin", 48, 48);
        flyers.startTransform = stand;
        flyers.coinEndTransform = coinCounter;
        flyers.spinEndTransform = spinCounter;
        flyers.coinStartControlTransform = SceneKit.Ui("CoinStartControl", panel, new Vector2(-100f, 200f)).transform;
        flyers.coinEndControlTransform = SceneKit.Ui("CoinEndControl", panel, new Vector2(100f, 400f)).transform;
        flyers.spinStartControlTransform = SceneKit.Ui("SpinStartControl", panel, new Vector2(100f, 200f)).transform;
        flyers.spinEndControlTransform = SceneKit.Ui("SpinEndControl", panel, new Vector2(-100f, 400f)).transform;
        flyers.easeType = EaseType.QuadOut;
        Flyer[] list = new Flyer[10];
        for (int i = 0; i < list.Length; i++)
        {
            Image image = SceneKit.Image("Flyer" + i, flyers.transform);
            list[i] = image.gameObject.AddComponent<Flyer>();
            list[i].image = image;
            image.gameObject.SetActive(false);
        }
        GameAssets.Set(flyers, "_flyers", list);
        return flyers;
    }

    /// <summary>
    /// The popups over the wheel and their dark background: "no video now, try again" and "no
    /// internet", each dropping in when the background has faded in and fading it out as it goes.
    /// </summary>
    private static void Popups(Transform panel, LuckyWheelController controller)
    {
        Image background = SceneKit.FullScreen(SceneKit.Image("LuckyWheelPopupsBackground", panel));
        background.color = new Color(0f, 0f, 0f, 200f / 255f);
        CurveFader fader = SceneKit.Fader(background.gameObject);
        // The wheel's idle swing stops under a popup and starts again when it has gone.
        SceneKit.Wire(fader.OnFadeInFinished, controller.StopSwingLuckyWheel);
        SceneKit.Wire(fader.OnFadeOutFinished, controller.StartSwingLuckyWheel);
        background.gameObject.SetActive(false);
        controller.popupBackground = background.gameObject;

        GameObject retry = Popup("UnityAdsRetryPopup", panel, "No video is available now. Please try again later.");
        UnityAdsRetryPopup retryPopup = retry.AddComponent<UnityAdsRetryPopup>();
        retryPopup.luckyWheelController = controller;
        retryPopup.popupsBackground = background.gameObject;
        SceneKit.Button("AdsRetryCloseButton", retry.transform, retryPopup.OnClose);
        retry.SetActive(false);
        controller.unityAdsRetryPopupPanel = retry;

        GameObject internet = Popup("InternetConnectionPopup", panel, "No internet connection.");
        InternetConnetionPopup internetPopup = internet.AddComponent<InternetConnetionPopup>();
        internetPopup.popupsBackground = background.gameObject;
        internetPopup.closeButton = SceneKit.Button("InternetCloseButton", internet.transform, internetPopup.OnClose).gameObject;
        internetPopup.closeButtonHighlightedSprite = SceneKit.Sprite("InternetCloseButtonHighlighted", 64, 64);
        internet.SetActive(false);
        controller.internetConnectionPanel = internet;
    }

    private static GameObject Popup(string name, Transform parent, string message)
    {
        GameObject go = SceneKit.Ui(name, parent);
        SceneKit.Text("Message", go.transform, message);
        AnimatorController c = SceneKit.Animator(go);
        c.AddState("Hidden", 1f, true);
        c.AddState("Appear", 0.5f).AddEvent(0.5f, "OnAppeared");
        c.AddState("Shown", 1f, true);
        c.AddState("Disappear", 0.5f).AddEvent(0.5f, "OnDisappeared");
        c.AddTransition(null, "Appear", "Appear");
        c.AddExitTransition("Appear", "Shown");
        c.AddTransition(null, "Disappear", "Disappear");
        return go;
    }

    /// <summary>
    /// The heart won on the wheel, outside the popup (the popup closes while it flies): it rises from
    /// its slot and zooms in (the revival is prepared), blinks, then flies onto the player (the
    /// player is revived) as he lands back on the pet (the player's revival jump starts 0.9 s into
    /// his Revival state and takes 0.5 s).
    /// </summary>
    private static GameObject Heart(Transform canvas, LuckyWheelController controller, EndGameTransition transition, LuckyWheelController.LWItem[] items, Camera uiCamera, Vector3 stand)
    {
        GameObject go = SceneKit.Image("HeartObject", canvas).gameObject;
        HeartObjectScript heart = go.AddComponent<HeartObjectScript>();
        heart.luckywheelController = controller;
        heart.heartItem = new[] { items[0].rectTransform.transform, items[4].rectTransform.transform };
        heart.curveMover = Mover(go);
        heart.curveRotater = Rotater(go);
        heart.firstStandPosition = stand;
        heart.particle = SceneKit.Go<ParticleSystem>("HeartParticle", go.transform).gameObject;
        heart.particle.SetActive(false);
        heart.uiCamera = uiCamera;
        heart.mainCamera = Camera.main;
        heart.luckyWheelCurveFader = transition.luckyWheelFader;
        heart.luckyWheelButton = transition.luckyWheelButton;
        heart.luckyWheelAdsButton = transition.luckyWheelAdsButton;
        AnimatorController c = SceneKit.Animator(go);
        c.AddState("ZoomIn", 0.8f).AddEvent(0.8f, "OnHeartZoomedIn");
        c.AddState("Zoomed", 1f, true);
        c.AddState("Blink", 0.4f).AddEvent(0.4f, "OnHeartStartedZoomingOut");
        c.AddState("FlyOut", 1f).AddEvent(1f, "OnHeartAnimPlayed");
        c.AddExitTransition("ZoomIn", "Zoomed");
        c.AddTransition(null, "Blink", "Blink");
        c.AddTransition(null, "FlyOut", "FlyOut");
        heart.animator = go.GetComponent<Animator>();
        go.SetActive(false);
        return go;
    }

    /// <summary>The gift box a rewarded video (or a tutorial or Facebook reward) opens; kept hidden until shown.</summary>
    private static GameObject AdsGiftPrefab()
    {
        GameObject go = SceneKit.Image("AdsGift", null).gameObject;
        AnimatorController c = SceneKit.Animator(go);
        c.AddState("Idle", 1f, true);
        c.AddState("NormalGift", 1.5f).AddEvent(1.5f, "OnAdsGiftAnimPlayed");
        c.AddTransition(null, "NormalGift", "NormalGiftAppear");
        go.AddComponent<AdsGift>();
        go.SetActive(false);
        return SceneKit.Prefab(go);
    }

    private static CurveMover Mover(GameObject go)
    {
        CurveMover mover = go.AddComponent<CurveMover>();
        mover.xAnimationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        mover.yAnimationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        mover.useXCurveMoving = true;
        mover.useYCurveMoving = true;
        return mover;
    }

    private static CurveRotater Rotater(GameObject go)
    {
        CurveRotater rotater = go.AddComponent<CurveRotater>();
        rotater.rotatingCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        return rotater;
    }
}
