using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that represents a pool of GameObjects derived from a prefab.
/// In ReusablePool, GameObjects are never returned to the pool, instead, an internal list of gameobjects is kept and
/// the objects are reused.
/// 
/// The idea is to always maintain a min amount of objects ready to reuse. 
/// </summary>
public class ReusablePool : Pool<GameObject>
{
    private GameObjectPool gameObjectPool;

    //internal list of gameobjects to be reused when the pool is empty.
    private List<GameObject> reusePool;

    //max number of objects that can be in the pool.
    private int maxObjects;

    private bool enabled;

    /// <summary>
    /// count sets both the preloaded instances and maxObjects. reusePool starts empty because
    /// nothing is handed out yet.
    /// </summary>
    public ReusablePool(GameObject prefab, int count)
    {
        this.reusePool = new List<GameObject>(count);
        this.gameObjectPool = new GameObjectPool(prefab, count);
        this.maxObjects = count;
        this.enabled = true;
    }

    public void SetPooledObjectsParent(Transform transform)
    {
        this.gameObjectPool.SetPooledObjectsParent(transform);
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool enabled)
    {
        this.enabled = enabled;
    }

    public int PooledObjectsCount()
    {
        return gameObjectPool.PooledObjectsCount();
    }

    public int GetMaxObjectsCount()
    {
        return maxObjects;
    }

    public string GetObjectPrototypeName()
    {
        return gameObjectPool.GetObjectPrototype().name;
    }

    /// <summary>
    /// Retrieve a gameobject from the pool. 
    /// 
    /// If the pool is empty, get the last element from reusePool and put it in the pool wand get from here.
    /// At this point the object is also removed from reUsePool.
    /// Whenever an object is got from the pool, it's added to the queue of items to be reused.
    /// </summary>
    public GameObject Get()
    {
        // A disabled pool hands out nothing.
        if (!enabled)
        {
            return null;
        }

        if (gameObjectPool.PooledObjectsCount() == 0)
        {
            //trying to reuse the last element from reusePool.
            if(reusePool.Count == 0)
            {
                // Reached when the pool was sized to zero or cleared.
                return null;
            }

            // With no free instance left, the newest handed-out object is taken back and
            // re-spawned, so the total never grows past the preloaded count. Example: count 3 and
            // four Gets, the fourth returns the same object as the third.
            GameObject gameObject = reusePool[reusePool.Count - 1];

            this.Put(gameObject);
        }


        GameObject currGameObject = gameObjectPool.Get();

        //objects getted from the pool need to be added to list of "reusable" objects.
        if(currGameObject != null)
        {
            // Every object handed out is tracked so it can be reclaimed later.
            this.reusePool.Add(currGameObject);
        } 
      

        return currGameObject;
    }

    /// <summary>
    /// Returns a gameobject to the pool. This state of gameobject shouldn't be used anymore.
    /// The object to be returned is also removed from reusePool.
    /// </summary>
    public bool Put(GameObject t)
    {
        if (t == null)
        {
            return false;
        }

        // Removed from the in-use list before returning to the inner pool. Returns true for any
        // non-null object.
        reusePool.Remove(t);

        this.gameObjectPool.Put(t);

        return true;
    }

    public void Clear(bool destroy)
    {
        gameObjectPool.Clear(destroy);

        // Clearing with destroy also destroys objects still in use in the scene.
        for (int i = 0; i < reusePool.Count; i++)
        {
            GameObject gameObject = reusePool[i];

            if (destroy)
            {
                GameObject.Destroy(gameObject);
            }
        }

        this.reusePool.Clear();
    }

    /// <summary>
    /// Set our pool to a specific size.  This function attempts to resize the queue
    /// with a minimum amount of allocation
    /// </summary>
    public void SetMaxObjects(int finalCount)
    {
        // Negative sizes are ignored and maxObjects keeps its value.
        if (finalCount < 0)
        {
            return;
        }

        int inUseCount = reusePool.Count;
        int pooledCount = gameObjectPool.PooledObjectsCount();

        int originalCount = inUseCount + pooledCount;

        if (finalCount > originalCount)
        {
            //we increase the count of the object pool SOLELY
            gameObjectPool.PreCreateObjects(finalCount - originalCount);
        }
        else if (finalCount < originalCount)
        {
            //the FinalCount < originalCount

            //destroy the reuse pool first since it's more likely they the reusebale pool has more objects
            int objectsToDestroyFromReusePool = finalCount - reusePool.Count;

            if (objectsToDestroyFromReusePool > pooledCount)
            {
                gameObjectPool.PreCreateObjects(objectsToDestroyFromReusePool - pooledCount);
            }
            else if (objectsToDestroyFromReusePool < pooledCount)
            {
                gameObjectPool.DestroyPooledObjects(pooledCount - Mathf.Max(0, objectsToDestroyFromReusePool));
            }

            int maxPoolObjects = finalCount - gameObjectPool.PooledObjectsCount();
            // Any remaining excess is taken from in-use objects, newest first, and they are
            // destroyed even though they are live.
            while (reusePool.Count > maxPoolObjects && reusePool.Count > 0)
            {
                //remove the most recent first.
                GameObject obj = reusePool[reusePool.Count - 1];
                reusePool.RemoveAt(reusePool.Count - 1);
                GameObject.Destroy(obj);
            }
        }

        this.maxObjects = finalCount;
    }
}
