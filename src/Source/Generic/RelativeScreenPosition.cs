using UnityEngine;

/// <summary>
/// Places the object at a point of the screen given as fractions of it:
/// left from the left edge, top from the top edge (both 0..1, they may go beyond the screen).
/// Only the position on the screen plane changes; the depth is kept.
/// </summary>
public class RelativeScreenPosition : MonoBehaviour
{
	public float left;
	public float top;

	public Camera cam;

	public void UpdatePosition()
	{
		if (cam == null)
		{
			cam = Camera.main;
		}

		Vector3 pos = transform.position;
		float depth = cam.WorldToViewportPoint(pos).z;
		Vector3 screenPos = cam.ViewportToWorldPoint(new Vector3(left, 1f - top, depth));

		pos.x = screenPos.x;
		pos.y = screenPos.y;
		transform.position = pos;
	}
}
