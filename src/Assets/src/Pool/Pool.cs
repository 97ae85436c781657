/// <summary>
/// A pool of objects: Get takes one out (creating it if needed), Put gives it back, Clear empties the pool.
/// </summary>
public interface Pool<T>
{
	T Get();
	bool Put(T t);
	void Clear(bool destroy);
}
