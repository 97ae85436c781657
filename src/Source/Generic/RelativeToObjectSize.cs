using UnityEngine;

/// <summary>
/// Scales the object so that it is as wide (and as high) as a fraction of another object's size (its world scale).
/// A size of 0 keeps the world size that the object had when it was created.
/// </summary>
public class RelativeToObjectSize : MonoBehaviour
{
	public Transform reference;
	public float width;
	public float height;

	private Vector3 initialSize;

	void Awake()
	{
		initialSize = transform.lossyScale;
	}

	public void UpdateSize()
	{
		Vector3 size = initialSize;

		if (width > 0)
		{
			size.x = reference.lossyScale.x * width;
		}

		if (height > 0)
		{
			size.y = reference.lossyScale.y * height;
		}

		Vector3 parentScale = transform.parent != null ? transform.parent.lossyScale : Vector3.one;
		transform.localScale = new Vector3(size.x / parentScale.x, size.y / parentScale.y, size.z / parentScale.z);
	}
}
