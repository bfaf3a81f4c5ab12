/*
 * Drives a computer-controlled Player by choosing the nearest opponent that is not knocked out and
 * feeding a steering vector to Player.SetDirection on every physics step. The bot stays inactive
 * until GiveIntelligence enables it, fills AvailableTargets and starts a coroutine that drops the
 * current target every one to ten seconds. Each step, FindTarget picks a target or switches to
 * Stopped, then FindDirection chooses between chasing along a NavMesh path and fleeing straight
 * away. Fleeing only continues while the escape point stays inside the arena.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(Player))]
public class BotBehaviour : MonoBehaviour
{
    private Player Player;

    [Header("Behaviour parameters")]
    public float MoveFromDistance;
    public float MoveToDistance;
    public Player Target;
    public TargetMode CurrentTargetMode;
    public List<Player> AvailableTargets = new List<Player>();

    [Header("Runtime")]
    public Vector2 Direction = Vector2.up;

    private NavMeshPath path;
    private NavMeshHit hit;

    public enum TargetMode
    {
        Stopped,
        MovingTo,
        MovingFrom,
    }

    private void Awake()
    {
        Player = GetComponent<Player>();
        // An object left in Stopped mode is disabled at startup, so it does nothing until
        // GiveIntelligence turns it back on.
        if (CurrentTargetMode == TargetMode.Stopped)
        {
            gameObject.SetActive(false);
        }
    }

    public void GiveIntelligence(List<Player> allPlayers)
    {
        gameObject.SetActive(true);
        foreach (var p in allPlayers)
        {
            if (p != Player)
            {
                AvailableTargets.Add(p);
                // This binds to the one-argument overload, which only clears the target when the
                // knocked-out player is the one being chased. Knocked-out players stay in
                // AvailableTargets and are skipped by FindTarget instead.
                p.onKnockedOut.AddListener(RemoveTarget);
            }
        }

        CurrentTargetMode = TargetMode.MovingTo;

        StartCoroutine(ResetTarget());
    }

    private void RemoveTarget(Player player)
    {
        if (Target == player)
        {
            RemoveTarget();
        }
    }

    IEnumerator ResetTarget()
    {
        while (true)
        {
            // The float overload returns a random delay between 1 and 10 seconds, so the bot
            // re-evaluates the nearest opponent at irregular times even if its current target is
            // still up.
            float changeInterval = Random.Range(1, 10f);
            yield return new WaitForSeconds(changeInterval);
            RemoveTarget();
        }
    }

    private void RemoveTarget()
    {
        Target = null;
        // Resetting to MovingTo also ends a flight, so the next FindTarget call picks the nearest
        // opponent again, which may be the same one.
        CurrentTargetMode = TargetMode.MovingTo;
    }

    private void FixedUpdate()
    {
        if (CurrentTargetMode == TargetMode.Stopped)
        {
            return;
        }
        FindTarget();
        FindDirection();

        // FindTarget can switch to Stopped during this step, and then no new direction is sent.
        if (CurrentTargetMode != TargetMode.Stopped)
        {
            Player.SetDirection(Direction);
        }
    }

    private void OnDrawGizmos()
    {
        if (path == null || Player.IsKnockedOut)
        {
            return;
        }

        Gizmos.color = Color.magenta;

        Vector3 previousCorner = Vector3.zero;
        Vector3 corner = Vector3.zero;
        for (int i = 0; i < path.corners.Length; i++)
        {
            corner = path.corners[i];
            if (i > 0)
            {
                Gizmos.DrawLine(previousCorner, corner);
            }
            previousCorner = corner;
        }
    }

    private void FindDirection()
    {
        // When there is no usable target, Direction keeps its last value and is still sent to the
        // Player.
        if (Target == null || Target.IsKnockedOut)
        {
            return;
        }
        if (Player.IsKnockedOut)
        {
            return;
        }
        if (path == null)
        {
            path = new NavMeshPath();
        }

        var fromPoint = Player.GetPosition();
        var toPoint = Target.GetPosition();
        float distance = Vector3.Distance(fromPoint, toPoint);
        // The two distances form a hysteresis band. For example, with MoveFromDistance 2 and
        // MoveToDistance 5, the bot starts fleeing at 1.5, keeps fleeing at 3, and chases again
        // only above 5. A switch back to MovingTo runs the chase block within this same call.
        if (distance < MoveFromDistance)
        {
            CurrentTargetMode = TargetMode.MovingFrom;
        }

        if (CurrentTargetMode == TargetMode.MovingFrom)
        {
            if (distance > MoveToDistance)
            {
                CurrentTargetMode = TargetMode.MovingTo;
            }
        }

        if(CurrentTargetMode == TargetMode.MovingTo)
        {
            // Both endpoints are moved to the nearest NavMesh point with no radius limit, so
            // CalculatePath gets valid endpoints even when a player stands off the mesh.
            NavMesh.SamplePosition(fromPoint, out hit, float.MaxValue, NavMesh.AllAreas);
            fromPoint = hit.position;
            NavMesh.SamplePosition(toPoint, out hit, float.MaxValue, NavMesh.AllAreas);
            toPoint = hit.position;
            
            NavMesh.CalculatePath(fromPoint, toPoint, NavMesh.AllAreas, path);
           
            if(path.corners.Length > 1)
            {
                // Corner 0 is the start point, so corner 1 is the next waypoint to steer toward.
                // With one corner or none, the bot heads for the snapped target position.
                toPoint = path.corners[1];
            }
            // The offset is measured from the player's real position, not the snapped one. Only
            // the x and z parts are used and are not normalized.
            toPoint -= Player.GetPosition();
            Direction = new Vector2(toPoint.x, toPoint.z);
        }

        if(CurrentTargetMode == TargetMode.MovingFrom)
        {
            // flip target
            Vector3 targetDirection = fromPoint - toPoint;
            // This probes a point along the flight line, far enough to reach MoveToDistance. For
            // example, at distance 1.5 with MoveToDistance 5, it checks 3.5 units further away
            // from the target.
            float addToTarget = MoveToDistance - distance;
            toPoint = fromPoint + targetDirection.normalized * addToTarget;

            if (GameManager.Instance.Map.Arena.IsContain(toPoint))
            {
                Direction = new Vector2(targetDirection.x, targetDirection.z);
            }
            else
            {
                // If fleeing would leave the arena, the target is dropped and the bot returns to
                // chasing.
                RemoveTarget();
            }
        }
    }

    private void FindTarget()
    {
        if (Target != null)
        {
            // A live target is kept until the coroutine, a knockout or an arena check clears it.
            if (!Target.IsKnockedOut)
            {
                return;
            }
        }

        if (Player.IsKnockedOut)
        {
            CurrentTargetMode = TargetMode.Stopped;
            return;
        }

        if (AvailableTargets.Count < 1)
        {
            CurrentTargetMode = TargetMode.Stopped;
            return;
        }

        // This is a linear scan for the closest opponent that is not knocked out. If all are
        // knocked out, Target becomes null and Direction stays unchanged.
        Player nearTarget = null;
        foreach (var p in AvailableTargets)
        {
            if (!p.IsKnockedOut)
            {
                if (nearTarget == null)
                {
                    nearTarget = p;
                    continue;
                }
                else
                {
                    float nearestDistance = (nearTarget.GetPosition() - Player.GetPosition()).magnitude;
                    float pDistance = (p.GetPosition() - Player.GetPosition()).magnitude;

                    if (pDistance < nearestDistance)
                    {
                        nearTarget = p;
                    }
                }
            }
        }

        Target = nearTarget;
    }
}
