/*
 * Wakes its Rigidbody every frame the body is found sleeping. If no Rigidbody was found at Start,
 * it tries to find one again each frame.
 */
using UnityEngine;

public class NeverSleep : MonoBehaviour
{
    private Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void Update()
    {
        if (rb != null)
        {
            if (rb.IsSleeping())
            {
                rb.WakeUp();
            }
        } else
        {
            rb = GetComponent<Rigidbody>();
        }
    }
}
