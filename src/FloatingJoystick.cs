/*
 * Shows the joystick background wherever the pointer goes down and turns the drag offset from that
 * center into an input vector. When the pointer goes past the radius, the center is dragged along
 * behind it. Releasing hides the background and zeroes the input.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FloatingJoystick : Joystick
{
    Vector2 joystickCenter = Vector2.zero;

    void Start()
    {
        background.gameObject.SetActive(false);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        Vector2 direction = eventData.position - joystickCenter;
        float radius = background.sizeDelta.x / 2f;

        inputVector = (direction.magnitude > radius) ? direction.normalized : direction / radius; 
        
        // Distance past the edge. A positive value moves the center toward the pointer by that
        // excess, so the pointer stays exactly one radius away: with radius 100, a pointer 130
        // away shifts the center by 30.
        float distance = direction.magnitude - radius;

        if (distance > 0)
        {
            joystickCenter = joystickCenter + direction.normalized * distance;
        }

        ClampJoystick();        
        handle.anchoredPosition = (inputVector * background.sizeDelta.x / 2f) * handleLimit;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        background.gameObject.SetActive(true);
        background.position = eventData.position;
        // The handle is recentred here, not on release.
        handle.anchoredPosition = Vector2.zero;
        joystickCenter = eventData.position;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        background.gameObject.SetActive(false);
        inputVector = Vector2.zero; 
    }
}
