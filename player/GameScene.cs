using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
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
        var kept = new HashSet<GameObject>(EngineHost.Live());

        var cam = B.Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.orthographic = true;
        cam.orthographicSize = 5;
        cam.transform.position = new Vector3(0, 0, -10);
        cam.gameObject.AddComponent<GameCamera>();
        cam.gameObject.AddComponent<DropDistortion>();
        cam.gameObject.AddComponent<MirrorPostfilter>();

        var game = B.Add<Game>("Game");
        game.obstacleSpawnLine = At("ObstacleSpawnLine", game.transform, 0, 7);
        game.shieldCollectParticles = Fx("ShieldCollectParticles");
        game.coinsCollectParticles = Fx("CoinsCollectParticles");
        var mirror = EngineHost.NewPrefab("MirrorVisual").AddComponent<MirrorVisual>();
        mirror.whiteSprite = B.Add<SpriteRenderer>("WhiteSprite", mirror.transform);
        mirror.white = mirror.whiteSprite.gameObject;
        mirror.line = B.Obj("Line", mirror.transform);
        game.mirrorVisual = mirror.gameObject;

        var bg = B.Add<Background>("Background");
        foreach (var n in new[] { "bgRender", "starsRender", "flashRender", "warpRender" })
        {
            var r = B.Add<MeshRenderer>(n, bg.transform);
            r.sharedMaterial = new Material(null) { name = n };
            typeof(Background).GetField(n).SetValue(bg, r);
        }
        bg.planetsRoot = B.Obj("Planets", bg.transform).transform;
        bg.createPlanetPoint = At("CreatePlanetPoint", bg.transform, 0, 10);
        bg.destroyPlanetPoint = At("DestroyPlanetPoint", bg.transform, 0, -10);

        var obst = B.Add<Obstackles>("Obstackles");
        At("ObstacleDestroyLine", obst.transform, 0, -7).gameObject.AddComponent<ObstacleDestroyLine>();
        At("BecameVisibleLine", obst.transform, 0, 5).gameObject.AddComponent<BecameVisibleLine>();
        var cleaner = At("PathCleaner", null, 0, 4).gameObject;
        cleaner.AddComponent<PathCleaner>();
        Box(cleaner, 1.6f, 0.5f, true);
        B.Add<Pathfinding>("Pathfinding");
        B.Add<Nebulas>("Nebulas");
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
        foreach (var n in new[] { "normal", "cross", "warp" })
            typeof(GameMusic).GetField(n).SetValue(music, music.gameObject.AddComponent<AudioSource>());
        B.Add<GameAchievements>("GameAchievements").achivements = Assets.UIData.achivements;

        // the duel start: each hex under its side's mover
        var duel = B.Add<DuelStart>("DuelStart");
        var left = At("Left", duel.transform, -1, -3);
        var right = At("Right", duel.transform, 1, -3);
        duel.playerHex = B.Add<SpriteRenderer>("PlayerHex", left);
        duel.playerHexGlow = B.Add<SpriteRenderer>("PlayerHexGlow", left);
        foreach (var n in new[] { "oppHex", "oppHexGlow", "oppHexLoading", "oppLoading" })
            typeof(DuelStart).GetField(n).SetValue(duel, B.Add<SpriteRenderer>(n, right));
        duel.serverStartPoint = At("ServerStartPoint", duel.transform, -1, -3);
        duel.clientStartPoint = At("ClientStartPoint", duel.transform, 1, -3);

        // the UFO flies in its own rect, which doesn't move with it
        var ufo = B.Add<UFO>("UFO");
        ufo.gameObject.layer = ObstacleLayer;
        Box(ufo.gameObject, 1.2f, 1, true).AddComponent<Rigidbody2D>().isKinematic = true;
        ufo.actionsRect = B.Add<BoxCollider2D>("UFOActionsRect");
        ufo.actionsRect.transform.position = new Vector3(0, 2, 0);
        ufo.actionsRect.size = new Vector2(4, 3);
        ufo.actionsRect.isTrigger = true;
        ufo.visualSequence = new Sprite[1];
        ufo.childSource = B.Add<UFOChild>("Child", ufo.transform).gameObject;
        ufo.childSource.SetActive(false);
        ufo.laser = B.Add<SpriteRenderer>("Laser", ufo.transform);
        ufo.ufoLaser = ufo.laser.gameObject.AddComponent<UFOLaser>();

        // the UI canvas: windows init (and hide) themselves from here
        var ui = B.Obj("UI").transform;
        ui.gameObject.AddComponent<UIInitializeDisabled>();
        var top = Win<UITopPanel>("UITopPanel", ui);
        top.scoreText = Txt("Score", top.transform, "");
        top.lifesText = Txt("Lifes", top.transform, "");
        B.OnClick(Btn("PauseButton", top.transform), game.OnPauseClick);
        B.Add<CoinIcon>("CoinIcon", top.transform);
        B.Add<Image>("LevelHeaderPanel", ui).gameObject.AddComponent<LevelHeaderPanel>();
        ufo.alertUIContainer = Txt("UFOAlert", ui, "U F O  A L E R T").gameObject;
        ufo.alertUIContainer.AddComponent<UIInitDisabled>();
        net.lostConnectionMessage = Txt("LostConnection", ui, "CONNECTION LOST").gameObject;
        net.lostConnectionMessage.SetActive(false);

        // the duel screen (a plain window, so it shows on the screen while the duel starts)
        duel.networkingBegin = B.Add<CanvasGroup>("DuelScreen", ui);
        duel.networkingBegin.gameObject.AddComponent<UIInitDisabled>();
        var ds = duel.networkingBegin.transform;
        duel.waitingText = Txt("Waiting", ds, "WAITING FOR OPPONENT");
        duel.myWinsGroup = B.Add<CanvasGroup>("MyWins", ds);
        duel.myWins = Txt("Text", duel.myWinsGroup.transform, "");
        duel.oppWinsGroup = B.Add<CanvasGroup>("OppWins", ds);
        duel.oppWins = Txt("Text", duel.oppWinsGroup.transform, "");

        // steering: arrow buttons at the bottom corners, swipe over the whole screen
        Arrow(B.Add<Image>("UILeftButton", ui).gameObject.AddComponent<UILeftButton>(), 180);
        Arrow(B.Add<Image>("UIRightButton", ui).gameObject.AddComponent<UIRightButton>(), 900);
        var swipe = B.Add<Touchable>("SwipeControls", ui);
        swipe.rectTransform.sizeDelta = Vector2.zero;
        swipe.gameObject.AddComponent<SwipeControls>();

        var video = B.Add<InGameVideoButton>("InGameVideo", top.transform);
        video.button = Btn("InGameVideoButton", video.transform);
        B.OnClick(video.button, video.OnClick);

        var finger = Win<FingerHelp>("FingerHelp", ui);
        finger.fingerContainer = Txt("Finger", finger.transform, "TAP THE UFO").gameObject;

        var ctl = Win<UIControlsTutorial>("UIControlsTutorial", ui);
        ctl.element = ctl.GetComponent<UIElement>();
        ctl.hints = new[] { Txt("ButtonsHint", ctl.transform, "HOLD LEFT OR RIGHT").gameObject,
            Txt("TiltHint", ctl.transform, "TILT TO STEER").gameObject, Txt("SwipeHint", ctl.transform, "SWIPE TO STEER").gameObject };
        var stars = Win<UIStarsTutorial>("UIStarsTutorial", ui);
        stars.element = stars.GetComponent<UIElement>();
        for (int i = 1; i <= 3; i++) typeof(UIStarsTutorial).GetField("star" + i + "Text").SetValue(stars, Txt("Star" + i, stars.transform, ""));

        var cd = Win<Countdown>("Countdown", ui);
        cd.elements = new UIElement[4];
        for (int i = 0; i < 4; i++) cd.elements[i] = Txt(i < 3 ? "" + (3 - i) : "Go", cd.transform, i < 3 ? "" + (3 - i) : "GO").gameObject.AddComponent<UIElement>();
        cd.start = cd.elements[3];

        var pause = Win<PauseWindow>("PauseWindow", ui);
        pause.backgroundTint = Anim("Tint", pause.transform);
        pause.windowAnim = Anim("Window", pause.transform);
        var pw = pause.windowAnim.transform;
        Txt("Caption", pw, "P A U S E");
        pause.soundToggle = Tgl("SoundToggle", pw, _ => pause.OnSoundToggleChanged());
        pause.musicToggle = Tgl("MusicToggle", pw, _ => pause.OnMusicToggleChanged());
        pause.arrowsToggle = Tgl("ArrowsToggle", pw, _ => pause.OnArrowsToggleChanged());
        pause.epilepsyToggle = Tgl("EpilepsyToggle", pw, _ => pause.OnEpilepsyToggleChanged());
        // the controls toggles are one group: turning one on turns the others off
        var ct = pause.controlsToggles = new Toggle[3];
        var names = new[] { "ButtonsToggle", "TiltToggle", "SwipeToggle" };
        for (int i = 0; i < 3; i++)
        {
            int k = i;
            ct[i] = Tgl(names[i], pw, on =>
            {
                if (on) for (int j = 0; j < 3; j++) if (j != k) ct[j].isOn = false;
                pause.OnControlsToggleChaged();
            });
        }
        B.OnClick(Btn("ContinueButton", pw), pause.OnContinueClicked);
        B.OnClick(Btn("PauseMenuButton", pw), pause.OnMenuClicked);

        var over = Win<GameOverWindow>("GameOverWindow", ui);
        over.backgroundTint = Anim("Tint", over.transform);
        over.windowAnim = Anim("Window", over.transform);
        var ow = over.windowAnim.transform;
        over.offlineRoot = B.Obj("Offline", ow);
        Txt("ScoreLabel", over.offlineRoot.transform, "S C O R E");
        over.scoreText = Txt("Score", over.offlineRoot.transform, "");
        Txt("BestLabel", over.offlineRoot.transform, "B E S T");
        over.bestScoreText = Txt("Best", over.offlineRoot.transform, "");
        // the stars: shown (active) when reached, each a toggle that is on
        for (int i = 1; i <= 3; i++)
        {
            var star = Anim("Star" + i, over.offlineRoot.transform);
            star.gameObject.AddComponent<Toggle>().isOn = true;
            typeof(GameOverWindow).GetField("star" + i).SetValue(over, star);
        }
        over.onlineRoot = B.Obj("Online", ow);
        over.winnerRoot = Txt("Winner", over.onlineRoot.transform, "Y O U  W I N").gameObject;
        over.onlineReward = Txt("Reward", over.winnerRoot.transform, "");
        over.looserRoot = Txt("Looser", over.onlineRoot.transform, "Y O U  L O O S E").gameObject;
        Txt("CoinsLabel", ow, "C O I N S");
        over.coinsText = Txt("Coins", ow, "");
        over.particlesRoot = B.Obj("Particles", ow).transform;
        var parts = EngineHost.NewPrefab("StarParticles").AddComponent<UIParticles>();
        parts.source = B.Add<Image>("Particle", parts.transform).gameObject;
        parts.count = 3;
        parts.alphaCurve = new AnimationCurve();
        parts.speedCurve = new AnimationCurve();
        over.particlesPrefab = parts.gameObject;
        B.OnClick(Btn("ReplayButton", ow), over.OnReplayClick);
        B.OnClick(Btn("GameOverMenuButton", ow), over.OnNextClick);
        // the debug test of the game over window needs this scene's game
        var tests = B.Add<UITests>("UITests", ui);
        B.OnClick(Btn("TestGameOver", tests.transform), tests.GameOverWindowTest);

        var vr = Win<VideoRewardWindow>("VideoRewardWindow", ui);
        vr.backgroundTint = Anim("Tint", vr.transform);
        vr.windowAnim = Anim("Window", vr.transform);
        Txt("Caption", vr.windowAnim.transform, "WATCH A VIDEO FOR ONE MORE LIFE");
        vr.timerText = Txt("Timer", vr.windowAnim.transform, "");
        B.OnClick(Btn("WatchVideoButton", vr.windowAnim.transform), vr.OnVideoClick);
        B.OnClick(Btn("NoThanksButton", vr.windowAnim.transform), vr.OnCloseClick);

        var ach = Win<AchPopup>("AchPopup", ui);
        ach.selfAnim = ach.GetComponent<UIElement>();

        var fade = Win<UIFadeToBlack>("UIFadeToBlack", ui);
        fade.image = fade.gameObject.AddComponent<Image>();
        fade.image.color = Color.black;

        // blank placeholders in every reference left empty in this scene
        foreach (var go in EngineHost.Live().ToList())
            if (go.transform.parent == null && !kept.Contains(go)) B.FillEmpty(go);
    }

    static Transform At(string name, Transform parent, float x, float y)
    {
        var t = B.Obj(name, parent).transform;
        t.position = new Vector3(x, y, 0);
        return t;
    }

    /// <summary>A box collider of the given size on go.</summary>
    public static GameObject Box(GameObject go, float w, float h, bool trigger)
    {
        var c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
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

    static T Win<T>(string name, Transform parent) where T : Component
    {
        var go = B.Obj(name, parent);
        go.AddComponent<UIElement>();
        return go.AddComponent<T>();
    }

    static UIElement Anim(string name, Transform parent)
    {
        var go = B.Obj(name, parent);
        go.AddComponent<Image>();
        return go.AddComponent<UIElement>();
    }

    static Text Txt(string name, Transform parent, string text)
    {
        var t = B.Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    static Button Btn(string name, Transform parent)
    {
        var b = B.Add<Button>(name, parent);
        b.gameObject.AddComponent<Image>();
        return b;
    }

    static Toggle Tgl(string name, Transform parent, UnityAction<bool> a)
    {
        var t = B.Add<Toggle>(name, parent);
        B.OnToggle(t, a);
        return t;
    }

    /// <summary>An arrow button: a 360×400 px touch area at the screen's bottom.</summary>
    static void Arrow(Component c, float x)
    {
        var rt = c.transform as RectTransform;
        rt.position = new Vector3(x, 200, 0);
        rt.sizeDelta = new Vector2(360, 400);
    }
}
