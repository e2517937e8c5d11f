using System;
using System.Collections.Generic;
using System.Linq;
using Heyzap;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// The lucky wheel after a death, the heart that revives, the rewarded ads for spins and the
/// double-coins offer. A returning player (tutorial seen, best 100, so a short round is no new
/// best and the popup goes on to the wheel) plays from the menu until the score passes 5, then
/// stops tapping and dies.
/// </summary>
public class LuckyWheelTests : EngineTest
{
    private static LuckyWheelController Wheel { get { return EndGamePopup.Instance.luckyWheelControllerScript; } }

    private static float[] Weights
    {
        get { return (float[])typeof(LuckyWheelController).GetField("_itemFrequencies", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Wheel); }
    }

    private static LuckyWheelController.LWItem[] Items
    {
        get { return (LuckyWheelController.LWItem[])typeof(LuckyWheelController).GetField("lwItem", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Wheel); }
    }

    /// <summary>From the menu: Play with the spins given, score more than 5, then no more taps until the double-coins offer or the popup shows.</summary>
    private void PlayAndDie(int spins)
    {
        Host.Start(SaveFolder);
        Host.Command("wait 8");
        GameManager.NumberOfFTUEShowTimes = 3;
        GameManager.HighScore = 100;
        GameManager.NumberOfSpin = spins;
        Assert.Equal("", Host.Command("click Play"));
        Assert.True(MainGameTests.RunUntil(() => CharacterManager.Instance != null, 5f, false));
        Random.InitState(1);
        Assert.True(MainGameTests.RunUntil(() => MainGameManager.Instance.petManager != null && MainGameManager.IsGamePlayed, 5f, false));
        Assert.True(MainGameTests.RunUntil(() => MainGameManager.Score > 5, 60f, true));
        Assert.True(MainGameTests.RunUntil(() => EndGamePopup.Instance.gameObject.activeSelf || MainGameManager.Instance.DoubleCoinsPanel.activeSelf, 20f, false));
    }

    /// <summary>Skips the double-coins offer if it shows (its first press is not taken) and waits until the wheel takes presses.</summary>
    private static void OpenWheel()
    {
        if (MainGameManager.Instance.DoubleCoinsPanel.activeSelf)
        {
            Host.Command("click SkipButton");
            Host.Command("click SkipButton");
            Assert.False(MainGameManager.Instance.DoubleCoinsPanel.activeSelf);
            Assert.True(EndGamePopup.Instance.gameObject.activeSelf);
        }
        Assert.True(MainGameTests.RunUntil(() => Wheel.gameObject.activeInHierarchy && Wheel.AllowUserInput, 10f, false));
    }

    /// <summary>The slot under the arrow.</summary>
    private static int ItemUnderArrow()
    {
        return 7 - (int)(Wheel.wheel.transform.localEulerAngles.z / 45f);
    }

    /// <summary>Presses the wheel with the seed; returns the slot it stopped on.</summary>
    private static int Spin(int seed)
    {
        Random.InitState(seed);
        Assert.Equal("", Host.Command("click LuckyWheel"));
        Assert.True(Wheel.IsRotating);
        Assert.True(MainGameTests.RunUntil(() => !Wheel.IsRotating, 20f, false));
        return ItemUnderArrow();
    }

    [Fact]
    public void ASpinCostsOneAndPaysTheSpinsOrCoinsOfTheSlotItStopsOn()
    {
        PlayAndDie(spins: 3);
        OpenWheel();
        float start = Wheel.wheel.transform.localEulerAngles.z;

        // A spin slot: the press costs a spin at once; the wheel turns and stops inside the slot
        // (clear of its borders), whose spins are then paid.
        Random.InitState(2);
        Assert.Equal("", Host.Command("click LuckyWheel"));
        Assert.Equal(2, GameManager.NumberOfSpin);
        Host.Command("wait 2");
        Assert.True(Wheel.IsRotating);
        Assert.NotEqual(start, Wheel.wheel.transform.localEulerAngles.z);
        Assert.True(MainGameTests.RunUntil(() => !Wheel.IsRotating, 20f, false));
        Assert.InRange(Wheel.wheel.transform.localEulerAngles.z % 45f, 9f, 36f);
        LuckyWheelController.LWItem spins = Items[ItemUnderArrow()];
        Assert.Equal(LuckyWheelController.LWItem.RewardType.Spin, spins.rewardType);
        Host.Command("wait 3");
        Assert.Equal(2 + spins.rewardAmount, GameManager.NumberOfSpin);
        Assert.Equal(GameManager.NumberOfSpin.ToString(), EndGamePopup.Instance.endGameTransition.numberOfTurnText.text);

        // A coin slot: its coins go to the total, and the counter counts up to it as they fly in.
        int coins = GameManager.TotalCoin;
        LuckyWheelController.LWItem coin = Items[Spin(3)];
        Assert.Equal(LuckyWheelController.LWItem.RewardType.Coin, coin.rewardType);
        Assert.Equal(1 + spins.rewardAmount, GameManager.NumberOfSpin);
        Host.Command("wait 1");
        Assert.Equal(coins + coin.rewardAmount, GameManager.TotalCoin);
        Assert.NotEqual(GameManager.TotalCoin.ToString(), Wheel.coinText.text);
        Host.Command("wait 3");
        Assert.Equal(GameManager.TotalCoin.ToString(), Wheel.coinText.text);
        Assert.Empty(Engine.Exceptions);

        int total = GameManager.TotalCoin;
        int left = GameManager.NumberOfSpin;
        LoadSaved();
        Assert.Equal(total, GameManager.TotalCoin);
        Assert.Equal(left, GameManager.NumberOfSpin);
    }

    [Fact]
    public void ReplayStopsTheWheelsLastSpinSound()
    {
        PlayAndDie(spins: 3);
        OpenWheel();
        // The tick of the last slot the arrow passed still sounds when Replay comes on; Replay stops it.
        Spin(2);
        AudioSource last = MySoundManager.Instance.GetComponentsInChildren<AudioSource>().Last(s => s.CompareTag(TagManagement.SFXSpinLuckyWheel));
        Assert.True(last.isPlaying);
        Assert.True(MainGameTests.RunUntil(() => EndGamePopup.Instance.replayButton.IsInteractable(), 20f, false));
        Assert.True(last.isPlaying);
        Assert.Equal("", Host.Command("click ReplayButton"));
        Assert.False(last.isPlaying);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AHeartRevivesThePlayerOnThePetAndTheRoundGoesOnWithItsScore()
    {
        PlayAndDie(spins: 3);
        OpenWheel();
        int score = MainGameManager.Score;
        Assert.Equal(LuckyWheelController.LWItem.RewardType.Revival, Items[Spin(4)].rewardType);

        // The heart flies to the player: the popup closes, the player jumps back onto the pet and
        // the round is played again, held by the revival countdown.
        Assert.True(MainGameTests.RunUntil(() => MainGameManager.IsGamePlayed, 10f, false));
        Assert.Equal(1, GameManager.NumberOfRevival);
        Assert.False(EndGamePopup.Instance.gameObject.activeSelf);
        PlayerManager player = MainGameManager.Instance.playerManager;
        Assert.False(player.IsPlayerDied);
        Assert.False(MainGameDisplay.IsAllowPlayerJumpControl);
        Func<bool> counting = () =>
        {
            CoundownNotification countdown = Object.FindObjectOfType<CoundownNotification>();
            return countdown != null && countdown.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Revival");
        };
        Assert.True(MainGameTests.RunUntil(counting, 5f, false));
        Assert.True(MainGameTests.RunUntil(() => MainGameDisplay.IsAllowPlayerJumpControl, 5f, false));
        Assert.Equal(MainGameManager.Instance.petManager.transform.position.x, player.transform.position.x, 2);
        Assert.Equal(score, MainGameManager.Score);

        // The same round goes on from its score.
        Assert.True(MainGameTests.RunUntil(() => MainGameManager.Score > score + 3, 60f, true));
        Assert.False(player.IsPlayerDied);

        // After a heart the next wheel starts with higher heart odds.
        Assert.True(MainGameTests.RunUntil(() => EndGamePopup.Instance.gameObject.activeSelf || MainGameManager.Instance.DoubleCoinsPanel.activeSelf, 20f, false));
        OpenWheel();
        Assert.Equal(Items[0].BaseFrequency + 0.025f, Weights[0], 4);
        Assert.Equal(Items[4].BaseFrequency + 0.025f, Weights[4], 4);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void WithoutSpinsTheWheelStaysAndAVideoGivesFifteenOrARetryPopupShows()
    {
        PlayAndDie(spins: 0);
        OpenWheel();
        Assert.False(EndGamePopup.Instance.endGameTransition.luckyWheelButton.activeSelf);
        float angle = Wheel.wheel.transform.localEulerAngles.z;

        // No video to be had: a press on the wheel opens the retry popup instead of turning it.
        HZIncentivizedAd.HasAds = false;
        Assert.Equal("", Host.Command("click LuckyWheel"));
        Host.Command("wait 2");
        Assert.False(Wheel.IsRotating);
        Assert.True(Wheel.unityAdsRetryPopupPanel.activeSelf);
        Assert.Equal("", Host.Command("click AdsRetryCloseButton"));
        Host.Command("wait 2");
        Assert.False(Wheel.unityAdsRetryPopupPanel.activeSelf);
        Assert.False(Wheel.popupBackground.activeSelf);
        Assert.True(Wheel.AllowUserInput);

        // With a video: the ads button plays it and gives 15 spins; the spin button comes back.
        HZIncentivizedAd.HasAds = true;
        Assert.Equal("", Host.Command("click LuckyWheelAdsButton"));
        Assert.Equal(15, GameManager.NumberOfSpin);
        Host.Command("wait 4");
        Assert.Equal(angle, Wheel.wheel.transform.localEulerAngles.z);
        Assert.True(EndGamePopup.Instance.endGameTransition.luckyWheelButton.activeSelf);
        Assert.False(Wheel.adsButton.activeSelf);
        Assert.Equal("15", EndGamePopup.Instance.endGameTransition.numberOfTurnText.text);
        Assert.True(Wheel.AllowUserInput);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void EachDrawLowersTheHeartWeightsAndGivesTheDifferenceToTheOthers()
    {
        PlayAndDie(spins: 3);
        OpenWheel();
        float[] before = Weights.ToArray();
        Assert.Equal(Items.Select(i => i.BaseFrequency), before);
        foreach (int seed in new[] { 2, 3, 5 })
        {
            Spin(seed);
            float[] after = Weights;
            for (int i = 0; i < after.Length; i++)
            {
                float change = i == 0 || i == 4 ? -0.025f : 0.05f / 6f;
                Assert.Equal(before[i] + change, after[i], 5);
            }
            Assert.Equal(1f, after.Sum(), 5);
            before = after.ToArray();
            Host.Command("wait 3");
        }
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheDoubleCoinsVideoPaysTheRoundsCoinsAgainAndSkippingGoesOnToThePopup()
    {
        // Without taps the player dies at the spring of a coin row, after its three coins on the
        // ground; with the row before, the round has 6.
        PlayAndDie(spins: 3);
        int coins = MainGameManager.Coin;
        Assert.Equal(6, coins);
        GameObject offer = MainGameManager.Instance.DoubleCoinsPanel;
        Assert.True(offer.activeSelf);
        Assert.False(EndGamePopup.Instance.gameObject.activeSelf);
        Assert.Equal("6", offer.GetComponent<DoubleCoinsHandler>().doubleCoinText.text);

        // The video pays the round's coins again; the counter counts up to the new total, then
        // the popup opens.
        int total = GameManager.TotalCoin;
        Text counter = MainGameDisplay.Instance.coinUIDisplay.CoinDisplay;
        Assert.Equal("", Host.Command("click WatchAdButton"));
        Assert.Equal(total + coins, GameManager.TotalCoin);
        List<string> shown = new List<string>();
        Assert.True(MainGameTests.RunUntil(() =>
        {
            shown.Add(counter.text);
            return EndGamePopup.Instance.gameObject.activeSelf;
        }, 5f, false));
        Assert.Equal(Enumerable.Range(total, coins + 1).Select(c => c.ToString()), shown.Distinct());
        Assert.False(offer.activeSelf);

        // The next round, paused, with no video to be had: the press holds skipping back for five
        // seconds; then skipping goes on to the popup and the game resumes.
        Assert.True(MainGameTests.RunUntil(() => EndGamePopup.Instance.replayButton.IsInteractable(), 20f, false));
        Assert.Equal("", Host.Command("click ReplayButton"));
        Assert.True(MainGameTests.RunUntil(() => MainGameManager.IsGamePlayed, 10f, false));
        Assert.True(MainGameTests.RunUntil(() => MainGameManager.Score > 5 && MainGameManager.Coin > 0, 60f, true));
        Assert.True(MainGameTests.RunUntil(() => offer.activeSelf, 20f, false));
        total = GameManager.TotalCoin;
        MainGameManager.Instance.PauseGame();
        HZIncentivizedAd.HasAds = false;
        Assert.Equal("", Host.Command("click WatchAdButton"));
        Assert.Equal("", Host.Command("click SkipButton"));
        Assert.Equal("", Host.Command("click SkipButton"));
        Assert.True(offer.activeSelf);
        Host.Command("wait 5.5");
        Assert.Equal("", Host.Command("click SkipButton"));
        Assert.False(offer.activeSelf);
        Assert.True(EndGamePopup.Instance.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(total, GameManager.TotalCoin);
        Assert.Empty(Engine.Exceptions);
    }
}
