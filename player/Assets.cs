/*
 * Builds every scriptable asset and prefab the scenes load from Resources, registers each under
 * its Resources path through EngineHost.RegisterResource, and keeps the menu's UIData in a static
 * field. Register makes loot and the four obstacle kinds first, because GameData.obstacles and
 * every world's modes point at those same ObstacleData objects. It then builds five worlds, eleven
 * alike ships, the sound and music clips, and UIData last. GameScene.Build and MenuScene.Build
 * read Assets.UIData, so Register must run before either of them.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>The game's Resources assets in their plainest working form, and the menu's UIData.</summary>
public static class Assets
{
    /// <summary>Planets, online planets, ships, shop, megadeals and achievements for the UI object.</summary>
    public static UIData UIData;

    /// <summary>Worlds (ids 0..4, assets World1..World5) and ships (ids 0..10).</summary>
    public const int Worlds = 5, Ships = 11;

    /// <summary>Makes every asset anew and registers it; call it again after EngineHost.Reset, which
    /// destroys prefabs.</summary>
    public static void Register()
    {
        // R is only a short alias; every asset below becomes loadable under the path string passed
        // to it.
        Action<string, Object> R = EngineHost.RegisterResource;

        // loot and obstacles
        var data = New<GameData>("GameData");
        // Coins get three sprites and the shield one; Loot names them by type and index, so coins
        // become Coins0, Coins1 and Coins2.
        data.coins = Loot(CollectableData.Type.Coins, 3);
        data.shield = Loot(CollectableData.Type.Shield, 1);
        var block = Obstacle("Block", 1, 1);
        // The Obstacle component gets the same ObstacleData that holds its prefab, so the prefab
        // can reach its own size and sprites.
        var b = block.prefab.AddComponent<Obstacle>();
        b.data = block;
        b.visualSprite = Build.Add<SpriteRenderer>("Visual", block.prefab.transform);
        // The block's collider is a 1 × 1 trigger, matching the size given to Obstacle just above.
        GameScene.Box(block.prefab, 1, 1, true);

        // the warp-5 block: a wall with a gap in the middle, each half a contact trigger
        var warp5 = Obstacle("Warp5Block", 1.6f, 1);
        // Warp5 carries no collider on its root; only its two child halves collide, so a ship
        // passes through the gap between them.
        var w = warp5.prefab.AddComponent<ObstacleWarp5>();
        w.data = warp5;
        w.visualSprite = Build.Add<SpriteRenderer>("Visual", warp5.prefab.transform);
        w.visualSpriteLeft = Build.Add<SpriteRenderer>("VisualLeft", warp5.prefab.transform);
        // Each half is 6 wide and centred at ±3.8, so it spans 0.8 to 6.8 on its side; the 1.6 gap
        // in the middle equals the width given to Obstacle above.
        foreach (var side in new[] { -1, 1 })
        {
            var half = Build.Add<ObstacleContactTrigger>(side < 0 ? "Left" : "Right", warp5.prefab.transform);
            half.parent = w;
            half.gameObject.layer = GameScene.ObstacleLayer;
            half.transform.localPosition = new Vector3(side * 3.8f, 0, 0);
            GameScene.Box(half.gameObject, 6, 0.6f, true);
            // Each collider is stored by side, so the left and right halves stay apart even though
            // both come from one loop.
            if (side < 0) w.leftCollider = half.GetComponent<Collider2D>(); else w.rightCollider = half.GetComponent<Collider2D>();
        }

        var explosive = Obstacle("Explosive", 3, 4);
        var e = explosive.prefab.AddComponent<ExplosiveObstacle>();
        // Unlike the block and warp5, the explosive's component gets no data field set here.
        e.visualSprite = Build.Add<SpriteRenderer>("Visual", explosive.prefab.transform);
        e.explosionRing = Build.Add<SpriteRenderer>("ExplosionRing", explosive.prefab.transform).transform;
        // The particles prefab comes from GameScene.Fx, so each copy it spawns removes itself.
        e.particlesPrefab = GameScene.Fx("ExplosionParticles");
        GameScene.Box(explosive.prefab, 0.8f, 0.8f, true);

        var nebula = Obstacle("Nebula", 4, 6);
        var n = nebula.prefab.AddComponent<Nebula>();
        n.nebulaVisual = Build.Add<SpriteRenderer>("Visual", nebula.prefab.transform).transform;
        GameScene.Box(nebula.prefab, 1.2f, 1.2f, true);
        // The array order is block, warp5, explosive, nebula; WarpMulty receives this same array,
        // so a change here changes what it can pick.
        data.obstacles = new[] { block, warp5, explosive, nebula };
        R("Data/GameData", data);

        // worlds: 1 Warp5, 2 explosives, 3 nebulas, 4 mirror, 5 only warps of every kind (black hole)
        for (int i = 1; i <= Worlds; i++)
        {
            // Star thresholds grow with the world number: world 2 gives 100, 200 and 400, world 5
            // gives 250, 500 and 1000.
            var c = New<WorldConsts>("World" + i);
            c.blocksDensity = 0.3f;
            c.star1Score = 50 * i;
            c.star2Score = 100 * i;
            c.star3Score = 200 * i;
            var wd = New<WorldData>("World" + i);
            wd.consts = c;
            wd.nameForAnalytics = "World " + i;
            wd.onlineWinCoinsReward = 100 * i;
            // Each world gets its own empty background material, so a change to one world's
            // material does not reach the others.
            wd.bgMaterial = new Material(null) { name = "Bg" + i };
            var planet = EngineHost.NewPrefab("Planet" + i);
            planet.AddComponent<SpriteRenderer>();
            wd.planets = new[] { planet };
            // Normal mode uses the plain block; the mirror mode below reuses the same block and
            // differs only by its bot mode.
            var normal = Mode<NormalMode>(c, WarpMode.BotMode.Simple);
            normal.obstackle = block;
            wd.normalMode = normal;
            var w5 = Mode<Warp5>(c, WarpMode.BotMode.Confet);
            w5.obstackle = warp5;
            var ex = Mode<WarpObstacleMode>(c, WarpMode.BotMode.Explosive);
            ex.obstackle = explosive;
            var ne = Mode<WarpObstacleMode>(c, WarpMode.BotMode.Nebula);
            ne.obstackle = nebula;
            var mi = Mode<WarpObstacleMode>(c, WarpMode.BotMode.Mirror);
            mi.obstackle = block;
            var multy = Mode<WarpMulty>(c, WarpMode.BotMode.Simple);
            // WarpMulty holds all four single warp modes of the same world, so it shares their
            // consts with them.
            multy.modes = new WarpMode[] { w5, ex, ne, mi };
            multy.obstacles = data.obstacles;
            // Worlds 1 to 4 pick one single mode by index plus the mixed mode: world 3 takes index
            // 2, the nebula mode, and then multy. World 5 gets multy alone.
            wd.warpModes = i == 5 ? new WarpMode[] { multy } : new[] { new WarpMode[] { w5, ex, ne, mi }[i - 1], multy };
            // Only world 5 is both warp-only and the black-hole level; both flags come from the
            // one comparison.
            wd.onlyWarpMode = wd.blackHoleLevel = i == 5;
            R("Worlds/World" + i + "/World" + i, wd);
            // The consts object is registered twice in effect: inside the world data and on its
            // own under Consts.
            R("Consts/World" + i, c);
        }

        // ships: the same plain ship under each id
        for (int i = 0; i < Ships; i++)
        {
            var go = EngineHost.NewPrefab("PlayerShip" + i);
            go.layer = GameScene.ShipLayer;
            // Every ship starts at y = -3, below the camera's centre, in the lower part of the
            // view.
            go.transform.position = new Vector3(0, -3, 0);
            var s = go.AddComponent<PlayerShip>();
            s.shipNameForAnalytics = "Ship " + i;
            s.lifes = 3;
            s.visual = Build.Add<SpriteRenderer>("Visual", go.transform).gameObject;
            go.AddComponent<Ship>().visual = s.visual;
            // A kinematic body lets the ship's non-trigger box report contacts with the trigger
            // colliders on obstacles and loot without physics pushing it.
            go.AddComponent<Rigidbody2D>().isKinematic = true;
            GameScene.Box(go, 0.8f, 0.8f, false);
            R("Ships/PlayerShip" + i, go);
        }

        // sounds and music, every clip half a second, tracks a minute
        var sounds = New<SoundData>("SoundData");
        // Reflection fills every public AudioClip field of SoundData, so a newly added clip field
        // gets a clip with no change here; fields of other types stay untouched.
        foreach (var f in typeof(SoundData).GetFields())
            if (f.FieldType == typeof(AudioClip)) f.SetValue(sounds, AudioClip.Create(f.Name, 22050, 1, 44100, false));
        R("Audio/Sounds/SoundData", sounds);
        // The music list runs from Menu through World0 to World5, seven entries, one more world
        // name than Worlds.
        foreach (var m in new[] { "Menu", "World0", "World1", "World2", "World3", "World4", "World5" })
        {
            var md = New<MusicData>(m);
            // The file entry is relative: "Tracks/Menu" under Audio/Music matches the clip
            // registered on the next line but one.
            md.files = new[] { "Tracks/" + m };
            R("Audio/Music/" + m, md);
            // 44100 × 60 samples at 44100 Hz make a one-minute track.
            R("Audio/Music/Tracks/" + m, AudioClip.Create(m, 44100 * 60, 1, 44100, false));
        }

        var ga = EngineHost.NewPrefab("GAv4");
        ga.AddComponent<GoogleAnalyticsV4>();
        R("GAv4", ga);

        // UIData is built last and assigned only here, so it stays null until Register has run.
        UIData = MakeUIData();
    }

    static UIData MakeUIData()
    {
        var d = New<UIData>("UIData");
        d.mainMenuButtonShowCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        d.planetsPlayButtonNormal = Spr("PlayButtonNormal");
        d.planetsPlayButtonGray = Spr("PlayButtonGray");

        // one achievement of each type, small targets
        var types = (UIAchivementData.Type[])Enum.GetValues(typeof(UIAchivementData.Type));
        // The targets line up with the enum values by position; an enum with more than five values
        // would index past this array and throw.
        var targets = new[] { 20, 2, 300, 150, 1 };
        d.achivements = new UIAchivementData[types.Length];
        for (int i = 0; i < types.Length; i++)
        {
            var a = d.achivements[i] = New<UIAchivementData>("Ach" + i);
            a.id = i;
            a.type = types[i];
            a.rewardTargetCount = targets[i];
            // Rewards step by 100: the first achievement pays 100, the fifth 500.
            a.reward = 100 * (i + 1);
            a.caption = types[i].ToString().ToUpper() + " " + targets[i];
            a.description = "Reach " + targets[i] + " " + types[i];
            a.icon = Spr("AchIcon" + i);
            a.iconInactive = Spr("AchIconInactive" + i);
        }

        // planets in id order: the second opens at the first's 3 stars, the third has a price
        var names = new[] { "MERCURY", "VENUS", "MARS", "JUPITER", "SATURN" };
        d.planets = new UIPlanetData[Worlds];
        // Only the first three planets get online copies; these are separate objects with the same
        // ids, not the normal planets reused.
        d.onlinePlanets = new UIPlanetData[3];
        for (int i = 0; i < Worlds; i++)
        {
            d.planets[i] = Planet(i, names[i], UIPlanetData.Type.Normal);
            if (i < 3) d.onlinePlanets[i] = Planet(i, names[i], UIPlanetData.Type.Online);
        }
        // Planet 1 is locked by planet 0's stars, which is the only star lock among the planets.
        d.planets[1].lockedByPlanetStars = d.planets[0];
        d.planets[1].lockedText = "GET 3 STARS ON " + names[0];
        // Planet 2 is bought rather than earned; every other planet keeps the default cost.
        d.planets[2].cost = 1000;

        // ships: 0 owned, 2 locked by the first world's stars, 3 by the first achievement
        d.ships = new UIShipData[Ships];
        for (int i = 0; i < Ships; i++)
        {
            var s = d.ships[i] = New<UIShipData>("Ship" + i);
            s.id = i;
            s.shipName = "SHIP " + i;
            s.lifes = 3;
            // Cost grows by 500 per id, from 0 for ship 0 to 5000 for ship 10; only ship 0 starts
            // purchased.
            s.cost = 500 * i;
            s.purchased = i == 0;
        }
        // Ship 2 and planet 1 share one lock, the first planet's stars, so both open together.
        d.ships[2].lockedByStars = d.planets[0];
        d.ships[2].lockedText = "GET 3 STARS ON " + names[0];
        // Ship 3's lock text reuses the achievement caption, so with the first target of 20 it
        // reads "REACH " followed by that caption.
        d.ships[3].lockedByAchievement = d.achivements[0];
        d.ships[3].lockedText = "REACH " + d.achivements[0].caption;

        // Two entries cost 0: the video reward and the cheat, flagged on the next two lines.
        d.shop = new[] { Shop("video", 0, 50), Shop("coins_small", 0.99f, 1000), Shop("coins_big", 4.99f, 6000), Shop("cheat", 0, 10000) };
        d.shop[0].isVideo = true;
        d.shop[3].isCheat = true;
        d.megadeal = Shop("megadeal", 4.99f, 50000);
        // The discounted megadeal costs 4.99 against 9.99 for the full one, with the same 50000
        // coins; both stay out of the shop list and are shown only as the deal.
        d.megadeal.discount = 50;
        d.megadealNotDiscounted = Shop("megadeal_full", 9.99f, 50000);
        d.megadeal.hideInShopList = d.megadealNotDiscounted.hideInShopList = true;
        return d;
    }

    static UIPlanetData Planet(int id, string name, UIPlanetData.Type type)
    {
        var p = New<UIPlanetData>(name);
        p.id = id;
        p.type = type;
        p.starSystemName = "SYSTEM " + (id + 1);
        p.planetName = name;
        p.icon = Spr(name + "Icon");
        p.background = Spr(name + "Bg");
        p.backgroundOnline = Spr(name + "BgOnline");
        p.lockedText = "";
        return p;
    }

    static UIShopItemData Shop(string id, float cost, int coins)
    {
        var s = New<UIShopItemData>(id);
        s.id = id;
        s.cost = cost;
        s.coins = coins;
        // Each shop id's price is also written into UnityPurchasing.prices, as a decimal, under
        // that id.
        UnityEngine.Purchasing.UnityPurchasing.prices[id] = (decimal)cost;
        return s;
    }

    static T New<T>(string name) where T : ScriptableObject
    {
        var o = ScriptableObject.CreateInstance<T>();
        o.name = name;
        return o;
    }

    static Sprite Spr(string name) { return new Sprite { name = name }; }

    /// <summary>An obstacle kind with its prefab: a moving body on the obstacles layer.</summary>
    static ObstacleData Obstacle(string name, float w, float h)
    {
        var o = New<ObstacleData>(name);
        // The prefab takes the obstacle's own name, so the ScriptableObject and its prefab share
        // one name.
        o.prefab = EngineHost.NewPrefab(name);
        o.prefab.layer = GameScene.ObstacleLayer;
        // The body keeps its default settings, unlike the ships' kinematic one.
        o.prefab.AddComponent<Rigidbody2D>();
        o.size = new Vector2(w, h);
        // Obstacles start with an empty sprite array, not null, so code that loops over it finds
        // nothing instead of throwing.
        o.visualSprites = new Sprite[0];
        return o;
    }

    static CollectableData Loot(CollectableData.Type type, int sprites)
    {
        var d = New<CollectableData>(type.ToString());
        d.type = type;
        d.sprites = new Sprite[sprites];
        for (int i = 0; i < sprites; i++) d.sprites[i] = Spr(type + "" + i);
        d.prefab = EngineHost.NewPrefab(type.ToString());
        d.prefab.layer = GameScene.LootLayer;
        var c = d.prefab.AddComponent<Collectable>();
        c.outerEffect = Build.Add<SpriteRenderer>("OuterEffect", d.prefab.transform).transform;
        c.visualSprite = Build.Add<SpriteRenderer>("Visual", d.prefab.transform);
        d.prefab.AddComponent<Rigidbody2D>();
        GameScene.Box(d.prefab, 0.6f, 0.6f, true);
        return d;
    }

    static T Mode<T>(WorldConsts c, WarpMode.BotMode bot) where T : WarpMode
    {
        // The asset is named after the mode type, so the three WarpObstacleMode assets of one
        // world all carry the same name.
        var m = New<T>(typeof(T).Name);
        m.consts = c;
        m.botMode = bot;
        return m;
    }
}
