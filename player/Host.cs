using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The host's part: boots the game and runs typed commands (DESIGN.md "The start").</summary>
public static class Host
{
    static Vector2 pointer;
    static List<EventTrigger> pressed = new List<EventTrigger>();

    /// <summary>Starts the engine (Reset destroys the asset prefabs too, so assets are registered
    /// again), registers the scenes and loads the first one.</summary>
    public static void Boot(string prefsPath = null, string tableDir = null, string scene = "Loading")
    {
        EngineHost.PrefsPath = prefsPath;
        EngineHost.Reset();
        Assets.Register();
        EngineHost.RegisterScene("Loading", LoadingScene.Build);
        EngineHost.RegisterScene("Menu", MenuScene.Build);
        EngineHost.RegisterScene("Game", GameScene.Build);
        EngineHost.RegisterScene("Photon", PhotonScene.Build);
        CloudConnectorCore.folder = tableDir;
        pressed.Clear();
        EngineHost.LoadFirstScene(scene);
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n && !EngineHost.QuitRequested; i++) EngineHost.Frame();
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>One typed command; what it shows goes to standard output.</summary>
    public static void Run(string command)
    {
        var a = command.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#")) return;
        try
        {
            switch (a[0])
            {
                case "wait": Frames(Mathf.Max(1, Mathf.RoundToInt(F(a[1]) / EngineHost.FrameStep))); break;
                case "key": Key(a[1], true); Frames(1); Key(a[1], false); Frames(1); break;
                case "hold": Key(a[1], true); Frames(1); break;
                case "release": Key(a[1], false); Frames(1); break;
                case "click": Click(a[1], a.Length > 2 ? int.Parse(a[2]) : 1); Frames(1); break;
                case "swipe": Swipe(F(a[1])); break;
                case "touch": Touch(new Vector2(F(a[1]), F(a[2]))); Frames(1); break;
                case "untouch": Untouch(); Frames(1); break;
                case "tilt": EngineHost.Acceleration = new Vector3(F(a[1]), 0, 0); Frames(1); break;
                case "internet": EngineHost.InternetReachable = a[1] == "on"; break;
                case "screen": Screen(); break;
                case "quit": EngineHost.QuitRequested = true; break;
                default: Console.WriteLine("unknown command: " + command); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("bad command: " + command);
        }
    }

    // A handler's exception is logged and play goes on, as the engine does.
    static void Safe(Action a)
    {
        try { a(); }
        catch (Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
    }

    static void Key(string name, bool held)
    {
        EngineHost.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), name, true), held);
    }

    /// <summary>The n-th active object named name (cards off the carousel's view don't count): a
    /// Button's click or a Toggle's flip, as a tap does.</summary>
    static void Click(string name, int n)
    {
        var go = EngineHost.Live().Where(g => g.activeInHierarchy && g.name == name && CurrentCard(g.transform)).Skip(n - 1).FirstOrDefault();
        var b = go == null ? null : go.GetComponent<Button>();
        var t = go == null ? null : go.GetComponent<Toggle>();
        if (b != null && b.enabled && b.interactable) Safe(b.onClick.Invoke);
        else if (t != null && t.enabled && t.interactable) Safe(() => t.isOn = !t.isOn);
        else Console.WriteLine(go == null ? "nothing to click: " + name : name + " does not take a click");
    }

    // Pointer events go to the active EventTriggers under the point: a trigger whose object has a
    // Graphic takes them only while it is a raycast target; one with a size takes its own rect
    // (centre at its position, in screen pixels), one without a size the whole screen.
    static List<EventTrigger> Under(Vector2 p)
    {
        var list = new List<EventTrigger>();
        foreach (var g in EngineHost.Live().ToList())
            foreach (var e in g.GetComponents<EventTrigger>())
            {
                if (!e.isActiveAndEnabled) continue;
                var gr = g.GetComponent<Graphic>();
                if (gr != null && (!gr.enabled || !gr.raycastTarget)) continue;
                var rt = g.transform as RectTransform;
                var s = rt.sizeDelta;
                var c = rt.position;
                if (s.x > 0 && s.y > 0 && (Mathf.Abs(p.x - c.x) > s.x / 2 || Mathf.Abs(p.y - c.y) > s.y / 2)) continue;
                list.Add(e);
            }
        return list;
    }

    static PointerEventData Ev(Vector2 delta)
    {
        return new PointerEventData { position = pointer, delta = delta, pressPosition = pointer - delta };
    }

    static void Touch(Vector2 p)
    {
        var delta = p - pointer;
        pointer = p;
        EngineHost.SetPointer(p, true);
        if (pressed.Count == 0)
        {
            pressed = Under(p);
            foreach (var e in pressed) Safe(() => { e.OnPointerDown(Ev(Vector2.zero)); e.OnBeginDrag(Ev(Vector2.zero)); });
        }
        else foreach (var e in pressed) if (e) Safe(() => e.OnDrag(Ev(delta)));
    }

    static void Untouch()
    {
        EngineHost.SetPointer(pointer, false);
        foreach (var e in pressed) if (e) Safe(() => { e.OnPointerUp(Ev(Vector2.zero)); e.OnEndDrag(Ev(Vector2.zero)); });
        pressed.Clear();
    }

    /// <summary>A drag across the screen's middle by dx pixels, in steps of at most 15 px a frame.</summary>
    static void Swipe(float dx)
    {
        var start = new Vector2(540 - dx / 2, 960);
        Untouch();
        Touch(start);
        Frames(1);
        int n = Mathf.Max(1, Mathf.CeilToInt(Mathf.Abs(dx) / 15));
        for (int i = 1; i <= n; i++) { Touch(start + new Vector2(dx * i / n, 0)); Frames(1); }
        Untouch();
        Frames(1);
    }

    /// <summary>Prints each shown menu and window (UIInitDisabled) with its texts and buttons (a
    /// carousel shows its current card only), in a game the field, and the music.</summary>
    static void Screen()
    {
        Console.WriteLine("--- screen: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        foreach (var w in EngineHost.Live().SelectMany(g => g.GetComponents<UIInitDisabled>()).ToList())
        {
            if (!w.gameObject.activeInHierarchy || w is PanelFlash || SlidOut(w)) continue;
            var parts = new List<string>();
            foreach (var c in w.GetComponentsInChildren<Component>())
            {
                if (Owner(c.transform) != w.gameObject || !CurrentCard(c.transform)) continue;
                var tx = c as Text;
                if (tx != null && !string.IsNullOrEmpty(tx.text)) parts.Add("\"" + tx.text.Replace("\n", " ") + "\"");
                var b = c as Selectable;
                if (b != null && b.gameObject != w.gameObject)
                    parts.Add((b is Toggle ? (((Toggle)b).isOn ? "[x " : "[ ") : "[") + b.name + (b.interactable ? "]" : " (off)]"));
            }
            if (parts.Count > 0) Console.WriteLine(w.GetType().Name + ": " + string.Join(" ", parts));
        }
        if (Game.I != null && PlayerShip.I != null) Console.WriteLine("Field: " + Field());
        if (Music.I != null) Console.WriteLine("Music: " + (Music.I.source.isPlaying ? Music.I.source.clip.name : "none") + " volume " + Music.I.source.volume.ToString("0.##", CultureInfo.InvariantCulture));
    }

    /// <summary>The game field as the player sees it: level, phase, the ships and each spawned
    /// object in view, at its place in screen pixels.</summary>
    static string Field()
    {
        var parts = new List<string> { "level " + Game.I.level };
        if (Game.I.warpMode) parts.Add("warp");
        if (Game.I.mirrorMode) parts.Add("mirror");
        if (UniverceQuake.I.active) parts.Add("quake");
        var ship = PlayerShip.I.gameObject;
        parts.Add("ship " + (!ship.activeInHierarchy ? "gone" : At(ship.transform) + (ShieldVisual.I.active ? " shielded" : "")));
        if (PlayerShip.networkOpponent != null) parts.Add("opponent " + At(PlayerShip.networkOpponent.transform));
        foreach (var b in EngineHost.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
        {
            var p = Camera.main.WorldToScreenPoint(b.transform.position);
            var kind = b is ObstacleWarp5 ? "warp5-gap" : b is Obstacle ? "block" : b is ExplosiveObstacle ? "explosive" : b is Nebula ? "nebula"
                : b is Collectable ? ((Collectable)b).data.type.ToString().ToLower() : b is UFOChild ? "ufo-child"
                : b is UFO && ((UFO)b).isActive ? (((UFO)b).target.gameObject.activeSelf ? "ufo target" : "ufo") : null;
            if (kind != null && p.x >= 0 && p.x <= 1080 && p.y >= 0 && p.y <= 1920) parts.Add(kind + " " + At(b.transform));
        }
        return string.Join(" ", parts);
    }

    static string At(Transform t)
    {
        var p = Camera.main.WorldToScreenPoint(t.position);
        return Mathf.RoundToInt(p.x) + "," + Mathf.RoundToInt(p.y);
    }

    // A window whose own UIElement has faded out (the upper panel slid away) is not seen.
    static bool SlidOut(Component w)
    {
        var e = w.GetComponent<UIElement>();
        return e != null && !e.isAnimating && (bool)typeof(UIElement).GetField("fadeOutMode", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(e);
    }

    // The nearest shown menu or window above t.
    static GameObject Owner(Transform t)
    {
        for (; t != null; t = t.parent)
            if (t.GetComponent<UIInitDisabled>() != null && !(t.GetComponent<UIInitDisabled>() is PanelFlash)) return t.gameObject;
        return null;
    }

    // False inside a carousel card that is not the slider's current one.
    static bool CurrentCard(Transform t)
    {
        var item = t.GetComponentInParent<HSItem>();
        if (item == null) return true;
        var s = item.GetComponentInParent<HorizontalSlider>();
        return s == null || s.items.IndexOf(item) == s.currentItem;
    }
}
