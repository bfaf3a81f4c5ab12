/*
 * Replaces a character's visual skin and turns club collisions into hits. A hit counts only when
 * it comes from the club of another player who is not knocked out and the relative speed is above
 * HitThreshold. ParentPlayer is then told the impulse size, the attacker and the contact point.
 */
using System.Linq;
using UnityEngine;

public class CharacterPhysics : MonoBehaviour
{
    public Player ParentPlayer;

    public float HitThreshold;

    public Transform SkinContainer;
    public GameObject Skin;

    public void SetSkin(GameObject prefab)
    {
        if (Skin != null)
        {
            Destroy(Skin);
        }

        // The new skin is parented to SkinContainer and matches its position and rotation.
        Skin = Instantiate(prefab, SkinContainer.position, SkinContainer.rotation, SkinContainer.transform);
    }

    private void OnCollisionEnter(Collision other)
    {
        var clubPhysics = other.collider.GetComponent<ClubPhysics>();
        if (clubPhysics != null)
        {
            // If the collision reports no contacts, this yields a default ContactPoint, whose
            // point is the zero vector.
            ContactPoint contactPoint = other.contacts.FirstOrDefault();
            var otherPlayer = clubPhysics.GetComponentInParent<Player>();
            if(otherPlayer == null || otherPlayer.IsKnockedOut)
            {
                return;
            }

            // A player's own club hitting their body is ignored.
            if (otherPlayer != ParentPlayer)
            {
                if (other.relativeVelocity.magnitude > HitThreshold)
                {
                    ParentPlayer.Hit(other.impulse.magnitude, otherPlayer, contactPoint.point);
                }
            }
        }
    }
}
