// The MainGame scene's tutorial pieces that TutorialManager shows: the black overlay with its circle
// focus, the pig that talks (with its dialogue box), the pointing hand, the skip popup and the
// in-game tap-to-jump panel (FTUE), with the animator states and animation events they go through.
using UnityEngine;
using UnityEngine.UI;

public static class TutorialPart
{
    /// <summary>Builds the overlay in the canvas and the prefabs, and gives them to the manager.</summary>
    public static void Build(TutorialManager tutorial, Canvas canvas)
    {
        tutorial.blackOverlayPanel = Overlay(canvas);
        tutorial.pigTutorialPrefab = Pig();
        tutorial.dialogueBoxPrefab = DialogueBox();
        tutorial.handTutorialPrefab = Hand();
        tutorial.skipTutorialPrefab = SkipPopup();
        tutorial.ftueUIPrefab = FTUE();
    }

    /// <summary>
    /// The black overlay over the canvas: the circle-focus shader's material cuts a hole at the
    /// highlighted button; the canvas's TutorialIgnoreRaycast lets only taps inside the hole through.
    /// </summary>
    private static GameObject Overlay(Canvas canvas)
    {
        Image image = SceneKit.Image("BlackOverlayPanel", canvas.transform);
        image.material = new Material(Shader.Find("UI/TutorialCircleFocus"));
        image.gameObject.AddComponent<CanvasGroup>();
        image.gameObject.AddComponent<TutorialCircleFocus>().UICanvas = canvas;
        return image.gameObject;
    }

    /// <summary>
    /// The pig: hidden until Appear; the end of its appear animation asks for the first text, then
    /// it waits in Idle and takes the pose (InstructionIndex) an Instruction trigger asks; the end
    /// of its disappear animation ends the tutorial.
    /// </summary>
    private static GameObject Pig()
    {
        GameObject pig = SceneKit.SpriteRenderer("PigTutorial", null, 200, 200).gameObject;
        AnimatorController c = SceneKit.Animator(pig);
        c.AddState("Hidden", 1f, true);
        c.AddState("Appear", 0.5f).AddEvent(0.5f, "AnimationAppearFinishedEvent");
        c.AddState("Idle", 1f, true);
        string[] poses = { "Instruction0", "Instruction1", "Instruction2" };
        foreach (string pose in poses)
        {
            c.AddState(pose, 1f, true);
        }
        c.AddState("Disappear", 0.5f).AddEvent(0.5f, "AnimationDisappearFinishedEvent");
        c.AddTransition("Hidden", "Appear", "Appear");
        c.AddExitTransition("Appear", "Idle");
        c.AddTransition(null, "Disappear", "Disappear");
        foreach (string from in new[] { "Idle", poses[0], poses[1], poses[2] })
        {
            for (int i = 0; i < poses.Length; i++)
            {
                c.AddTransition(from, poses[i], "Instruction").AddCondition(AnimatorConditionMode.Equals, "InstructionIndex", i);
            }
        }
        foreach (string pose in poses)
        {
            c.AddTransition(pose, "Idle", "InstructionFinished");
        }
        pig.AddComponent<PigTutorialController>();
        return SceneKit.Prefab(pig);
    }

    /// <summary>The pig's speech bubble: a panel and its text, on a canvas of its own.</summary>
    private static GameObject DialogueBox()
    {
        GameObject box = SceneKit.Ui("DialogueBox", null);
        box.AddComponent<Canvas>();
        DialogueBox script = box.AddComponent<DialogueBox>();
        script.textPanel = SceneKit.Image("DialoguePanel", box.transform);
        script.dialogueText = SceneKit.Text("DialogueText", box.transform);
        return SceneKit.Prefab(box);
    }

    /// <summary>The pointing hand; the end of its disappear animation removes it.</summary>
    private static GameObject Hand()
    {
        GameObject hand = SceneKit.SpriteRenderer("HandTutorial", null, 100, 100).gameObject;
        AnimatorController c = SceneKit.Animator(hand);
        c.AddState("Pointing", 1f, true);
        c.AddState("Disappear", 0.5f).AddEvent(0.5f, "OnAnimDisappearFinishedEvent");
        c.AddTransition("Pointing", "Disappear", "Disappear");
        hand.AddComponent<HandTutorialController>();
        return SceneKit.Prefab(hand);
    }

    /// <summary>The skip popup: its canvas group fades in, then its button ends the tutorial.</summary>
    private static GameObject SkipPopup()
    {
        GameObject popup = SceneKit.Ui("SkipTutorialPopup", null);
        popup.AddComponent<Canvas>();
        SkipTutorialHelper helper = popup.AddComponent<SkipTutorialHelper>();
        helper.canvasGrp = popup.AddComponent<CanvasGroup>();
        helper.skipButton = SceneKit.Button("SkipTutorialButton", popup.transform, helper.OnSkipTutorial).gameObject;
        return SceneKit.Prefab(popup);
    }

    /// <summary>
    /// The in-game tutorial's "tap to jump": a full-screen tap area (named as the game's, so the
    /// host's tap finds it) over the game's, with its hint; the tvOS one stays hidden.
    /// </summary>
    private static GameObject FTUE()
    {
        GameObject ftue = SceneKit.Ui("FTUETutorial", null);
        GameObject panel = SceneKit.Ui("FTUETutorialPanel", ftue.transform);
        panel.AddComponent<Canvas>();
        FTUETutorialController controller = panel.AddComponent<FTUETutorialController>();
        Button tap = SceneKit.Button("TapArea", panel.transform, controller.PlayerTouchToJump);
        Button tvos = SceneKit.Button("TVOSTapArea", panel.transform, controller.PlayerTouchToJump);
        SceneKit.Text("FTUEHint", panel.transform, "Tap to jump");
        GameAssets.Set(controller, "mobilePlatform", tap);
        GameAssets.Set(controller, "tvosPlatform", tvos);
        FTUETVOSControl tvosControl = tvos.gameObject.AddComponent<FTUETVOSControl>();
        GameAssets.Set(tvosControl, "tutorialController", controller);
        GameAssets.Set(controller, "tvosControlScript", tvosControl);
        panel.SetActive(false);
        GameAssets.Set(ftue.AddComponent<FTUETutorial>(), "ftueController", controller);
        return SceneKit.Prefab(ftue);
    }
}
