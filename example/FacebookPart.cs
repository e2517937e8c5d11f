// The MainGame scene's Facebook part: the friends leaderboard panel (FacebookPopupController with
// its scroll, claim button and counter, and the login, logout and close buttons), the Connect (tag
// FacebookManagerTag) that fills it with LeaderboardUserEntry rows, and the ShareScreenshotPopup
// prefab it spawns for a screenshot.
using System.Collections.Generic;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

public static class FacebookPart
{
    /// <summary>Row height in the leaderboard list.</summary>
    private const float RowHeight = 100f;

    /// <summary>The leaderboard panel under the end popup, hidden until the leaderboard button opens it.</summary>
    public static GameObject Build(Transform parent, Canvas canvas, EndGamePopup popup)
    {
        GameObject panel = SceneKit.Ui("FacebookPanel", parent);
        panel.AddComponent<CanvasGroup>();
        FacebookPopupController controller = panel.AddComponent<FacebookPopupController>();
        controller.UICanvas = canvas;
        controller.leaderboardPanel = SceneKit.Ui("LeaderboardPanel", panel.transform).GetComponent<RectTransform>();
        SceneKit.Image("LeaderboardBackground", controller.leaderboardPanel);
        ScrollRect scroll = SceneKit.Ui<ScrollRect>("LeaderboardScrollView", controller.leaderboardPanel);
        scroll.horizontal = false;
        scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(600f, 5f * RowHeight);
        scroll.viewport = SceneKit.Ui("Viewport", scroll.transform, Vector2.zero, new Vector2(600f, 5f * RowHeight)).GetComponent<RectTransform>();
        scroll.content = SceneKit.Ui("LeaderboardContent", scroll.viewport, Vector2.zero, new Vector2(600f, 5f * RowHeight)).GetComponent<RectTransform>();
        controller.scrollRect = scroll;
        UnityEventTools.AddPersistentListener(scroll.onValueChanged, controller.ChangeValueRect);

        controller.claimButon = SceneKit.Button("ClaimButton", panel.transform, controller.OnClaimSpin);
        controller.claimSpinText = SceneKit.Text("ClaimSpin", controller.claimButon.transform, "0");
        controller.loginButton = SceneKit.Button("LoginButton", panel.transform, popup.OnLoginFacebook).gameObject;
        controller.logoutButton = SceneKit.Button("LogoutButton", panel.transform, popup.OnLogoutFacebook).gameObject;
        controller.closeButton = SceneKit.Button("CloseButton", panel.transform, popup.OnCloseFacebookLeaderboard).gameObject;
        PanelFadingHelper fading = panel.AddComponent<PanelFadingHelper>();
        fading.durationFading = 0.5f;
        fading.ignoreTouchDuringFading = SceneKit.Image("IgnoreTouchDuringFading", panel.transform).gameObject;
        fading.panelFadeInFinished = new UnityEngine.Events.UnityEvent();

        GameObject manager = SceneKit.Go("FacebookManager");
        manager.tag = TagManagement.FacebookManagerTag;
        Connect connect = manager.AddComponent<Connect>();
        connect.facebookPopupController = controller;
        connect.leaderboardScrollRect = scroll;
        connect.leaderboardContentListTransform = scroll.content;
        connect.loginFacebookButton = controller.loginButton;
        connect.logoutFacebookButton = controller.logoutButton;
        connect.userEntryPrefab = UserEntry();
        connect.userEmptyEntryPrefab = EmptyEntry();
        GameAssets.Set(connect, "screenshotPopupPrefab", ShareScreenshotPopup());
        // Rank icons from the top tier (index 0) down, and the row backgrounds: the player's, then odd and even.
        connect.iconRanks = new List<Sprite>();
        for (int i = 0; i < 5; i++) connect.iconRanks.Add(SceneKit.Sprite("IconRank" + (5 - i), 64, 64));
        connect.backgroundEntrys = new List<Sprite> { SceneKit.Sprite("EntryOwn", 600, 100), SceneKit.Sprite("EntryOdd", 600, 100), SceneKit.Sprite("EntryEven", 600, 100) };
        connect.avatarEmptySprite = SceneKit.Sprite("AvatarEmpty", 128, 128);
        return panel;
    }

    /// <summary>A leaderboard row: background, rank icon, avatar, rank, name and score.</summary>
    private static GameObject UserEntry()
    {
        GameObject entry = SceneKit.Ui("UserEntry", null, Vector2.zero, new Vector2(600f, RowHeight));
        LeaderboardUserEntry script = entry.AddComponent<LeaderboardUserEntry>();
        script.background = SceneKit.Image("Background", entry.transform);
        script.rankIndex = SceneKit.Text("RankIndex", entry.transform, "", new Vector2(-260f, 0f));
        script.rankIcon = SceneKit.Image("RankIcon", entry.transform, new Vector2(-190f, 0f));
        script.avatar = SceneKit.Image("Avatar", entry.transform, new Vector2(-110f, 0f));
        script.username = SceneKit.Text("Username", entry.transform, "", new Vector2(40f, 0f));
        script.userscore = SceneKit.Text("UserScore", entry.transform, "", new Vector2(240f, 0f));
        return SceneKit.Prefab(entry);
    }

    /// <summary>The row that pads the list when there are fewer users than the panel shows.</summary>
    private static GameObject EmptyEntry()
    {
        GameObject entry = SceneKit.Ui("UserEmptyEntry", null, Vector2.zero, new Vector2(600f, RowHeight));
        SceneKit.Image("Background", entry.transform);
        SceneKit.Image("AvatarEmpty", entry.transform, new Vector2(-110f, 0f));
        return SceneKit.Prefab(entry);
    }

    /// <summary>
    /// The share prompt: its own canvas (drawn by the UI camera) with a fading group, a black
    /// background stretched over the view, the score lines, and share and cancel buttons.
    /// </summary>
    private static GameObject ShareScreenshotPopup()
    {
        GameObject root = SceneKit.Ui("ShareScreenshotPopup", null);
        root.AddComponent<Canvas>();
        ShareScreenshotPopup popup = root.AddComponent<ShareScreenshotPopup>();
        popup.canvasGrp = root.AddComponent<CanvasGroup>();
        popup.blackBackground = SceneKit.FullScreen(SceneKit.Image("BlackBackground", root.transform)).GetComponent<RectTransform>();
        popup.blackBackground.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.6f);
        popup.contentPopup = SceneKit.Ui("ContentPopup", root.transform).GetComponent<RectTransform>();
        Transform content = popup.contentPopup;
        SceneKit.Image("ScreenshotFrame", content);
        popup.aboveNotification = SceneKit.Text("AboveNotification", content, "", new Vector2(0f, 120f));
        popup.scoreNotification = SceneKit.Text("ScoreNotification", content, "", new Vector2(0f, 60f));
        SceneKit.Button("ShareButton", content, popup.OnEnterCaption).GetComponent<RectTransform>().anchoredPosition = new Vector2(100f, -120f);
        SceneKit.Button("CancelButton", content, popup.OnCancelPopup).GetComponent<RectTransform>().anchoredPosition = new Vector2(-100f, -120f);
        return SceneKit.Prefab(root);
    }
}
