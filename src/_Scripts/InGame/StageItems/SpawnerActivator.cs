/*
 * Base for components that report through IsActive whether a SpawnerBase may run; it finds a
 * SpawnerBase on the same object when none is assigned, calls Reset at Start, and stops a running
 * spawner when destroyed.
 */
using UnityEngine;

public class SpawnerActivator : MonoBehaviour {
	
    [System.NonSerialized]
	public bool isActive = false; 
	
	public SpawnerBase spawner;
	
	public bool IsActive
	{
		get
		{
			return isActive;
		}
	}
	
	// Use this for initialization
	protected virtual void Start () 
	{
		if (spawner == null) spawner = gameObject.GetComponent<SpawnerBase>();
		
		Reset();
	}
	
		
    protected virtual void OnDestroy()
     {
     	if (spawner != null && spawner.IsSpawning())
        {
            spawner.StopSpawner(true);
        }
     }

	
	public virtual void Reset()
	{
	}
	
	// Update is called once per frame
	protected virtual void Update () 
	{
	} 
}
