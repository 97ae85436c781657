using UnityEngine;

public class Destroyer : MonoBehaviour {

	public float life = 1f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		life -= TimeController.Instance.DeltaTime;
		// Counts game time. The object goes once life drops below zero.
		if(life < 0)
		{
		    UnityEngine.Object.Destroy( gameObject );
		}
	}
}
