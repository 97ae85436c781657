/*
 * Stage controller that forwards play-flow events to its TileArrayController and background, keeps
 * a rotation animation on the main camera, and drives a highscore color animation. On Awake and on
 * restart it rebuilds the camera rotation from a RotateAnimation template on the stage object and
 * resets the child TimeSpawnerActivators. Tile lookups map world positions to tile indices by
 * proximity, which OpenTile and ChangeStage use to open tile pairs. Pause and resume calls switch
 * the tile controller's item spawner along with stage motion.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stage : MonoBehaviour 
{
	public TileArrayController tileArrayCtrl;

	public int backgroundIndex;

	public ColorAnimation highscoreAnimation;

	private TimeSpawnerActivator[] timeSpawnerActivators;

	private BackgroundScript background;

	// Use this for initialization
	void Awake ()
	{
		RestartRotationAnim();
		RestartSpawnerActivators();

		background = BackgroundController.Instance.SelectBackground(backgroundIndex);
	}

	void Start()
	{
		GameStateInfo gameInfo = GameStateManager.Instance.GetGameInfo();

		// Outside active play the highscore animation runs from the start.
		if (gameInfo.CurrentState != GameStateType.PLAYING)
		{
			highscoreAnimation.StartAnimation();
		}
	}

	public void ResetCamRotation()
	{
		RotateAnimation currRotAnim = Camera.main.gameObject.GetComponent<RotateAnimation>();
		
		if (currRotAnim != null)
		{
			currRotAnim.StopAnim();
			// The camera's current animation is removed so RestartRotationAnim can attach a fresh
			// copy.
			GameObject.Destroy(currRotAnim);
		}
		
		Camera.main.transform.localRotation = Quaternion.identity;
	}

	public void RestartRotationAnim()
	{
		ResetCamRotation();
		
		// The stage's own RotateAnimation serves only as a settings template: the camera gets a
		// copy, created with autostart off and started explicitly after every field is copied.
		RotateAnimation rotAnim = gameObject.GetComponent<RotateAnimation>();
		
		if (rotAnim != null)
		{
			RotateAnimation newAnim = Camera.main.gameObject.AddComponent<RotateAnimation>();
			newAnim.autostart = false;
			newAnim.obj = Camera.main.gameObject.transform;
			
			newAnim.axis = rotAnim.axis;
			newAnim.initialAngle = rotAnim.initialAngle;
			newAnim.firstAngle = rotAnim.firstAngle;
			newAnim.secondAngle = rotAnim.secondAngle;
			newAnim.thirdAngle = rotAnim.thirdAngle;
			
			newAnim.speed = rotAnim.speed;
			
			newAnim.startdelay = rotAnim.startdelay;
			newAnim.loopdelay = rotAnim.loopdelay;
			newAnim.interdelay = rotAnim.interdelay;
			
			newAnim.randomDirection = rotAnim.randomDirection;
			newAnim.randomDelays = rotAnim.randomDelays;
			newAnim.StartAnim();
		}

	}

	// Update is called once per frame
	void Update () {
	
	}

	public void SetDisabled(bool disabled)
	{
		if (tileArrayCtrl != null)
		{
			tileArrayCtrl.SetDisabled(disabled);
		}

		background.SetDisabled(disabled);

		// Disabling stops the highscore animation; enabling does not restart it.
		if (disabled && highscoreAnimation != null && highscoreAnimation.IsPlayingAnim())
		{
			highscoreAnimation.StopAnimation();
		}
	}

	public void OnRestartStageHandler()
	{
		RestartRotationAnim();
		RestartSpawnerActivators();
	}

	private void RestartSpawnerActivators()
	{
		// Children are looked up only on the first call and cached, so activators added later are
		// not reset.
		if (timeSpawnerActivators == null)
		{
			timeSpawnerActivators = gameObject.GetComponentsInChildren<TimeSpawnerActivator>();
		}
		
		if (timeSpawnerActivators != null)
		{
			for(int i = 0; i < timeSpawnerActivators.Length; i++)
			{
				timeSpawnerActivators[i].Reset();
			}
		}
	}

	public void OnGameStartHandler()
	{
	}

	public float GetTileWidth()
	{
		if (tileArrayCtrl != null)
		{
			return tileArrayCtrl.GetTileWidth();
		}
		else
		{
			return 0f;
		}
	}

	public void OnStageCompletedHandler()
	{
		// In LEVELS score mode, completing a stage plays the highscore animation; in every mode
		// the camera rotation is turned back to zero.
		if (Constants.GAME_SCORE_MODE == GameScoreMode.LEVELS && highscoreAnimation != null && !highscoreAnimation.IsPlayingAnim())
		{
			highscoreAnimation.StartAnimation();
		}

		RotateAnimation currRotAnim = Camera.main.gameObject.GetComponent<RotateAnimation>();
		
		if (currRotAnim != null)
		{
			currRotAnim.RotateToZero();
		}
	}

	public void OnHighscoreHandler()
	{
		GameStateInfo gameInfo = GameStateManager.Instance.GetGameInfo();
		// A highscore of 0 never counts, so a first score with no record does not animate; a score
		// of 120 or 100 against a highscore of 100 does.
		var highscore = (gameInfo.Score >= gameInfo.Highscore && gameInfo.Highscore > 0);

		if (highscore) 
		{
			if (highscoreAnimation != null && !highscoreAnimation.IsPlayingAnim())
			{
				highscoreAnimation.StartAnimation();
			}
		}
	}

	public void OnScoreZeroHandler()
	{
		if (highscoreAnimation != null && highscoreAnimation.IsPlayingAnim())
		{
			highscoreAnimation.StopAnimation();
		}	
	}

	public void ChangeStage(Vector3 tilePosition)
	{
		PauseStage();
		OpenTile(tilePosition);
		// The item spawner stays off until ResumeStage or ContinueGame turns it back on.
		tileArrayCtrl.itemSpawner.isActive = false;
	}
	
	private int GetClosestTileIndex(Vector3 position)
	{
		List<Transform> allTiles = tileArrayCtrl.GetTilePositions();
		
		int low = 0;
		int high = allTiles.Count - 1;
		int resIndex = -1;
		
		// The match radius is 0.6 tile widths, so a tile width of 2 gives 1.2.
		float minDist = tileArrayCtrl.GetTileWidth() * 0.6f;
		
		// Every tile is checked and the last match wins, so the result is the highest-index tile
		// within range, or -1 when none is.
		for (int i = low; i <= high; i++)
		{
			Transform tileTr = allTiles[i];
			
			var distNear = Utils.IsNear(position, tileTr.position, minDist);
			if (distNear)
			{
				resIndex = i;
			}
		}
		
		return resIndex;
	}
	
	public Vector3 GetClosestTilePosition(Vector3 position)
	{
		List<Transform> allTiles = tileArrayCtrl.GetTilePositions();
		int closestTileIndex = GetClosestTileIndex(position);
		if (closestTileIndex >= 0 && closestTileIndex < allTiles.Count)
		{
			return allTiles[closestTileIndex].position;
		}

		// no tile index found, position is not valid and returns..
		return position;
	}

	private int GetPlayerPosition()
	{
		PlayerInstanceController playerInstance = PlayerController.Instance.GetPlayerInstance();
		if (playerInstance == null)
		{
			// player not spawned!
			return -1;
		}
		
		// -1 both when no player exists and when the player is near no tile.
		return GetClosestTileIndex(playerInstance.transform.position);	
	}
	
	public void OpenTile(Vector3 position)
	{
		if (tileArrayCtrl != null)
		{
			int tileIndex = GetClosestTileIndex(position);
			// Positions near no tile open nothing.
			if (tileIndex >= 0)
			{
				tileArrayCtrl.OpenTilePair(tileIndex);
			}
		}
	}
	
	public void PlayerAppearsFromBottom() 
	{
		if(tileArrayCtrl != null)
		{
			tileArrayCtrl.PlayerAppearsFromBottom();
			// The stage is paused right after the player's entry is triggered.
			tileArrayCtrl.PauseStage();
		}
	}

	public void PauseStage()
	{
		if(tileArrayCtrl != null)
		{
			tileArrayCtrl.PauseStage();
		}
	}

	public void WaitForScore()
	{
		if(tileArrayCtrl != null)
		{
			tileArrayCtrl.WaitForScore();
		}
	}

	public void ResumeStage()
	{
		if(tileArrayCtrl != null)
		{
			tileArrayCtrl.itemSpawner.isActive = true;
			tileArrayCtrl.ResumeStage();
		}
	}

	public void ContinueGame()
	{
		if(tileArrayCtrl != null)
		{
			tileArrayCtrl.itemSpawner.isActive = true;
			tileArrayCtrl.ResumeStage();
		}
	}
	
	public ItemSpawner GetItemSpawner()
	{
		if (tileArrayCtrl != null)
		{
			return tileArrayCtrl.itemSpawner;
		}
		// Null when the stage has no tile controller.
		return null;
	}

}
