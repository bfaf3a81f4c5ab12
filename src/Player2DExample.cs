/*
 * Moves the object in the XY plane from the joystick axes, faster the further the stick is pushed,
 * and turns it to face the movement.
 */
using UnityEngine;

public class Player2DExample : MonoBehaviour
{
    public Joystick joystick;

    public float moveSpeed = 8;

    private void Update()
    {
        var direction = Vector3.right * joystick.Horizontal + Vector3.up * joystick.Vertical;

        if (direction != Vector3.zero)
        {
            // With forward fixed to Z, LookRotation points the object's up axis along the
            // movement.
            transform.rotation = Quaternion.LookRotation(Vector3.forward, direction);
            transform.Translate(direction * moveSpeed * Time.deltaTime, Space.World);
        }
    }
}
