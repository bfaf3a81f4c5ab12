/*
 * Turns a breakable object into loose falling pieces the first time it is struck by an object
 * carrying DestructorEnvironment. GameManager is then told which player caused it, and orbs are
 * dispensed for that player.
 */
using UnityEngine;

public class DestructibleEnvironment : MonoBehaviour
{
    public OrbsDispenser Orbs;
    public float PartGravityScale = 2.75f;
    public Color PartColor = new Color(0.45f,0.45f, 0.45f);
    public float PartColorIntensity = 1f;
    public Collider[] Parts;

    private bool IsSmashed;

    private void OnCollisionEnter(Collision other)
    {
        if(!IsSmashed && other.gameObject.GetComponent<DestructorEnvironment>() != null)
        {
            // The flag makes destruction happen only once, however many collisions follow.
            IsSmashed = true;

            // The intact collider becomes a trigger so it stops blocking anything once the pieces
            // take over.
            GetComponent<Collider>().isTrigger = true;

            foreach (var p in Parts)
            {
                Rigidbody rb = p.gameObject.AddComponent<Rigidbody>();
                rb.useGravity = false;
                rb.interpolation = RigidbodyInterpolation.Interpolate;
                // Each piece falls under CustomGravity. For example, a scale of 2.75 gives about
                // -26.98 units per second squared.
                p.gameObject.AddComponent<CustomGravity>().gravityScale = PartGravityScale;
                p.isTrigger = false;
            }

            // This is the Player above the striking object in the hierarchy. It can be null and is
            // passed on as is.
            var player = other.gameObject.GetComponentInParent<Player>();

            FindObjectOfType<GameManager>().OnEnvironmentObjectDestructed(player);

            if (Orbs != null)
            {
                Orbs.Dispense(player);
            }
            else
            {
                Debug.LogWarning("Destructible object without orbs! " + gameObject.name);
            }
        }
    }
}
