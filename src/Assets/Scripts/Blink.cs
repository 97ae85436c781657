/*
 * Makes the object blink by switching its GUIText, or failing that its Renderer, on for delay
 * seconds and off for delayHidden seconds. The first switch comes after startDelay. A GUIText
 * always wins over a Renderer.
 */
using UnityEngine;

public class Blink : MonoBehaviour {
	
	public float delay = .1f;
	public float delayHidden = .1f;
	public float startDelay;
	public bool activated = true;		

	private float currentDelay;
	
	// Use this for initialization
	void Start () 
	{		
		Reset ();
	}
	
	public void Reset()
	{
		currentDelay = startDelay;

		if (GetComponent<GUIText>() != null)
		{
			GetComponent<GUIText>().enabled = true;
		}
		else if (GetComponent<Renderer>() != null)
		{
			GetComponent<Renderer>().enabled = true;
		}
	}

	/// <summary>
	/// Restarts the startDelay countdown only when the blinking was inactive. Deactivate leaves the
	/// current visibility as it is.
	/// </summary>
	public void Activate()
	{
		if (!activated)
		{
			currentDelay = startDelay;
			activated = true;
		}
	}

	public void Deactivate()
	{
		activated = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (activated)
		{	
			currentDelay -= TimeController.Instance.DeltaTime;

			if (currentDelay < 0)
			{
				if (GetComponent<GUIText>() != null)
				{
					// The component's current state decides which phase comes next, so the wait
					// that follows is delayHidden after hiding and delay after showing.
					if (GetComponent<GUIText>().enabled)
					{
						GetComponent<GUIText>().enabled = false;
						currentDelay = delayHidden;
					}
					else
					{
						GetComponent<GUIText>().enabled = true;
						currentDelay = delay;
					}
				}
				else
				{
					if (GetComponent<Renderer>().enabled)
					{
						GetComponent<Renderer>().enabled = false;
						currentDelay = delayHidden;
					}
					else
					{
						GetComponent<Renderer>().enabled = true;
						currentDelay = delay;
					}
				}
			}
		}
	}
}
