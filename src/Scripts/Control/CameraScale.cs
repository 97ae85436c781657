/*
 * Sets the orthographic size from screen height: 640 pixels with spriteSize 64 gives 50.
 */
using UnityEngine;

public class CameraScale : MonoBehaviour {
    public float spriteSize = 64;

	// Use this for initialization
	void Start () {
	    GetComponent<Camera>().orthographicSize = (Screen.height / this.spriteSize) / 2f * 10;
	}

}
