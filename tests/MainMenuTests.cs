/*
 * Drives the main menu through a host that starts the app on a save folder, runs time forward with
 * "wait" commands, clicks named buttons and lists what is on screen as text. Each test restarts
 * through Launch and then checks one path: the first-launch intro, the saved best on a later
 * start, the sound toggles carried through a round, or the fade into the game scene. The checks
 * read static game state, the save file and the host's listing, and every test ends by requiring
 * that the engine recorded no exceptions.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MainMenuTests : EngineTest
{
    /// <summary>
    /// Starts the app as a new process does: the menu's static first-play flag is set again, since
    /// the tests share one process.
    /// </summary>
    private void Launch()
    {
        // The field is non-public and static, so only reflection reaches it; if it were renamed,
        // GetField would return null and this line would throw before the host starts.
        typeof(MainMenuUIManager).GetField("_firstPlay", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        Host.Start(SaveFolder);
    }

    [Fact]
    public void FirstLaunchPlaysTheIntroAndDropsTheCharactersOntoThePlayButton()
    {
        Launch();
        // A false result asserts that the press is not taken while the intro is still playing.
        Assert.False(Host.Click("Play"));
        Host.Command("wait 8");

        // After the intro, the first launch has written UserData.dat into this test's folder, and
        // a new player starts with five spins.
        Assert.True(File.Exists(Path.Combine(SaveFolder, "UserData.dat")));
        Assert.Equal(5, GameManager.NumberOfSpin);
        Assert.True(MainMenuUIManager.Instance.gameNameImage.activeSelf);
        GameObject characters = GameObject.FindGameObjectWithTag(TagManagement.MainMenuCharacters);
        Transform play = MainMenuUIManager.Instance.playButtonReference.transform;
        Assert.True(characters.GetComponent<Rigidbody2D>().isKinematic);
        // The body is kinematic, so the characters stay where they landed, within 1.5 units above
        // the play button.
        Assert.InRange(characters.transform.position.y, play.position.y, play.position.y + 1.5f);
        Assert.Contains("[BestScoreValue] 0", Host.Show());
        Assert.True(MainMenuUIManager.Instance.AllowUserInput);
        // A taken click here, together with AllowUserInput, shows that input opens once the intro
        // ends.
        Assert.True(Host.Click("LikeButton"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void LaterLaunchShowsTheSavedBest()
    {
        Launch();
        Host.Command("wait 8");
        GameManager.HighScore = 42;
        // Saved so that the second Launch, on the same save folder, has 42 to show as the best.
        UserDataHelper.SaveData();

        Launch();
        Host.Command("wait 8");
        Assert.Contains("[BestScoreValue] 42", Host.Show());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SoundButtonsMuteAndUnmuteTheMusic()
    {
        Launch();
        Host.Command("wait 8");
        // First throws if no source under the sound manager is named with this prefix.
        AudioSource music = MySoundManager.Instance.GetComponentsInChildren<AudioSource>().First(s => s.name.StartsWith("BGMIntro"));

        Assert.True(Host.Click("Sound Button"));
        Assert.False(MySoundManager.Instance.MusicOn);
        Assert.True(music.mute);
        // The toggle swaps buttons: the off button is listed and the on button is gone.
        Assert.Contains("button: Sound Off Button", Host.Show());
        Assert.DoesNotContain("button: Sound Button", Host.Show());

        Assert.True(Host.Click("Sound Off Button"));
        Assert.True(MySoundManager.Instance.MusicOn);
        Assert.False(music.mute);
        Assert.Contains("button: Sound Button", Host.Show());

        // The choice lasts through a round and Home; one click brings the sound back.
        Assert.True(Host.Click("Sound Button"));
        // Muted again before Play, so the checks at pause and after Home show whether the choice
        // survives both scene loads.
        Assert.True(Host.Click("Play"));
        Host.Command("wait 5");
        Assert.True(Host.Click("PauseButton"));
        Assert.Contains("button: Sound Off Button", Host.Show());
        Assert.True(Host.Click("HomeButton"));
        Host.Command("wait 4");
        Assert.Contains("button: Sound Off Button", Host.Show());
        Assert.True(Host.Click("Sound Off Button"));
        Assert.True(MySoundManager.Instance.MusicOn);
        // All sources under the manager are unmuted, not only the intro music.
        Assert.All(MySoundManager.Instance.GetComponentsInChildren<AudioSource>(), s => Assert.False(s.mute));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PlayFadesOutAndLoadsTheGame()
    {
        Launch();
        Host.Command("wait 8");

        Assert.True(Host.Click("Play"));
        // The overlay is up right after the click; the two-second wait lets the fade and the scene
        // load finish.
        Assert.True(FadingManager.Instance.blackOverlay.activeSelf);
        Host.Command("wait 2");
        Assert.Equal(GameManager.SceneMainGame, SceneManager.GetActiveScene().name);
        Assert.NotNull(GameManager.Instance);
        Assert.Empty(Engine.Exceptions);
    }
}
