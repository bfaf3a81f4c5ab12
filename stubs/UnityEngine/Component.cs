// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour: the scripting base classes.
using System;
using System.Collections;

namespace UnityEngine;

public class Component : Object
{
    internal GameObject go;
    public GameObject gameObject => go;
    public Transform transform => go?.tr;
    public override string name { get => go?.name; set { if (go is not null) go.name = value; } }
    // A component made with `new` and never added to an object is null to scripts, as in Unity.
    internal override bool Alive => !destroyed && go is not null;

    public T GetComponent<T>() => go.GetComponent<T>();
    public Component GetComponent(Type type) => go.GetComponent(type);
    public T[] GetComponents<T>() => go.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
    public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
    public void SendMessage(string methodName, object value, SendMessageOptions options) => go.SendMessage(methodName, value, options);
}

public class Behaviour : Component
{
    [SerializeField] bool m_Enabled = true;
    public bool enabled
    {
        get => m_Enabled;
        set
        {
            if (m_Enabled == value) return;
            m_Enabled = value;
            if (this is MonoBehaviour mb && mb.lcAwoken && Engine.building == 0 && Alive && go.activeInHierarchy)
            {
                if (value) Engine.Enable(mb); else Engine.Disable(mb);
            }
        }
    }
    public bool isActiveAndEnabled => m_Enabled && Alive && go.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    internal bool lcAwoken, lcRunning, lcStarted;
    internal Msgs lcMsgs;

    public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
    public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
    public void StopAllCoroutines() => Coroutines.Stop(this);
}
