// Stand-in for the Joystick Pack asset: the base Joystick that FixedJoystick and FloatingJoystick derive from.
// The derived classes turn pointer events into inputVector; the base exposes it as Horizontal, Vertical and
// Direction, and ClampJoystick keeps only the axes the axis option allows.
using UnityEngine;
using UnityEngine.EventSystems;

public enum AxisOptions { Both, Horizontal, Vertical }

public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    [Header("Options")]
    [Range(0f, 2f)] public float handleLimit = 1f;
    public AxisOptions axisOptions = AxisOptions.Both;

    [Header("Components")]
    public RectTransform background;
    public RectTransform handle;

    protected Vector2 inputVector = Vector2.zero;

    public float Horizontal { get { return inputVector.x; } }
    public float Vertical { get { return inputVector.y; } }
    public Vector2 Direction { get { return new Vector2(Horizontal, Vertical); } }

    public virtual void OnPointerDown(PointerEventData eventData) { }
    public virtual void OnDrag(PointerEventData eventData) { }
    public virtual void OnPointerUp(PointerEventData eventData) { }

    /// <summary>Zeroes the axis the axis option leaves out.</summary>
    protected void ClampJoystick()
    {
        if (axisOptions == AxisOptions.Horizontal)
            inputVector = new Vector2(inputVector.x, 0f);
        if (axisOptions == AxisOptions.Vertical)
            inputVector = new Vector2(0f, inputVector.y);
    }
}
