using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// The tutorials: the in-game tap-to-jump (FTUE) of the first three rounds, the lucky wheel at the
/// third death, the Facebook connect after the second revival, and the skip button.
/// </summary>
public class TutorialTests : EngineTest
{
    private static MainGameManager Game { get { return MainGameManager.Instance; } }

    /// <summary>From the menu: Play, until the round has started.</summary>
    private void Play()
    {
        Host.Start(SaveFolder);
        Host.Command("wait 8");
        Assert.Equal("", Host.Command("click Play"));
        Assert.True(RunUntil(() => Game != null && Game.petManager != null && MainGameManager.IsGamePlayed, 10f));
    }

    /// <summary>
    /// A returning player (the tap-to-jump tutorial seen) with the saved state set, plays a round of
    /// more than 5 points and falls: the end popup opens.
    /// </summary>
    private void PlayToEndPopup(Action saved, int seed = 1)
    {
        Host.Start(SaveFolder);
        Host.Command("wait 8");
        GameManager.NumberOfFTUEShowTimes = 3;
        saved();
        Assert.Equal("", Host.Command("click Play"));
        Assert.True(RunUntil(() => CharacterManager.Instance != null, 5f));
        Random.InitState(seed);
        Assert.True(RunUntil(() => Game != null && Game.petManager != null && MainGameManager.IsGamePlayed, 10f));
        Assert.True(MainGameTests.RunUntil(() => MainGameManager.Score > 5, 60f, true));
        Assert.True(RunUntil(() => EndGamePopup.Instance.gameObject.activeSelf, 30f));
    }

    private static bool RunUntil(Func<bool> done, float seconds)
    {
        float end = Time.time + seconds;
        while (!done())
        {
            if (Time.time > end) return false;
            Engine.Frame(Host.FrameTime);
        }
        return true;
    }

    private static FTUETutorial ShownFTUE()
    {
        return Object.FindObjectOfType<FTUETutorial>();
    }

    [Fact]
    public void TheFirstThreeRoundsStopAtTheCheckpointUntilATapJumpsAndTheFourthHasNoTutorial()
    {
        Play();
        for (int round = 1; round <= 3; round++)
        {
            // The round starts with the tutorial group first; at the checkpoint the game stops.
            Assert.True(RunUntil(() => MainGameManager.IsGamePlayed && TutorialManager.Instance.TutorialFTUEPlaying, 10f));
            Assert.Equal("GroupFTUE(Clone)", Game.transform.Cast<Transform>().First(g => g.gameObject.activeSelf).name);
            Assert.True(RunUntil(() => ShownFTUE() != null, 10f));
            Assert.Equal(0f, MainGameManager.GameSpeed);
            Assert.Equal(round, GameManager.NumberOfFTUEShowTimes);
            Vector3 pet = Game.petManager.transform.position;
            float ground = Game.playerManager.transform.position.y;
            Host.Command("wait 1");
            Assert.Equal(pet, Game.petManager.transform.position);

            // A tap jumps; play goes on and the next groups come.
            Assert.Equal("", Host.Command("tap"));
            Assert.Null(ShownFTUE());
            Assert.False(TutorialManager.Instance.TutorialFTUEPlaying);
            Host.Command("wait 0.3");
            Assert.True(Game.playerManager.transform.position.y > ground + 0.5f);
            Assert.True(Game.petManager.transform.position.x > pet.x + 1f);

            // No more taps: the player falls at the next obstacle and a short round starts again.
            int died = GameManager.NumberOfDied;
            Assert.True(RunUntil(() => GameManager.NumberOfDied > died, 30f));
        }

        Assert.True(RunUntil(() => MainGameManager.IsGamePlayed && MainGameDisplay.IsAllowPlayerJumpControl, 15f));
        Assert.False(TutorialManager.Instance.TutorialFTUEPlaying);
        Host.Command("wait 3");
        Assert.Null(ShownFTUE());
        Assert.NotEqual(0f, MainGameManager.GameSpeed);
        Assert.Empty(Engine.Exceptions);

        // The count was saved.
        LoadSaved();
        Assert.Equal(3, GameManager.NumberOfFTUEShowTimes);
    }

    [Fact]
    public void TheSkipButtonEndsARunningTutorialAndTheGameGoesOn()
    {
        PlayToEndPopup(() =>
        {
            GameManager.NumberOfRevival = 2;
            GameManager.TutorialLuckyWheelShowed = true;
        });
        // The Facebook tutorial runs; its skip popup comes once the leaderboard is opened.
        Assert.True(RunUntil(() => Object.FindObjectOfType<HandTutorialController>() != null && EndGamePopup.Instance.buttonPanel.activeInHierarchy, 20f));
        Assert.Equal("", Host.Command("click LeaderboardButton"));
        Assert.True(TutorialManager.Instance.TutorialFacebookPlaying);
        Host.Command("wait 0.6");
        Assert.Equal("", Host.Command("click SkipTutorialButton"));
        Host.Command("wait 0.1");

        Assert.False(TutorialManager.Instance.TutorialFacebookPlaying);
        Assert.Null(Object.FindObjectOfType<PigTutorialController>());
        Assert.Null(Object.FindObjectOfType<DialogueBox>());
        Assert.Null(Object.FindObjectOfType<HandTutorialController>());
        Assert.Null(Object.FindObjectOfType<SkipTutorialHelper>());
        Assert.False(TutorialManager.Instance.blackOverlayPanel.activeSelf);
        // The game goes on: the leaderboard closes and a new round starts.
        Assert.Equal("", Host.Command("click CloseButton"));
        Assert.True(RunUntil(() => EndGamePopup.Instance.replayButton.IsInteractable() && EndGamePopup.Instance.buttonPanel.activeInHierarchy, 5f));
        Assert.Equal("", Host.Command("click ReplayButton"));
        Assert.True(RunUntil(() => !EndGamePopup.Instance.gameObject.activeSelf && MainGameManager.IsGamePlayed, 10f));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AfterTheSecondRevivalThePigLeadsToTheLeaderboardAndConnectingGivesTheFreeSpins()
    {
        // A player with one revival (the wheel tutorial seen, the best out of reach) dies again and
        // spins until a heart revives for the second time.
        PlayToEndPopup(() =>
        {
            GameManager.NumberOfRevival = 1;
            GameManager.TutorialLuckyWheelShowed = true;
            GameManager.HighScore = 100;
            GameManager.NumberOfSpin = 10;
        }, 3);
        LuckyWheelController wheel = EndGamePopup.Instance.luckyWheelControllerScript;
        Assert.False(TutorialManager.Instance.TutorialFacebookPlaying);
        for (int spin = 0; spin < 10 && !MainGameManager.IsGamePlayed; spin++)
        {
            Assert.True(RunUntil(() => MainGameManager.IsGamePlayed || (wheel.gameObject.activeInHierarchy && wheel.AllowUserInput && !wheel.IsRotating), 20f));
            if (!MainGameManager.IsGamePlayed) Assert.Equal("", Host.Command("click LuckyWheel"));
        }
        Assert.Equal(2, GameManager.NumberOfRevival);

        // The next fall: the pig points at the leaderboard button.
        Assert.True(MainGameTests.RunUntil(() => !MainGameManager.IsGamePlayed, 60f, false));
        Assert.True(RunUntil(() => EndGamePopup.Instance.gameObject.activeSelf, 30f));
        Assert.True(TutorialManager.Instance.TutorialFacebookPlaying);
        // The pig talks first: the leaderboard button shows but takes no tap until the hand points at it.
        Assert.True(RunUntil(() => Host.Show().Contains("button: LeaderboardButton"), 20f));
        Assert.Null(Object.FindObjectOfType<HandTutorialController>());
        Assert.StartsWith("click refused", Host.Command("click LeaderboardButton"));
        Assert.True(RunUntil(() => Object.FindObjectOfType<HandTutorialController>() != null && EndGamePopup.Instance.buttonPanel.activeInHierarchy, 20f));
        PigTutorialController pig = Object.FindObjectOfType<PigTutorialController>();
        Transform leaderboard = TutorialManager.Instance.leaderboardBtnTransform;
        Assert.Equal(leaderboard.position, Object.FindObjectOfType<HandTutorialController>().transform.position);
        Assert.Equal(leaderboard.position + 2.2f * Vector3.right + Vector3.up, pig.transform.position);

        // Opening it, then connecting: the free spins text, 10 spins, and the tutorial ends.
        int spins = GameManager.NumberOfSpin;
        Assert.Equal("", Host.Command("click LeaderboardButton"));
        Host.Command("wait 1");
        Assert.Equal("", Host.Command("click LoginButton"));
        Assert.Equal("Woohoo! \nYou've been awarded 10 \nfree spins!", Object.FindObjectOfType<DialogueBox>().dialogueText.text);
        Assert.True(RunUntil(() => !TutorialManager.Instance.TutorialFacebookPlaying, 10f));
        Assert.Null(Object.FindObjectOfType<PigTutorialController>());
        Assert.Equal(spins + 10, GameManager.NumberOfSpin);
        Assert.True(GameManager.FacebookTutorialIncreasedNumberOfSpin);
        Assert.True(EndGamePopup.Instance.buttonPanel.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AtTheThirdDeathThePigLeadsToTheWheelWhoseHeartRevivesAndTenSpinsAreAdded()
    {
        PlayToEndPopup(() =>
        {
            GameManager.NumberOfDied = 2;
            GameManager.NumberOfSpin = 0;
        });
        Assert.True(TutorialManager.Instance.TutorialLuckyWheelPlaying);
        Assert.Equal(5, GameManager.NumberOfSpin);

        // The pig appears by the wheel and talks; then the hand points at the wheel.
        Assert.True(RunUntil(() => Object.FindObjectOfType<HandTutorialController>() != null, 10f));
        Transform wheel = TutorialManager.Instance.luckyWheelTransform;
        Assert.Equal(wheel.position, Object.FindObjectOfType<HandTutorialController>().transform.position);
        Assert.True(Object.FindObjectOfType<PigTutorialController>().transform.position.x > wheel.position.x);
        Assert.Equal("Tap the Lucky \nWheel to spin", Object.FindObjectOfType<DialogueBox>().dialogueText.text);
        Assert.True(TutorialManager.Instance.blackOverlayPanel.activeSelf);

        // Taps are held back a moment; then the tap spins (one spin spent); the wheel stops on a
        // heart, the pig says so and leaves.
        Assert.StartsWith("click refused", Host.Command("click LuckyWheel"));
        Assert.True(RunUntil(() => EndGamePopup.Instance.luckyWheelControllerScript.AllowUserInput && !EndGamePopup.Instance.ignoreAnyTouchsPanel.activeSelf, 10f));
        Assert.Equal("", Host.Command("click LuckyWheel"));
        Assert.Equal(4, GameManager.NumberOfSpin);
        Assert.True(RunUntil(() => Object.FindObjectOfType<DialogueBox>().dialogueText.text.StartsWith("You've received a life"), 20f));
        Assert.True(RunUntil(() => !TutorialManager.Instance.TutorialLuckyWheelPlaying, 10f));
        Assert.Null(Object.FindObjectOfType<PigTutorialController>());
        Assert.Null(Object.FindObjectOfType<HandTutorialController>());

        // The reward: 10 spins, then the revival.
        Assert.True(RunUntil(() => GameManager.NumberOfSpin == 14, 10f));
        Assert.True(RunUntil(() => MainGameManager.IsGamePlayed, 20f));
        Assert.Equal(1, GameManager.NumberOfRevival);
        Assert.Empty(Engine.Exceptions);

        LoadSaved();
        Assert.True(GameManager.TutorialLuckyWheelShowed);
        Assert.Equal(14, GameManager.NumberOfSpin);
    }
}
