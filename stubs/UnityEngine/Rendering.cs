// Stand-in for Unity's rendering side (nothing is drawn): Camera projection, Canvas, RectTransformUtility, renderers, Material, Texture2D, Sprite.
using System;

namespace UnityEngine;

public class Camera : Behaviour
{
    [field: SerializeField] public float fieldOfView { get; set; } = 60;
    [SerializeField] float m_Aspect = -1;
    public float aspect { get => m_Aspect > 0 ? m_Aspect : (float)Screen.width / Screen.height; set => m_Aspect = value; }
    public Vector3 WorldToViewportPoint(Vector3 position)
    {
        var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
        float sy = v.z * MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), sx = sy * aspect;
        return new Vector3(0.5f + 0.5f * v.x / sx, 0.5f + 0.5f * v.y / sy, v.z);
    }
    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        var p = WorldToViewportPoint(position);
        return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
    }
}

[RequireComponent(typeof(RectTransform))]
public class Canvas : Behaviour
{
    // The topmost Canvas among this one and its parents.
    public Canvas rootCanvas
    {
        get
        {
            Canvas r = this;
            for (var t = transform.parentT; t is not null; t = t.parentT) { var c = t.go.GetComponent<Canvas>(); if (c is not null) r = c; }
            return r;
        }
    }
}

public static class RectTransformUtility
{
    // A null camera is an overlay canvas: world units are screen pixels.
    public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
}

public class Renderer : Component
{
    [SerializeField] bool m_Enabled = true;
    [SerializeField] Material m_Material;
    bool instanced;
    public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    // As in Unity, .material gives this renderer its own copy of the shared material.
    public Material material
    {
        get { if (!instanced) { m_Material = m_Material is null ? new Material() : new Material(m_Material); instanced = true; } return m_Material; }
        set { m_Material = value; instanced = true; }
    }
}
public class TrailRenderer : Renderer
{
    [field: SerializeField] public bool emitting { get; set; } = true;
    [field: SerializeField] public float widthMultiplier { get; set; } = 1;
    [field: SerializeField] public float time { get; set; } = 5;
}

public class Material : Object
{
    internal Material() { }
    public Material(Material source) { name = source.name; color = source.color; }
    [field: SerializeField] public Color color { get; set; } = Color.white;
}

public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, BGRA32 = 14 }

public class Texture : Object
{
    public virtual int width => 0;
    public virtual int height => 0;
}
public class Texture2D : Texture
{
    [SerializeField] Color[] px;
    [SerializeField] int w, h;
    [SerializeField] TextureFormat fmt;
    Texture2D() { }
    public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
    /// <summary>
    /// mipChain is ignored here, and no mip levels are made.
    /// </summary>
    public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
    {
        w = width; h = height; fmt = textureFormat;
        px = new Color[Math.Max(0, width * height)];
    }
    public override int width => w;
    public override int height => h;
    public TextureFormat format => fmt;
    /// <summary>
    /// An out-of-range coordinate is always clamped, while Unity clamps or repeats it by the
    /// texture's wrap mode.
    /// </summary>
    public Color GetPixel(int x, int y) => px.Length == 0 ? default : px[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)];
    public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) px[y * w + x] = color; }
    public void Apply(bool updateMipmaps = true, bool makeNoLongerReadable = false) { }
}

public class Sprite : Object { }
