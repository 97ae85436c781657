/*
 * Creates instances from an inspector array of prefabs through InstanceManager, either at random
 * or by index. It uses the prefab's own rotation unless a rotation is given, and DestroyInstance
 * passes instances back to be destroyed.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using AlneRio.Spawner;

public class InstanceProvider : MonoBehaviour {

    public Transform[] prefabs;

	void Start () {
	}

    void Update()
    {

    }

    public Transform CreateRandomInstance(Vector3 pos)
    {
        // The integer Range excludes the maximum, giving 0 to Length−1. An empty array returns 0,
        // and the indexing then throws.
        int index = Random.Range(0, prefabs.Length);


        return InstanceManager.Spawn(prefabs[index], pos, prefabs[index].rotation);
    }

    public Transform CreateInstance(int prefabNum, Vector3 pos)
    {
        // An index outside the array throws.
        return InstanceManager.Spawn(prefabs[prefabNum], pos, prefabs[prefabNum].rotation);
    }

    public Transform CreateInstance(int prefabNum, Vector3 pos, Quaternion rot)
    {
        return InstanceManager.Spawn(prefabs[prefabNum], pos, rot);
    }

    public void DestroyInstance(Transform instance)
    {
        InstanceManager.Despawn(instance);
    }
}
