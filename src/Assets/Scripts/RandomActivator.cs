using UnityEngine;

public class RandomActivator : MonoBehaviour {

	public Transform[] elements;

	// Use this for initialization
	void Start () 
	{
		// The int overload excludes the maximum, so exactly one element stays active.
		int r = Random.Range(0, elements.Length);
		for (int i = 0; i < elements.Length; ++i)
		{
			elements[i].gameObject.SetActive(i==r);
		}
	}
	
	// Update is called once per frame
	void Update () {	
	}
}
