/*
 * Builds the Menu scene: one UI root holding the main menu, four carousel menus, the achievements
 * and options menus, the upper coins panel, modal windows, the mega deal window, a loading spinner
 * and a debug panel. Call and DragRelay stand in for wiring a scene file would store: Call binds a
 * card button to a named method on wake, and DragRelay hands carousel drags to UIHSEventTrigger.
 * Cards are built once as inactive templates by PlanetCard, ShipCard and ShopCard and passed to
 * Slider as each carousel's item source. Build reads Assets.UIData, so Assets.Register must run
 * first.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

/// <summary>A persistent call as a scene file sets it on a button: when the object wakes, its Button
/// calls target.method; a copied card's call points at the copy.</summary>
public class Call : MonoBehaviour
{
    /// <summary>
    /// A component reference rather than a closure, so a copied card's reference points at the
    /// copy's component.
    /// </summary>
    public Component target;
    /// <summary>
    /// The method must be a parameterless void instance method on target, or CreateDelegate throws
    /// when the object wakes.
    /// </summary>
    public string method;

    void Awake()
    {
        // The delegate is bound once in Awake, so changing target or method after the object woke
        // has no effect.
        var a = (Action)Delegate.CreateDelegate(typeof(Action), target, method);
        // A Button must already be on the same object; CardBtn adds it before adding Call.
        GetComponent<Button>().onClick.AddListener(() => a());
    }
}

/// <summary>The carousel's EventTrigger as the scene file sets it: drags go to UIHSEventTrigger.</summary>
public class DragRelay : EventTrigger
{
    /// <summary>
    /// Each event looks up UIHSEventTrigger afresh, so it must be on the same object; Slider adds
    /// both together.
    /// </summary>
    public override void OnBeginDrag(PointerEventData e) { GetComponent<UIHSEventTrigger>().OnBeginDrag(e); }
    public override void OnDrag(PointerEventData e) { GetComponent<UIHSEventTrigger>().OnDrag(e); }
    /// <summary>
    /// A pointer up ends a drag through OnMouseUp, which receives no event data.
    /// </summary>
    public override void OnPointerUp(PointerEventData e) { GetComponent<UIHSEventTrigger>().OnMouseUp(); }
}

/// <summary>The Menu scene: the UI object with its menus, windows, upper panel and debug panel.</summary>
public static class MenuScene
{
    /// <summary>A card's button: a persistent call, so each copy of the card calls its own.</summary>
    static Button CardBtn(string name, Transform p, Component target, string method)
    {
        // Img makes the image object and With adds the Button to it; Call is then added beside the
        // Button that its Awake needs.
        var b = With<Button>(Img(name, p));
        var c = With<Call>(b);
        c.target = target;
        c.method = method;
        return b;
    }

    /// <summary>A button that is also an animated element (menu buttons).</summary>
    static UIElement ElBtn(string name, Transform p, Action a)
    {
        // The action goes through Btn; the UIElement is only added to the same object so the
        // button can animate.
        return With<UIElement>(Btn(name, p, a));
    }

    static UIElement Back(Transform p)
    {
        // bb starts null and is assigned after the button exists; the lambda reads it at click
        // time, by when it is set.
        UIBackButton bb = null;
        // The click reaches UIBackButton.OnClick on the same object.
        var e = ElBtn("Back", p, () => bb.OnClick());
        bb = With<UIBackButton>(e);
        return e;
    }

    public static void Build()
    {
        var cam = Add<Camera>("Main Camera", null);
        cam.gameObject.tag = "MainCamera";
        var ui = Add<UI>("UI", null);
        var root = ui.transform;
        // The UI component gets the data built by Assets.Register; without it this is null.
        ui._data = Assets.UIData;
        ui.gameObject.AddComponent<UIMenuController>();
        Add<GameAchievements>("GameAchievements", root).achivements = Assets.UIData.achivements;
        Add<Shop>("Store", root);
        var sim = Add<ShipsInMenu>("ShipsInMenu", root);
        sim.buffers = new RenderTexture[Assets.UIData.ships.Length];
        // One 256 × 256 render texture with no depth buffer per ship, eleven in all with the ship
        // list from Assets.
        for (int i = 0; i < sim.buffers.Length; i++) sim.buffers[i] = new RenderTexture(256, 256, 0);

        var pre = ui.preloader = Add<UIPreload>("Preloader", root);
        pre.imageSource = Img("Image", pre.transform).gameObject;
        pre.textSource = Txt("Text", pre.transform).gameObject;
        // Both preloader sources are disabled templates; the font list starts empty.
        pre.imageSource.SetActive(false);
        pre.textSource.SetActive(false);
        pre.fonts = new Font[0];

        // main menu
        var mm = Add<MainMenu>("MainMenu", root);
        var mt = mm.transform;
        mm.logo = With<UIElement>(Txt("Logo", mt, "LOGO"));
        // These five menu buttons get an empty click action here.
        mm.planetsButton = ElBtn("Planets", mt, () => { });
        mm.onlineButton = ElBtn("Online", mt, () => { });
        mm.achivementsButton = ElBtn("Achievements", mt, () => { });
        mm.shopButton = ElBtn("Shop", mt, () => { });
        mm.optionsButton = ElBtn("Options", mt, () => { });
        mm.copyrightText = With<UIElement>(Txt("Copyright", mt, "(c) 2016"));
        // The debug button calls Show on DebugPanel.I, the debug window built further below.
        Btn("Debug", mt, () => DebugPanel.I.Show());

        // carousels
        var pm = Add<PlanetsMenu>("PlanetsMenu", root);
        // Both planet carousels get a separate card template, each made by its own PlanetCard
        // call.
        Slider(pm, "PLANETS", PlanetCard());
        var om = Add<OnlineMenu>("OnlineMenu", root);
        Slider(om, "ONLINE", PlanetCard());
        om.winsPanel = El("Wins", om.transform);
        // The wins text sits inside the wins panel, so it hides with it.
        om.winsText = Txt("WinsText", om.winsPanel.transform);
        var shm = Add<ShipsMenu>("ShipsMenu", root);
        Slider(shm, "SHIPS", ShipCard());
        // the ships menu opens from the planet carousels
        Btn("Ships", pm.transform, () => shm.Show());
        Btn("Ships", om.transform, () => shm.Show());
        var sm = Add<ShopMenu>("ShopMenu", root);
        Slider(sm, "SHOP", ShopCard());
        sm.gameObject.SetActive(false); // saved hidden: its OnInit does not hide it

        // achievements
        var am = Add<AchivementsMenu>("AchivementsMenu", root);
        Txt("Label", am.transform, "ACHIEVEMENTS");
        am.backButton = Back(am.transform);
        // The achievement item is an inactive template under the List object.
        am.sourceItem = AchItem(Obj("List", am.transform).transform);

        // options
        var op = Add<OptionsMenu>("OptionsMenu", root);
        var ot = op.transform;
        op.labelAnim = With<UIElement>(Txt("Label", ot, "OPTIONS"));
        op.backButtonAnim = Back(ot);
        op.soundsAnim = El("SoundRow", ot);
        // Each row is an animated element holding its toggle, so the toggle moves with the row.
        op.soundsToggle = Tgl("Sound", op.soundsAnim.transform, () => op.OnSoundsToggleClick());
        op.musicAnim = El("MusicRow", ot);
        op.musicToggle = Tgl("Music", op.musicAnim.transform, () => op.OnMusitToggleClick());
        op.arrowsAnim = El("ArrowsRow", ot);
        op.arrowsToggle = Tgl("Arrows", op.arrowsAnim.transform, () => op.OnArrowsToggleClick());
        op.controlsAnim = El("ControlsRow", ot);
        // The touch and tilt toggles pass themselves to one handler; the lambda reads the field at
        // click time, after it has been set.
        op.touchToggle = Tgl("Touch", op.controlsAnim.transform, () => op.OnControlsToggleClick(op.touchToggle));
        op.tiltToggle = Tgl("Tilt", op.controlsAnim.transform, () => op.OnControlsToggleClick(op.tiltToggle));
        op.epilepsyAnim = El("EpilepsyRow", ot);
        op.epilepsyToggle = Tgl("Epilepsy", op.epilepsyAnim.transform, () => op.OnEpilepsyToggleClick());
        op.termsButtonAnim = ElBtn("Terms", ot, () => op.OnTermsClick());
        op.privacyButtonAnim = ElBtn("Privacy", ot, () => op.OnPrivacyClick());

        Add<OpenSceneMenu>("OpenSceneMenu", root);

        // upper panel: coins and the add-coins button
        var up = Add<UpperPanel>("UpperPanel", root);
        up.element = With<UIElement>(up);
        up.addButtonContainer = Obj("AddButtons", up.transform);
        UIAddCoinsButton ac = null;
        // ac is captured the same way as bb in Back: the lambda runs after With has assigned it.
        ac = With<UIAddCoinsButton>(Btn("AddCoins", up.addButtonContainer.transform, () => ac.OnClick()));
        With<UIUserCoinsText>(Txt("Coins", up.transform));

        // windows
        Win<QuitWindow>(root, "Quit the game?", (w, bg, win) => { w.bgAnim = bg; w.selfAnim = win; }, ("OK", w => w.OnOkClick()), ("Close", w => w.OnCloseClick()));
        Win<LikeWindow>(root, "Like the game? Rate it!", (w, bg, win) => { w.bgAnim = bg; w.selfAnim = win; }, ("OK", w => w.OnOkClick()), ("Close", w => w.OnCloseClick()));
        Win<ShareWindow>(root, "Share it: +1000 coins", (w, bg, win) => { w.bgAnim = bg; w.selfAnim = win; }, ("OK", w => w.OnOkClick()), ("Close", w => w.OnCloseClick()), ("Never", w => w.OnNeverClick()));
        Win<EpilepsyWarningWindow>(root, "Epilepsy warning: flashing lights", (w, bg, win) => { w.bgAnim = bg; w.selfAnim = win; }, ("OK", w => w.OnOkClick()));
        // The message window's caption text is empty here; its caption and text labels are added
        // under the window part below.
        var msg = Win<MessageWindow>(root, "", (w, bg, win) => { w.bgAnim = bg; w.selfAnim = win; }, ("Close", w => w.OnCloseClick()));
        msg.captionLabel = Txt("Caption", msg.selfAnim.transform);
        msg.textLabel = Txt("Text", msg.selfAnim.transform);
        var tw = Win<TermsWindow>(root, "", (w, bg, win) => { w.bgAnim = bg; w.selfAnim = win; }, ("Close", w => w.OnCloseClick()));
        tw.caption = Txt("Caption", tw.selfAnim.transform);
        tw.contentAnim = El("Content", tw.selfAnim.transform);
        // The scroll rect goes on the content element, which holds both the terms and the privacy
        // text.
        tw.scroll = With<ScrollRect>(tw.contentAnim);
        tw.termsText = Txt("Terms", tw.contentAnim.transform, "Terms of use ...");
        tw.privacyText = Txt("Privacy", tw.contentAnim.transform, "Privacy policy ...");
        // The popup's setter stores only the window animation; its background animation is not
        // kept.
        var ap = Win<AchPopup>(root, "Achievement!", (w, bg, win) => w.selfAnim = win);
        ap.captionLabel = Txt("Caption", ap.selfAnim.transform);
        ap.rewardLabel = Txt("Reward", ap.selfAnim.transform);
        MegaDealWindow(root);
        // The spinner is an image with a UIElement, and UILoadingSpinner is added on the same
        // object.
        var sp = With<UIElement>(Img("UILoadingSpinner", root));
        With<UILoadingSpinner>(sp);

        // debug panel with the UITests buttons
        var dp = Win<DebugPanel>(root, "DEBUG", (w, bg, win) => { }, ("Reset", d => d.OnDataResetClick()), ("Cheat", d => d.Cheat()),
            ("FPS30", d => d.SetFPS(30)), ("FPS60", d => d.SetFPS(60)), ("ShipMode0", d => d.SetShipMode(0)),
            ("ShipMode1", d => d.SetShipMode(1)), ("Megadeal", d => d.ShowMegadeal()), ("TestAds", d => d.ShowBanner()),
            ("Close", d => d.OnCloseClick()));
        // UITests goes onto the debug panel object itself.
        var ut = With<UITests>(dp);
        // The extra test buttons go under the child named Window, the one Win creates for the
        // window part.
        var dw = dp.transform.Find("Window");
        Btn("TestAchPopup", dw, () => ut.AchPopupTest());
        Btn("TestLoading", dw, () => ut.LoadingTest());
        Btn("TestLike", dw, () => ut.LikeTest());

        // FillEmpty runs on the UI root only, so the camera made at the start gets no
        // placeholders.
        FillEmpty(ui.gameObject);
    }

    /// <summary>A carousel menu: HorizontalSlider, its drag trigger, label, back button and the card template.</summary>
    static void Slider(UIMenuSlider menu, string label, HSItem card)
    {
        var t = menu.transform;
        // UIHSEventTrigger and DragRelay are added together, because DragRelay finds
        // UIHSEventTrigger on the same object at each event.
        var hs = menu.gameObject.AddComponent<HorizontalSlider>();
        menu.gameObject.AddComponent<UIHSEventTrigger>();
        menu.gameObject.AddComponent<DragRelay>();
        ((RectTransform)t).sizeDelta = Vector2.zero; // takes drags over the whole screen
        hs.labelText = Txt("Label", t, label);
        hs.label = With<UIElement>(hs.labelText);
        hs.backButton = Back(t);
        hs.contentElement = El("Carousel", t);
        hs.content = Obj("Content", hs.contentElement.transform).transform as RectTransform;
        // SetParent with false keeps the card's local layout rather than its world position.
        card.transform.SetParent(hs.content, false);
        // The card stays the inactive template from Card; the slider copies it, so each copy's
        // Call targets the copy.
        hs.itemSource = card.gameObject;
        var markers = Obj("Markers", t).transform;
        // The marker is a template under Markers; the glow image is a sibling that the slider
        // moves.
        hs.markerSource = Obj("Marker", markers);
        hs.markerGlow = Img("MarkerGlow", markers).rectTransform;
    }

    static HSItem Card(string name)
    {
        var go = Obj(name, null);
        // The template is inactive, so it is not shown inside the carousel; its copies wake when
        // activated.
        go.SetActive(false);
        // Every card asks the layout for a width of 400.
        go.AddComponent<LayoutElement>().preferredWidth = 400;
        return go.AddComponent<HSItem>();
    }

    static HSItem PlanetCard()
    {
        var item = Card("Planet");
        var t = item.transform;
        var p = item.planet = With<UIHSPlanet>(item);
        p.background = Img("Background", t);
        p.icon = Img("Icon", t);
        p.starSystemNameText = Txt("StarSystem", t);
        p.planetNameText = Txt("PlanetName", t);
        p.lockedRoot = Obj("Locked", t);
        p.lockedText = Txt("LockedText", p.lockedRoot.transform);
        p.unlockedRoot = Obj("Unlocked", t);
        p.unlockedBottom = Obj("Bottom", p.unlockedRoot.transform);
        var bt = p.unlockedBottom.transform;
        p.highscoreLabel = Txt("HighscoreLabel", bt);
        p.highscoreText = Txt("Highscore", bt);
        p.stars = new Toggle[3];
        // The stars show progress only: not interactable and with no click action.
        for (int i = 0; i < 3; i++) (p.stars[i] = Tgl("Star" + (i + 1), bt, null)).interactable = false;
        // One button serves as both the panel and the button fields; its image and GameObject are
        // taken from it on the next lines.
        var play = p.playButtonPanel = p.playButtonButton = CardBtn("Play", bt, p, "OnClick");
        p.playButton = play.gameObject;
        p.playButtonImage = play.GetComponent<Image>();
        p.playContainer = Obj("PlayContainer", play.transform);
        p.playButtonText = Txt("PlayText", p.playContainer.transform);
        p.purchaseContainer = Obj("Purchase", play.transform);
        var pt = p.purchaseContainer.transform;
        // The active buy button calls OnPurchaseClick through Call; the gray one next to it has no
        // action.
        p.buyButtonActive = CardBtn("Buy", pt, p, "OnPurchaseClick").gameObject;
        p.buyButtonGray = Btn("Buy", pt, null).gameObject;
        p.costText = Txt("Cost", pt);
        p.redLighting = Obj("RedLighting", t);
        p.panelFlash = With<PanelFlash>(Img("Flash", t));
        return item;
    }

    static HSItem ShipCard()
    {
        var item = Card("Ship");
        var t = item.transform;
        var s = item.ship = With<UIHSShip>(item);
        s.iconRoot = Obj("IconRoot", t).transform as RectTransform;
        s.uiShip = Add<UIShip>("UIShip", s.iconRoot);
        s.shipVisual = Add<RawImage>("ShipVisual", s.iconRoot);
        s.shipName = Txt("ShipName", t);
        s.heartSource = Img("Heart", Obj("Hearts", t).transform).gameObject;
        s.lockedContainer = Obj("Locked", t);
        s.lockedText = Txt("LockedText", s.lockedContainer.transform);
        s.selectContainer = Obj("SelectContainer", t);
        s.freeContainer = Obj("Free", s.selectContainer.transform);
        // The Select button is not kept in a field; only its container is, which shows or hides
        // it.
        CardBtn("Select", s.freeContainer.transform, s, "OnSelectClick");
        s.selectedContainer = Obj("Selected", s.selectContainer.transform);
        Txt("SelectedText", s.selectedContainer.transform, "SELECTED");
        s.purchaseContainer = Obj("PurchaseContainer", t);
        s.purchaseButton = CardBtn("Buy", s.purchaseContainer.transform, s, "OnPurchaseClick");
        // Both buy texts sit on the purchase button, one for enough coins and one for too few.
        s.purchaseButtonTextActive = Txt("BuyText", s.purchaseButton.transform, "BUY").gameObject;
        s.purchaseButtonTextInactive = Txt("BuyTextGray", s.purchaseButton.transform, "NOT ENOUGH COINS").gameObject;
        s.infoFreeContainer = Obj("InfoFree", t);
        s.infoPurchaseContainer = Obj("InfoPurchase", t);
        s.costText = Txt("Cost", s.infoPurchaseContainer.transform);
        s.flash = Img("Flash", t);
        return item;
    }

    static HSItem ShopCard()
    {
        var item = Card("ShopItem");
        var t = item.transform;
        var s = item.shopItem = With<UIHSShopItem>(item);
        s.coinsRoot = Obj("CoinsRoot", t);
        var ct = s.coinsRoot.transform;
        s.coins = Txt("Coins", ct);
        s.coinsLabel = Txt("CoinsLabel", ct, "COINS");
        s.coinsVisualRoot = Obj("CoinsVisual", ct).transform as RectTransform;
        // The buy button and the video button below call the same OnBuyClick, so that method tells
        // the two kinds apart.
        var buy = CardBtn("Buy", ct, s, "OnBuyClick");
        s.cost = Txt("Cost", buy.transform);
        s.costDiscount = Txt("CostDiscount", buy.transform);
        // The discount text sits on the coins root, not on the buy button with the two cost texts.
        s.discount = Txt("Discount", ct);
        s.videoRoot = Obj("VideoRoot", t);
        var vt = s.videoRoot.transform;
        s.viewVideoButton = CardBtn("Watch", vt, s, "OnBuyClick");
        s.notViewedRoot = Obj("NotViewed", vt);
        s.videoMessage = Txt("VideoMessage", s.notViewedRoot.transform);
        s.viewedRoot = Obj("Viewed", vt);
        Txt("ViewedText", s.viewedRoot.transform, "COME BACK TOMORROW");
        return item;
    }

    static GameObject AchItem(Transform p)
    {
        var a = Add<UIAchItem>("Achievement", p);
        var t = a.transform;
        // The item is an inactive template; the achievements menu copies it for each achievement.
        a.gameObject.SetActive(false);
        a.animatedContent = With<UIElement>(a);
        a.icon = Img("Icon", t);
        a.caption = Txt("Caption", t);
        a.description = Txt("Description", t);
        a.progressText = Txt("Progress", t);
        a.bgProgress = Obj("InProgress", t);
        a.rewardTextInactive = Txt("Reward", a.bgProgress.transform);
        a.bgReached = Obj("Reached", t);
        a.rewardText = Txt("Reward", a.bgReached.transform);
        a.bar = Add<UIAchBar>("Bar", t);
        a.bar.fill = Img("Fill", a.bar.transform);
        // The bar's fill width is capped at 300.
        a.bar.maxWidth = 300;
        return a.gameObject;
    }

    static void MegaDealWindow(Transform root)
    {
        // The mega deal is not a Win window; it builds its black background and window part
        // itself.
        var m = Add<MegaDeal>("MegaDeal", root);
        var t = m.transform;
        m.blackBGImage = Img("BlackBG", t);
        m.blackBG = With<UIElement>(m.blackBGImage);
        m.window = El("Window", t);
        var w = m.window.transform;
        Txt("Title", w, "MEGA DEAL");
        m.icon = El("Icon", w);
        m.infoPanel = El("Info", w);
        m.coinsText = Txt("Coins", m.infoPanel.transform);
        m.costText = Txt("Cost", m.infoPanel.transform);
        m.oldCostText = Txt("OldCost", m.infoPanel.transform);
        // These closures capture m directly, which suits this window because it is not copied like
        // the cards.
        m.buyButton = ElBtn("DealBuy", w, () => m.OnBuyClick());
        m.closeButton = ElBtn("Close", w, () => m.OnCloseClick());
    }
}
