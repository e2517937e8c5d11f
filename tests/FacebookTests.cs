using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Facebook from the end popup (Connect through the FB stand-in): login and logout, the friends
/// leaderboard with avatars, the rank-climb spin bonus and its claim, the local leaderboard when
/// offline, and the screenshot share. Rounds are played with the round's test player
/// (MainGameTests.RunUntil).
/// </summary>
public class FacebookTests : EngineTest
{
    private static EndGamePopup Popup { get { return EndGamePopup.Instance; } }

    private static Connect Fb { get { return MainGameManager.Instance.fbConnect; } }

    /// <summary>From the menu: Play as a returning player (tutorial seen); runs until the round has started.</summary>
    private void Play()
    {
        Host.Start(SaveFolder);
        Host.Command("wait 8");
        GameManager.NumberOfFTUEShowTimes = 3;
        Assert.Equal("", Host.Command("click Play"));
        Host.Command("wait 4");
        Assert.True(MainGameTests.RunUntil(() => MainGameManager.IsGamePlayed, 10f, false));
    }

    /// <summary>Taps in time until the score passes the value, then none until death; runs until the popup's buttons are on.</summary>
    private static void ScoreThenDie(int above)
    {
        Assert.True(MainGameTests.RunUntil(() => MainGameManager.Score > above, 200f, true));
        Assert.True(MainGameTests.RunUntil(() => Popup.gameObject.activeSelf, 30f, false));
        Assert.True(MainGameTests.RunUntil(() => Popup.buttonPanel.activeInHierarchy && Popup.takeScreenShotButton.IsInteractable(), 20f, false));
    }

    /// <summary>Opens the leaderboard panel and waits for its fade-in.</summary>
    private static void OpenLeaderboard()
    {
        Assert.Equal("", Host.Command("click LeaderboardButton"));
        Host.Command("wait 1");
    }

    /// <summary>Waits for the panel after login and the popup's buttons, then closes the panel.</summary>
    private static void CloseLeaderboardOnceLoggedIn()
    {
        Assert.True(MainGameTests.RunUntil(() => Popup.facebookPanel.activeSelf && Popup.replayButton.IsInteractable(), 10f, false));
        Host.Command("wait 1");
        Assert.Equal("", Host.Command("click CloseButton"));
        Host.Command("wait 1");
    }

    /// <summary>Replays from the end popup; runs until the next round has started.</summary>
    private static void Replay()
    {
        Assert.Equal("", Host.Command("click ReplayButton"));
        Assert.True(MainGameTests.RunUntil(() => !Popup.gameObject.activeSelf && MainGameManager.IsGamePlayed, 10f, false));
    }

    /// <summary>The panel's rows: "rank name score", or "-" for an empty row.</summary>
    private static string[] Rows()
    {
        return Fb.leaderboardContentListTransform.Cast<Transform>().Select(row =>
        {
            LeaderboardUserEntry entry = row.GetComponent<LeaderboardUserEntry>();
            return entry == null ? "-" : entry.rankIndex.text + " " + entry.username.text + " " + entry.userscore.text;
        }).ToArray();
    }

    [Fact]
    public void TheLoginButtonLogsInWithThePermissionsAndLogoutFallsBackToTheGuestRow()
    {
        Play();
        ScoreThenDie(5);
        OpenLeaderboard();
        Assert.Equal(new[] { "? Guest " + GameManager.HighScore, "-", "-", "-", "-" }, Rows());
        int spins = GameManager.NumberOfSpin;

        // Without a network the login fails: the button stays and no spins are paid.
        Host.Command("internet off");
        Assert.Equal("", Host.Command("click LoginButton"));
        Host.Command("wait 1");
        Assert.False(FB.IsLoggedIn);
        Assert.True(Fb.loginFacebookButton.activeSelf);
        Assert.Equal(spins, GameManager.NumberOfSpin);

        Host.Command("internet on");
        Assert.Equal("", Host.Command("click LoginButton"));
        Assert.True(FB.IsLoggedIn);
        Assert.Equal(new[] { "user_friends", "email", "publish_actions" }, AccessToken.CurrentAccessToken.Permissions);
        Assert.False(Fb.loginFacebookButton.activeSelf);
        Assert.True(Fb.logoutFacebookButton.activeSelf);
        Assert.Equal(FB.Graph.MyId, GameManager.ProfileID);
        Assert.Equal(FB.Graph.MyName, GameManager.Username);
        Assert.True(GameManager.TutorialFacebookShowed);
        Assert.True(GameManager.FacebookTutorialIncreasedNumberOfSpin);
        // The first connect closes the panel for its reward of spins, then opens it again with the player's row.
        Assert.True(MainGameTests.RunUntil(() => GameManager.NumberOfSpin > spins && Popup.facebookPanel.activeSelf, 10f, false));
        Assert.Equal(spins + Popup.endGameTransition.numberOfSpinFacebookConnectedReward, GameManager.NumberOfSpin);
        Assert.Equal(new[] { "01 You " + GameManager.HighScore, "-", "-", "-", "-" }, Rows());

        Host.Command("wait 1");
        Assert.Equal("", Host.Command("click LogoutButton"));
        Assert.False(FB.IsLoggedIn);
        Assert.True(Fb.loginFacebookButton.activeSelf);
        Assert.False(Fb.logoutFacebookButton.activeSelf);
        Assert.Equal(new[] { "? Guest " + GameManager.HighScore, "-", "-", "-", "-" }, Rows());
        Assert.Empty(Engine.Exceptions);

        LoadSaved();
        Assert.True(GameManager.TutorialFacebookShowed);
        Assert.True(GameManager.FacebookTutorialIncreasedNumberOfSpin);
    }

    [Fact]
    public void TheFriendsLeaderboardListsTheRowsByScoreAfterTheBestOfRemoteAndLocalIsPosted()
    {
        Play();
        ScoreThenDie(5);
        // Two friends, and the player's own score from an earlier device, above this round's.
        FB.Graph.AddUser("2", "Ann", 40);
        FB.Graph.AddUser("3", "Bob", 2);
        FB.Graph.AddUser(FB.Graph.MyId, FB.Graph.MyName, 50);
        OpenLeaderboard();
        Assert.Equal("", Host.Command("click LoginButton"));

        Assert.Equal(50, GameManager.HighScore);
        int posted = 0;
        FB.API("/me/scores", HttpMethod.GET, r => posted = (int)((Dictionary<string, object>)((List<object>)r.ResultDictionary["data"])[0])["score"]);
        Assert.Equal(50, posted);
        Assert.Equal(new[] { "01 You 50", "02 Ann 40", "03 Bob 2", "-", "-" }, Rows());
        for (int rank = 1; rank <= 3; rank++)
        {
            Texture2D avatar = new Texture2D(2, 2);
            Assert.True(avatar.LoadImage(File.ReadAllBytes(Path.Combine(SaveFolder, "AvatarRank" + rank + ".png"))));
            Assert.Equal(128, avatar.width);
        }
        Assert.False(File.Exists(Path.Combine(SaveFolder, "AvatarRank4.png")));
        Assert.Equal(new[] { "You", "Ann", "Bob" }, GameManager.Instance.localUserRecordDatas.Select(r => r.username));
        Assert.True(MainGameTests.RunUntil(() => Popup.facebookPanel.activeSelf && Popup.takeScreenShotButton.IsInteractable(), 10f, false));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ClimbingPastFriendsAddsTheRankBonusAndClaimAddsItToTheSpins()
    {
        Play();
        CharacterManager.Instance.bonusSpinIncreaseRank = 3;
        ScoreThenDie(5);
        int best = GameManager.HighScore;
        FB.Graph.AddUser("2", "Ann", 1000);
        FB.Graph.AddUser("3", "Bob", best + 1);
        FB.Graph.AddUser("4", "Cid", best + 2);
        OpenLeaderboard();
        Assert.Equal("", Host.Command("click LoginButton"));
        // Last of four: no rank climbed yet.
        Assert.Equal("04 You " + best, Rows()[3]);
        Assert.Equal(0, GameManager.ClaimSpinOnLeaderboard);
        CloseLeaderboardOnceLoggedIn();

        // The next round passes both Bob and Cid: two ranks climbed.
        Replay();
        ScoreThenDie(best + 2);
        Assert.Equal("02 You " + GameManager.HighScore, Rows()[1]);
        Assert.Equal(2 * 3, GameManager.ClaimSpinOnLeaderboard);

        int spins = GameManager.NumberOfSpin;
        OpenLeaderboard();
        Assert.Equal("6", Popup.facebookPanel.GetComponent<FacebookPopupController>().claimSpinText.text);
        Assert.Equal("", Host.Command("click ClaimButton"));
        Assert.Equal(spins + 6, GameManager.NumberOfSpin);
        Assert.Equal(0, GameManager.ClaimSpinOnLeaderboard);
        Assert.Empty(Engine.Exceptions);

        LoadSaved();
        Assert.Equal(spins + 6, GameManager.NumberOfSpin);
        Assert.Equal(0, GameManager.ClaimSpinOnLeaderboard);
    }

    [Fact]
    public void ARankClimbShowsTheBadgeUntilTheLeaderboardOpensWhichClosesEvenWhileFadingIn()
    {
        Play();
        CharacterManager.Instance.bonusSpinIncreaseRank = 0;
        ScoreThenDie(5);
        int best = GameManager.HighScore;
        FB.Graph.AddUser("2", "Bob", best + 1);
        OpenLeaderboard();
        Assert.Equal("", Host.Command("click LoginButton"));
        CloseLeaderboardOnceLoggedIn();

        // The next round passes Bob, with no spins to claim: the badge stays until the leaderboard opens.
        Replay();
        ScoreThenDie(best + 1);
        Assert.Equal(0, GameManager.ClaimSpinOnLeaderboard);
        GameObject badge = Popup.endGameTransition.notificationLeaderBoardObject;
        Assert.True(MainGameTests.RunUntil(() => badge.activeSelf, 5f, false));
        Host.Command("wait 1");
        Assert.True(badge.activeSelf);
        Assert.Equal("", Host.Command("click LeaderboardButton"));
        Assert.False(badge.activeSelf);

        // Closed while it still fades in, the panel fades out and closes; the badge stays off.
        Host.Command("wait 0.1");
        Assert.Equal("", Host.Command("click CloseButton"));
        Host.Command("wait 1");
        Assert.False(Popup.facebookPanel.activeSelf);
        Assert.False(badge.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OfflineTheLocalLeaderboardShowsWithThePlayersRowAtItsBest()
    {
        Play();
        // The friends kept from an earlier login, the player second.
        GameManager.Instance.localUserRecordDatas.Add(new LeaderboardRecordData { rank = 1, username = "Ann", score = 5 });
        GameManager.Instance.localUserRecordDatas.Add(new LeaderboardRecordData { rank = 2, username = GameManager.playerNameOnLeaderboard, score = 3 });
        GameManager.Instance.localUserRecordDatas.Add(new LeaderboardRecordData { rank = 3, username = "Bob", score = 2 });
        GameManager.LastRankIndex = 2;
        Host.Command("internet off");
        ScoreThenDie(5);
        OpenLeaderboard();

        int best = GameManager.HighScore;
        Assert.Equal(new[] { "01 You " + best, "02 Ann 5", "03 Bob 2", "-", "-" }, Rows());
        LeaderboardUserEntry own = Fb.leaderboardContentListTransform.GetChild(0).GetComponent<LeaderboardUserEntry>();
        Assert.Same(Fb.backgroundEntrys[0], own.background.sprite);
        Assert.Same(own.transform, Fb.transformOwner);
        Assert.Equal(best, GameManager.Instance.localUserRecordDatas[0].score);
        // Logged out, the login button shows beside the kept rows.
        Assert.True(Fb.loginFacebookButton.activeSelf);
        Assert.False(Fb.logoutFacebookButton.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void OfflineAtTheRoundsStartTheProfileIsAskedAgainAFewSecondsLater()
    {
        // Logged in on an earlier launch, with a best of 500 kept on Facebook; the round starts
        // offline and waits at the first-jump tutorial.
        Host.Start(SaveFolder);
        FB.LogInWithReadPermissions(new List<string> { "user_friends", "email", "publish_actions" });
        FB.Graph.AddUser(FB.Graph.MyId, FB.Graph.MyName, 500);
        Host.Command("wait 8");
        Host.Command("internet off");
        Assert.Equal("", Host.Command("click Play"));
        Host.Command("wait 3");
        Assert.Equal(0, GameManager.HighScore);

        Host.Command("internet on");
        Host.Command("wait 3");
        Assert.Equal(FB.Graph.MyName, GameManager.Username);
        Assert.Equal(500, GameManager.HighScore);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FriendsWhoPassThePlayerAllBecomeItsScoreTargets()
    {
        Play();
        ScoreThenDie(5);
        int best = GameManager.HighScore;
        FB.Graph.AddUser("2", "Ann", best + 100);
        OpenLeaderboard();
        Assert.Equal("", Host.Command("click LoginButton"));
        Assert.Equal("02 You " + best, Rows()[1]);
        Assert.Equal(new[] { best + 100 }, Fb.scoreTargets);
        CloseLeaderboardOnceLoggedIn();

        // Three more friends pass the player before the next round ends: from second to fifth.
        FB.Graph.AddUser("3", "Bob", best + 200);
        FB.Graph.AddUser("4", "Cid", best + 300);
        FB.Graph.AddUser("5", "Dan", best + 400);
        Replay();
        ScoreThenDie(5);
        Assert.Equal("05 You " + GameManager.HighScore, Rows()[4]);
        Assert.Equal(new[] { best + 400, best + 300, best + 200, best + 100 }, Fb.scoreTargets);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheScreenshotIsSharedWithACaptionOrCancelled()
    {
        Play();
        ScoreThenDie(5);
        // Logged out, the button logs in first; the next press captures the frame and opens the popup.
        Assert.Equal("", Host.Command("click TakeScreenButton"));
        Assert.True(FB.IsLoggedIn);
        Assert.Equal("", Host.Command("click TakeScreenButton"));
        Host.Command("wait 1");
        Assert.NotNull(Object.FindObjectOfType<ShareScreenshotPopup>());
        Assert.Equal("", Host.Command("click ShareButton"));
        WWWForm photo = Assert.Single(FB.Graph.Photos);
        Assert.Equal("My best score is " + GameManager.HighScore + " in Piggy Show game #piggyshow", photo.fields["message"]);
        Texture2D shot = new Texture2D(2, 2);
        Assert.True(shot.LoadImage(photo.files["image"]));
        Assert.Equal(Screen.width, shot.width);
        Assert.Equal(Screen.height, shot.height);
        Host.Command("wait 1");
        Assert.Null(Object.FindObjectOfType<ShareScreenshotPopup>());

        // A new capture; cancel closes the popup, clears it and posts nothing.
        Assert.Equal("", Host.Command("click TakeScreenButton"));
        Host.Command("wait 1");
        Assert.Equal("", Host.Command("click CancelButton"));
        Host.Command("wait 1");
        Assert.Null(Object.FindObjectOfType<ShareScreenshotPopup>());
        Assert.Null(typeof(Connect).GetField("_screenshotArrays", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Fb));
        Assert.True(Popup.takeScreenShotButton.IsInteractable());
        Assert.Single(FB.Graph.Photos);
        Assert.Empty(Engine.Exceptions);
    }
}
