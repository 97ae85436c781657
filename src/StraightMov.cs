using UnityEngine;

public class StraightMov : MonoBehaviour {
    public Vector3 direction = new Vector3(1, 0, 0);
    public float speed = 10;
    public bool moving = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!moving)
        {
            return;
        }

        // direction is not normalized, so its length scales speed: (2,0,0) at speed 10 moves 20
        // units per second.
        transform.position += direction * speed * TimeController.Instance.DeltaTime;
	}
}
