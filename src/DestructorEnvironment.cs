using UnityEngine;

/// <summary>
/// Marker type whose presence lets a collider smash destructible props.
/// </summary>
public class DestructorEnvironment : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
