// Stand-in for Unity's UnityEngine.GameObject: components, activation, component lookup and SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public sealed class GameObject : Object
{
    internal readonly List<Component> comps = new List<Component>();
    internal Transform tr;
    internal bool self = true, ddol;

    public GameObject() : this("New Game Object") { }
    public GameObject(string name)
    {
        this.name = name;
        Attach(tr = new Transform());
        Engine.objects.Add(this);
    }
    public GameObject(string name, params Type[] components) : this(name)
    {
        foreach (var t in components) AddComponent(t);
    }

    public Transform transform => tr;
    public GameObject gameObject => this;
    public bool activeSelf => self;
    public bool activeInHierarchy { get { for (var t = tr; t is not null; t = t.parentT) if (!t.go.self) return false; return true; } }

    public void SetActive(bool value)
    {
        if (self == value) return;
        bool was = activeInHierarchy;
        self = value;
        if (was == activeInHierarchy) return;
        if (value) Engine.Activate(this); else Engine.Deactivate(this);
    }

    internal void Attach(Component c)
    {
        c.go = this;
        comps.Add(c);
        if (c is MonoBehaviour mb) { mb.lcMsgs = Engine.MsgsOf(mb.GetType()); Engine.behaviours.Add(mb); }
        else if (c is Rigidbody rb) Engine.bodies.Add(rb);
    }
    // Unity swaps the Transform for a RectTransform in place: same parent, children and local values.
    internal void ReplaceTransform(Transform nt)
    {
        var old = tr;
        nt.CopyFrom(old);
        nt.parentT = old.parentT;
        if (old.parentT is not null) old.parentT.children[old.parentT.children.IndexOf(old)] = nt;
        nt.children = old.children;
        foreach (var ch in nt.children) ch.parentT = nt;
        old.children = new List<Transform>();
        old.parentT = null;
        old.destroyed = true;
        nt.go = this;
        comps[comps.IndexOf(old)] = nt;
        tr = nt;
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type componentType)
    {
        if (typeof(Transform).IsAssignableFrom(componentType))
        {
            if (componentType == typeof(RectTransform) && !(tr is RectTransform)) ReplaceTransform(new RectTransform());
            return componentType.IsInstanceOfType(tr) ? tr : null;
        }
        foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                if (rt != null && !rt.IsAbstract && GetComponent(rt) is null) AddComponent(rt);
        var c = (Component)Activator.CreateInstance(componentType, true);
        Engine.Fill(c, 0);
        Attach(c);
        if (c is MonoBehaviour mb && Engine.building == 0 && activeInHierarchy)
        {
            mb.lcAwoken = true;
            Engine.Call(mb, mb.lcMsgs.Awake);
            if (mb.enabled && !mb.destroyed && activeInHierarchy) Engine.Enable(mb);
        }
        return c;
    }

    public T GetComponent<T>() { foreach (var c in comps) if (c is T x) return x; return default; }
    public Component GetComponent(Type type) { foreach (var c in comps) if (type.IsInstanceOfType(c)) return c; return null; }
    public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in comps) if (c is T x) l.Add(x); return l.ToArray(); }
    // Without includeInactive, only objects active in the hierarchy are searched (GetComponent itself sees inactive ones).
    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        var l = new List<T>();
        Collect(this, l, includeInactive, activeInHierarchy, true);
        return l.Count > 0 ? l[0] : default;
    }
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var l = new List<T>();
        Collect(this, l, includeInactive, activeInHierarchy, false);
        return l.ToArray();
    }
    static bool Collect<T>(GameObject g, List<T> l, bool inc, bool active, bool first)
    {
        if (!inc && !active) return false;
        foreach (var c in g.comps) if (c is T x) { l.Add(x); if (first) return true; }
        foreach (var ch in g.tr.children)
            if (Collect(ch.go, l, inc, active && ch.go.self, first)) return true;
        return false;
    }
    public T GetComponentInParent<T>(bool includeInactive = false)
    {
        for (var t = tr; t is not null; t = t.parentT)
            if (includeInactive || t.go.activeInHierarchy)
                foreach (var c in t.go.comps) if (c is T x) return x;
        return default;
    }

    // Calls the method (public or not, with the value or no argument) on every enabled MonoBehaviour of this object.
    public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.DontRequireReceiver);
    public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
    public void SendMessage(string methodName, object value, SendMessageOptions options)
    {
        bool any = false;
        foreach (var c in comps.ToArray())
        {
            // This stub skips disabled behaviours and never checks whether the object is active,
            // while Unity also calls disabled MonoBehaviours but sends nothing to an inactive
            // object.
            if (!(c is MonoBehaviour mb) || !mb.enabled || mb.destroyed) continue;
            var m = Engine.FindMessage(mb.GetType(), methodName, value);
            if (m == null) continue;
            any = true;
            try { m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null); }
            catch (Exception e) { Debug.LogException(e); }
        }
        if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
    }
}
