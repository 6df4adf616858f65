// Plain stand-in for the Unity engine: the host API (frame loop, scenes, lifecycle, destroys), Time, SceneManager, Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What the player and the tests drive: registered scenes and assets, and one frame at a time.</summary>
    public static class EngineHost
    {
        /// <summary>
        /// Every frame advances time by this fixed step, unlike Unity, where the unscaled step is
        /// the measured real time of the previous frame.
        /// </summary>
        public static float FrameStep = 1f / 30f;
        public static bool QuitRequested;
        public static string PrefsPath;
        public static bool InternetReachable = true;
        public static Vector3 Acceleration;

        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<(Object obj, double due)> pending = new List<(Object, double)>();
        internal static int defer, pendingScene = -1, sceneIndex = -1;

        /// <summary>Destroys every object (scene, kept, prefabs; not registered resources) without messages, stops
        /// coroutines, resets time and input, clears the quit flag and reloads PlayerPrefs from PrefsPath.</summary>
        public static void Reset()
        {
            var keep = new HashSet<GameObject>();
            foreach (var r in resources.Values) if ((r as GameObject ?? (r as Component)?.gameObject) is GameObject g) keep.Add(g.transform.root.gameObject);
            foreach (var go in all) if (!keep.Contains(go.transform.root.gameObject)) { go.dead = true; foreach (var c in go.comps) c.dead = true; }
            all.RemoveAll(g => g.dead); behaviours.Clear(); pending.Clear(); Coroutine.running.Clear();
            defer = 0; pendingScene = sceneIndex = -1;
            Time.Reset(); Input.Clear(); Acceleration = Vector3.zero; Physics2D.Reset();
            QuitRequested = false;
            PlayerPrefs.Load();
        }

        public static void RegisterScene(string name, Action build)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i >= 0) scenes[i] = (name, build); else scenes.Add((name, build));
        }
        public static void RegisterResource(string path, Object asset) => resources[path] = asset;
        public static void LoadFirstScene(string name) => Load(scenes.FindIndex(s => s.name == name));

        /// <summary>A prefab: not in any scene, no lifecycle; what is parented or added to it is asset too.</summary>
        public static GameObject NewPrefab(string name) => new GameObject(name) { asset = true };

        /// <summary>Every live (not destroyed) scene GameObject, in creation order.</summary>
        public static IEnumerable<GameObject> Live()
        {
            foreach (var go in all.ToArray()) if (!go.dead && !go.IsAsset) yield return go;
        }

        public static void SetKey(KeyCode k, bool held) => Input.Set(k, held);
        public static void SetPointer(Vector3 screenPos, bool held) { Input.mousePosition = screenPos; Input.Set(KeyCode.Mouse0, held); }

        /// <summary>One frame: time, Starts, physics, Update, coroutines, LateUpdate, destroys, then a pending scene load.</summary>
        public static void Frame()
        {
            Time.Advance(FrameStep);
            Input.BeginFrame();
            for (int i = 0; i < behaviours.Count; i++)
            {
                var b = behaviours[i];
                if (b.live && !b.started && !b.dead)
                {
                    b.started = true;
                    if (b.Call("Start") is IEnumerator e && b is MonoBehaviour m) m.StartCoroutine(e);
                }
            }
            // Physics steps exactly once per frame here, before Update, and no FixedUpdate message
            // is ever sent; Unity instead runs FixedUpdate and its physics on a separate fixed
            // timestep, zero or more times per frame.
            Physics2D.Step();
            Each("Update");
            Coroutine.StepAll();
            Each("LateUpdate");
            foreach (var p in pending.ToArray())
                if (p.due <= Time.timeD + 1e-5) { pending.Remove(p); DestroyNow(p.obj); }
            all.RemoveAll(g => g.dead);
            behaviours.RemoveAll(b => b.dead);
            if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; Load(s); }
        }

        static void Each(string msg)
        {
            for (int i = 0, n = behaviours.Count; i < n; i++)
            {
                var b = behaviours[i];
                if (b.live && b.started && !b.dead) b.Call(msg);
            }
        }

        internal static void Register(GameObject go) => all.Add(go);

        internal static void Load(int index)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError($"Scene {index} couldn't be loaded: not registered"); return; }
            foreach (var go in Live()) if (go.transform.par == null && !go.kept) DestroyNow(go);
            sceneIndex = index;
            Time.levelLoad = Time.timeD;
            defer++;
            try { scenes[index].build(); }
            finally { defer--; }
            foreach (var go in Live()) if (go.transform.par == null) Refresh(go);
        }

        /// <summary>Brings lifecycle up to date after activity or enabled changes: Awake, OnEnable, OnDisable
        /// (and stopping coroutines when the object goes inactive). Deferred while a scene builds.</summary>
        internal static void Refresh(GameObject go, Behaviour only = null)
        {
            if (defer > 0 || go.dead || go.IsAsset) return;
            foreach (var c in go.comps.ToArray())
            {
                if (!(c is Behaviour b) || b.dead || only != null && b != only) continue;
                if (go.activeInHierarchy && !b.awoken) { b.awoken = true; b.Call("Awake"); }
                bool on = go.activeInHierarchy && b.en && !b.dead;
                if (on && !b.live) { b.live = true; b.Call("OnEnable"); }
                else if (!on && b.live) { b.live = false; b.Call("OnDisable"); }
                if (!go.activeInHierarchy && b is MonoBehaviour m) Coroutine.StopAll(m);
            }
            if (only == null) foreach (var ch in go.transform.children.ToArray()) Refresh(ch.gameObject);
        }

        internal static void ScheduleDestroy(Object o, float t)
        {
            if (o is null || o.dead) return;
            pending.Add((o, Time.timeD + t));
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.dead) return;
            if (o is GameObject go)
            {
                Disable(go);
                Ending(go);
                go.transform.par?.children.Remove(go.transform);
                Kill(go);
            }
            else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    if (b.live) { b.live = false; b.Call("OnDisable"); }
                    if (b is MonoBehaviour m) Coroutine.StopAll(m);
                    if (b.awoken) b.Call("OnDestroy");
                }
                c.dead = true;
                c.gameObject.comps.Remove(c);
            }
            else o.dead = true;
        }
        static void Disable(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
                if (c is Behaviour b && !b.dead)
                {
                    if (b.live) { b.live = false; b.Call("OnDisable"); }
                    if (b is MonoBehaviour m) Coroutine.StopAll(m);
                }
            foreach (var ch in go.transform.children.ToArray()) Disable(ch.gameObject);
        }
        static void Ending(GameObject go)
        {
            foreach (var c in go.comps.ToArray()) if (c is Behaviour b && b.awoken && !b.dead) b.Call("OnDestroy");
            foreach (var ch in go.transform.children.ToArray()) Ending(ch.gameObject);
        }
        static void Kill(GameObject go)
        {
            go.dead = true;
            foreach (var c in go.comps) { c.dead = true; if (c is MonoBehaviour m) Coroutine.StopAll(m); }
            foreach (var ch in go.transform.children) Kill(ch.gameObject);
        }

        internal static void LogException(Exception e)
        {
            Console.WriteLine("Exception: " + e);
            Application.Log(e.GetType().Name + ": " + e.Message, LogType.Exception);
        }
    }

    public static class Time
    {
        internal static double timeD, levelLoad;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float time => (float)timeD;
        public static float timeSinceLevelLoad => (float)(timeD - levelLoad);

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            smoothDeltaTime = frameCount == 1 ? deltaTime : smoothDeltaTime + (deltaTime - smoothDeltaTime) * 0.2f;
            timeD += deltaTime;
        }
        internal static void Reset() { timeD = levelLoad = 0; timeScale = 1; deltaTime = unscaledDeltaTime = smoothDeltaTime = 0; frameCount = 0; }
    }

    public static class Resources
    {
        public static Object Load(string path) => EngineHost.resources.TryGetValue(path, out var o) && o ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name => buildIndex >= 0 ? EngineHost.scenes[buildIndex].name : "";
        public int buildIndex { get; internal set; }
    }

    /// <summary>
    /// This stub defines only Single; Unity's LoadSceneMode also has Additive, and every load here
    /// replaces the scene.
    /// </summary>
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static void LoadScene(string name)
        {
            int i = EngineHost.scenes.FindIndex(s => s.name == name);
            if (i < 0) Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
            else EngineHost.pendingScene = i;
        }
        /// <summary>Only single loads exist here.</summary>
        public static void LoadScene(int buildIndex, LoadSceneMode mode) => LoadScene(buildIndex);
        public static void LoadScene(int buildIndex) => EngineHost.pendingScene = buildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = EngineHost.sceneIndex };
    }
}
