/*
 * Once StartSwinging has been called, this pushes the hand's Rigidbody along its local X axis on
 * each physics step unless IsBlocked is set.
 */
using UnityEngine;

public class CharacterHand : MonoBehaviour
{
    public float Force;
    [Header("Runtime")]
    public bool IsBlocked;
    private bool IsSwinging;

    private Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        if (!IsSwinging || IsBlocked)
        {
            return;
        }

        Vector3 force = new Vector3(Force, 0, 0);
        // This is a velocity change per step. For example, Force 600 with a 0.02 s fixed step adds
        // 12 units per second on each step.
        force *= Time.fixedDeltaTime;
        rb.AddRelativeForce(force, ForceMode.VelocityChange);
    }

    public void StartSwinging()
    {
        IsSwinging = true;
    }
}
