/*
 * Runs in Awake and converts the AnimController's x positions once, from viewport fractions to
 * world x through the camera, so that min_x −0.5 means half a screen left of the left edge.
 */
using UnityEngine;

public class ConvertAnimViewportPositions : MonoBehaviour 
{

	public Camera cam;
	public bool excludeCenter;

	// Use this for initialization
	void Awake ()
	{
		if (cam == null)
			cam = Camera.main;

		AnimController anim = GetComponent<AnimController>();
		if (anim != null)
		{
			anim.min_x = cam.ViewportToWorldPoint(new Vector3(anim.min_x, 0, 0)).x;

			if (!excludeCenter)
				anim.center_x = cam.ViewportToWorldPoint(new Vector3(anim.center_x, 0, 0)).x;

			anim.max_x = cam.ViewportToWorldPoint(new Vector3(anim.max_x, 0, 0)).x;
		}
	}
}
