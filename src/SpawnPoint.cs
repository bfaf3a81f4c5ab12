/*
 * Marks a spawn location whose type decides whether the player, bots or both may spawn there;
 * IsOccupied is a plain flag for callers to set.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{
    public enum SpawnType
    {
        Common, PlayerOnly, BotsOnly
    }

    public SpawnType spawnType;

    public bool IsOccupied;

	void OnDrawGizmosSelected ()
	{
	    Gizmos.color = Color.blue;
        // A 3-unit vertical line marks the spot and a 2-unit line shows which way it faces.
        Vector3 up = transform.position + new Vector3(0, 3, 0);
        Gizmos.DrawLine(transform.position, up);
	    Vector3 direction = transform.position + transform.rotation*new Vector3(0, 0, 2);
        Gizmos.DrawLine(transform.position, direction);
	    // Sphere color shows the type in the editor: yellow for common, red for player-only, cyan
	    // for bots-only.
	    Gizmos.color = Color.yellow;
	    if (spawnType == SpawnType.PlayerOnly)
	    {
	        Gizmos.color = Color.red;
	    } else if (spawnType == SpawnType.BotsOnly)
	    {
	        Gizmos.color = Color.cyan;
	    }
        Gizmos.DrawWireSphere(transform.position + new Vector3(0, 0.45f, 0), 0.5f);
	}

    public bool IsPlayerAvailable()
    {
        return spawnType == SpawnType.Common || spawnType == SpawnType.PlayerOnly;
    }

    public bool IsBotAvailable()
    {
        return spawnType == SpawnType.Common || spawnType == SpawnType.BotsOnly;
    }
}
