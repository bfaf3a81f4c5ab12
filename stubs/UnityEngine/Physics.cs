// Stand-in for Unity's physics: Rigidbody (moves by its velocity each step, damped by its drag; no solver), colliders, joints (settings only), Collision.
using System;

namespace UnityEngine;

public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
[Flags]
public enum RigidbodyConstraints
{
    None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
    FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
}

public class Rigidbody : Component
{
    Vector3 v, av;
    [SerializeField] float m_Mass = 1, m_Drag;
    [SerializeField] bool m_IsKinematic, m_UseGravity = true;
    [SerializeField] RigidbodyConstraints m_Constraints;
    [SerializeField] RigidbodyInterpolation m_Interpolate;

    public Vector3 velocity { get => v; set => v = value; }
    public Vector3 angularVelocity { get => av; set => av = value; }
    public float mass { get => m_Mass; set => m_Mass = value; }
    public float drag { get => m_Drag; set => m_Drag = value; }
    public bool isKinematic { get => m_IsKinematic; set => m_IsKinematic = value; }
    public bool useGravity { get => m_UseGravity; set => m_UseGravity = value; }
    public RigidbodyConstraints constraints { get => m_Constraints; set => m_Constraints = value; }
    public RigidbodyInterpolation interpolation { get => m_Interpolate; set => m_Interpolate = value; }
    public Vector3 position { get => transform.position; set => transform.position = value; }
    public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

    public void MovePosition(Vector3 position) => transform.position = position;
    public void MoveRotation(Quaternion rot) => transform.rotation = rot;
    public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);
    public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
    {
        if (m_IsKinematic) return;
        v += mode == ForceMode.Force ? force * (Time.fixedDeltaTime / m_Mass) : mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime
            : mode == ForceMode.Impulse ? force / m_Mass : force;
    }
    /// <summary>
    /// ResetInertiaTensor and WakeUp do nothing, and IsSleeping is always false here. Unity
    /// recomputes the tensor, wakes the body, and reports bodies the engine has put to sleep.
    /// </summary>
    public void ResetInertiaTensor() { }
    public bool IsSleeping() => false;
    public void WakeUp() { }

    // After each FixedUpdate pass: every non-kinematic body on an active object has its velocity damped by its drag
    // (linear: scaled by 1 - drag * dt, not below 0), then moves by velocity * dt (frozen axes excepted).
    internal static void Step(float dt)
    {
        var list = Engine.bodies;
        for (int i = 0, n = list.Count; i < n; i++)
        {
            var b = list[i];
            // No gravity is added here, so useGravity has no effect, and angularVelocity never
            // turns the body. Unity accelerates bodies that use gravity by Physics.gravity and
            // also integrates their angular velocity.
            if (b.destroyed || b.m_IsKinematic || b.v == Vector3.zero || !b.go.activeInHierarchy) continue;
            b.v *= Mathf.Max(0f, 1f - b.m_Drag * dt);
            var d = b.v * dt;
            var c = b.m_Constraints;
            if ((c & RigidbodyConstraints.FreezePositionX) != 0) d.x = 0;
            if ((c & RigidbodyConstraints.FreezePositionY) != 0) d.y = 0;
            if ((c & RigidbodyConstraints.FreezePositionZ) != 0) d.z = 0;
            b.transform.position += d;
        }
    }
}

public static class Physics
{
    /// <summary>
    /// This does nothing in this stub, whereas in Unity the two colliders then stop colliding.
    /// </summary>
    public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true) { }
}

public class Collider : Component
{
    [SerializeField] bool m_Enabled = true, m_IsTrigger;
    public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
    public Rigidbody attachedRigidbody => go.GetComponentInParent<Rigidbody>(true);
}
public class CapsuleCollider : Collider
{
    [field: SerializeField] public float radius { get; set; } = 0.5f;
    [field: SerializeField] public float height { get; set; } = 2;
    [field: SerializeField] public Vector3 center { get; set; }
}

public struct ContactPoint
{
    public Vector3 point { get; set; }
    public Vector3 normal { get; set; }
}

// Settable, so the host can report a contact.
public class Collision
{
    Rigidbody rb;
    public Collider collider { get; set; }
    public GameObject gameObject => collider?.gameObject;
    public Rigidbody rigidbody { get => rb ?? collider?.attachedRigidbody; set => rb = value; }
    public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
    public Vector3 relativeVelocity { get; set; }
    public Vector3 impulse { get; set; }
}

[Serializable] public struct SoftJointLimit { public float limit; }
[Serializable] public struct SoftJointLimitSpring { public float spring, damper; }

public class Joint : Component
{
    [SerializeField] Rigidbody m_ConnectedBody;
    public Rigidbody connectedBody { get => m_ConnectedBody; set => m_ConnectedBody = value; }
}
public class FixedJoint : Joint { }
public class ConfigurableJoint : Joint
{
    [field: SerializeField] public SoftJointLimit linearLimit { get; set; }
    [field: SerializeField] public SoftJointLimitSpring linearLimitSpring { get; set; }
}
