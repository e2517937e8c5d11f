using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// The round, played from the menu's Play button. A small player taps when the next obstacle is
/// a quarter to three quarters of a second ahead (or, asked to, nearly a second ahead, which lands it
/// on a spring) and lets go of a rope on a backward swing.
/// </summary>
public class MainGameTests : EngineTest
{
    private static MainGameManager Game { get { return MainGameManager.Instance; } }

    /// <summary>
    /// From the menu: Play; a returning player has seen the tutorial; the level time may be shortened
    /// before the round reads it. Runs until the round has started.
    /// </summary>
    private void Play(bool tutorialSeen, int seed = 1, float levelTime = 0f)
    {
        Host.Start(SaveFolder);
        Host.Command("wait 8");
        if (tutorialSeen) GameManager.NumberOfFTUEShowTimes = 3;
        Assert.Equal("", Host.Command("click Play"));
        // The scene is built; its objects start on the next frame.
        Assert.True(RunUntil(() => CharacterManager.Instance != null, 5f, false));
        Random.InitState(seed);
        if (levelTime > 0f) CharacterManager.Instance.timeSegmentIncreaseLevel = levelTime;
        Assert.True(RunUntil(() => Game != null && Game.petManager != null && MainGameManager.IsGamePlayed, 5f, false));
    }

    /// <summary>Runs frames (tapping or not) until the condition holds; false when the time runs out.</summary>
    internal static bool RunUntil(Func<bool> done, float seconds, bool tap, Func<Transform, bool> early = null)
    {
        float end = Time.time + seconds;
        while (!done())
        {
            if (Time.time > end) return false;
            if (tap && WantsTap(early)) Host.Command("tap");
            else Engine.Frame(Host.FrameTime);
        }
        return true;
    }

    private static float _clinging;

    private static bool WantsTap(Func<Transform, bool> early)
    {
        if (Game == null || Game.playerManager == null || !MainGameManager.IsGamePlayed) return false;
        PlayerManager player = Game.playerManager;
        if (!MainGameDisplay.IsAllowPlayerJumpControl) return MainGameManager.GameSpeed == 0f;
        // Let go of a rope while swinging back and down, to drop back onto the slowed pet.
        if (player.IsSpinCling) return (_clinging += Time.deltaTime) > 0.3f && player.transform.eulerAngles.z > 290f && player.transform.eulerAngles.z < 340f;
        _clinging = 0f;
        foreach (Transform group in Game.transform)
        {
            if (!group.gameObject.activeSelf || group.name.StartsWith("GroupBonus")) continue;
            // Seconds until the player is over the obstacle; a moving spring is jumped over its whole rail.
            DynamicObstacle rail = group.GetComponentInChildren<DynamicObstacle>();
            float x = group.name.StartsWith("GroupCoinsSpring") ? group.position.x + 4f
                : rail != null ? group.position.x + 0.5f * rail.length
                : group.position.x;
            float t = (x - player.transform.position.x) / Game.petManager.Speed;
            if (early != null && early(group) ? t > 0.8f && t <= 0.95f : rail != null ? t > 0.35f && t <= 0.62f : t > 0.22f && t <= 0.7f) return true;
        }
        return false;
    }

    /// <summary>The group nearest the player (where points just came from).</summary>
    private static string NearestGroup()
    {
        float x = Game.playerManager.transform.position.x;
        return Game.transform.Cast<Transform>().Where(g => g.gameObject.activeSelf)
            .OrderBy(g => Mathf.Abs(g.position.x - x)).Select(g => g.name.Replace("(Clone)", "")).FirstOrDefault();
    }

    [Fact]
    public void ARoundScoresWhatIsPassedAndADeathOpensThePopupWithTheNewBestSaved()
    {
        Play(tutorialSeen: false);
        CharacterManager tuning = CharacterManager.Instance;
        List<KeyValuePair<string, int>> gains = new List<KeyValuePair<string, int>>();
        int score = 0;
        int coin = 0;
        float bouncedAt = float.NaN;
        Func<bool> ringAndRopePassed = () =>
        {
            Assert.False(Game.playerManager.IsPlayerDied);
            if (MainGameManager.Score != score)
            {
                gains.Add(new KeyValuePair<string, int>(NearestGroup(), MainGameManager.Score - score));
                score = MainGameManager.Score;
            }
            if (MainGameManager.Coin != coin)
            {
                Assert.Equal(coin + 1, MainGameManager.Coin);
                Assert.Equal(MainGameManager.Coin, GameManager.TotalCoin);
                coin = MainGameManager.Coin;
            }
            return gains.Any(g => g.Key == "GroupRingFire") && gains.Any(g => g.Key == "GroupSwingRope");
        };
        // The first plain spring is landed on (a touched pass); the rest are jumped clean.
        Func<Transform, bool> landOnFirstSpring = g =>
        {
            if (g.name != "GroupSpring(Clone)" || (!float.IsNaN(bouncedAt) && bouncedAt != g.position.x)) return false;
            bouncedAt = g.position.x;
            return true;
        };
        Assert.True(RunUntil(ringAndRopePassed, 120f, true, landOnFirstSpring));

        Assert.Equal(new KeyValuePair<string, int>("GroupFTUE", 2 * tuning.scoreOverStaticNormalSpring), gains[0]);
        Assert.Equal(new KeyValuePair<string, int>("GroupSpring", tuning.scoreOverStaticNormalSpring), gains.First(g => g.Key == "GroupSpring"));
        Assert.Contains(new KeyValuePair<string, int>("GroupSpring", 2 * tuning.scoreOverStaticNormalSpring), gains);
        Assert.Contains(new KeyValuePair<string, int>("GroupRingFire", tuning.scoreOverRingFire), gains);
        Assert.Contains(new KeyValuePair<string, int>("GroupSwingRope", tuning.scoreOverSwingRope), gains);
        Assert.True(coin > 0);

        // No more taps: the player runs into the next obstacle; after the double-coins offer the popup shows the score.
        Assert.True(RunUntil(() => EndGamePopup.Instance.gameObject.activeSelf, 20f, false));
        Assert.Equal(GameManager.HighScore, MainGameManager.Score);
        Assert.Equal(MainGameManager.Score.ToString(), EndGamePopup.Instance.scoreDisplay.text);
        Assert.Equal(MainGameManager.Score.ToString(), EndGamePopup.Instance.bestScoreDisplay.text);
        Assert.Empty(Engine.Exceptions);

        // Quitting sends the app to the background first: the best is saved.
        int best = GameManager.HighScore;
        Assert.Null(Host.Command("quit"));
        LoadSaved();
        Assert.Equal(best, GameManager.HighScore);
    }

    [Fact]
    public void LevelsChangeInTurnAndThePetSpeedStepsUpToItsMaximum()
    {
        Play(tutorialSeen: true, seed: 3, levelTime: 5f);
        CharacterManager tuning = CharacterManager.Instance;
        List<LevelObstacles> levels = tuning.levelObstacles;
        float step = (tuning.maxSpeedMovement - tuning.speedMovement) / levels.Count;
        string[] order = { "Level1", "Level2", "Level0", "Level1" };
        float fastest = 0f;
        for (int i = 0; i < order.Length; i++)
        {
            LevelObstacles current = Object.FindObjectOfType<LevelObstacles>();
            Func<bool> changed = () =>
            {
                fastest = Mathf.Max(fastest, Game.petManager.Speed);
                return Object.FindObjectOfType<LevelObstacles>() != current;
            };
            Assert.True(RunUntil(changed, 40f, true));
            Assert.Equal(order[i] + "(Clone)", Object.FindObjectOfType<LevelObstacles>().name);
            // By then the pet had eased to the level before's speed (one step more a level, never past
            // the maximum); the change has had one frame to ease it on toward the next.
            float reached = Mathf.Min(tuning.speedMovement + (i + 1) * step, tuning.maxSpeedMovement);
            Assert.InRange(Game.petManager.Speed, reached - 0.05f, reached + 0.05f);

            // The next group spawned is one of the new level's.
            LevelObstacles level = levels.First(l => l.name == order[i]);
            HashSet<string> allowed = new HashSet<string>(level.obstacles.Concat(level.bonusObstacles).Select(g => g.name + "(Clone)"));
            Transform last = Game.transform.Cast<Transform>().Last(g => g.gameObject.activeSelf);
            Assert.True(RunUntil(() => Game.transform.Cast<Transform>().Last(g => g.gameObject.activeSelf) != last, 8f, true));
            Assert.Contains(Game.transform.Cast<Transform>().Last(g => g.gameObject.activeSelf).name, allowed);
        }
        Assert.Equal(tuning.maxSpeedMovement, fastest, 3);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PauseStopsTheRoundAndResumeCountsDownBeforePlayGoesOn()
    {
        Play(tutorialSeen: true);
        Assert.True(RunUntil(() => MainGameDisplay.IsAllowPlayerJumpControl, 5f, false));
        Assert.Equal("", Host.Command("click PauseButton"));
        Assert.Equal(0f, Time.timeScale);
        Assert.True(MainGameManager.GamePause);
        Assert.True(MainGameDisplay.Instance.resumePopup.activeSelf);
        Vector3 pet = Game.petManager.transform.position;
        Host.Command("wait 2");
        Assert.Equal(pet, Game.petManager.transform.position);

        Assert.Equal("", Host.Command("click ResumeButton"));
        Assert.False(MainGameDisplay.Instance.resumePopup.activeSelf);
        Host.Command("wait 1");
        Assert.True(MainGameManager.GamePause);
        Host.Command("wait 1");
        Assert.False(MainGameManager.GamePause);
        Assert.Equal(1f, Time.timeScale);
        Host.Command("wait 0.5");
        Assert.True(Game.petManager.transform.position.x > pet.x + 1f);

        // Leaving the app and coming back pauses the round behind the same popup.
        Host.Command("background");
        Host.Command("foreground");
        Assert.Contains("button: ResumeButton", Host.Show());
        Assert.True(MainGameManager.GamePause);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void HomeFromThePauseSavesAndLoadsTheMenu()
    {
        Play(tutorialSeen: true);
        Host.Command("wait 3");
        Assert.Equal("", Host.Command("click PauseButton"));
        Assert.Equal("", Host.Command("click HomeButton"));
        Host.Command("wait 1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Null(MainGameManager.Instance);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Engine.Exceptions);

        LoadSaved();
        Assert.Equal(1, GameManager.NumberOfTimesPlay);
        Assert.Equal(3, GameManager.NumberOfFTUEShowTimes);
    }

    [Fact]
    public void TheBackdropLightsAndCrowdFollowTheRun()
    {
        Play(tutorialSeen: true);
        BackgroundManager background = BackgroundManager.Instance;
        Transform camera = Camera.main.transform;
        Animator[] crowd = background.transform.Find("NearViewerLayer").GetComponentsInChildren<Animator>();
        Assert.NotEmpty(crowd);
        bool cheered = false;
        RunUntil(() =>
        {
            cheered |= crowd.Any(a => a.GetCurrentAnimatorStateInfo(0).IsName("Happy"));
            return false;
        }, 20f, true);
        Assert.False(Game.playerManager.IsPlayerDied);
        Assert.True(camera.position.x > 60f);
        foreach (Transform layer in background.transform)
        {
            if (layer.childCount == 0 || (!layer.GetComponent<BackgroundLooping>() && !layer.GetComponent<BackgroundAnimLooping>())) continue;
            // Every looping layer has moved its pieces along and still covers the view.
            Assert.InRange(layer.Cast<Transform>().Min(c => c.position.x), camera.position.x - 10f, camera.position.x);
            Assert.True(layer.Cast<Transform>().Max(c => c.position.x) > camera.position.x + 1f, layer.name);
        }
        // The lights drift by and come back ahead of the camera.
        BlurLightingSpriteEntry[] lights = Object.FindObjectsOfType<BlurLightingSpriteEntry>();
        Assert.NotEmpty(lights);
        Assert.All(lights, l => Assert.InRange(l.transform.position.x, camera.position.x - 6f, camera.position.x + 6f));
        // The crowd cheered the clean jumps; the stage light stays over the pet.
        Assert.True(cheered);
        AutoChangeTheatreLightColor light = Object.FindObjectOfType<AutoChangeTheatreLightColor>();
        Assert.Equal(Game.petManager.transform.position.x, light.transform.position.x, 1);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALandingOnTheMovingSpringPlaysItsJump()
    {
        Play(tutorialSeen: true, seed: 3, levelTime: 3f);
        DynamicSpringJumper top = null;
        Func<bool> landed = () => (top = Object.FindObjectsOfType<DynamicSpringJumper>().FirstOrDefault(j => j.IsCollisionWithPlayer)) != null;
        Assert.True(RunUntil(landed, 60f, true, g => g.name.StartsWith("GroupDynamicSpring")));
        Assert.False(Game.playerManager.IsPlayerDied);
        Animator spring = top.dynamicSpringScript.GetComponent<Animator>();
        Assert.True(RunUntil(() => spring.GetCurrentAnimatorStateInfo(0).IsName("Jump"), 0.5f, false));
        Assert.Empty(Engine.Exceptions);
    }
}
