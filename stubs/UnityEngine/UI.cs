// Stand-in for Unity's UnityEngine.UI (uGUI) components: Graphic, Image, Text, Selectable, Button, Toggle, InputField, HorizontalLayoutGroup.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public abstract class Graphic : UIBehaviour
{
    [SerializeField] Color m_Color = Color.white;
    public virtual Color color { get => m_Color; set => m_Color = value; }
    public RectTransform rectTransform => transform as RectTransform;
}
public abstract class MaskableGraphic : Graphic { }

public class Image : MaskableGraphic
{
    [SerializeField] Sprite m_Sprite;
    [SerializeField] float m_FillAmount = 1;
    public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
    public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
}

public class Text : MaskableGraphic
{
    [SerializeField] string m_Text = "";
    public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
}

public class Selectable : UIBehaviour
{
    [SerializeField] bool m_Interactable = true;
    [SerializeField] Graphic m_TargetGraphic;
    public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }
}

public class Button : Selectable
{
    [Serializable] public class ButtonClickedEvent : UnityEvent { }
    [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
    /// <summary>
    /// Nothing here raises onClick, whereas Unity's Button raises it on a click or submit.
    /// </summary>
    public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
}

public class Toggle : Selectable
{
    [Serializable] public class ToggleEvent : UnityEvent<bool> { }
    public ToggleEvent onValueChanged = new ToggleEvent();
    public Graphic graphic;
    [SerializeField] bool m_IsOn;
    // Setting a different value raises onValueChanged.
    public bool isOn
    {
        get => m_IsOn;
        // graphic is left as it is, while Unity's Toggle fades it in or out.
        set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
    }
}

public class InputField : Selectable
{
    [Serializable] public class OnChangeEvent : UnityEvent<string> { }
    [SerializeField] string m_Text = "";
    [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
    [field: SerializeField] public Text textComponent { get; set; }
    public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
    // Setting the text also shows it in textComponent and raises onValueChanged when it changed.
    public string text
    {
        get => m_Text;
        set
        {
            value ??= "";
            if (m_Text == value) return;
            m_Text = value;
            if (textComponent != null) textComponent.text = value;
            m_OnValueChanged.Invoke(value);
        }
    }
}

[RequireComponent(typeof(RectTransform))]
public abstract class LayoutGroup : UIBehaviour { }
/// <summary>
/// This lays nothing out, whereas Unity's places the child rects side by side.
/// </summary>
public class HorizontalLayoutGroup : LayoutGroup { }
