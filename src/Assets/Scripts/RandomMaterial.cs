using UnityEngine;

public class RandomMaterial : MonoBehaviour {

	public Material[] materials;

	public void ChangeMaterial()
	{
		if (materials.Length <= 0)
			return;

		// The int overload excludes the maximum, so r is always a valid index.
		int r = Random.Range(0, materials.Length);
			
		GetComponent<Renderer>().material = materials[r];
	}

	// Use this for initialization
	void Start () 
	{		
		ChangeMaterial();	
	}

	// Update is called once per frame
	void Update () {	
	}
}
