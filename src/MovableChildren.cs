/*
 * At Start, adds a NeverSleep component to every GameObject under this one that has a Rigidbody,
 * so the physics engine keeps those bodies awake.
 */
using UnityEngine;

public class MovableChildren : MonoBehaviour
{
    void Start()
    {
        var rigidbodies = GetComponentsInChildren<Rigidbody>();
        foreach (var rigidbody in rigidbodies)
        {
            rigidbody.gameObject.AddComponent<NeverSleep>();
        }
    }

    void Update()
    {

    }
}
