/*
 * Plain record linking a spawn description to a live instance and a lifetime counter.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class ItemPositionInfo {

    public ItemSpawnInfo itemInfo;

    public Transform itemInstance;

    public int timeToLive;

}
