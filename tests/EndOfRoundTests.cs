using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The end of a round, played from the menu's Play button with the round's test player
/// (MainGameTests.RunUntil): the popup and its chain, the notifications, the new-best celebration,
/// replay, rating and home.
/// </summary>
public class EndOfRoundTests : EngineTest
{
    private static EndGamePopup Popup { get { return EndGamePopup.Instance; } }

    /// <summary>From the menu: Play, as a returning player (tutorial seen) with the saved best given; the round's draws are seeded; runs until it has started.</summary>
    private void Play(int best = 0, int newBests = 0)
    {
        Host.Start(SaveFolder);
        Host.Command("wait 8");
        GameManager.NumberOfFTUEShowTimes = 3;
        GameManager.HighScore = best;
        GameManager.NumberOfNewBest = newBests;
        Assert.Equal("", Host.Command("click Play"));
        Assert.True(MainGameTests.RunUntil(() => CharacterManager.Instance != null, 5f, false));
        Random.InitState(1);
        Assert.True(MainGameTests.RunUntil(() => MainGameManager.Instance != null && MainGameManager.IsGamePlayed, 10f, false));
    }

    /// <summary>Plays until the score passes the value, then lets the player run into the next obstacle; runs until the popup is open.</summary>
    private static void ScoreThenDie(int above)
    {
        Assert.True(MainGameTests.RunUntil(() => MainGameManager.Score > above, 200f, true));
        Assert.True(MainGameTests.RunUntil(() => Popup.gameObject.activeSelf, 30f, false));
    }

    private static bool ButtonsEnabled()
    {
        return Popup.buttonPanel.activeInHierarchy && Popup.buttonPanel.GetComponentsInChildren<Button>().All(b => b.IsInteractable());
    }

    [Fact]
    public void AShortRoundReplaysAtOnceAndALongerOneShowsScoreAndBestAndEndsWithTheButtonsEnabled()
    {
        Play(best: 100);
        // No taps: the first obstacle ends the round at 0; a new one starts without the popup.
        Assert.True(MainGameTests.RunUntil(() =>
        {
            Assert.False(Popup.gameObject.activeSelf);
            return GameManager.NumberOfTimesPlay == 2 && MainGameManager.IsGamePlayed;
        }, 30f, false));

        ScoreThenDie(5);
        Assert.Equal(MainGameManager.Score.ToString(), Popup.scoreDisplay.text);
        Assert.Equal("100", Popup.bestScoreDisplay.text);
        Assert.False(ButtonsEnabled());
        // The score, the best, then the lucky wheel; the buttons come on.
        Assert.True(MainGameTests.RunUntil(ButtonsEnabled, 15f, false));
        Assert.True(Popup.luckyWheelPanel.activeSelf);
        Assert.Equal(100, GameManager.HighScore);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheBannerShowsWhenTheBestIsPassedAndANearBestRoundShowsHowManyPointsAreLeft()
    {
        Play(best: 3);
        NotificationManager notifications = NotificationManager.Instance;
        Transform banner = Object.FindObjectOfType<MainGamePassBestScoreNotification>().transform;
        Assert.Null(banner.parent);
        Assert.True(MainGameTests.RunUntil(() => banner.parent == notifications.transform, 60f, true));
        Assert.True(MainGameManager.Score > 3);
        Assert.True(MainGameTests.RunUntil(() => banner.parent == null, 5f, true));

        // The round ends 3 points under the local best.
        Assert.True(MainGameTests.RunUntil(() => MainGameManager.Score > 5, 60f, true));
        int score = MainGameManager.Score;
        GameManager.HighScore = score + 3;
        Assert.True(MainGameTests.RunUntil(() => Popup.gameObject.activeSelf, 30f, false));
        Assert.Equal(score, MainGameManager.Score);
        Assert.True(MainGameTests.RunUntil(() => notifications.transform.childCount == 1, 0.5f, false));
        GameObject shown = notifications.transform.GetChild(0).gameObject;
        Assert.Equal("Try again!\nOnly 4 points left to beat\nyour best!", shown.GetComponentInChildren<Text>().text);
        // It shows a while and recycles itself; the chain goes on to the buttons.
        Assert.True(MainGameTests.RunUntil(() => notifications.transform.childCount == 0, 3f, false));
        Assert.False(shown.activeSelf);
        Assert.True(MainGameTests.RunUntil(ButtonsEnabled, 15f, false));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ReplayNearTheBestAsksFirstAndThenStartsANewRound()
    {
        Play();
        Assert.True(MainGameTests.RunUntil(() => MainGameManager.Score > 5, 60f, true));
        GameManager.HighScore = MainGameManager.Score + 10;
        Assert.True(MainGameTests.RunUntil(() => Popup.gameObject.activeSelf, 30f, false));
        Assert.True(MainGameTests.RunUntil(ButtonsEnabled, 15f, false));

        // Ten points from the best: the confirm popup; No goes back to the end screen.
        Assert.Equal("", Host.Command("click ReplayButton"));
        ShowStaticPopup confirm = Object.FindObjectOfType<ShowStaticPopup>();
        Assert.Equal(ShowStaticPopup.PopupType.ConfirmPopup, confirm.popupType);
        Host.Command("wait 0.6");
        Assert.Equal("", Host.Command("click NoButton"));
        Host.Command("wait 0.6");
        Assert.False(confirm.gameObject.activeSelf);
        Assert.True(ButtonsEnabled());

        // A touch on the end screen bursts fireworks; replay, then yes: a new round starts.
        Assert.Equal("", Host.Command("tap"));
        Assert.NotEqual(0, Popup.uiEndGameFireWorkControllerScript.transform.childCount);
        Assert.Equal("", Host.Command("click ReplayButton"));
        Host.Command("wait 0.6");
        Assert.Equal("", Host.Command("click YesButton"));
        Assert.False(Popup.gameObject.activeSelf);
        Assert.Equal(2, GameManager.NumberOfTimesPlay);
        Assert.Equal(0, MainGameManager.Score);
        Assert.True(MainGameTests.RunUntil(() => MainGameManager.IsGamePlayed, 10f, false));
        Host.Command("wait 0.6");
        Assert.False(confirm.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void AFifthNewBestOfSixtyAsksOnceForARatingAndRateGivesTwentySpins()
    {
        Play(newBests: 4);
        ScoreThenDie(59);
        Assert.Equal(5, GameManager.NumberOfNewBest);
        Assert.True(MainGameTests.RunUntil(() => Object.FindObjectOfType<ShowStaticPopup>() != null, 5f, false));
        ShowStaticPopup rating = Object.FindObjectOfType<ShowStaticPopup>();
        Assert.Equal(ShowStaticPopup.PopupType.RatingPopup, rating.popupType);
        Assert.True(GameManager.RatingPopupShowed);
        Host.Command("wait 0.6");

        int spins = GameManager.NumberOfSpin;
        Assert.Equal("", Host.Command("click RateButton"));
        Assert.Equal(spins + 20, GameManager.NumberOfSpin);
        Assert.Equal(new[] { ShowStaticPopup.RatingUrl }, Application.OpenedUrls);
        // It closes; the celebration follows and the buttons come on.
        Assert.True(MainGameTests.RunUntil(ButtonsEnabled, 20f, false));
        Assert.False(rating.gameObject.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ANewBestPlaysTheCelebrationAndHomeSavesItAndLoadsTheMenu()
    {
        Play(newBests: 1);
        ScoreThenDie(20);
        int score = MainGameManager.Score;
        Assert.InRange(score, 21, 50);
        Assert.Equal(score, GameManager.HighScore);
        Assert.Equal(2, GameManager.NumberOfNewBest);
        Assert.Equal(score.ToString(), Popup.scoreDisplay.text);

        // The score, the best, then the celebration: the podium rises, the congratulator drops onto it,
        // the cup flies to its place and the buttons come on.
        AchievementManager achievements = AchievementManager.Instance;
        bool landed = false;
        Assert.True(MainGameTests.RunUntil(() =>
        {
            landed |= achievements.podium.activeSelf && achievements.congratulatorRigidbody.isKinematic
                && Mathf.Abs(achievements.congratulator.transform.position.y - achievements.podium.transform.position.y) < 1.5f;
            return ButtonsEnabled();
        }, 20f, false));
        Assert.True(landed);
        Assert.Equal(2, achievements.Level);
        Assert.Equal((achievements.level3Threshold - score + 1).ToString(), achievements.nextLevelText.text);
        Assert.False(achievements.IsPlayingAnimation);
        Assert.True(achievements.iconImages[1].enabled);
        Assert.Equal(achievements.newBestCupEndPosition.position.y, achievements.newBestCup.transform.position.y, 1);
        // Ten points earned "a good start"; the second new best "try your best".
        IAchievement[] reported = null;
        Social.LoadAchievements(a => reported = a);
        Assert.Contains(reported, a => a.id == "ACHIEVEMENT_ID_A_GOOD_START" && a.percentCompleted == 100);
        Assert.Contains(reported, a => a.id == "ACHIEVEMENT_ID_TRY_YOUR_BEST" && a.percentCompleted == 100);

        Assert.Equal("", Host.Command("click HomeButton"));
        Host.Command("wait 2");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Exceptions);
        LoadSaved();
        Assert.Equal(score, GameManager.HighScore);
        Assert.Equal(2, GameManager.NumberOfNewBest);
    }
}
