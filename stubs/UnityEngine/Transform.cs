// Stand-in for Unity's UnityEngine.Transform and RectTransform: a real parent/child hierarchy with local and world TRS.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public enum Space { World, Self }

public class Transform : Component, IEnumerable
{
    internal Transform parentT;
    internal List<Transform> children = new List<Transform>();
    internal Vector3 lp, ls = Vector3.one;
    internal Quaternion lr = Quaternion.identity;

    public Vector3 localPosition { get => lp; set => lp = value; }
    public Quaternion localRotation { get => lr; set => lr = value; }
    public Vector3 localScale { get => ls; set => ls = value; }
    public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
    public Vector3 position { get => parentT is null ? lp : parentT.TransformPoint(lp); set => lp = parentT is null ? value : parentT.InverseTransformPoint(value); }
    public Quaternion rotation { get => parentT is null ? lr : parentT.rotation * lr; set => lr = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
    public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
    public Vector3 lossyScale => parentT is null ? ls : Vector3.Scale(parentT.lossyScale, ls);
    public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
    public Vector3 right => rotation * Vector3.right;
    public Vector3 up => rotation * Vector3.up;

    public Transform parent { get => parentT; set => SetParent(value, true); }
    public Transform root { get { var t = this; while (t.parentT is not null) t = t.parentT; return t; } }
    public int childCount => children.Count;
    /// <summary>
    /// An index out of range throws the list's ArgumentOutOfRangeException, whereas Unity throws a
    /// UnityException.
    /// </summary>
    public Transform GetChild(int index) => children[index];
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

    public void SetParent(Transform p) => SetParent(p, true);
    public void SetParent(Transform p, bool worldPositionStays)
    {
        if (ReferenceEquals(p, parentT)) return;
        for (var a = p; a is not null; a = a.parentT) if (ReferenceEquals(a, this)) return;
        bool was = go.activeInHierarchy;
        Vector3 wp = position, wsc = lossyScale;
        Quaternion wr = rotation;
        Link(p);
        if (worldPositionStays)
        {
            position = wp;
            rotation = wr;
            ls = p is null ? wsc : Vector3.DivSafe(wsc, p.lossyScale);
        }
        bool now = go.activeInHierarchy;
        if (was != now) { if (now) Engine.Activate(go); else Engine.Deactivate(go); }
    }
    internal void Link(Transform p)
    {
        parentT?.children.Remove(this);
        parentT = p;
        p?.children.Add(this);
    }
    internal virtual void CopyFrom(Transform s) { lp = s.lp; lr = s.lr; ls = s.ls; }

    public Vector3 TransformPoint(Vector3 p)
    {
        var q = lr * Vector3.Scale(ls, p) + lp;
        return parentT is null ? q : parentT.TransformPoint(q);
    }
    public Vector3 InverseTransformPoint(Vector3 p)
    {
        var q = parentT is null ? p : parentT.InverseTransformPoint(p);
        return Vector3.DivSafe(Quaternion.Inverse(lr) * (q - lp), ls);
    }
    public Vector3 TransformDirection(Vector3 d) => rotation * d;

    public void Translate(Vector3 translation, Space relativeTo = Space.Self) => position += relativeTo == Space.World ? translation : TransformDirection(translation);
    public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Rot(Quaternion.Euler(eulers), relativeTo);
    public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Rot(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo);
    public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Rot(Quaternion.AngleAxis(angle, axis), relativeTo);
    void Rot(Quaternion q, Space s)
    {
        if (s == Space.Self) lr = (lr * q).normalized;
        else rotation = (q * rotation).normalized;
    }
    public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
    public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
    public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
    public void LookAt(Vector3 worldPosition, Vector3 worldUp)
    {
        var d = worldPosition - position;
        if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
    }
}

public sealed class RectTransform : Transform
{
    internal Vector2 size = new Vector2(100, 100), piv = new Vector2(0.5f, 0.5f), amin = new Vector2(0.5f, 0.5f), amax = new Vector2(0.5f, 0.5f);

    public Vector2 sizeDelta { get => size; set => size = value; }
    public Vector2 pivot { get => piv; set => piv = value; }
    public Vector2 anchorMin { get => amin; set => amin = value; }
    public Vector2 anchorMax { get => amax; set => amax = value; }
    // Simplified: the rect's size is sizeDelta, whatever the anchors.
    public Rect rect => new Rect(-piv.x * size.x, -piv.y * size.y, size.x, size.y);
    // The pivot's offset from the anchor reference point (between the anchors, placed by the pivot) in the parent's rect.
    public Vector2 anchoredPosition { get => (Vector2)lp - AnchorRef(); set { var r = AnchorRef(); lp = new Vector3(r.x + value.x, r.y + value.y, lp.z); } }
    Vector2 AnchorRef()
    {
        if (!(parentT is RectTransform p)) return Vector2.zero;
        var r = p.rect;
        return new Vector2(r.x + (amin.x + (amax.x - amin.x) * piv.x) * r.width, r.y + (amin.y + (amax.y - amin.y) * piv.y) * r.height);
    }
    // Bottom-left, top-left, top-right, bottom-right, in world space.
    public void GetWorldCorners(Vector3[] c)
    {
        var r = rect;
        c[0] = TransformPoint(new Vector3(r.xMin, r.yMin)); c[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
        c[2] = TransformPoint(new Vector3(r.xMax, r.yMax)); c[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
    }
    internal override void CopyFrom(Transform s)
    {
        base.CopyFrom(s);
        if (s is RectTransform r) { size = r.size; piv = r.piv; amin = r.amin; amax = r.amax; }
    }
}
