using UnityEngine;

/// <summary>
/// A prefab to preload into the PoolManager: how many instances, and whether its pool reuses them (ReusablePool).
/// </summary>
public class PoolPreloaderInfo
{
	public GameObject prefab;
	public int count;
	public bool reuseObjects;
}
