// Stand-in for Unity's native engine core: object registry, activation and messages, destruction, Instantiate's copy, the serializer's defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine;

/// <summary>
/// Only these eight messages are cached per type. Unity's engine also calls others on its own, such
/// as OnValidate in the editor and OnApplicationQuit, and no lookup here covers them.
/// </summary>
internal sealed class Msgs { public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy; }

internal static class Engine
{
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
    internal static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
    internal static readonly List<Object> destroyQueue = new List<Object>();
    internal static int building;
    internal static string pendingScene;
    const BindingFlags Decl = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    // ---- messages, found by name (public or private, most derived first) and cached per type ----
    static readonly Dictionary<Type, Msgs> msgCache = new Dictionary<Type, Msgs>();
    static readonly Dictionary<(Type, string, Type), MethodInfo> sendCache = new Dictionary<(Type, string, Type), MethodInfo>();

    static MethodInfo Method(Type t, string name) => FindMessage(t, name, null, true);
    internal static Msgs MsgsOf(Type t)
    {
        if (!msgCache.TryGetValue(t, out var m))
            msgCache[t] = m = new Msgs
            {
                Awake = Method(t, "Awake"), OnEnable = Method(t, "OnEnable"), Start = Method(t, "Start"), Update = Method(t, "Update"),
                FixedUpdate = Method(t, "FixedUpdate"), LateUpdate = Method(t, "LateUpdate"), OnDisable = Method(t, "OnDisable"), OnDestroy = Method(t, "OnDestroy"),
            };
        return m;
    }
    internal static MethodInfo FindMessage(Type t, string name, object value, bool noArgs = false)
    {
        var key = (t, name, noArgs ? typeof(void) : value?.GetType());
        if (sendCache.TryGetValue(key, out var best)) return best;
        for (var b = t; b != null && b != typeof(MonoBehaviour) && best == null; b = b.BaseType)
            foreach (var m in b.GetMethods(Decl))
            {
                if (m.Name != name || m.IsGenericMethodDefinition) continue;
                var ps = m.GetParameters();
                if (!noArgs && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { best = m; break; }
                if (ps.Length == 0) best ??= m;
            }
        return sendCache[key] = best;
    }
    // Calls a message; an exception is logged and the loop goes on. A Start returning IEnumerator runs as a coroutine.
    internal static void Call(MonoBehaviour mb, MethodInfo m)
    {
        if (m == null) return;
        try { if (m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator e && mb.isActiveAndEnabled) mb.StartCoroutine(e); }
        catch (Exception e) { Debug.LogException(e); }
    }

    // ---- activation ----
    // Awake (once) and OnEnable to each component of an object that became active in the hierarchy, then its children.
    // If an Awake deactivates the object, the rest wait until it is active again.
    internal static void Activate(GameObject go)
    {
        if (building > 0 || !Wake(go)) return;
        foreach (var ch in go.tr.children.ToArray())
            if (go.activeInHierarchy && ch.go.self && ReferenceEquals(ch.parentT, go.tr)) Activate(ch.go);
    }
    static bool Wake(GameObject go)
    {
        foreach (var c in go.comps.ToArray())
        {
            if (!go.activeInHierarchy) return false;
            if (c.destroyed || !(c is MonoBehaviour mb)) continue;
            if (!mb.lcAwoken)
            {
                mb.lcAwoken = true;
                Call(mb, mb.lcMsgs.Awake);
                if (!go.activeInHierarchy) return false;
            }
            if (mb.enabled && !mb.destroyed) Enable(mb);
        }
        return go.activeInHierarchy;
    }
    internal static void Enable(MonoBehaviour mb)
    {
        if (mb.lcRunning) return;
        mb.lcRunning = true;
        if (!mb.lcStarted) startQueue.Add(mb);
        Call(mb, mb.lcMsgs.OnEnable);
    }
    internal static void Disable(MonoBehaviour mb)
    {
        if (!mb.lcRunning) return;
        mb.lcRunning = false;
        Call(mb, mb.lcMsgs.OnDisable);
    }
    // OnDisable (and coroutines stopped) for an object that left the active hierarchy, and its children.
    internal static void Deactivate(GameObject go)
    {
        foreach (var c in go.comps.ToArray())
            if (c is MonoBehaviour mb) { Coroutines.Stop(mb); Disable(mb); }
        foreach (var ch in go.tr.children.ToArray())
            if (ch.go.self) Deactivate(ch.go);
    }
    internal static void RunStarts()
    {
        while (startQueue.Count > 0)
        {
            var arr = startQueue.ToArray();
            startQueue.Clear();
            foreach (var mb in arr)
                if (!mb.lcStarted && mb.lcRunning && !mb.destroyed) { mb.lcStarted = true; Call(mb, mb.lcMsgs.Start); }
        }
    }
    // 0 FixedUpdate, 1 Update, 2 LateUpdate: to every enabled, started behaviour on an active object.
    internal static void Phase(int which)
    {
        for (int i = 0, n = behaviours.Count; i < n; i++)
        {
            var mb = behaviours[i];
            if (mb.lcRunning && mb.lcStarted && !mb.destroyed)
                Call(mb, which == 0 ? mb.lcMsgs.FixedUpdate : which == 1 ? mb.lcMsgs.Update : mb.lcMsgs.LateUpdate);
        }
    }

    // ---- destruction ----
    internal static void DestroyNow(Object o)
    {
        if (o is null || o.destroyed) return;
        if (o is GameObject go)
        {
            if (go.activeInHierarchy) Deactivate(go);
            DestroyTree(go);
            go.tr.Link(null);
        }
        else if (o is Transform t) Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
        else if (o is Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Coroutines.Stop(mb);
                Disable(mb);
                if (mb.lcAwoken) Call(mb, mb.lcMsgs.OnDestroy);
            }
            // The component is removed even if another component on the object requires it through
            // RequireComponent, while Unity refuses that removal and logs an error.
            c.go?.comps.Remove(c);
            c.destroyed = true;
        }
        else o.destroyed = true;
    }
    static void DestroyTree(GameObject go)
    {
        foreach (var c in go.comps.ToArray())
            if (c is MonoBehaviour mb) { Coroutines.Stop(mb); if (mb.lcAwoken && !mb.destroyed) Call(mb, mb.lcMsgs.OnDestroy); }
        foreach (var ch in go.tr.children.ToArray()) DestroyTree(ch.go);
        foreach (var c in go.comps) c.destroyed = true;
        go.destroyed = true;
    }
    internal static void ProcessDestroys()
    {
        while (destroyQueue.Count > 0)
        {
            var arr = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var o in arr) DestroyNow(o);
        }
    }
    internal static void Compact()
    {
        objects.RemoveAll(o => o.destroyed);
        behaviours.RemoveAll(b => b.destroyed);
        bodies.RemoveAll(b => b.destroyed);
    }

    // ---- scenes ----
    // Destroys the old scene's roots (not DontDestroyOnLoad ones), runs the builder with messages held back,
    // then sends Awake/OnEnable to every active component in creation order.
    internal static void LoadNow(string name)
    {
        pendingScene = null;
        foreach (var go in objects.ToArray())
            if (!go.destroyed && go.tr.parentT is null && !go.ddol) DestroyNow(go);
        Compact();
        SceneManager.active = name;
        building++;
        try { SceneManager.builders[name](); }
        catch (Exception e) { Debug.LogException(e); }
        finally { building--; }
        for (int i = 0; i < objects.Count; i++)
            if (!objects[i].destroyed && objects[i].activeInHierarchy) Wake(objects[i]);
    }
    internal static void Reset()
    {
        foreach (var go in objects) { foreach (var c in go.comps) c.destroyed = true; go.destroyed = true; }
        objects.Clear(); behaviours.Clear(); bodies.Clear(); startQueue.Clear();
        destroyQueue.Clear(); Coroutines.all.Clear();
        pendingScene = null;
        building = 0;
        SceneManager.active = "";
    }
    internal static List<Object> FindAll(Type t, bool first)
    {
        var r = new List<Object>();
        foreach (var go in objects)
        {
            if (go.destroyed || !go.activeInHierarchy) continue;
            if (t.IsInstanceOfType(go)) r.Add(go);
            foreach (var c in go.comps) if (t.IsInstanceOfType(c)) r.Add(c);
            if (first && r.Count > 0) break;
        }
        return r;
    }

    // ---- serialization: which fields Unity's serializer keeps (public or [SerializeField], of a serializable type) ----
    static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
    static readonly Dictionary<Type, bool> serCache = new Dictionary<Type, bool>(), refCache = new Dictionary<Type, bool>();
    static readonly object Skip = new object();

    static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
    static bool IsSer(Type t)
    {
        if (serCache.TryGetValue(t, out var s)) return s;
        serCache[t] = false;
        Type e = t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
        s = e != null ? !e.IsArray && !IsList(e) && IsSer(e)
            : t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t)
              || !t.IsAbstract && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false)
                 && !(t.Namespace ?? "").StartsWith("System") && !typeof(Delegate).IsAssignableFrom(t);
        return serCache[t] = s;
    }
    static List<FieldInfo> SerFields(Type t)
    {
        if (fieldCache.TryGetValue(t, out var l)) return l;
        l = new List<FieldInfo>();
        for (var b = t; b != null && b != typeof(object); b = b.BaseType)
            foreach (var f in b.GetFields(Decl))
                if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSer(f.FieldType)) l.Add(f);
        return fieldCache[t] = l;
    }
    // A struct holding references (other than strings) is copied field by field.
    static bool HasRefs(Type t)
    {
        if (refCache.TryGetValue(t, out var r)) return r;
        refCache[t] = false;
        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            var ft = f.FieldType;
            if (!ft.IsPrimitive && !ft.IsEnum && ft != typeof(string) && (!ft.IsValueType || HasRefs(ft))) { r = true; break; }
        }
        return refCache[t] = r;
    }
    static object NewDefault(Type t, int depth)
    {
        if (t == typeof(string)) return "";
        if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
        // Past a nesting depth of 7, a class field stays null here and CopyValue skips it, while
        // Unity's serializer goes 10 levels deep before it stops.
        if (typeof(Object).IsAssignableFrom(t) || !t.IsClass || depth > 7) return null;
        try { var o = Activator.CreateInstance(t, true); Fill(o, depth + 1); return o; } catch { return null; }
    }
    // What AddComponent's serializer does: null fields get their empty value (UnityEvents and [Serializable] classes new, arrays and lists empty, strings "").
    internal static void Fill(object o, int depth)
    {
        foreach (var f in SerFields(o.GetType()))
        {
            var v = f.GetValue(o);
            if (v is null) { var d = NewDefault(f.FieldType, depth); if (d != null) f.SetValue(o, d); }
            else if (f.FieldType.IsValueType && depth < 7 && HasRefs(f.FieldType)) { Fill(v, depth + 1); f.SetValue(o, v); }
        }
    }
    static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
    {
        foreach (var f in SerFields(src.GetType()))
        {
            var v = CopyValue(f.GetValue(src), f.FieldType, map, depth);
            if (!ReferenceEquals(v, Skip)) f.SetValue(dst, v);
        }
    }
    // Values by value, Object references remapped into the copy, arrays and lists copied, UnityEvents fresh.
    static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth)
    {
        if (v is null) return NewDefault(declared, depth);
        if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
        var t = v.GetType();
        if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType && !HasRefs(t)) return v;
        // Instantiate gives each UnityEvent a new, empty instance here, so listeners set in the
        // inspector are lost. Unity copies those persistent listeners and leaves behind only
        // listeners added with AddListener.
        if (v is UnityEventBase) return Activator.CreateInstance(t, true);
        if (depth > 7) return Skip;
        if (t.IsArray)
        {
            var a = (Array)v;
            var na = Array.CreateInstance(t.GetElementType(), a.Length);
            for (int i = 0; i < a.Length; i++) { var x = CopyValue(a.GetValue(i), t.GetElementType(), map, depth + 1); if (!ReferenceEquals(x, Skip)) na.SetValue(x, i); }
            return na;
        }
        if (IsList(t))
        {
            var nl = (IList)Activator.CreateInstance(t);
            foreach (var x in (IList)v) { var y = CopyValue(x, t.GetGenericArguments()[0], map, depth + 1); nl.Add(ReferenceEquals(y, Skip) ? null : y); }
            return nl;
        }
        if (!IsSer(t)) return Skip;
        var n = Activator.CreateInstance(t, true);
        CopyFields(v, n, map, depth + 1);
        return n;
    }

    // ---- Instantiate: copies the hierarchy, every component and its serialized state; the copy keeps activeSelf ----
    internal static Object Clone(Object orig, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
    {
        if (orig is null) throw new ArgumentException("The Object you want to instantiate is null.");
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        GameObject src = orig as GameObject ?? (orig as Component)?.go;
        if (src is null)
        {
            var copy = (Object)Activator.CreateInstance(orig.GetType(), true);
            CopyFields(orig, map[orig] = copy, map, 0);
            copy.name = orig.name + "(Clone)";
            return copy;
        }
        var root = CopyTree(src, map);
        root.name = src.name + "(Clone)";
        foreach (var kv in map)
            if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, 0);
        Transform rt = root.tr, st = src.tr;
        if (parent is not null)
        {
            Vector2 ap = st is RectTransform sr ? sr.anchoredPosition : default;
            rt.Link(parent);
            if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
            else if (worldStays) { rt.position = st.position; rt.rotation = st.rotation; rt.ls = Vector3.DivSafe(st.lossyScale, parent.lossyScale); }
            else if (rt is RectTransform r) r.anchoredPosition = ap;
        }
        else
        {
            rt.lp = pos ?? st.position;
            rt.lr = rot ?? st.rotation;
        }
        if (root.activeInHierarchy) Activate(root);
        return orig is GameObject ? root : map[orig];
    }
    static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
    {
        var go = new GameObject(src.name) { self = src.self };
        map[src] = go;
        foreach (var c in src.comps)
        {
            if (c is Transform t)
            {
                if (t is RectTransform) go.ReplaceTransform(new RectTransform());
                go.tr.CopyFrom(t);
                map[t] = go.tr;
            }
            else go.Attach((Component)(map[c] = (Component)Activator.CreateInstance(c.GetType(), true)));
        }
        foreach (var ch in src.tr.children) CopyTree(ch.go, map).tr.Link(go.tr);
        return go;
    }
}
