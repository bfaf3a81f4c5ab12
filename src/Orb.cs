/*
 * Moves a collectible orb toward a target player and credits one orb to that player's collector on
 * arrival. FlyToPlayer sets the target and detaches the orb. FixedUpdate then speeds it up each
 * physics step and moves it without overshooting. It is destroyed either on arrival or as soon as
 * the target is knocked out, and in the second case it credits nothing.
 */
using UnityEngine;

public class Orb : MonoBehaviour
{
    public float Speed;
    public float Acceleration;

    [Header("Injections")]
    public GameObject View;

    [Header("Runtime")]
    public Player Target;

    private void FixedUpdate()
    {
        if (Target == null)
        {
            return;
        } else if (Target.IsKnockedOut)
        {
            Target = null;
            Destroy(gameObject);
            return;
        }

        // The speed grows by Acceleration once per physics step, not per second, so the growth
        // depends on the fixed timestep.
        Speed += Acceleration;

        float step = Speed * Time.deltaTime;

        var targetPosition = Target.Character.position;

        // MoveTowards returns the target position exactly once the remaining distance is within
        // one step. That is why the exact equality check below detects arrival.
        var newPosition = Vector3.MoveTowards(transform.position, targetPosition, step);
        transform.position = newPosition;

        var areEqual = newPosition.Equals(targetPosition);

        if (areEqual)
        {
            // The collector is looked up on the target's own GameObject. A player without one
            // still absorbs the orb but gains nothing.
            var orbsCollector = Target.GetComponent<OrbsCollector>();

            if (orbsCollector != null)
            {
                orbsCollector.Gain();
            }

            Target = null;
            Destroy(gameObject);
        }
    }

    public void FlyToPlayer(Player targetPlayer)
    {
        bool isLocalPlayer = GameManager.Instance.CurrentPlayer == targetPlayer;
        // Only the local player sees the orb's visual. Orbs flying to other players still move and
        // credit invisibly.
        View.SetActive(isLocalPlayer);

        Target = targetPlayer;
        // Detaching the orb lets it move in world space regardless of what spawned it.
        transform.parent = null;
    }
}
