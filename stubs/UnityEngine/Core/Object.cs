// Plain stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool dead;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.dead, bn = b is null || b.dead;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.dead;
        public override bool Equals(object o) => o is Object u ? this == u : o == null && dead;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => dead ? "null" : $"{name} ({GetType().Name})";

        /// <summary>Destroyed at the end of this frame, or once t game seconds have passed.</summary>
        public static void Destroy(Object obj, float t = 0) => EngineHost.ScheduleDestroy(obj, t);
        public static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go) go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, true, position, rotation);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    /// <summary>
    /// The bounds are dropped, unlike Unity's RangeAttribute, which keeps them in its min and max
    /// fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// Only the constructor runs; Awake and OnEnable are not called, unlike Unity, which sends
        /// both to a newly created ScriptableObject.
        /// </summary>
        public static ScriptableObject CreateInstance(Type t) => (ScriptableObject)Activator.CreateInstance(t, true);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool kept, asset, self = true;
        public int layer;
        /// <summary>
        /// Any string is accepted, unlike Unity, which throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Every object gets a RectTransform here, unlike Unity, where a plain GameObject has a
        /// Transform.
        /// </summary>
        public RectTransform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            comps.Add(transform);
            EngineHost.Register(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => self && !dead && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsAsset => transform.root.gameObject.asset;

        public void SetActive(bool value)
        {
            if (self == value) return;
            self = value;
            EngineHost.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            var c = Attach(t);
            EngineHost.Refresh(this);
            return c;
        }
        internal Component Attach(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.gameObject = this;
            comps.Add(c);
            if (c is Behaviour b) EngineHost.behaviours.Add(b);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t)
        {
            foreach (var c in comps) if (!c.dead && t.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in comps) if (!c.dead && c is T x) l.Add(x); return l.ToArray(); }
        // the object's own component counts even while it is inactive; children only when active
        public T GetComponentInChildren<T>(bool includeInactive = false) { var s = GetComponent<T>(); if (s != null) return s; var a = GetComponentsInChildren<T>(includeInactive); return a.Length > 0 ? a[0] : default; }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(l, includeInactive);
            return l.ToArray();
        }
        void Collect<T>(List<T> l, bool inactive)
        {
            if (!inactive && !activeInHierarchy) return;
            foreach (var c in comps) if (!c.dead && c is T x) l.Add(x);
            foreach (var ch in transform.children) ch.gameObject.Collect(l, inactive);
        }
        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) { var c = t.gameObject.GetComponent<T>(); if (c != null && !(c is Object o && !o)) return c; }
            return default;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => gameObject.GetComponentInParent<T>(includeInactive);
    }

    /// <summary>A component with `enabled`; its lifecycle methods are found by name (any access, bases too).</summary>
    public class Behaviour : Component
    {
        internal bool en = true, awoken, live, started;
        public bool enabled
        {
            get => en;
            set { if (en == value) return; en = value; EngineHost.Refresh(gameObject, this); }
        }
        public bool isActiveAndEnabled => live;

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Find(Type t, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((t, name), out var m)) return m;
                for (var x = t; m == null && x != null && x != typeof(Behaviour); x = x.BaseType)
                    foreach (var mi in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
                return methods[(t, name)] = m;
            }
        }
        internal bool Has(string name) => Find(GetType(), name) != null;
        /// <summary>Calls the named message if the type has it; an exception is logged, as the engine does.</summary>
        internal object Call(string name, object arg = null)
        {
            var m = Find(GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(this, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { EngineHost.LogException(e.InnerException); return null; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine);
        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
        public void StopAllCoroutines() => Coroutine.StopAll(this);
        public static void print(object message) => Debug.Log(message);
    }
}
