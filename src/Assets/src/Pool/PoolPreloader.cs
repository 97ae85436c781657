/*
 * Registers one pool per preload entry with PoolManager, choosing a ReusablePool when reuseObjects
 * is set and a GameObjectPool otherwise. Each constructor pre-creates count instances.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolPreloader
{
    public void Load(List<PoolPreloaderInfo> preloaderInfos)
    {
        foreach (PoolPreloaderInfo preloaderInfo in preloaderInfos)
        {
            if (preloaderInfo.reuseObjects)
            {
                PoolManager.AddPool(preloaderInfo.prefab, new ReusablePool(preloaderInfo.prefab, preloaderInfo.count));
            }
            else
            {
                PoolManager.AddPool(preloaderInfo.prefab, new GameObjectPool(preloaderInfo.prefab, preloaderInfo.count));
            }
        }
    }
}
