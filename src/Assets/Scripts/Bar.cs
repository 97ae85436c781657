/*
 * Shrinks a bar as currentValue drains by speed units per second of TimeController time. Only the
 * axes with a positive orientation are scaled, in proportion to currentValue over maxValue. Each
 * update that drains the bar to zero clamps it and raises zeroValueEvent, until Stop is called.
 */
using UnityEngine;

public class Bar : MonoBehaviour {

	public Vector3 orientation = new Vector3(1, 0,0);
	public float speed = 10;
	
	//What we want to do when the value hit Zero
	public delegate void ZeroValueHandler();
	public event ZeroValueHandler zeroValueEvent;
	
	private Vector3 originalScale;

	private float maxValue = 100;
	private float currentValue;
	private bool stopped;
	
	// Use this for initialization
	void Start () 
	{				
		originalScale = transform.localScale;
		Init (maxValue);		
	}
	
	// Update is called once per frame
	void Update () 
	{	
		if (stopped)		
			return;

		UpdateValue ();
	}
	
	public void Init(float maxV)
	{
		maxValue = maxV;
		Restart ();
	}
	
	public void Restart()
	{
		currentValue = maxValue;
		stopped = false;
	}
	
	public void Stop()
	{
		stopped = true;
	}
	
	public void Add(int val)
	{
		currentValue += val;
		if (currentValue > maxValue)
			currentValue = maxValue;
	}
	
	public void UpdateValue () 
	{
		if (currentValue < 0) 
			return;
		
		currentValue -= TimeController.Instance.DeltaTime*speed;

		// At zero the next update subtracts again and clamps again, so the event repeats every
		// frame rather than once.
		if (currentValue < 0)
		{
			currentValue = 0;
			if (zeroValueEvent != null)
				zeroValueEvent();
		}

		// For example, with maxValue 100 and speed 10 the bar empties in 10 s, and at a value of
		// 40 the x scale is 0.4 times the original.
		float newscale = currentValue/ maxValue;
		Vector3 scale = originalScale;		
		if (orientation.x > 0)
			scale.x = scale.x * orientation.x * newscale;
		if (orientation.y > 0)
			scale.y = scale.y * orientation.y * newscale;
		if (orientation.z > 0)
			scale.z = scale.z * orientation.z * newscale;
		
		transform.localScale = scale;
	}
}
