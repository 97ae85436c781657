using UnityEngine;

public class EnableOnGameMode : MonoBehaviour 
{

	public GameScoreMode mode;

	// Use this for initialization
	void Start () 
	{
		// Checked only in Start; once inactive, the object does not re-check.
		gameObject.SetActive(Constants.GAME_SCORE_MODE == mode);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
