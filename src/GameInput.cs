/*
 * Copies the joystick's direction each frame into Direction for other components to read.
 */
using UnityEngine;

public class GameInput : MonoBehaviour
{
    public Joystick InputJoystick;
    public Vector2 Direction;
    
    private bool IsPressed;
    
    private Vector3 LastMousePosition;
    
    private void Update()
    {
        Direction = InputJoystick.Direction;
    }
}
