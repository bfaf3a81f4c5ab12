/*
 * Spawns orbs at this object's position and sends each one to a player. Dispense runs a coroutine
 * on this component that creates OrbsNumber orbs, one every OrbsInterval seconds. If the component
 * stops running its coroutines, the remaining orbs are not created.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrbsDispenser : MonoBehaviour
{
    public int OrbsNumber = 1;
    public float OrbsInterval;

    public Orb OrbPrefab;

    public void Dispense(Player toPlayer)
    {
        StartCoroutine(DispenseOrbsToPlayer(OrbsNumber, toPlayer));
    }

    IEnumerator DispenseOrbsToPlayer(int orbsNumber, Player target)
    {
        for (int i = 0; i < orbsNumber; i ++)
        {
            CreateOrb(target);

            // The wait also follows the last orb, so the coroutine ends one interval after the
            // final spawn.
            yield return new WaitForSeconds(OrbsInterval);
        }
    }

    public void CreateOrb(Player target)
    {
        var orb = Instantiate(OrbPrefab, transform.position, Quaternion.identity);
        orb.FlyToPlayer(target);
    }
}
