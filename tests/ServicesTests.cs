using System.Reflection;
using UnityEngine;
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

        Application.internetReachability = NetworkReachability.NotReachable;
        Assert.True(Host.Click("NoAdsButton"));
        Assert.Contains("[Message] No internet connection.", Host.Show());
        Assert.True(Host.Click("CloseButton"));
        Host.Command("wait 1.5");
        Assert.DoesNotContain("[Message]", Host.Show());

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
}
