/*
 * Routes the spawning and despawning of prefab instances through per-prefab pools held in static
 * state. init lazily builds the pool dictionary and the pending-return list, and makes sure a
 * persistent ~PoolManager object carrying this component exists, because its LateUpdate does the
 * actual returning. Spawn takes from the prefab's pool when it can. ReturnToPoolOrDestroy only
 * detaches, deactivates and queues an object; LateUpdate later puts each queued object into the
 * pool of its source prefab or destroys it. After OnApplicationQuit, init and returns do nothing.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages the pools of all the GameObjects in the scene.
/// </summary>
public class PoolManager : MonoBehaviour
{

    /// <summary>
    /// Keyed by the prefab asset itself, so each prefab maps to one pool. AddPool overwrites any
    /// existing entry.
    /// </summary>
    private static Dictionary<GameObject, Pool<GameObject>> pools;

    private static GameObject poolManagerObject;


    public static int defaultPoolCount = 5;
    public static bool poolingEnabled = true;

    /// <summary>
    /// Used only as the initial capacity of objectsToPool. LateUpdate still handles every queued
    /// object in one pass.
    /// </summary>
    private static int OBJECTS_TO_POOL_PER_FRAME_COUNT = 64;
    private static List<GameObject> objectsToPool;

    //Whether the application is being destroyed or not.
    //Makes sure we won't spawn or pool objects when we stopped the application.
    private static bool applicationDestroyed = false;

    public static void init()
    {
        if (applicationDestroyed)
        {
            return;
        }

        // Setup runs whenever no manager object is held, which also recreates the pool dictionary
        // and the pending list. A scene object named ~PoolManager is reused and given the
        // component if it lacks one.
        if (poolManagerObject == null)
        {
            pools = new Dictionary<GameObject, Pool<GameObject>>();
            objectsToPool = new List<GameObject>(OBJECTS_TO_POOL_PER_FRAME_COUNT);

            poolManagerObject = GameObject.Find("~PoolManager");

            //The PoolManager was not found in the scene, create our own.
            if (poolManagerObject == null)
            {
                Debug.Log("PoolManager: Creating new ~PoolManager object");
                poolManagerObject = new GameObject("~PoolManager");
            }
            else
            {
                Debug.Log("PoolManager: Using previous ~PoolManager object");
            }

            PoolManager poolManagrComponent = poolManagerObject.GetComponent<PoolManager>();

            if (poolManagrComponent == null)
            {
                poolManagrComponent = poolManagerObject.AddComponent<PoolManager>();
            }

            // Kept across scene loads so that the static pools and their LateUpdate driver outlive
            // scene changes.
            DontDestroyOnLoad(poolManagerObject);
        }
    }

    public static void Clear()
    {
        // Only forgets pools and pending returns. With destroy false, no instances are destroyed.
        ClearPools(false);
        ClearObjectsToPool(false);
    }


    void OnApplicationQuit()
    {
        applicationDestroyed = true;
        Debug.Log("Application quit()");
    }
    private static void ClearPools(bool destroy)
    {
        foreach (GameObject key in pools.Keys)
        {
            Pool<GameObject> currPool = pools[key];
            currPool.Clear(destroy);
        }

        pools.Clear();
    }

    private static void ClearObjectsToPool(bool destroy)
    {
        if (destroy)
        {
            for (int i = 0; i < objectsToPool.Count; i++)
            {
                GameObject gameObject = objectsToPool[i];
                Destroy(gameObject);
            }
        }

        objectsToPool.Clear();
    }

    /// <summary>
    /// Pooling of object, if enabled, at the LateUpdate() 
    /// </summary>
    void LateUpdate()
    {
        // Guards against LateUpdate running before init has created the list.
        if (objectsToPool == null)
        {
            return;
        }

        for (int i = 0; i < objectsToPool.Count; i++)
        {
            GameObject gameObject = objectsToPool[i];

            if (gameObject == null)
            {
                continue;
            }

            PoolableBehaviour poolableBeh = gameObject.GetComponent<PoolableBehaviour>();
            if (poolableBeh == null)
            {
                Debug.LogWarning("PoolManager: Object " + gameObject.name + " to pool has no poolable, destroying it.", gameObject);
                Destroy(gameObject);
                continue;
            }

            // With pooling switched off, or below when no source prefab was recorded, the object
            // is destroyed instead of pooled.
            if (!poolingEnabled)
            {
                Destroy(gameObject);
                continue;
            }

            if (poolableBeh.sourcePrefab == null)
            {
                Destroy(gameObject);
                continue;
            }

            // GetPool creates a pool on first use, so a returned object whose prefab was never
            // spawned through here still finds a pool.
            Pool<GameObject> pool = GetPool(poolableBeh.sourcePrefab);
            pool.Put(gameObject);
        }

        // Cleared after the pass, so each queued object is handled exactly once in the next
        // LateUpdate pass.
        objectsToPool.Clear();
    }

    private static Pool<GameObject> GetPool(GameObject prefab)
    {
        Pool<GameObject> pool = null;

        if (!pools.TryGetValue(prefab, out pool))
        {
            // A new pool pre-creates defaultPoolCount instances (5 unless changed) right away.
            GameObjectPool newPool = new GameObjectPool(prefab, defaultPoolCount);
            pools[prefab] = newPool;
            pool = newPool;
        }

        return pool;
    }

    public static GameObject Spawn(GameObject prefab)
    {
        // Uses the world origin and the prefab's own rotation.
        return Spawn(prefab, Vector3.zero, prefab.transform.rotation);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position)
    {
        return Spawn(prefab, position, prefab.transform.rotation);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        init();

        PoolableBehaviour poolableBeh = prefab.GetComponent<PoolableBehaviour>();
        GameObject gameObject = null;

        // Pooling needs both a PoolableBehaviour on the prefab and poolingEnabled. Otherwise a
        // plain Instantiate is returned.
        if (poolableBeh != null && poolingEnabled)
        {
            gameObject = GetPool(prefab).Get();
            // Detaches the instance from any parent set through SetPooledObjectsParent so it sits
            // at the scene root.
            gameObject.transform.SetParent(null);
            gameObject.transform.position = position;
            gameObject.transform.rotation = rotation;
        }
        else
        {
            gameObject = GameObject.Instantiate(prefab, position, rotation) as GameObject;
        }

        return gameObject;
    }

    /// <summary>
    /// Add a pool of gameobjects to the pool manager. Useful to preload the pool of gameobjects.
    /// </summary>
    public static void AddPool(GameObject prefab, Pool<GameObject> pool)
    {
        init();
        pools[prefab] = pool;
    }

    public static void ReturnToPoolOrDestroy(GameObject gameObject)
    {
        init();

        if (applicationDestroyed)
        {
            return;
        }


        gameObject.transform.SetParent(null);

        if (objectsToPool != null)
        {
            objectsToPool.Add(gameObject);
            gameObject.SetActive(false);
        }
    }

    public static List<Pool<GameObject>> GetAllPools()
    {
        return pools.Values.ToList();
    }
}
