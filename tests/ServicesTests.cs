using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Heyzap;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using Xunit;

public class ServicesTests : EngineTest
{
    private const string LeaderboardId = "LEADERBOARD_ID";

    /// <summary>
    /// Starts the app as a new process does: the menu's first-play flag is set again and the store
    /// the last start initialised is forgotten, since the tests share one process.
    /// </summary>
    private void Launch()
    {
        typeof(MainMenuUIManager).GetField("_firstPlay", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        typeof(PurchaseManager).GetField("_storeController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(PurchaseManager).GetField("_storeExtensionProvider", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Host.Start(SaveFolder);
    }

    /// <summary>From the menu: Play, with the first-jump tutorials seen or not; the round starts.</summary>
    private void Play(bool tutorialSeen)
    {
        Launch();
        Host.Command("wait 8");
        if (tutorialSeen) GameManager.NumberOfFTUEShowTimes = 3;
        Assert.True(Host.Click("Play"));
        UnityEngine.Random.InitState(1);
        Host.Command("wait 3");
        Assert.True(MainGameManager.IsGamePlayed);
    }

    /// <summary>Runs the round, tapping now and then or not at all, until the player has died once more.</summary>
    private static void RunUntilDeath(bool tap)
    {
        int died = GameManager.NumberOfDied;
        for (int i = 0; i < 400 && GameManager.NumberOfDied == died; i++)
        {
            if (tap) Host.Command("tap");
            Host.Command("wait 0.25");
        }
        Assert.NotEqual(died, GameManager.NumberOfDied);
    }

    private static bool EndPopupShown()
    {
        return EndGamePopup.Instance != null && EndGamePopup.Instance.gameObject.activeSelf;
    }

    /// <summary>Plays rounds, tapping now and then, until one scores enough for the end popup.</summary>
    private static void PlayUntilTheEndPopup()
    {
        for (int round = 0; round < 5 && !EndPopupShown(); round++)
        {
            RunUntilDeath(tap: true);
            // The interstitial, perhaps the double-coins offer, then the popup or a new round.
            for (int i = 0; i < 80 && !EndPopupShown() && !MainGameManager.IsGamePlayed; i++) Host.Command("wait 0.25");
        }
        Assert.True(EndPopupShown());
    }

    /// <summary>Waits until the button shows and takes presses.</summary>
    private static void WaitForButton(string name)
    {
        for (int i = 0; i < 160 && !Host.Show().Contains("button: " + name + "\n"); i++) Host.Command("wait 0.25");
        Assert.Contains("button: " + name + "\n", Host.Show());
    }

    [Fact]
    public void LaunchSignsInTakesTheRemoteBestAndTheRankingButtonOpensTheService()
    {
        Launch();
        // The service keeps a best this player reached elsewhere, above the fresh local one.
        PlayGamesPlatform.Instance.localUser.Authenticate(null);
        PlayGamesPlatform.Instance.ReportScore(120, LeaderboardId, null);
        Host.Command("wait 8");

        Assert.True(Social.localUser.authenticated);
        Assert.Equal(120, GameManager.HighScore);
        Assert.Contains("[BestScoreValue] 120", Host.Show());

        // The ranking button shows once no-ads is bought; a later start reads the saved best.
        GameManager.NoAdsActive = true;
        UserDataHelper.SaveData();
        Launch();
        Host.Command("wait 8");
        Assert.Contains("[BestScoreValue] 120", Host.Show());
        Assert.True(Host.Click("GameCenterButton"));
        Assert.Contains("[UserName] Player", Host.Show());
        Assert.True(Host.Click("CloseButton"));

        // Nobody signed in: the same button opens the "unavailable" popup, which fades out on close.
        Social.Active = new Local();
        Assert.True(Host.Click("GameCenterButton"));
        Host.Command("wait 1.2");
        Assert.Contains("[Message] The game service is not available.", Host.Show());
        Assert.True(Host.Click("CloseButton"));
        Host.Command("wait 1.2");
        Assert.DoesNotContain("[Message]", Host.Show());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void NoAdsNeedsTheInternetIsRefusedUnpaidAndDeliveredWhenPaid()
    {
        Launch();
        Host.Command("wait 8");

        // Offline: the popup covers the menu, takes its close once faded in, and is reused.
        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.True(Host.Click("NoAdsButton"));
        InternetWarningPopup warning = Object.FindObjectOfType<InternetWarningPopup>();
        Assert.Contains("[Message] No internet connection.", Host.Show());
        Assert.StartsWith("click refused", Host.Command("click Play"));
        Host.Command("wait 1");
        Assert.True(Host.Click("CloseButton"));
        Host.Command("wait 1.5");
        Assert.DoesNotContain("[Message]", Host.Show());
        Assert.True(Host.Click("NoAdsButton"));
        Assert.Same(warning, Object.FindObjectOfType<InternetWarningPopup>());
        Host.Command("wait 1");
        Assert.True(Host.Click("CloseButton"));
        Host.Command("wait 1.5");

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.True(Host.Click("NoAdsButton"));
        Assert.False(GameManager.NoAdsActive);
        Assert.True(MainMenuUIManager.Instance.AllowUserInput);
        Assert.Contains("button: NoAdsButton", Host.Show());
        Assert.DoesNotContain("(disabled)", Host.Show());

        UnityPurchasing.NextPurchasePaid = true;
        Assert.True(Host.Click("NoAdsButton"));
        Assert.True(GameManager.NoAdsActive);
        Assert.Contains("button: GameCenterButton", Host.Show());
        Assert.DoesNotContain("button: NoAdsButton", Host.Show());
        Assert.True(MainMenuUIManager.Instance.AllowUserInput);
        GameManager.NoAdsActive = false;
        UserDataHelper.LoadData();
        Assert.True(GameManager.NoAdsActive);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void APurchaseTheStoreAnswersDuringARoundIsTaken()
    {
        Play(tutorialSeen: true);
        // A deferred purchase the store declines, then one it delivers, both while the round plays.
        IStoreController store = (IStoreController)typeof(PurchaseManager).GetField("_storeController", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        Product noAds = store.products.WithID("NoAdsProduct");
        store.InitiatePurchase(noAds);
        Assert.False(GameManager.NoAdsActive);
        UnityPurchasing.NextPurchasePaid = true;
        store.InitiatePurchase(noAds);
        Assert.True(GameManager.NoAdsActive);
        Host.Command("wait 1");
        Assert.True(MainGameManager.IsGamePlayed);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheBannerWaitsForTheTutorialsTheInterstitialComesOnEveryFifthDeathAndNoAdsStopsBoth()
    {
        Play(tutorialSeen: false);
        Assert.Null(HZBannerAd.ShownTag);
        Assert.True(Host.Click("MediationTestButton"));
        Assert.True(HeyzapAds.MediationTestSuiteShown);

        Play(tutorialSeen: true);
        Assert.Equal(MainGameManager.MainGameBannerTag, HZBannerAd.ShownTag);
        RunUntilDeath(tap: false);
        Host.Command("wait 3");
        Assert.Equal(1, GameManager.NumberOfDied);
        Assert.Equal(1, HZInterstitialAd.ShownCount);
        // The ad hid at once; a round of no points starts again.
        Assert.True(MainGameManager.IsGamePlayed);
        RunUntilDeath(tap: false);
        Host.Command("wait 3");
        Assert.Equal(1, HZInterstitialAd.ShownCount);
        GameManager.NumberOfDied = 5;
        RunUntilDeath(tap: false);
        Host.Command("wait 3");
        Assert.Equal(2, HZInterstitialAd.ShownCount);
        // A death after a replay: the ad hid and play goes on with no tap.
        Assert.True(MainGameManager.IsGamePlayed);
        Assert.Empty(Engine.Exceptions);

        GameManager.NoAdsActive = true;
        UserDataHelper.SaveData();
        Play(tutorialSeen: true);
        Assert.Null(HZBannerAd.ShownTag);
        GameManager.NumberOfDied = 5;
        RunUntilDeath(tap: false);
        Host.Command("wait 3");
        Assert.Equal(0, HZInterstitialAd.ShownCount);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ARoundsBestIsReportedAndTheEndRankingButtonOpensTheService()
    {
        Play(tutorialSeen: true);
        PlayUntilTheEndPopup();
        List<long> board = new List<long>();
        Social.LoadScores(LeaderboardId, scores => board.AddRange(scores.Select(s => s.value)));
        Assert.True(GameManager.HighScore > 5);
        Assert.Equal(new long[] { GameManager.HighScore }, board);

        // The service's popup shows over the banner, which comes back on close.
        WaitForButton("GameCenterButton");
        Assert.Equal(MainGameManager.EndGameBannerTag, HZBannerAd.ShownTag);
        Assert.True(Host.Click("GameCenterButton"));
        Assert.Contains("[UserName] Player", Host.Show());
        Assert.Null(HZBannerAd.ShownTag);
        Assert.True(Host.Click("GameServiceLeaderboardButton"));
        Assert.True(Host.Click("CloseButton"));
        Assert.Equal(MainGameManager.EndGameBannerTag, HZBannerAd.ShownTag);
        Social.Active = new Local();
        Assert.True(Host.Click("GameCenterButton"));
        Host.Command("wait 1.2");
        Assert.Contains("[Message] The game service is not available.", Host.Show());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ALostConnectionIsNoticedWithinThreeSecondsAndOpensTheWheelsPopupThenItsReturnBringsTheBannerBack()
    {
        // A round below the best, with no spins left: the wheel offers a video for spins.
        Launch();
        Host.Command("wait 8");
        GameManager.HighScore = 1000;
        GameManager.NumberOfSpin = 0;
        UserDataHelper.SaveData();
        Play(tutorialSeen: true);
        PlayUntilTheEndPopup();
        WaitForButton("LuckyWheelAdsButton");
        Host.Command("wait 1");
        Assert.True(GameManager.InternetConnection);
        Assert.Equal(MainGameManager.EndGameBannerTag, HZBannerAd.ShownTag);

        Application.internetReachability = NetworkReachability.NotReachable;
        Host.Command("wait 3.1");
        Assert.False(GameManager.InternetConnection);
        Assert.Null(HZBannerAd.ShownTag);
        Assert.True(Host.Click("LuckyWheelAdsButton"));
        Host.Command("wait 1");
        Assert.Contains("[Message] No internet connection.", Host.Show());
        Assert.True(Host.Click("InternetCloseButton"));
        Host.Command("wait 1.5");
        Assert.DoesNotContain("[Message]", Host.Show());

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Host.Command("wait 3.1");
        Assert.True(GameManager.InternetConnection);
        Assert.Equal(MainGameManager.EndGameBannerTag, HZBannerAd.ShownTag);

        // Online, the video gives spins; a spin is recorded (analytics).
        Assert.True(Host.Click("LuckyWheelAdsButton"));
        LuckyWheelController wheel = EndGamePopup.Instance.luckyWheelControllerScript;
        for (int i = 0; i < 40 && (!wheel.AllowUserInput || wheel.adsButton.activeSelf); i++) Host.Command("wait 0.25");
        Assert.True(Host.Click("LuckyWheel"));
        Assert.True(wheel.IsRotating);
        Host.Command("wait 1");
        Assert.Contains(Analytics.Events, e => e.Key == "Lucky Wheel Rotated" && e.Value.Count == 0);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AShopUnlockAndADeathOnAnObstacleAreRecorded()
    {
        Launch();
        Host.Command("wait 8");
        GameManager.TotalCoin = 500;
        Assert.True(Host.Click("ShopButton"));
        Host.Command("wait 1");
        Assert.True(Host.Click("Player2"));
        Assert.Contains(Analytics.Events, e => e.Key == "Shop Unlock Character"
            && e.Value.Count == 1 && PlayerType.SuperPig.Equals(e.Value["Player Type"]));
        Assert.True(Host.Click("BackButton"));
        Host.Command("wait 0.5");

        GameManager.NumberOfFTUEShowTimes = 3;
        Assert.True(Host.Click("Play"));
        Host.Command("wait 3");
        RunUntilDeath(tap: false);
        // The obstacle group the player ran into: the one nearest to it.
        float x = MainGameManager.Instance.playerManager.transform.position.x;
        Transform group = MainGameManager.Instance.transform.Cast<Transform>().Where(g => g.gameObject.activeSelf)
            .OrderBy(g => Mathf.Abs(g.position.x - x)).First();
        Host.Command("wait 3");
        KeyValuePair<string, IDictionary<string, object>> death = Analytics.Events.Single(e => e.Key == "Player Died On Obstacle");
        Assert.Equal(group.name, death.Value["Obstacle Name"]);
        // The short round's replay has recycled the group: a record no longer under the manager names none.
        MainGameManager.ObstaclePlayerDied = group;
        Assert.Equal("", MainGameManager.Instance.GetPlayerDiedOnObstacle());
        Assert.Empty(Engine.Exceptions);
    }
}
