using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class CoreJobsTests : EngineTest
{
    /// <summary>
    /// Each call adds a new GameManager on its own GameObject, so the reload after Engine.Reset
    /// runs against a fresh one rather than the one that saved.
    /// </summary>
    private static GameManager NewGameManager()
    {
        return new GameObject("GameManager").AddComponent<GameManager>();
    }

    [Fact]
    public void ProgressIsSavedAndLoadedInAFreshEngine()
    {
        NewGameManager();
        UserDataHelper.LoadData();
        // With an empty save folder, loading leaves a UserData.dat file in place and the defaults
        // checked below: 5 spins and only the first player and pet type unlocked.
        Assert.True(File.Exists(Path.Combine(SaveFolder, "UserData.dat")));
        Assert.Equal(5, GameManager.NumberOfSpin);
        Assert.Equal(new[] { true, false, false, false, false, false }, GameManager.Instance.ListPlayerTypeUnLocks);
        Assert.Equal(new[] { true, false, false, false, false, false }, GameManager.Instance.ListPetTypeUnLocks);

        GameManager.HighScore = 42;
        GameManager.TotalCoin = 130;
        GameManager.NumberOfSpin = 2;
        GameManager.CurrentPlayerType = (PlayerType)2;
        GameManager.Instance.ListPlayerTypeUnLocks[2] = true;
        UserDataHelper.SaveData();

        Engine.Reset();
        // The path is set again after Engine.Reset so that the fresh load reads the file that
        // SaveData wrote above.
        Application.persistentDataPath = SaveFolder;
        NewGameManager();
        UserDataHelper.LoadData();
        Assert.Equal(42, GameManager.HighScore);
        Assert.Equal(130, GameManager.TotalCoin);
        Assert.Equal(2, GameManager.NumberOfSpin);
        Assert.Equal((PlayerType)2, GameManager.CurrentPlayerType);
        Assert.True(GameManager.Instance.ListPlayerTypeUnLocks[2]);
    }

    [Fact]
    public void LevelObstaclesAreDrawnByWeightAndNeverWhenDisabled()
    {
        GameObject[] groups = Enumerable.Range(0, 3)
            .Select(i => SceneKit.Prefab(new GameObject("Group" + i)))
            .Select(g => { g.AddComponent<GroupObstacleHelper>(); return g; }).ToArray();
        LevelObstacles level = null;
        Engine.Build(() =>
        {
            level = new GameObject("Level").AddComponent<LevelObstacles>();
            level.obstacles = groups.ToList();
            // Weights 1, 0 and 3: group 1 can never be drawn, and group 2 should come up about
            // three times as often as group 0.
            level.obstacleWeights = new[] { 1f, 0f, 3f }.ToList();
        });
        DecisionTable table = level.LevelDecisionTable;

        Random.InitState(7);
        int[] counts = new int[3];
        // With seed 7 and 4000 draws, about 1000 land on 0 and 3000 on 2, so the ratio is near 3;
        // the 2.5 to 3.5 range allows for sampling noise.
        for (int i = 0; i < 4000; i++) counts[table.Select()]++;
        Assert.Equal(0, counts[1]);
        Assert.InRange(counts[2] / (float)counts[0], 2.5f, 3.5f);

        // With choice 2 disabled, only choice 0 keeps a nonzero weight, so every one of the 200
        // draws must be 0.
        table.SetChoiceEnabled(2, false);
        for (int i = 0; i < 200; i++) Assert.Equal(0, table.Select());
    }

    [Fact]
    public void NotificationSequenceScalesInHoldsScalesOutThenRecycles()
    {
        NotificationManager manager = new GameObject("NotificationManager").AddComponent<NotificationManager>();
        manager.enabled = false;
        EndGameNotificationController note = new GameObject("Note").AddComponent<EndGameNotificationController>();
        note.Construct(new Vector3(1f, 2f, 0f));

        // At 0.4 s the scale-in has finished.
        Engine.Run(0.4f);
        Assert.Equal(1f, note.transform.localScale.x, 2);
        // At 1.2 s the note is still showing at full size.
        Engine.Run(0.8f);
        Assert.True(note.gameObject.activeSelf);
        Assert.Equal(1f, note.transform.localScale.x, 2);
        // By 1.8 s it has scaled out and deactivated itself.
        Engine.Run(0.6f);
        Assert.False(note.gameObject.activeSelf);
    }

    [Fact]
    public void AnActionGivenToAStartedObjectWhileItIsHiddenPlaysWhenItIsShown()
    {
        GameObject box = new GameObject("Box");
        box.Play(MoveAction.MoveTo(new Vector3(1f, 0f, 0f), 0.5f));
        // The first 0.5 s move is over well within the 1 s run, so x is 1.
        Engine.Run(1f);
        Assert.Equal(1f, box.transform.position.x, 2);

        box.SetActive(false);
        // The move is given while the box is inactive and must still run once it is shown again,
        // taking x to 3.
        box.Play(MoveAction.MoveTo(new Vector3(3f, 0f, 0f), 0.5f));
        box.SetActive(true);
        Engine.Run(1f);
        Assert.Equal(3f, box.transform.position.x, 2);
    }

    [Fact]
    public void AFallingBodyStopsOnTheNearestSurfaceUnderAnyOfItsRays()
    {
        ControllerNonPhysic2D body = null;
        Engine.Build(() =>
        {
            // Under the body's left half a floor at y 0, under its right edge a step up to y 1.
            foreach (Vector3 at in new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.6f, 0.5f, 0f) })
            {
                GameObject ground = SceneKit.Go("Ground", null, at);
                ground.layer = GameAssets.GroundLayer;
                ground.AddComponent<BoxCollider2D>().size = Vector2.one;
            }
            GameObject go = SceneKit.Go("Body", null, new Vector3(0f, 2f, 0f));
            BoxCollider2D box = go.AddComponent<BoxCollider2D>();
            box.offset = new Vector2(0f, 0.5f);
            // The body spans x -0.25 to 0.25 with its bottom at its position, y 2, so its right
            // edge lies over the higher step.
            box.size = new Vector2(0.5f, 1f);
            body = go.AddComponent<ControllerNonPhysic2D>();
            body.collisionMask = 1 << GameAssets.GroundLayer;
        });
        Engine.Frame(Host.FrameTime);

        // A 2.5 unit fall would take the bottom to y -0.5; the nearest hit is the step top at y 1,
        // under the right edge only.
        body.Move(new Vector3(0f, -2.5f, 0f));
        Assert.Equal(1f, body.transform.position.y, 3);
        Assert.True(body.collisionInfo.below);
    }

    [Fact]
    public void ADropStartedDuringAMoveLeavesTheMoveItsOwnTime()
    {
        CurveMover mover = SceneKit.Go<CurveMover>("Mover", null, new Vector3(0f, 4f, 0f));
        mover.useXCurveMoving = true;
        mover.xAnimationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        mover.dropAnimationCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f);
        mover.dropTime = 0.25f;
        mover.SetStartedPosition(Vector3.zero);
        mover.SetEndPosition(new Vector3(4f, 0f, 0f));
        mover.StartMoving();
        Engine.Run(0.25f);
        mover.StartDropping();

        // Half the one-second move and all of the quarter-second drop have passed.
        Engine.Run(0.25f);
        Assert.InRange(mover.transform.position.x, 1.8f, 2.2f);
        Assert.InRange(mover.transform.position.y, 0f, 0.1f);
        Engine.Run(0.5f);
        // One second has passed in total, so the linear x curve has reached its end at 4 even
        // though the drop started partway through.
        Assert.Equal(4f, mover.transform.position.x, 1);
    }

    [Fact]
    public async Task ShowingTheFireworksAgainTakesOffABurstThatStoppedWhileTheyWereHidden()
    {
        FireworkEffectController fireworks = SceneKit.Go<FireworkEffectController>("Fireworks");
        ParticleSystem burst = SceneKit.Go<ParticleSystem>("Burst");
        ParticleSystem.MainModule main = burst.main;
        main.loop = false;
        main.duration = 1f;
        burst.gameObject.AddComponent<FireworkPSEntry>();
        fireworks.gameObject.SetActive(false);
        burst.transform.SetParent(fireworks.transform);

        // The controller waits for every burst to leave it; a wait that does not end is ended here.
        Task show = Task.Run(() => fireworks.gameObject.SetActive(true));
        bool shown = await Task.WhenAny(show, Task.Delay(5000)) == show;
        if (!shown) fireworks.enabled = false;
        Assert.True(shown);
        // After the show returns, the stopped non-looping burst has been taken off the controller
        // and deactivated.
        Assert.Equal(0, fireworks.transform.childCount);
        Assert.False(burst.gameObject.activeSelf);
    }

    [Fact]
    public void LightRaysSwingBetweenTheirBoundsOnBothSidesOfZeroDegrees()
    {
        Random.InitState(3);
        List<RayLightingControl> rays = new List<RayLightingControl>();
        Engine.Build(() =>
        {
            LightingEffectHelper lights = SceneKit.Go<LightingEffectHelper>("Lights");
            lights.lightingRayColors = new List<Color>();
            foreach (bool left in new[] { true, false })
            {
                RayLightingControl ray = SceneKit.Ui<RayLightingControl>("Ray", lights.transform);
                ray.lightingEffectHelper = lights;
                ray.lightingOwners = new UnityEngine.UI.Image[0];
                ray.lightingLeftSide = left;
                ray.startAngle = 10f;
                ray.amplitudeAngle = 40f;
                ray.speedRotation = 100f;
                rays.Add(ray);
            }
        });

        // The left ray swings from -10 to 30 degrees, the right one mirrored, from -30 to 10.
        float[] lowest = { 0f, 0f }, highest = { 0f, 0f };
        for (int frame = 0; frame < 300; frame++)
        {
            Engine.Frame(Host.FrameTime);
            for (int i = 0; i < 2; i++)
            {
                float z = rays[i].transform.localRotation.eulerAngles.z;
                // Euler angles come back in 0 to 360, so 350 is mapped to -10 so that the swing
                // below zero can be compared.
                z = z > 180f ? z - 360f : z;
                lowest[i] = Mathf.Min(lowest[i], z);
                highest[i] = Mathf.Max(highest[i], z);
            }
        }
        // Each bound allows about 2 degrees past its expected value, for frame-step overshoot.
        Assert.InRange(lowest[0], -12f, -9f);
        Assert.InRange(highest[0], 29f, 32f);
        Assert.InRange(lowest[1], -32f, -29f);
        Assert.InRange(highest[1], 9f, 12f);
    }
}
