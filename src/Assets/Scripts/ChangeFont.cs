using UnityEngine;

public class ChangeFont : MonoBehaviour {

	public Font font;
	public float sizeScale = 1;
	
	// Use this for initialization
	void Start () 
	{	
		if (font != null)
		{
			// Runs once for every active GUIText in the scene. Example: sizeScale 0.8 turns size
			// 25 into 20.
			GUIText[] texts = FindObjectsOfType<GUIText>();
			foreach(GUIText t in texts)
			{
				t.font = font;
				t.fontSize = Mathf.FloorToInt (t.fontSize * sizeScale);
			}
		}

	}
	
	// Update is called once per frame
	void Update () {	
	}
}
