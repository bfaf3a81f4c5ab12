/*
 * Moves the object on the XZ plane from the joystick axes and faces it along the movement.
 */
using UnityEngine;

public class Player3DExample : MonoBehaviour
{
    public Joystick joystick;

    public float moveSpeed = 8;

    private void Update()
    {
        var direction = Vector3.right * joystick.Horizontal + Vector3.forward * joystick.Vertical;

        // A centred stick leaves both position and facing unchanged.
        if (direction != Vector3.zero)
        {
            transform.rotation = Quaternion.LookRotation(direction);
            transform.Translate(direction * moveSpeed * Time.deltaTime, Space.World);
        }
    }
}
