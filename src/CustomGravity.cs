using UnityEngine;

/// <summary>
/// Replaces built-in gravity with a per-object scaled one. globalGravity is static and shared by
/// every instance.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class CustomGravity : MonoBehaviour
{
    public float gravityScale = 1.0f;

    public static float globalGravity = -9.81f;

    Rigidbody m_rb;

    void OnEnable() {
        m_rb = GetComponent<Rigidbody>();
        m_rb.useGravity = false;
    }

    void FixedUpdate() {
        // ForceMode.Acceleration already scales by the physics step, so the strength is the same at any rate.
        Vector3 gravity = globalGravity * gravityScale * Vector3.up;
        m_rb.AddForce(gravity, ForceMode.Acceleration);  
    }
}
