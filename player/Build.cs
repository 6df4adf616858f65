using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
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

    public static void OnClick(Button b, UnityAction a) { b.onClick.AddListener(a); }

    public static void OnToggle(Toggle t, UnityAction<bool> a) { t.onValueChanged.AddListener(a); }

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
