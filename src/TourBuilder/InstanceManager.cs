/*
 * Static spawn helpers. Spawn instantiates the prefab at the given position and rotation, and
 * Despawn destroys the instance's GameObject, with no pooling in between.
 */
using UnityEngine;

namespace AlneRio.Spawner
{
    public static class InstanceManager
    {
        public static string poolName = "SpawnedEnemy";

        public static Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot){
            return (Transform)GameObject.Instantiate(prefab, pos, rot);
        }

        public static void Despawn(Transform instance)
        {
            GameObject.Destroy(instance.gameObject);
        }

        public static void ReadyPreSpawn(Transform prefab, int amount)
        {
        }
    }

}
