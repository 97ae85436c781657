/*
 * Moves the object every frame along direction at speed, using TimeController's delta time so
 * pausing halts it. Start can turn the object to face the direction and turn speed from viewport
 * units into world units. While moving, Update re-aims at the object tagged followTargetTag, or
 * falls back to the first direction it recorded.
 */
using UnityEngine;

public class StraightMov2 : MonoBehaviour 
{
	
	public 		bool 	rotateToDirection	= false;
	public 		bool 	relativeToViewport 	= false;
	public		Camera	cam 				= null;
	public 		Vector3 direction 			= new Vector3(1, 0, 0);
	private 	Vector3	lastDirection 		= new Vector3(1, 0, 0);
	public  	float 	speed 				= 10;
	public	 	bool	moving				= true;

	public		string	followTargetTag		= string.Empty;

	public		bool	rotateOnY			= true;
	public		bool	rotateOnX			= true;

	
	private 	Vector3	originalDirection	= Vector3.zero;

	private void Start() {
		lastDirection = direction;
		
		if (rotateToDirection)
			RotateToDirection(direction);
		
		if (relativeToViewport) {
			//compute speed based on initial direction
			//calculate speed
			if (cam == null) cam = Camera.main;
			Vector3 origin = cam.ViewportToWorldPoint(Vector3.zero);
			// Speed scales direction before mapping, so speed 0.5 with direction (1,0,0) becomes
			// the world length of half the viewport width.
			speed = (cam.ViewportToWorldPoint(direction * speed) - origin).magnitude;
		}
	}
	
	private void RotateToDirection(Vector3 dir) {
		if (!rotateOnX)
			dir.x = 0;
		if (!rotateOnY)
			dir.y = 0;
		
		// The angle uses only x and y and turns about world up; with both axes zeroed it is
		// Atan2(0,0), zero.
		float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
		this.transform.rotation = Quaternion.AngleAxis(angle, Vector3.up);
	}

	void Update () 
	{
		if (!moving)
			return;
		
		if (originalDirection == Vector3.zero)
			originalDirection = direction;
		
		
		if (!string.IsNullOrEmpty(followTargetTag))
			UpdateDirectionToTarget();
		
		if (rotateToDirection)
		{
			// Rotates only when direction changed since the previous frame.
			if (lastDirection != direction)
				RotateToDirection(direction);
		}

		this.transform.position = this.transform.position + direction * speed * TimeController.Instance.DeltaTime;
		lastDirection = direction;
	}
	
	private void UpdateDirectionToTarget() {
		GameObject target = GameObject.FindGameObjectWithTag(followTargetTag);
		if (target != null)
			direction = (target.transform.position - this.transform.position).normalized;
		else direction = originalDirection;
	}
}
