/*
 * Keeps a queue of inactive instances of one prefab, which must carry a PoolableBehaviour. Get
 * dequeues an instance, or instantiates a new one when the queue is empty, then marks it not
 * pooled, activates it and fires OnSpawned. Put deactivates an instance, enqueues it and fires
 * OnPooled. The isPooled flag on each instance's PoolableBehaviour is what stops the same object
 * from being queued twice.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that represents a pool of GameObject derived from a prefab.
/// </summary>

public class GameObjectPool : Pool<GameObject>
{
    private GameObject prefab;

    private Queue<GameObject> pool;


    /// <summary>
    /// Checks the prefab before pre-creating count instances. A null prefab, or one without
    /// PoolableBehaviour, throws, so no pool is built.
    /// </summary>
    public GameObjectPool(GameObject prefab, int count)
    {
        this.prefab = prefab;
        this.pool = new Queue<GameObject>(count);

        if (prefab == null)
        {
            throw new Exception("Can't create GameObjectPool of null prefab");
        }

        PoolableBehaviour poolableBeh = prefab.GetComponent<PoolableBehaviour>();

        if (poolableBeh == null)
        {
            throw new Exception("Prefab doesn't have PoolableBehaviour");
        }

        PreCreateObjects(count);
    }

    public GameObject GetObjectPrototype()
    {
        return prefab;
    }

    public int PooledObjectsCount()
    {
        return pool.Count;
    }

    public void SetPooledObjectsParent(Transform transform)
    {
        foreach (GameObject gameObject in pool)
        {
            gameObject.transform.SetParent(transform);
        }
    }

    /// <summary>
    /// Preload the gameobjects wished into the pool. The GameObject instances are DESACTIVATED until a Spawn() is called.
    /// </summary>
    public void PreCreateObjects(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Instances start inactive and flagged as pooled, with their source prefab recorded so
            // that PoolManager can later route them back to this pool.
            GameObject gameObject = (GameObject)GameObject.Instantiate(prefab);

            gameObject.SetActive(false);

            PoolableBehaviour poolableBeh = gameObject.GetComponent<PoolableBehaviour>();

            poolableBeh.sourcePrefab = prefab;
            poolableBeh.isPooled = true;

            pool.Enqueue(gameObject);
        }
    }
    /// <summary>
    /// Retrieve a gameobject from the pool. If the pool is empty, this function instantiate a new GameObject.
    /// </summary>
    public GameObject Get()
    {
        GameObject currGameObject = null;
        PoolableBehaviour poolableBeh = null;

        if (pool.Count > 0)
        {
            currGameObject = pool.Dequeue();
        }
        else
        {
            // An empty queue never blocks: a fresh instance is made, so the pool can grow past its
            // pre-created count.
            currGameObject = (GameObject)GameObject.Instantiate(prefab);
        }


        if (currGameObject == null)
        {
            throw new Exception("Pooled object instance shouldn't be null: " + prefab.name);
        }

        poolableBeh = currGameObject.GetComponent<PoolableBehaviour>();
        if (poolableBeh == null)
        {
            throw new Exception("Pooled object instance should have PoolableBehaviour: " + prefab.name);
        }

        poolableBeh.sourcePrefab = prefab;
        poolableBeh.isPooled = false;

        // Activation comes before OnSpawned so that listeners run on an active object.
        currGameObject.SetActive(true);
        poolableBeh.OnSpawned();

        return currGameObject;
    }

    /// <summary>
    /// Returns a gameobject to the pool. This state of gameobject shouldn't be used anymore.
    /// </summary>
    public bool Put(GameObject t)
    {
        if (t == null)
        {
            return false;
        }

        PoolableBehaviour poolableBeh = t.GetComponent<PoolableBehaviour>();

        // Returning an object that is already in the queue is refused with false, which keeps each
        // instance enqueued at most once.
        if (poolableBeh.isPooled)
        {
            return false;
        }

        t.SetActive(false);

        pool.Enqueue(t);

        poolableBeh.isPooled = true;
        poolableBeh.OnPooled();

        return true;
    }

    public void Clear(bool destroy)
    {
        // With destroy false the loop is skipped and the queue is only emptied, leaving the
        // instances alive in the scene.
        while (pool.Count > 0 && destroy)
        {
            GameObject gameObject = pool.Dequeue();

            GameObject.Destroy(gameObject);
        }

        pool.Clear();
    }

    public void DestroyPooledObjects(int count)
    {
        // Destroys up to count queued instances. For example, count 10 with 3 queued destroys 3
        // and stops.
        while (count > 0 && pool.Count > 0)
        {
            GameObject gameObject = pool.Dequeue();
            GameObject.Destroy(gameObject);
            count--;

        }
    }
}
