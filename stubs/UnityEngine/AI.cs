// Stand-in for Unity's UnityEngine.AI navmesh over a flat, open world: every point is on the mesh, paths are straight.
namespace UnityEngine.AI;

public struct NavMeshHit
{
    public Vector3 position { get; set; }
    public bool hit { get; set; }
}

public sealed class NavMeshPath
{
    public Vector3[] corners { get; internal set; } = new Vector3[0];
}

public static class NavMesh
{
    public const int AllAreas = -1;
    public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
    {
        hit = new NavMeshHit { position = sourcePosition, hit = true };
        return true;
    }
    public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
    {
        path.corners = new[] { sourcePosition, targetPosition };
        return true;
    }
}
