/*
 * Inspector-set description of a spawnable collectable. It holds the prefab and type, count
 * limits, minimum player distance, mode availability, lifetime, spawn probability, open-tile flag
 * and the first stage it can appear in. It has no behaviour of its own.
 */
using UnityEngine;

public class ItemSpawnInfo : MonoBehaviour {

    public Transform prefab;

    public CollectableType type;

    public int maxCount;

    public int minPlayerDistance;

    public int currentCount;

    public SpawnerActivator activator;

    public bool survivalExclusive;
    public bool availableInMainMode;

    public int timeToLive = 0;

    public bool allowsAutomaticSpawn;

    public float probability;

    public bool openTile = false;

    public int minStageToAppear = 0;
    
}
