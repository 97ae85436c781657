using UnityEngine;

public class RandomScale : MonoBehaviour {

	public float maxScale = 2;
	public float minScale = 1;

	private Vector3 originalScale = new Vector3(1,1,1);
	
	// Use this for initialization
	void Start () 
	{		
		// Captured once, so repeated ChangeScale calls do not compound the scale.
		originalScale = transform.localScale;
		ChangeScale();	
	}

	public void ChangeScale()
	{
		// The float overload can return both minScale and maxScale.
		float r = Random.Range(minScale, maxScale);
			
		transform.localScale = r * originalScale;
	}
	
	// Update is called once per frame
	void Update () {	
	}
}
