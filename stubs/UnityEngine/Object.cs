// Stand-in for Unity's UnityEngine.Object and ScriptableObject: names, Unity's null semantics, Instantiate, Destroy, Find.
using System;

namespace UnityEngine;

public class Object
{
    static int nextId;
    internal readonly int id = ++nextId;
    internal bool destroyed;
    string objName = "";

    public virtual string name { get => objName; set => objName = value; }
    internal virtual bool Alive => !destroyed;
    public override string ToString() => name + " (" + GetType().FullName + ")";
    public override int GetHashCode() => id;
    public override bool Equals(object other) => other is Object o ? this == o : other is null && !Alive;
    // Destroyed objects (and never-attached components) compare equal to null.
    public static bool operator ==(Object a, Object b) => a is null ? b is null || !b.Alive : b is null ? !a.Alive : ReferenceEquals(a, b);
    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => o is not null && o.Alive;

    public static Object Instantiate(Object original) => Engine.Clone(original, null, false, null, null);
    public static Object Instantiate(Object original, Transform parent) => Engine.Clone(original, parent, false, null, null);
    public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Engine.Clone(original, parent, instantiateInWorldSpace, null, null);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, null, true, position, rotation);
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Engine.Clone(original, parent, true, position, rotation);
    public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, false, null, null);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, false, null, null);
    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Engine.Clone(original, parent, worldPositionStays, null, null);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, true, position, rotation);
    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Clone(original, parent, true, position, rotation);

    // Deferred: the object goes after the current phase (fixed step, Update + coroutines, or end of frame).
    public static void Destroy(Object obj)
    {
        if (obj is null) return;
        Engine.destroyQueue.Add(obj);
    }
    public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);

    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject ?? (target as Component)?.go;
        if (go is null) return;
        if (go.tr.parentT is not null) Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
        else go.ddol = true;
    }

    // Over objects active in the hierarchy (the loaded scene and DontDestroyOnLoad ones), in creation order.
    public static T FindObjectOfType<T>() where T : Object { var l = Engine.FindAll(typeof(T), true); return l.Count > 0 ? (T)l[0] : null; }
    public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindAll(typeof(T), false).ConvertAll(o => (T)o).ToArray();
}

public class ScriptableObject : Object
{
    public static T CreateInstance<T>() where T : ScriptableObject
    {
        var so = (T)Activator.CreateInstance(typeof(T), true);
        Engine.Fill(so, 0);
        return so;
    }
}
