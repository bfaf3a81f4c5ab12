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
        // The factor of fixedDeltaTime times 60 matches the base strength at a 60 Hz physics step.
        Vector3 gravity = globalGravity * gravityScale * Vector3.up * (Time.fixedDeltaTime * 60);
        m_rb.AddForce(gravity, ForceMode.Acceleration);  
    }
}
