/*
 * Shows the club's trail only while the Rigidbody moves faster than EmitSpeed. The trail width is
 * scaled by the x scale of scaleSource, relative to the width the trail had at Start.
 */
using UnityEngine;

public class ClubSkin : MonoBehaviour
{
    public float EmitSpeed;

    public Transform scaleSource;

    private TrailRenderer trail;
    private float originalTrailMultiplier;
    private Rigidbody rb;

    private void Start()
    {
        trail = GetComponentInChildren<TrailRenderer>();
        rb = GetComponent<Rigidbody>();

        if (trail != null)
        {
            originalTrailMultiplier = trail.widthMultiplier;
        }
        
    }

    private void Update()
    {
        if (trail != null)
        {
            trail.emitting = rb.velocity.magnitude > EmitSpeed;
            // For example, an original width of 0.5 with a scale x of 2 gives a width of 1.0.
            // scaleSource must be set before the first Update.
            trail.widthMultiplier = originalTrailMultiplier * scaleSource.localScale.x;
        }
    }
}
