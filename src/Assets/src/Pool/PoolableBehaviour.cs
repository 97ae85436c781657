using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The most BASIC implementation of poolable class. A prefab should be derived from PoolableBehaviour to be used by the PoolManager.
/// </summary>
public class PoolableBehaviour : MonoBehaviour
{

    /// <summary>
    /// Listeners can subscribe to these events as well as, or instead of, adding Poolable children.
    /// </summary>
    public delegate void OnPooledEventHandler();
    public event OnPooledEventHandler RaiseOnPooledEvent;

    public delegate void OnSpawnEventHandler();
    public event OnSpawnEventHandler RaiseOnSpawnEvent;

    private List<Poolable> poolables = new List<Poolable>();

    //Checks whether it is on pool (checked in or out of the pool)
    public bool isPooled { get; set; }

    /// <summary>
    /// The pool sets sourcePrefab on each instance. NonSerialized keeps it out of prefab data.
    /// </summary>
    [NonSerialized]
    public GameObject sourcePrefab;

    [NonSerialized]
    public Transform myTransform;

    private void Awake()
    {
        myTransform = gameObject.transform;

        // Children are collected once here. Poolable components added later are not notified.
        GetComponentsInChildren<Poolable>(poolables);
    }

    /// <summary>
    /// Event subscribers run before child Poolables, for both pooling and spawning.
    /// </summary>
    public void OnPooled()
    {
        if (RaiseOnPooledEvent != null)
        {
            RaiseOnPooledEvent();
        }

        for (int i = 0; i < poolables.Count; i++)
        {
            Poolable poolable = poolables[i];
            poolable.OnPooled();
        }


    }

    public void OnSpawned()
    {
        if (RaiseOnSpawnEvent != null)
        {
            RaiseOnSpawnEvent();
        }

        for (int i = 0; i < poolables.Count; i++)
        {
            Poolable poolable = poolables[i];
            poolable.OnSpawned();
        }
    }

    void OnDestroy()
    {
    }
}
