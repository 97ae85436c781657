using UnityEngine;

public class ColorSwing : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{

	}

}
