using UnityEngine;

public class RotationActivator : MonoBehaviour {
	
	public int minScore;
	public int maxScore;
	public int resetAtScore;
	
	private bool isActive;
	
	private GameStateInfo gameInfo;
	
	public Rotate rotationController; 
	
	// Use this for initialization
	void Start () 
	{
		gameInfo = GameStateManager.Instance.GetGameInfo();
		
		if (rotationController == null) 
		{
			rotationController = gameObject.GetComponent<Rotate>();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (rotationController == null) 
		{
			return;
		}
		
		
		int score = gameInfo.Score;
		
		// If the score must be calculated as multiple
		if (resetAtScore > 0)
		{
			// With resetAtScore 100 a score of 250 counts as 50, so the min/max window repeats
			// every 100 points.
			score = score % resetAtScore;
		}
		
		// maxScore of zero or less keeps this inactive at any score.
		if (score >= minScore && maxScore > 0 && score < maxScore) 
		{
			isActive = true;
		} 
		else 
		{
			isActive = false;
		}
	}
	
	public bool IsActive
	{
		get
		{
			return isActive;
		}
	}
}
