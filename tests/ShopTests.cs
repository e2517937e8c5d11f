/*
 * Drives the shop, opened from the main menu, through the host's click, wait and show commands,
 * reading static GameManager values, the save file and the sound manager's audio sources. Launch
 * resets the menu's static first-play flag by reflection, restarts on the test's save folder and
 * waits for the menu; OpenShop and CloseShop click the shop and back buttons and then wait out
 * their transitions. The tests cover the paused time scale while the shop is open, buying against
 * the coin balance, selections that the next round spawns, the menu badge, and a sideways drag
 * that moves the parent scroll view between pages.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// The shop, opened from the menu's shop button. Prices (GameAssets): Player2 (SuperPig) 200,
/// Player4 (TigerPans) 1000, Pet2 (SuperDog) 300.
/// </summary>
public class ShopTests : EngineTest
{
    /// <summary>Starts the app as a new process does and waits for the menu to take input.</summary>
    private void Launch()
    {
        // The field is static, so it keeps its value between tests in one process; setting it back
        // to true makes each start behave as a first play.
        typeof(MainMenuUIManager).GetField("_firstPlay", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        Host.Start(SaveFolder);
        Host.Command("wait 8");
    }

    private static void OpenShop()
    {
        Assert.Equal("", Host.Command("click ShopButton"));
        // The tests read the shop's labels and click its entries only after this wait.
        Host.Command("wait 1");
    }

    private static void CloseShop()
    {
        Assert.Equal("", Host.Command("click BackButton"));
        Host.Command("wait 0.5");
    }

    private static bool Playing(string clip)
    {
        // Skips sources with no clip so that reading the clip's name cannot throw; true when any
        // matching source is playing.
        return MySoundManager.Instance.GetComponentsInChildren<AudioSource>().Any(s => s.clip != null && s.clip.name == clip && s.isPlaying);
    }

    [Fact]
    public void TheShopShowsTheCoinsAndPausesTheGameUntilClosed()
    {
        Launch();
        GameManager.TotalCoin = 120;
        OpenShop();

        Assert.True(ShopManager.IsOpenShop);
        Assert.Contains("[TotalCoin] 120", Host.Show());
        // The game is frozen while the shop is open; CloseShop must bring the time scale back to
        // 1.
        Assert.Equal(0f, Time.timeScale);
        // The shop covers the menu: its play button takes no tap from under it.
        Assert.StartsWith("click refused", Host.Command("click Play"));

        CloseShop();
        Assert.False(ShopManager.IsOpenShop);
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("[TotalCoin]", Host.Show());
        Host.Command("wait 2");
        Assert.Equal(GameManager.SceneMainMenu, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void BuyingTakesThePriceWhenAffordableAndTheUnlockSurvivesARestart()
    {
        Launch();
        GameManager.TotalCoin = 500;
        OpenShop();
        // This snapshot lets the failed purchase below be checked byte for byte as writing nothing
        // to the save file.
        byte[] saved = File.ReadAllBytes(Path.Combine(SaveFolder, "UserData.dat"));

        // Player4 costs 1000 against 500 coins: the fail sound plays, the balance stays at 500,
        // the entry stays locked and its price label remains.
        Assert.Equal("", Host.Command("click Player4"));
        Assert.True(Playing("shopBuyFailAudio"));
        Assert.Equal(500, GameManager.TotalCoin);
        Assert.False(GameManager.Instance.ListPlayerTypeUnLocks[(int)PlayerType.TigerPans]);
        Assert.Contains("[Player4Coins] 1000", Host.Show());
        Assert.Equal(saved, File.ReadAllBytes(Path.Combine(SaveFolder, "UserData.dat")));

        // Player2 costs 200, so 500 − 200 leaves 300, and its price label is removed once it is
        // unlocked.
        Assert.Equal("", Host.Command("click Player2"));
        Assert.True(Playing("shopBuySuccessAudio"));
        Assert.Equal(300, GameManager.TotalCoin);
        Assert.True(GameManager.Instance.ListPlayerTypeUnLocks[(int)PlayerType.SuperPig]);
        Assert.DoesNotContain("[Player2Coins]", Host.Show());

        // Restarting on the same folder must read back both the 300 coins and the unlock.
        Launch();
        Assert.Equal(300, GameManager.TotalCoin);
        OpenShop();
        Assert.DoesNotContain("[Player2Coins]", Host.Show());
        Assert.Contains("[TotalCoin] 300", Host.Show());
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void SelectingSetsTheTypesThatTheNextRoundSpawnsAndTheyAreSaved()
    {
        Launch();
        GameManager.TotalCoin = 500;
        OpenShop();
        // The two buys cost 200 for Player2 and 300 for Pet2, which uses up all 500 coins, as the
        // next line checks.
        Host.Command("click Player2");
        Host.Command("click Pet2");
        Assert.Equal(0, GameManager.TotalCoin);

        // Choosing another unlocked player unticks the first; choosing it again brings it back.
        Assert.Equal("", Host.Command("click Player1"));
        Assert.Equal(PlayerType.Default, GameManager.CurrentPlayerType);
        Assert.True(Playing("shopSelectCharacterAudio"));
        Assert.Equal("", Host.Command("click Player2"));
        Assert.Equal(PlayerType.SuperPig, GameManager.CurrentPlayerType);
        Assert.Equal(PetType.SuperDog, GameManager.CurrentPetType);
        CloseShop();

        Assert.Equal("", Host.Command("click Play"));
        Host.Command("wait 5");
        // The round spawns clones named after the selected player and pet types.
        Assert.Equal("SuperPig(Clone)", MainGameManager.Instance.playerManager.name);
        Assert.Equal("SuperDog(Clone)", MainGameManager.Instance.petManager.name);

        Assert.Equal("", Host.Command("click PauseButton"));
        Assert.Equal("", Host.Command("click HomeButton"));
        // After Home from the pause, a restart must read both selections back from the save.
        Launch();
        Assert.Equal(PlayerType.SuperPig, GameManager.CurrentPlayerType);
        Assert.Equal(PetType.SuperDog, GameManager.CurrentPetType);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void TheBadgeShowsWhileALockedEntryIsAffordable()
    {
        Launch();
        GameObject badge = MainMenuUIManager.Instance.shopNotificationScript.notification;
        Assert.False(badge.activeSelf);

        GameManager.TotalCoin = 200;
        // 200 coins matches Player2's price; the short wait gives the badge a frame to update.
        Host.Command("wait 0.1");
        Assert.True(badge.activeSelf);

        OpenShop();
        Host.Command("click Player2");
        CloseShop();
        Assert.Equal(0, GameManager.TotalCoin);
        // With the balance at zero after the buy, the badge is hidden.
        Assert.False(badge.activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ASidewaysDragOnAListSnapsToTheOtherPageAndTheSwitchButtonComesBack()
    {
        Launch();
        OpenShop();
        ShopControllerPopup shop = ShopManager.Instance.shopController;
        Assert.Equal(0f, shop.parentScrollView.horizontalNormalizedPosition, 3);

        // As the event system sends a drag: to every enabled handler on the list's GameObject.
        GameObject list = shop.playerScrollView.gameObject;
        // The pointer moves from x 600 to x 150, and the delta is mostly horizontal, so the drag
        // counts as sideways.
        PointerEventData drag = new PointerEventData(EventSystem.current) { position = new Vector2(600f, 300f), delta = new Vector2(-20f, 2f) };
        // Each handler is called directly, as the event system would call it, and only on
        // components that are active and enabled.
        foreach (IBeginDragHandler handler in list.GetComponents<IBeginDragHandler>().Where(h => ((Behaviour)h).isActiveAndEnabled))
            handler.OnBeginDrag(drag);
        drag.position = new Vector2(150f, 310f);
        foreach (IDragHandler handler in list.GetComponents<IDragHandler>().Where(h => ((Behaviour)h).isActiveAndEnabled))
            handler.OnDrag(drag);
        // Partway through the drag, the parent view has already scrolled past the middle of the
        // two pages.
        Assert.InRange(shop.parentScrollView.horizontalNormalizedPosition, 0.5f, 0.6f);
        foreach (IEndDragHandler handler in list.GetComponents<IEndDragHandler>().Where(h => ((Behaviour)h).isActiveAndEnabled))
            handler.OnEndDrag(drag);

        Host.Command("wait 1");
        // After release, the view snaps to the other page at 1, and the list's own scroll view is
        // enabled again.
        Assert.Equal(1f, shop.parentScrollView.horizontalNormalizedPosition, 3);
        Assert.True(shop.playerScrollView.enabled);

        Assert.Equal("", Host.Command("click SwitchButton"));
        Host.Command("wait 1");
        // The switch button takes the view back to the first page at 0.
        Assert.Equal(0f, shop.parentScrollView.horizontalNormalizedPosition, 3);
        Assert.Empty(Engine.Exceptions);
    }
}
