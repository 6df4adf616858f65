/*
 * Builds the Game scene's object tree in code: camera, the Game object and its helpers, background
 * renderers, obstacle lines, the duel start, the UFO, and a UI canvas with the top panel,
 * tutorials, countdown and the pause, game over and video reward windows. Build sets each
 * component's fields to the children it creates, so the references are filled before those
 * components run. It reads Assets.UIData and uses the same layer numbers Assets puts on its
 * prefabs, so Assets.Register must run first. Box and Fx are shared with Assets; the other helpers
 * make positioned empties, renderers, stars and arrow buttons.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using B = global::Build;

/// <summary>The Game scene, built in code as its scene file would hold it.</summary>
public static class GameScene
{
    /// <summary>Layers the prefabs use: shown obstacles, the ships, loot; hidden obstacles go to 0.</summary>
    public const int ObstacleLayer = 8, ShipLayer = 9, LootLayer = 10;

    public static void Build()
    {
        // physics settings: hidden obstacles don't hit the ships
        Physics2D.IgnoreLayerCollision(0, ShipLayer);
        // The objects that exist before the scene is built are remembered here, so the final
        // FillEmpty pass reaches only the roots this method adds.
        var kept = new HashSet<GameObject>(EngineHost.Live());

        var cam = B.Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.orthographic = true;
        // An orthographic size of 5 shows ten units of height, y from -5 to 5, around the camera.
        cam.orthographicSize = 5;
        cam.transform.position = new Vector3(0, 0, -10);
        cam.gameObject.AddComponent<GameCamera>();
        cam.gameObject.AddComponent<DropDistortion>();
        cam.gameObject.AddComponent<MirrorPostfilter>();

        var game = B.Add<Game>("Game");
        // Obstacles spawn at y = 7, above the top of the view at 5; the destroy line at -7 sits
        // below the bottom at -5.
        game.obstacleSpawnLine = At("ObstacleSpawnLine", game.transform, 0, 7);
        game.shieldCollectParticles = Fx("ShieldCollectParticles");
        game.coinsCollectParticles = Fx("CoinsCollectParticles");
        // The mirror visual is a prefab rather than a scene object, and Game holds it for later
        // copies.
        var mirror = EngineHost.NewPrefab("MirrorVisual").AddComponent<MirrorVisual>();
        mirror.whiteSprite = B.Add<SpriteRenderer>("WhiteSprite", mirror.transform);
        mirror.white = mirror.whiteSprite.gameObject;
        mirror.line = B.Obj("Line", mirror.transform);
        game.mirrorVisual = mirror.gameObject;

        var bg = B.Add<Background>("Background");
        // Each background layer gets its own renderer with a fresh material, made by Renderer
        // below.
        bg.bgRender = Renderer("bgRender", bg.transform);
        bg.starsRender = Renderer("starsRender", bg.transform);
        bg.flashRender = Renderer("flashRender", bg.transform);
        bg.warpRender = Renderer("warpRender", bg.transform);
        bg.planetsRoot = B.Obj("Planets", bg.transform).transform;
        bg.createPlanetPoint = At("CreatePlanetPoint", bg.transform, 0, 10);
        bg.destroyPlanetPoint = At("DestroyPlanetPoint", bg.transform, 0, -10);

        var obst = B.Add<Obstackles>("Obstackles");
        At("ObstacleDestroyLine", obst.transform, 0, -7).gameObject.AddComponent<ObstacleDestroyLine>();
        // The became-visible line at y = 5 lies on the camera's top edge.
        At("BecameVisibleLine", obst.transform, 0, 5).gameObject.AddComponent<BecameVisibleLine>();
        var cleaner = At("PathCleaner", null, 0, 4).gameObject;
        cleaner.AddComponent<PathCleaner>();
        // The path cleaner is a root object at y = 4 with a 1.6 × 0.5 trigger, the same width as
        // the warp-5 gap.
        Box(cleaner, 1.6f, 0.5f, true);
        B.Add<Pathfinding>("Pathfinding");
        B.Add<Nebulas>("Nebulas");
        // The mask 1 << 8 selects only the obstacle layer, so hidden obstacles on layer 0 are not
        // seen by the bot.
        B.Add<Bot>("Bot").obstaclesLayers = 1 << ObstacleLayer;
        var net = B.Add<NetworkGame>("NetworkGame");
        net.gameObject.AddComponent<PhotonView>();
        B.Add<UniverceQuake>("UniverceQuake");
        B.Add<ExplosionParticles>("ExplosionParticles").yellowExplosion = Fx("YellowExplosion");
        var lighting = B.Add<LightingShot>("LightingShot");
        lighting.lightingSource = B.Add<SpriteRenderer>("Lighting", lighting.transform).gameObject;
        B.Add<ShieldVisual>("ShieldVisual");
        B.Add<OpponentShield>("OpponentShield");
        var music = B.Add<GameMusic>("Music");
        music.normal = music.gameObject.AddComponent<AudioSource>();
        music.cross = music.gameObject.AddComponent<AudioSource>();
        music.warp = music.gameObject.AddComponent<AudioSource>();
        // The achievements come from Assets.UIData, which is null unless Assets.Register has run.
        B.Add<GameAchievements>("GameAchievements").achivements = Assets.UIData.achivements;

        // the duel start: each hex under its side's mover
        var duel = B.Add<DuelStart>("DuelStart");
        var left = At("Left", duel.transform, -1, -3);
        // Left and Right sit at x = -1 and x = 1, y = -3, the same height as the ships' start.
        var right = At("Right", duel.transform, 1, -3);
        duel.playerHex = B.Add<SpriteRenderer>("PlayerHex", left);
        duel.playerHexGlow = B.Add<SpriteRenderer>("PlayerHexGlow", left);
        duel.oppHex = B.Add<SpriteRenderer>("oppHex", right);
        duel.oppHexGlow = B.Add<SpriteRenderer>("oppHexGlow", right);
        duel.oppHexLoading = B.Add<SpriteRenderer>("oppHexLoading", right);
        duel.oppLoading = B.Add<SpriteRenderer>("oppLoading", right);
        // The start points repeat the hex positions, server on the left and client on the right.
        duel.serverStartPoint = At("ServerStartPoint", duel.transform, -1, -3);
        duel.clientStartPoint = At("ClientStartPoint", duel.transform, 1, -3);

        // the UFO flies in its own rect, which doesn't move with it
        var ufo = B.Add<UFO>("UFO");
        ufo.gameObject.layer = ObstacleLayer;
        // Box returns the GameObject, so the kinematic body goes onto the UFO itself next to its
        // trigger.
        Box(ufo.gameObject, 1.2f, 1, true).AddComponent<Rigidbody2D>().isKinematic = true;
        // The actions rect is added without a parent, as a root object at (0, 2) sized 4 × 3.
        ufo.actionsRect = B.Add<BoxCollider2D>("UFOActionsRect");
        ufo.actionsRect.transform.position = new Vector3(0, 2, 0);
        ufo.actionsRect.size = new Vector2(4, 3);
        ufo.actionsRect.isTrigger = true;
        // The UFO sequence holds one empty slot; FillEmpty at the end may give it a placeholder.
        ufo.visualSequence = new Sprite[1];
        ufo.childSource = B.Add<UFOChild>("Child", ufo.transform).gameObject;
        // The child is a disabled template under the UFO, so it does nothing until copied.
        ufo.childSource.SetActive(false);
        ufo.laser = B.Add<SpriteRenderer>("Laser", ufo.transform);
        ufo.ufoLaser = ufo.laser.gameObject.AddComponent<UFOLaser>();

        // the UI canvas: windows init (and hide) themselves from here
        var ui = B.Obj("UI").transform;
        ui.gameObject.AddComponent<UIInitializeDisabled>();
        var top = B.With<UITopPanel>(B.El("UITopPanel", ui));
        top.scoreText = B.Txt("Score", top.transform);
        top.lifesText = B.Txt("Lifes", top.transform);
        top.opponentLifesText = B.Txt("OpponentLifes", top.transform);
        top.element = top.GetComponent<UIElement>();
        B.Btn("PauseButton", top.transform, game.OnPauseClick);
        B.Add<CoinIcon>("CoinIcon", top.transform);
        B.Add<Image>("LevelHeaderPanel", ui).gameObject.AddComponent<LevelHeaderPanel>();
        ufo.alertUIContainer = B.Txt("UFOAlert", ui, "U F O  A L E R T").gameObject;
        // The alert starts hidden through UIInitDisabled, while the lost-connection message below
        // is deactivated directly.
        ufo.alertUIContainer.AddComponent<UIInitDisabled>();
        net.lostConnectionMessage = B.Txt("LostConnection", ui, "CONNECTION LOST").gameObject;
        net.lostConnectionMessage.SetActive(false);

        // the duel screen (a plain window, so it shows on the screen while the duel starts)
        duel.networkingBegin = B.Add<CanvasGroup>("DuelScreen", ui);
        // The duel screen is a CanvasGroup that UIInitDisabled hides at start; the texts under it
        // follow its visibility.
        duel.networkingBegin.gameObject.AddComponent<UIInitDisabled>();
        var ds = duel.networkingBegin.transform;
        duel.waitingText = B.Txt("Waiting", ds, "WAITING FOR OPPONENT");
        duel.myWinsGroup = B.Add<CanvasGroup>("MyWins", ds);
        // Both win counters start with empty text; the text is written when a duel starts.
        duel.myWins = B.Txt("Text", duel.myWinsGroup.transform, "");
        duel.oppWinsGroup = B.Add<CanvasGroup>("OppWins", ds);
        duel.oppWins = B.Txt("Text", duel.oppWinsGroup.transform, "");

        // steering: arrow buttons at the bottom corners, swipe over the whole screen
        Arrow(B.Add<Image>("UILeftButton", ui).gameObject.AddComponent<UILeftButton>(), 180);
        // The buttons are centred at x = 180 and x = 900, y = 200, each 360 wide by Arrow.
        Arrow(B.Add<Image>("UIRightButton", ui).gameObject.AddComponent<UIRightButton>(), 900);
        var swipe = B.Add<Touchable>("SwipeControls", ui);
        swipe.rectTransform.sizeDelta = Vector2.zero;
        swipe.gameObject.AddComponent<SwipeControls>();

        var video = B.Add<InGameVideoButton>("InGameVideo", top.transform);
        // The video button is a child of the top panel and calls the InGameVideoButton it belongs
        // to.
        video.button = B.Btn("InGameVideoButton", video.transform, video.OnClick);

        var finger = B.With<FingerHelp>(B.El("FingerHelp", ui));
        finger.fingerContainer = B.Txt("Finger", finger.transform, "TAP THE UFO").gameObject;

        var ctl = B.With<UIControlsTutorial>(B.El("UIControlsTutorial", ui));
        ctl.element = ctl.GetComponent<UIElement>();
        // The hints are ordered buttons, tilt, swipe, the same order as the pause window's
        // controls toggles.
        ctl.hints = new[] { B.Txt("ButtonsHint", ctl.transform, "HOLD LEFT OR RIGHT").gameObject,
            B.Txt("TiltHint", ctl.transform, "TILT TO STEER").gameObject, B.Txt("SwipeHint", ctl.transform, "SWIPE TO STEER").gameObject };
        var stars = B.With<UIStarsTutorial>(B.El("UIStarsTutorial", ui));
        stars.element = stars.GetComponent<UIElement>();
        stars.star1Text = B.Txt("Star1", stars.transform);
        stars.star2Text = B.Txt("Star2", stars.transform);
        stars.star3Text = B.Txt("Star3", stars.transform);

        var cd = B.With<Countdown>(B.El("Countdown", ui));
        cd.elements = new UIElement[4];
        // For i from 0 to 2 the labels read 3, 2 and 1; i = 3 gives the GO element, which also
        // becomes the start element.
        for (int i = 0; i < 4; i++) cd.elements[i] = B.Txt(i < 3 ? "" + (3 - i) : "Go", cd.transform, i < 3 ? "" + (3 - i) : "GO").gameObject.AddComponent<UIElement>();
        cd.start = cd.elements[3];

        // Win makes the window with its background and animated window part; the lambda stores
        // those two on the window component.
        var pause = B.Win<PauseWindow>(ui, "P A U S E", (w, bg, win) => { w.backgroundTint = bg; w.windowAnim = win; });
        var pw = pause.windowAnim.transform;
        pause.soundToggle = B.Tgl("SoundToggle", pw, pause.OnSoundToggleChanged);
        pause.musicToggle = B.Tgl("MusicToggle", pw, pause.OnMusicToggleChanged);
        pause.arrowsToggle = B.Tgl("ArrowsToggle", pw, pause.OnArrowsToggleChanged);
        pause.epilepsyToggle = B.Tgl("EpilepsyToggle", pw, pause.OnEpilepsyToggleChanged);
        // the controls toggles are one group: turning one on turns the others off
        var ct = pause.controlsToggles = new Toggle[3];
        var names = new[] { "ButtonsToggle", "TiltToggle", "SwipeToggle" };
        for (int i = 0; i < 3; i++)
        {
            // k keeps this iteration's index; the lambdas run after the loop, when i is already 3
            // and ct[3] would throw.
            int k = i;
            ct[i] = B.Tgl(names[i], pw, () =>
            {
                // Turning one controls toggle on switches the other two off; turning one off
                // changes nothing else, so all three may end up off.
                if (ct[k].isOn) for (int j = 0; j < 3; j++) if (j != k) ct[j].isOn = false;
                // OnControlsToggleChaged runs after the others are cleared, so it sees the final
                // state of the group.
                pause.OnControlsToggleChaged();
            });
        }
        B.Btn("ContinueButton", pw, pause.OnContinueClicked);
        B.Btn("PauseMenuButton", pw, pause.OnMenuClicked);

        var over = B.Win<GameOverWindow>(ui, "", (w, bg, win) => { w.backgroundTint = bg; w.windowAnim = win; });
        var ow = over.windowAnim.transform;
        over.offlineRoot = B.Obj("Offline", ow);
        B.Txt("ScoreLabel", over.offlineRoot.transform, "S C O R E");
        over.scoreText = B.Txt("Score", over.offlineRoot.transform, "");
        B.Txt("BestLabel", over.offlineRoot.transform, "B E S T");
        over.bestScoreText = B.Txt("Best", over.offlineRoot.transform, "");
        // The three stars share the offline root, so they hide with the offline score in online
        // games.
        over.star1 = Star("Star1", over.offlineRoot.transform);
        over.star2 = Star("Star2", over.offlineRoot.transform);
        over.star3 = Star("Star3", over.offlineRoot.transform);
        over.onlineRoot = B.Obj("Online", ow);
        // Winner and loser texts sit under the online root; the reward text is a child of the
        // winner, so it shows only with it.
        over.winnerRoot = B.Txt("Winner", over.onlineRoot.transform, "Y O U  W I N").gameObject;
        over.onlineReward = B.Txt("Reward", over.winnerRoot.transform, "");
        over.looserRoot = B.Txt("Looser", over.onlineRoot.transform, "Y O U  L O O S E").gameObject;
        B.Txt("CoinsLabel", ow, "C O I N S");
        over.coinsText = B.Txt("Coins", ow, "");
        over.particlesRoot = B.Obj("Particles", ow).transform;
        // The star particles are a prefab with one template image and a count of 3; both curves
        // start with no keys.
        var parts = EngineHost.NewPrefab("StarParticles").AddComponent<UIParticles>();
        parts.source = B.Img("Particle", parts.transform).gameObject;
        parts.count = 3;
        parts.alphaCurve = new AnimationCurve();
        parts.speedCurve = new AnimationCurve();
        over.particlesPrefab = parts.gameObject;
        B.Btn("ReplayButton", ow, over.OnReplayClick);
        // The menu button on the game over window calls OnNextClick, not a menu method.
        B.Btn("GameOverMenuButton", ow, over.OnNextClick);
        // the debug test of the game over window needs this scene's game
        var tests = B.Add<UITests>("UITests", ui);
        B.Btn("TestGameOver", tests.transform, tests.GameOverWindowTest);

        // Each tuple names a button and the window method it calls; the video window gets two.
        var vr = B.Win<VideoRewardWindow>(ui, "WATCH A VIDEO FOR ONE MORE LIFE", (w, bg, win) => { w.backgroundTint = bg; w.windowAnim = win; },
            ("WatchVideoButton", w => w.OnVideoClick()), ("NoThanksButton", w => w.OnCloseClick()));
        vr.timerText = B.Txt("Timer", vr.windowAnim.transform);

        var ach = B.With<AchPopup>(B.El("AchPopup", ui));
        ach.selfAnim = ach.GetComponent<UIElement>();

        var fade = B.With<UIFadeToBlack>(B.El("UIFadeToBlack", ui));
        fade.image = fade.gameObject.AddComponent<Image>();
        // The fade image is black from the start; UIFadeToBlack works on this image.
        fade.image.color = Color.black;

        // blank placeholders in every reference left empty in this scene
        foreach (var go in EngineHost.Live().ToList())
            if (go.transform.parent == null && !kept.Contains(go)) B.FillEmpty(go);
    }

    static Transform At(string name, Transform parent, float x, float y)
    {
        var t = B.Obj(name, parent).transform;
        // The position is set in world space after parenting, so the given x and y hold no matter
        // where the parent is.
        t.position = new Vector3(x, y, 0);
        return t;
    }

    /// <summary>A box collider of the given size on go.</summary>
    public static GameObject Box(GameObject go, float w, float h, bool trigger)
    {
        var c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        // Obstacles, loot and the UFO pass true; only the ship passes false, so ship contacts with
        // them come as trigger events.
        c.isTrigger = trigger;
        return go;
    }

    /// <summary>An effect prefab that removes its copies after a second.</summary>
    public static GameObject Fx(string name)
    {
        var go = EngineHost.NewPrefab(name);
        go.AddComponent<DestroyAfter>();
        return go;
    }

    static MeshRenderer Renderer(string name, Transform parent)
    {
        var r = B.Add<MeshRenderer>(name, parent);
        // Each renderer gets its own material named after the renderer, so no two share one.
        r.sharedMaterial = new Material(null) { name = name };
        return r;
    }

    /// <summary>A game over star: shown (active) when reached, a toggle that is on.</summary>
    static UIElement Star(string name, Transform parent)
    {
        var star = B.Anim(name, parent);
        // The toggle starts on; the game over window decides how many stars to show.
        star.gameObject.AddComponent<Toggle>().isOn = true;
        return star;
    }

    /// <summary>An arrow button: a 360×400 px touch area at the screen's bottom.</summary>
    static void Arrow(Component c, float x)
    {
        // The cast assumes the component sits on a UI element with a RectTransform; a plain
        // Transform would give null and throw on the next line.
        var rt = c.transform as RectTransform;
        rt.position = new Vector3(x, 200, 0);
        // 360 × 400 px, so with the centre at y = 200 the box reaches down to y = 0 when the pivot
        // is centred.
        rt.sizeDelta = new Vector2(360, 400);
    }
}
