/*
 * Picks a random gun transform from the first maxGunUnlocked entries of guns, moving to the next
 * index when the pick matches the previous one.
 */
using UnityEngine;

public class GunProvider : MonoBehaviour
{

    public Transform[] guns;
    public int maxGunUnlocked = 1;
    private int lastGunGiven = -1;

    void Start()
    { 

    }

    void Update()
    {

    }

    public Transform GetRandomGun()
    {
        int gunToInstanciate = Random.Range(0, maxGunUnlocked);
        if (gunToInstanciate == lastGunGiven)
        {
        	// With maxGunUnlocked 3, a repeat of 2 becomes 0. With 1 it stays 0, so the same gun
        	// repeats.
        	gunToInstanciate = (gunToInstanciate + 1) % maxGunUnlocked;
        	
        }
        
        lastGunGiven = gunToInstanciate;

        return guns[gunToInstanciate];
    }
    
}
