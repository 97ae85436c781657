using UnityEngine;

public class ScoreSpawnerActivator : SpawnerActivator {
	
	public int minScore;
	public int maxScore;
	
	public int maxHighscore;
	
	public bool highscore;
	
	public int highscorePlus;
	
	// Score where current score is reseted to zero
	public int resetAtScore;
	
	private GameStateInfo gameInfo;

	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
		
		gameInfo = GameStateManager.Instance.GetGameInfo();
	}
	
	// Update is called once per frame
	protected override void Update () 
	{
		// Current score. 
		// In case there is a reaching score needed to enable a particular item, the "resetAtScore" field is used.
		int score = gameInfo.Score;
		if (resetAtScore > 0) score = score % resetAtScore;
 		
 		// Validate if this platform exceeds the highscore by the current score
		bool isReaching = highscore && gameInfo.Score >= gameInfo.Highscore + highscorePlus;
		// With highscore false this always passes; otherwise it passes once the raw score reaches
		// Highscore + highscorePlus or the wrapped score reaches maxHighscore.
		isReaching = isReaching || !highscore || score >= maxHighscore;

  		if ((isReaching) && minScore <= score && maxScore > 0 && score < maxScore) 
  		{
  			// Starts or stops only on a change, so the spawner is not restarted every frame.
  			if (spawner != null && !spawner.IsSpawning()) spawner.StartSpawner();
  			isActive = true;
		} 
		else 
		{
			if (spawner != null && spawner.IsSpawning()) spawner.StopSpawner();
			isActive = false;
		}
	}
}
