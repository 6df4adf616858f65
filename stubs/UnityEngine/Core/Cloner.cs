// Plain stand-in for the Unity engine: Instantiate's copying of hierarchies and assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>Copies a GameObject hierarchy (components with their serialized fields, references into the copy
    /// remapped) or an asset. Game types copy public/[SerializeField] fields; engine types copy all their fields.</summary>
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object orig, Transform parent, bool worldStays, Vector3? pos, Quaternion rot)
        {
            if (!orig) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(orig is GameObject) && !(orig is Component))
            {
                var a = New(orig.GetType());
                CopyFields(orig, a, map);
                a.name = orig.name + "(Clone)";
                return a;
            }
            var src = orig as GameObject ?? ((Component)orig).gameObject;
            GameObject copy;
            EngineHost.defer++;
            try
            {
                copy = Shell(src, map);
                foreach (var kv in new List<KeyValuePair<object, object>>(map))
                    if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map);
                copy.name = src.name + "(Clone)";
                Transform t = copy.transform, st = src.transform;
                if (parent != null) t.SetParent(parent, false);
                if (pos.HasValue) { t.position = pos.Value; t.rotation = rot; }
                else if (parent == null || worldStays) { t.position = st.position; t.rotation = st.rotation; }
            }
            finally { EngineHost.defer--; }
            EngineHost.Refresh(copy);
            return orig is GameObject ? copy : (Object)map[orig];
        }

        static GameObject Shell(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { layer = src.layer, tag = src.tag, self = src.self };
            RectTransform t = go.transform, s = src.transform;
            map[src] = go; map[s] = t;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            t.sizeDelta = s.sizeDelta;
            foreach (var c in src.comps)
                if (!(c is Transform) && !c.dead)
                {
                    var n = go.Attach(c.GetType());
                    map[c] = n;
                    if (c is Behaviour b) ((Behaviour)n).en = b.en;
                }
            foreach (var ch in s.children)
            {
                var cc = Shell(ch.gameObject, map).transform;
                cc.par = t; t.children.Add(cc);
            }
            return go;
        }

        static Object New(Type t) => (Object)(t.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t));

        static bool Core(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject);

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && !Core(t); t = t.BaseType)
            {
                bool game = t.Assembly != engine;
                foreach (var f in t.GetFields(Fields))
                {
                    if (game && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !f.IsPublic && !f.IsDefined(typeof(SerializeField)) || !Serializable(f.FieldType))) continue;
                    f.SetValue(dst, Copy(f.GetValue(src), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == engine);
        }

        /// <summary>A value copy: objects of the copied hierarchy remapped, other engine objects kept, arrays,
        /// lists and serializable classes copied, delegates kept.</summary>
        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (map.TryGetValue(v, out var seen)) return seen;
            if (v is Delegate) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var x in l) nl.Add(Copy(x, map));
                return nl;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != engine) return v;
            var n = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
            map[v] = n;
            CopyFields(v, n, map);
            return n;
        }
    }
}
