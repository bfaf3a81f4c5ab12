/*
 * Swaps the club's visual skin and fits the club's physics to it. The new skin prefab must carry a
 * ClubSkin, a FixedJoint and a CapsuleCollider.
 */
using UnityEngine;

public class ClubPhysics : MonoBehaviour
{
    public Transform AttachPoint;

    public ClubSkin Skin;

    public void SetSkin(GameObject prefab)
    {
        if (Skin != null)
        {
            Destroy(Skin.gameObject);
        }

        GameObject skinInstance = Instantiate(prefab, AttachPoint.position, AttachPoint.rotation, transform);
        Skin = skinInstance.GetComponent<ClubSkin>();
        // The skin reads this transform's scale for its trail width.
        Skin.scaleSource = transform;
        // The joint ties the skin to this club's Rigidbody so the two move together.
        skinInstance.GetComponent<FixedJoint>().connectedBody = GetComponent<Rigidbody>();
        ApplySkinCollider();
    }

    private void ApplySkinCollider()
    {
        var originalCollider = Skin.GetComponent<CapsuleCollider>();
        var collider = GetComponent<CapsuleCollider>();
        // The club's own capsule copies the skin's size and center, so hits line up with the
        // visible model.
        collider.radius = originalCollider.radius;
        collider.height = originalCollider.height;
        collider.center = originalCollider.center;
    }
}
