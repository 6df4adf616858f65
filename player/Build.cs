using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Helpers that make scene objects in code, as a scene file would hold them.</summary>
public static class Build
{
    /// <summary>A new GameObject under parent.</summary>
    public static GameObject Obj(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>A new child object holding T.</summary>
    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    public static T With<T>(Component c) where T : Component { return c.gameObject.AddComponent<T>(); }
    public static Image Img(string name, Transform p) { return Add<Image>(name, p); }
    public static UIElement El(string name, Transform p) { return Add<UIElement>(name, p); }

    /// <summary>An animated image (a window's background or panel).</summary>
    public static UIElement Anim(string name, Transform p) { return With<UIElement>(Img(name, p)); }

    public static Text Txt(string name, Transform p, string text = "")
    {
        var t = Add<Text>(name, p);
        t.text = text;
        return t;
    }

    /// <summary>A button calling a; with a == null it takes no action (a gray one is not interactable).</summary>
    public static Button Btn(string name, Transform p, Action a)
    {
        var b = With<Button>(Img(name, p));
        if (a != null) b.onClick.AddListener(() => a());
        else b.interactable = false;
        return b;
    }

    public static Toggle Tgl(string name, Transform p, Action a)
    {
        var t = With<Toggle>(Img(name, p));
        if (a != null) t.onValueChanged.AddListener(v => a());
        return t;
    }

    /// <summary>A window: the component on a root, a tinted background and the panel (handed to
    /// anims to set) with its title and buttons.</summary>
    public static T Win<T>(Transform p, string title, Action<T, UIElement, UIElement> anims, params (string name, Action<T> a)[] buttons) where T : Component
    {
        var w = Add<T>(typeof(T).Name, p);
        var bg = Anim("Bg", w.transform);
        var win = Anim("Window", w.transform);
        anims(w, bg, win);
        Txt("Title", win.transform, title);
        foreach (var b in buttons) { var a = b.a; Btn(b.name, win.transform, () => a(w)); }
        return w;
    }

    /// <summary>Every serialized reference field left null on root's components (and its children's)
    /// gets a blank placeholder named after the field.</summary>
    public static void FillEmpty(GameObject root)
    {
        foreach (var c in root.GetComponentsInChildren<Component>(true)) Fill(c);
    }

    static void Fill(Component c)
    {
        if (c == null || c is Transform) return;
        for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                var ft = f.FieldType;
                if (!typeof(UnityEngine.Object).IsAssignableFrom(ft) || ft.IsAbstract && !typeof(Component).IsAssignableFrom(ft)) continue;
                var cur = f.GetValue(c) as UnityEngine.Object;
                if (cur != null) continue;
                f.SetValue(c, Blank(ft, f.Name, c.transform));
            }
    }

    static UnityEngine.Object Blank(Type ft, string name, Transform parent)
    {
        if (ft == typeof(GameObject)) return Obj(name, parent);
        if (typeof(Component).IsAssignableFrom(ft))
        {
            var go = Obj(name, parent);
            if (ft.IsAbstract || ft == typeof(Transform) || ft == typeof(RectTransform) || ft == typeof(Component)) return go.transform;
            // a blank game script stays inactive, so it never claims a singleton
            if (typeof(MonoBehaviour).IsAssignableFrom(ft) && ft.Namespace == null) go.SetActive(false);
            return (Component)AddT.MakeGenericMethod(ft).Invoke(go, null);
        }
        if (ft.IsAbstract) return null;
        var ctor = ft.GetConstructors().OrderBy(k => k.GetParameters().Length).FirstOrDefault();
        if (ctor == null) return null;
        var o = (UnityEngine.Object)ctor.Invoke(ctor.GetParameters().Select(q => q.ParameterType.IsValueType ? Activator.CreateInstance(q.ParameterType) : null).ToArray());
        o.name = name;
        return o;
    }

    static readonly MethodInfo AddT = Array.Find(typeof(GameObject).GetMethods(), m => m.Name == "AddComponent" && m.IsGenericMethod);
}
