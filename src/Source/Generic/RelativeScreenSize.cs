using UnityEngine;

/// <summary>
/// Scales the object so that it is as wide (and as high) as a fraction of the screen.
/// The object is taken as one unit wide and high at scale 1 (a quad). A size of 0 keeps that axis as it is.
/// </summary>
public class RelativeScreenSize : MonoBehaviour
{
	public float width;
	public float height;

	public Camera cam;

	public void UpdateSize()
	{
		if (cam == null)
		{
			cam = Camera.main;
		}

		float depth = cam.WorldToViewportPoint(transform.position).z;
		Vector3 origin = cam.ViewportToWorldPoint(new Vector3(0, 0, depth));
		float screenWidth = (cam.ViewportToWorldPoint(new Vector3(1, 0, depth)) - origin).magnitude;
		float screenHeight = (cam.ViewportToWorldPoint(new Vector3(0, 1, depth)) - origin).magnitude;

		Vector3 parentScale = transform.parent != null ? transform.parent.lossyScale : Vector3.one;
		Vector3 scale = transform.localScale;

		if (width > 0)
		{
			scale.x = width * screenWidth / parentScale.x;
		}

		if (height > 0)
		{
			scale.y = height * screenHeight / parentScale.y;
		}

		transform.localScale = scale;
	}
}
