// The shop popup's content as the scenes hold it: the two pages of the horizontal scroll (players
// and pets, each a vertical list of entry rows), the rows with their buy/select button, tick box,
// price and lock, and the end popup's wiring to the shop. ShopManager, its camera and the popup
// itself are made by MainMenuScene.BuildPersistentManagers, which calls Build.
using UnityEngine;
using UnityEngine.UI;

public static class ShopPart
{
    /// <summary>The view of the pages (and of each list) in the popup canvas's pixels.</summary>
    private static readonly Vector2 PageSize = new Vector2(800f, 600f);
    private const float RowHeight = 200f;

    /// <summary>
    /// Fills the popup: the horizontal scroll gets its cover and its two pages, a list of six
    /// player rows and one of six pet rows; a button switches the pages. Each row's button
    /// ("Player1".."Player6", "Pet1".."Pet6", in the asset's order) buys the entry when it is
    /// locked and selects it when unlocked.
    /// </summary>
    public static void Build(ShopControllerPopup shopController)
    {
        // 100 pixels a world unit, as the menu's canvas.
        shopController.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
        shopController.shadowAvatarSprites = new[] { SceneKit.Sprite("ShadowSelected", 128, 128), SceneKit.Sprite("ShadowUnselected", 128, 128) };

        ScrollRect parent = shopController.parentScrollView;
        parent.vertical = false;
        parent.GetComponent<RectTransform>().sizeDelta = PageSize;
        parent.gameObject.AddComponent<ShopScrollCover>();
        SceneKit.Wire(parent.onValueChanged, shopController.ChangeParentHorizontalValueRect);
        // The pages side by side, the content's left edge at the view's left edge.
        parent.content.pivot = new Vector2(0f, 0.5f);
        parent.content.sizeDelta = new Vector2(PageSize.x * 2f, PageSize.y);
        parent.content.anchoredPosition = new Vector2(-PageSize.x / 2f, 0f);

        ShopScrollCover cover = parent.GetComponent<ShopScrollCover>();
        List(shopController.playerScrollView, 0, cover);
        List(shopController.petScrollView, 1, cover);
        SceneKit.Wire(shopController.playerScrollView.onValueChanged, shopController.ChangePlayerVerticalValueRect);
        SceneKit.Wire(shopController.petScrollView.onValueChanged, shopController.ChangePetVerticalValueRect);

        SceneKit.Button("SwitchButton", shopController.transform, shopController.OnSwitchShopElement);

        ToggleGroup players = shopController.playerScrollView.content.gameObject.AddComponent<ToggleGroup>();
        ToggleGroup pets = shopController.petScrollView.content.gameObject.AddComponent<ToggleGroup>();
        for (int i = 0; i < (int)PlayerType.Count; i++)
        {
            ShopPlayerEntry entry = Row<ShopPlayerEntry>("Player", i, shopController, shopController.playerScrollView.content, players);
            entry.playerType = (PlayerType)i;
            SceneKit.Text("Player" + (i + 1) + "Name", entry.transform, entry.playerType.ToString());
            SceneKit.Wire(entry.checkBox.onValueChanged, entry.CharacterSelected);
            GameAssets.Set(entry.elementLockScript, "playerEntry", entry);
        }
        for (int i = 0; i < (int)PetType.Count; i++)
        {
            ShopPetEntry entry = Row<ShopPetEntry>("Pet", i, shopController, shopController.petScrollView.content, pets);
            entry.petType = (PetType)i;
            SceneKit.Text("Pet" + (i + 1) + "Name", entry.transform, entry.petType.ToString());
            SceneKit.Wire(entry.checkBox.onValueChanged, entry.CharacterSelected);
            GameAssets.Set(entry.elementLockScript, "petEntry", entry);
        }
    }

    /// <summary>
    /// The end popup's side of the shop: its shop button (the one that carries the badge) also
    /// tells the lucky wheel the shop opened (the wheel hides its coin and spin counters and lets
    /// its flyers run unscaled), and the wheel shares the button's badge. The wheel's coinObject,
    /// spinObject, flyerController and coinText, which OnShopOpened / OnShopClosed use, come with
    /// the wheel.
    /// </summary>
    public static void WireEndPopup(EndGamePopup popup)
    {
        ShopNotification badge = popup.endGameTransition.shopNotificatonScript;
        SceneKit.Wire(badge.GetComponent<Button>().onClick, popup.luckyWheelControllerScript.OnShopOpened);
        popup.luckyWheelControllerScript.shopNotificationScript = badge;
    }

    /// <summary>One page: a vertical list as tall as six rows, its top edge at the view's top.</summary>
    private static void List(ScrollRect list, int page, ShopScrollCover cover)
    {
        list.horizontal = false;
        RectTransform view = list.GetComponent<RectTransform>();
        view.sizeDelta = PageSize;
        view.anchoredPosition = new Vector2(PageSize.x * (page + 0.5f), 0f);
        list.content.pivot = new Vector2(0.5f, 1f);
        list.content.sizeDelta = new Vector2(PageSize.x, RowHeight * 6f);
        list.content.anchoredPosition = new Vector2(0f, PageSize.y / 2f);
        list.gameObject.AddComponent<ShopScrollElement>().scrollCover = cover;
    }

    /// <summary>
    /// An entry row: avatar (animated while selected) with its shadow and lock, the focus
    /// highlight, the tick box in the list's group, the price with its can-buy image (shown while
    /// locked) and the row's button (and its TV twin, hidden on mobile).
    /// </summary>
    private static T Row<T>(string kind, int index, ShopControllerPopup shopController, Transform content, ToggleGroup group) where T : ShopEntryBase
    {
        string name = kind + (index + 1);
        GameObject row = SceneKit.Ui(name + "Entry", content, Vector2.zero, new Vector2(PageSize.x - 100f, RowHeight - 20f));
        T entry = row.AddComponent<T>();
        GameAssets.Set(entry, "shopController", shopController);
        entry.characterIndexUI = index;
        entry.positionY = -RowHeight * (index + 0.5f);

        Image avatar = SceneKit.Image(name + "Avatar", row.transform, new Vector2(-250f, 0f));
        SceneKit.Animator(avatar.gameObject).AddState("Idle", 1f, true);
        GameAssets.Set(entry, "avatarAnimator", avatar.GetComponent<Animator>());
        entry.shadowAvatarImg = SceneKit.Image(name + "Shadow", row.transform, new Vector2(-250f, -60f));
        entry.lockAvatar = SceneKit.Image(name + "Lock", row.transform, new Vector2(-250f, 0f)).transform;

        Toggle focus = SceneKit.Ui<Toggle>(name + "Focus", row.transform);
        Image highlight = SceneKit.Image(name + "Highlight", row.transform);
        GameAssets.Set(highlight.gameObject.AddComponent<ShopElementHighlight>(), "ownerChoice", focus);
        GameAssets.Set(entry, "shopElementHighlight", focus);

        Image tick = SceneKit.Image(name + "CheckBox", row.transform, new Vector2(250f, 0f));
        entry.checkBox = tick.gameObject.AddComponent<Toggle>();
        entry.checkBox.targetGraphic = tick;
        entry.checkBox.group = group;

        GameObject price = SceneKit.Ui(name + "Price", row.transform, new Vector2(200f, 0f));
        ShopElementUnLock unlock = price.AddComponent<ShopElementUnLock>();
        GameAssets.Set(unlock, "coinUnLockText", SceneKit.Text(name + "Coins", price.transform));
        GameAssets.Set(unlock, "canBuyImg", SceneKit.Image(name + "CanBuy", price.transform));
        GameAssets.Set(unlock, "redButtonSprite", SceneKit.Sprite("BuyRed", 160, 80));
        GameAssets.Set(unlock, "greenButtonSprite", SceneKit.Sprite("BuyGreen", 160, 80));
        entry.elementLockScript = unlock;

        ShopElementControl control = row.AddComponent<ShopElementControl>();
        control.onMobileControl = SceneKit.Button(name, row.transform, entry.OnButtonClickHandle);
        control.onMobileControl.GetComponent<RectTransform>().sizeDelta = row.GetComponent<RectTransform>().sizeDelta;
        control.onTVOSControl = SceneKit.Button(name + "TV", row.transform, entry.OnButtonClickHandle);
        entry.shopElementControl = control;
        return entry;
    }
}
