using UnityEngine;

/// <summary>
/// Keeps the object at a point of another object: its position plus relativePosition in units of its size
/// (its world scale: (0, 0.5, 0) is the middle of its top edge) plus a world offset. The depth is kept.
/// Follows the reference every frame while there is one.
/// </summary>
public class RelativeToObjectPosition : MonoBehaviour
{
	public Transform reference;
	public Vector3 relativePosition;
	public Vector3 offset;

	void LateUpdate()
	{
		if (reference != null)
		{
			UpdatePosition();
		}
	}

	public void UpdatePosition()
	{
		Vector3 pos = reference.position + Vector3.Scale(relativePosition, reference.lossyScale) + offset;
		pos.z = transform.position.z;
		transform.position = pos;
	}
}
