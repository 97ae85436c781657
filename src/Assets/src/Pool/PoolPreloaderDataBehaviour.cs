/*
 * Turns inspector-configured lists of scene prefabs and Resources paths into preload entries at
 * Awake, then hands them to PoolPreloader, which registers them with PoolManager. Because this
 * happens in Awake, the pools are ready before the Start callbacks of objects loaded with the same
 * scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class that provides a list of gamebojects to preload into the pool.
/// </summary>
public class PoolPreloaderDataBehaviour : MonoBehaviour
{
    [Serializable]
    public class ScenePrefab
    {
        public GameObject prefab;
        public int count;
        public bool reuseObjects;
    }

    [Serializable]
    public class ResourcePrefab
    {
        public string path;
        public int count;
        public bool reuseObjects;

        public GameObject GetPrefab()
        {
            // Resources.Load returns null when no GameObject is found at path.
            GameObject prefab = Resources.Load<GameObject>(path);
            return prefab;
        }
    }

    public List<ScenePrefab> scenePrefabs;


    public List<ResourcePrefab> resourcePrefabs;

    /// <summary>
    /// At the Awake(), process the list of objets and load then into the pool.
    /// </summary>
    void Awake()
    {
        List<PoolPreloaderInfo> preloaderInfos = new List<PoolPreloaderInfo>();

        // loading scene prefabs
        foreach (ScenePrefab scenePrefab in scenePrefabs)
        {
            // Entries with a count of zero or less, or with no prefab assigned, are skipped.
            if(scenePrefab.count <= 0)
            {
                continue;
            }

            if (scenePrefab.prefab == null)
            {
                continue;
            }

            preloaderInfos.Add(new PoolPreloaderInfo()
            {
                prefab = scenePrefab.prefab,
                count = scenePrefab.count,
                reuseObjects = scenePrefab.reuseObjects
            });
        }

        // loading resource prefabs
        foreach (ResourcePrefab resourcePrefab in resourcePrefabs)
        {
            // Resource entries are filtered by count only. The prefab is loaded from path when the
            // entry is built.
            if (resourcePrefab.count <= 0)
            {
                continue;
            }

            preloaderInfos.Add(new PoolPreloaderInfo()
            {
                prefab = resourcePrefab.GetPrefab(),
                count = resourcePrefab.count,
                reuseObjects = resourcePrefab.reuseObjects
            });
        }
        PoolPreloader preloader = new PoolPreloader();
        // Registration replaces any pool PoolManager already holds for the same prefab.
        preloader.Load(preloaderInfos);
    }
}
