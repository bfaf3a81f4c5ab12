/*
 * Rotates Target around its Y axis as the pointer is dragged, one degree per pixel, opposite to
 * the horizontal drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CustomizationRotator : MonoBehaviour, IDragHandler
{
    public Transform Target;

    public void OnDrag(PointerEventData eventData)
    {
        float deltaX = -eventData.delta.x;
        Target.Rotate(0f, deltaX, 0f);
    }
}
