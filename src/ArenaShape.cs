using UnityEngine;

/// <summary>
/// The arena's outline: the polygon through the child transforms, in order, on the XZ plane.
/// </summary>
public class ArenaShape : MonoBehaviour
{
    /// <summary>
    /// Even-odd test: a ray along +X from the point crosses the outline an odd number of times
    /// when the point is inside. Height is ignored.
    /// </summary>
    public bool IsContain(Vector3 point)
    {
        bool inside = false;
        int count = transform.childCount;
        for (int i = 0, j = count - 1; i < count; j = i++)
        {
            Vector3 a = transform.GetChild(i).position;
            Vector3 b = transform.GetChild(j).position;
            if ((a.z > point.z) != (b.z > point.z))
            {
                float crossX = a.x + (point.z - a.z) * (b.x - a.x) / (b.z - a.z);
                if (point.x < crossX)
                {
                    inside = !inside;
                }
            }
        }
        return inside;
    }
}
