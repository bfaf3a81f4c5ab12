// Stand-in for Unity's UnityEngine.EventSystems: UIBehaviour, EventSystem, pointer event data and the handler interfaces.
namespace UnityEngine.EventSystems;

public abstract class UIBehaviour : MonoBehaviour
{
    protected virtual void OnEnable() { }
    protected virtual void OnDisable() { }
}

public class EventSystem : UIBehaviour
{
    public static EventSystem current { get; set; }
    protected override void OnEnable() { if (current == null) current = this; }
    /// <summary>
    /// Disabling the current system leaves current null in this stub, while Unity then makes
    /// another enabled EventSystem current if one exists.
    /// </summary>
    protected override void OnDisable() { if (ReferenceEquals(current, this)) current = null; }
}

public interface IEventSystemHandler { }
public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }

public class BaseEventData
{
    public BaseEventData(EventSystem eventSystem) { }
    public bool used { get; private set; }
    public void Use() => used = true;
}
public class PointerEventData : BaseEventData
{
    public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    public Vector2 position { get; set; }
    public Vector2 delta { get; set; }
}
