/// <summary>
/// A component told by its PoolableBehaviour when its object leaves the pool (OnSpawned) and goes back to it (OnPooled).
/// </summary>
public interface Poolable
{
	void OnSpawned();
	void OnPooled();
}
