/*
 * Turns this object toward Target every frame, and uses the game camera when no Target is set.
 */
using UnityEngine;

public class FacedTo : MonoBehaviour
{
    public Transform Target;

    void Start()
    {
        if(Target == null)
        {
            Target = GameManager.Instance.GameCamera.transform;
        }
    }

    void Update()
    {
        if(Target != null)
        {
            // World down is passed as the up hint, so the object's local up turns toward world
            // down.
            transform.LookAt(Target.position, Vector3.down);
        }
    }
}
