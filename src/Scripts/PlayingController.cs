/*
 * Runs gameplay while the game is in the PLAYING state. The state callbacks start or resume a run,
 * which resets the stage, player, time, HUD and music, and they disable it again on stop. Update
 * polls keys and HUD buttons once per frame to open the pause, powerups or skins menu. Opening one
 * sets the `state` sub-state, and the menu's resume event sets it back. Game events for
 * collectables and score start one of two stage-change coroutines. These coroutines share the
 * `changingStage` flag, so only one stage change runs at a time.
 */
using System.Collections;
using Fyber;
using UnityEngine;

public class PlayingController : GameStateController {

	/// <summary>
	/// Sub-state within PLAYING. While it is any MENU_ value, Update ignores all input until a
	/// resume handler sets PLAYING again.
	/// </summary>
	public enum PlayingControllerState {
		NONE,
		PLAYING,
		MENU_PAUSE,
		MENU_SKINS,
		MENU_POWERUPS,
	};

	public PlayerController playerCtrl;
	public HudController hudCtrl;
	public StageController stageCtrl;

	public PauseController pauseCtrl;
	public PowerupsController powerupsCtrl;
	public SkinsController skinsCtrl;

	public TutorialController tutorialCtrl;

	PlayingControllerState state;
	GameStateInfo gameInfo;

	/// <summary>
	/// Cleared when a menu opens and set again by EnableButtons after `delayToAllowInput` (0.5 s),
	/// so one key press cannot open a menu and then act on it in the same moment.
	/// </summary>
	bool allowInput = true;
	float delayToAllowInput = 0.5f;

	/// <summary>
	/// Set while ChangeToNextStage or ChangeStageRandomly runs. Both coroutines exit at once if it
	/// is already set, and every exit path clears it again.
	/// </summary>
	bool changingStage = false;

	/// <summary>
	/// Set by SkipStage, or in Play from the SKIP_STAGE powerup, and consumed by Update. On the
	/// last stage it stays set and is checked again each frame.
	/// </summary>
	bool skipStage = false;

	/// <summary>
	/// Counts PlayGame runs outside STAGES mode. When the count passes 10 it resets and
	/// `currentMusicLoop` advances. Runs 1 to 10 play loop 0, run 11 plays loop 1, and run 22 plays
	/// loop 2.
	/// </summary>
	int changeMusicCount;
	int currentMusicLoop;

	/// <summary>
	/// Keeps at most one holy-light instance; SpawnHolyLight destroys the previous one before
	/// creating another.
	/// </summary>
	GameObject holyObj;
	
	/// <summary>
	/// Registers for the PLAYING state and wires the menu events. Pause and powerups resume with
	/// ResumeGame, while skins resume by rerunning Play. The null checks let a scene omit any of
	/// these menus.
	/// </summary>
	public void Awake() {
		GameStateManager.Instance.AttachObserver(GameStateType.PLAYING, this);
		Debug.Log("AttachObserver");

		if(pauseCtrl != null) {
			pauseCtrl.onResumeEvent += ResumeGame;
			pauseCtrl.onBackToMainEvent += BackToMain;
		}

		if(powerupsCtrl != null) {
			powerupsCtrl.onResumeEvent += ResumeGame;
		}

		if(skinsCtrl != null) {
			skinsCtrl.onResumeEvent += ResumeGameFromSkins;
		}


		if(hudCtrl != null) {
			hudCtrl.onBackToMainEvent += BackToMain;
		}
	}

	/// <summary>
	/// Returns early when stopped, during the input lockout, outside PLAYING, or while a menu is
	/// open. Each menu check also requires `allowInput`, so at most one menu opens per frame.
	/// </summary>
	public override void Update () {
		base.Update ();

		if(stopped || !allowInput) {
			return;
		}
		
		if(gameInfo.CurrentState != GameStateType.PLAYING) {
			return;
		}

		if(state == PlayingControllerState.MENU_SKINS || state == PlayingControllerState.MENU_POWERUPS
		   || state == PlayingControllerState.MENU_PAUSE) {
			return;
		}

		// A pending skip only starts a stage change if no change is running and the current stage
		// is not the last one.
		if(skipStage && !changingStage && Constants.GAME_MODE == GameMode.STAGES) {
			if(gameInfo.StageNum < StageController.Instance.MaxStageNum()) {
				StartCoroutine(ChangeToNextStage());
				skipStage = false;
			}

		}

		if(allowInput) {
			if(Input.GetKeyDown(KeyCode.P) || hudCtrl.pauseButton.pressed || Input.GetKeyDown(KeyCode.Escape)) {
				PauseGame();
				allowInput = false;
				StartCoroutine(EnableButtons(delayToAllowInput));
			}
		}
		
		if(allowInput && hudCtrl.powerupsButton != null) {
			if(Input.GetKeyDown(KeyCode.U) || hudCtrl.powerupsButton.pressed) {
				ShowPowerups();
				allowInput = false;
				StartCoroutine(EnableButtons(delayToAllowInput));
			}
		}

		if(allowInput && hudCtrl.skinsButton != null) {
			if(Input.GetKeyDown(KeyCode.Y) || hudCtrl.skinsButton.pressed) {
				ShowSkins();
				allowInput = false;
				StartCoroutine(EnableButtons(delayToAllowInput));
			}
		}

		// Clears the HUD buttons' pressed flags every frame that reaches here, so a press is
		// consumed once even when no menu opened.
		ReleaseButtons();
	}

	void ReleaseButtons() {
		if(hudCtrl.skinsButton != null) {
			hudCtrl.skinsButton.pressed = false;
		}

		if(hudCtrl.powerupsButton != null) {
			hudCtrl.powerupsButton.pressed = false;
		}

		hudCtrl.pauseButton.pressed = false;
	}

	IEnumerator EnableButtons(float delay) {
		yield return new WaitForSeconds(delay);
		allowInput = true;
	}

	/// <summary>
	/// Initialises the sub-controllers and caches the shared game info that Update and the event
	/// handlers read. The sub-state stays NONE until Play.
	/// </summary>
	public override void OnGameStateInit(GameStateType type) {
		base.OnGameStateInit(type);

		hudCtrl.Init();
		tutorialCtrl.Init();
		pauseCtrl.Init();

		this.gameInfo = GameStateManager.Instance.GetGameInfo();
		this.state = PlayingControllerState.NONE;
	}

	public override void OnGameStatePlay(GameStateType type) {
		base.OnGameStatePlay(type);
		Play();
	}

	/// <summary>
	/// Continues after the CONTINUE_MENU state, which keeps the current stage; otherwise it starts
	/// a fresh run. In both cases it clears projectiles and reloads the skip-stage flag from the
	/// active powerups.
	/// </summary>
	void Play() {
		MenusController.Instance.commonMenu.updateCoins = true;

		state = PlayingControllerState.PLAYING;
		if(GameStateManager.Instance.PreviousGameState == GameStateType.CONTINUE_MENU) {
			StartCoroutine(ContinueGame());	
			tutorialCtrl.OnStartToPlay();
		}
		else {
			StartCoroutine(PlayGame());	
			tutorialCtrl.OnStartToPlay();
		}

		
		StageController.Instance.DestroyProjectiles(false);

		skipStage = PowerupsManager.Instance.IsPowerupActive(PowerupType.SKIP_STAGE);

	}

	/// <summary>
	/// Clears spawned items and restarts the player and time, but keeps the stage. After 0.5 s it
	/// tells the stage to wait for score.
	/// </summary>
	IEnumerator ContinueGame() {
		AudioController.Instance.ResetMusicVolume();

		CameraController.Instance.HitAnimation(0.6f, iTween.EaseType.linear);
		stageCtrl.GetItemSpawner().DestroyInstances();

		playerCtrl.RestartPlayer();
		
		TimeController.Instance.Reset();
		TimeController.Instance.SpeedUpEnabled = true;

		hudCtrl.OnPlayGame();
		hudCtrl.Show();

		yield return new WaitForSeconds(0.5f);

		stageCtrl.WaitForScore();
		
	}

	/// <summary>
	/// Waits one frame before resetting. In STAGES mode a run always restarts from stage 1: stage 1
	/// is selected if another stage is selected, and restarted otherwise.
	/// </summary>
	IEnumerator PlayGame() {
		yield return null;

		if(Constants.RANDOM_MODE) {
			Global.Instance.itemChangeStageActivator.Reset();
		}

		StageController.Instance.ResetStagesInARow();
		stageCtrl.ResetBonusMultiplier();

		if(Constants.GAME_MODE == GameMode.STAGES && stageCtrl.SelectedStageNum != 1) {
			stageCtrl.SelectStage(1, true);
		}
		else {
			stageCtrl.RestartStage();
		}

		GameStateManager.Instance.UpdateStageData(stageCtrl.selectedStageInfo);

     	playerCtrl.RestartPlayer();

		TimeController.Instance.Reset();
		TimeController.Instance.SpeedUpEnabled = true;

		hudCtrl.OnPlayGame();
		hudCtrl.Show();

		// STAGES mode picks music by the stage's real index; the other modes use the rotating loop
		// counter.
		if(Constants.GAME_MODE == GameMode.STAGES) {
			AudioController.Instance.PlayGameMusic(stageCtrl.SelectedStageRealIndex, 0f);
		}
		else {
			changeMusicCount++;
			if(changeMusicCount > 10) {
				changeMusicCount = 0;
				currentMusicLoop++;
			}
			AudioController.Instance.PlayGameMusic(currentMusicLoop, 0f);
		}

		AudioController.Instance.PlayPowerUp();


		if(Constants.GAME_MODE == GameMode.STAGES) {
			GameStatePrefs.LastStagePlayed = stageCtrl.SelectedStageNum;
		}

	}

	IEnumerator PlayGameDelayed(float delay) {
		Time.timeScale = 0.00005f;
		yield return new WaitForSeconds(delay * Time.timeScale);
		Time.timeScale = 1.0f;
	}

	/// <summary>
	/// Disables the player and HUD, stops time speed-up, and drops the sub-state to NONE.
	/// </summary>
	public override void OnGameStateStop(GameStateType type) {
		base.OnGameStateStop(type);

		playerCtrl.DisablePlayer();

		hudCtrl.OnStopGame();
		hudCtrl.Hide();
	

		tutorialCtrl.OnStopGame();

		TimeController.Instance.SpeedUpEnabled = false;

		state = PlayingControllerState.NONE;

	}

	public override void OnGameStateDestroy(GameStateType type) {
		base.OnGameStateDestroy(type);
	}

	public override void OnGameStateEvent(GameStateType type, GameStateEventType ev, object arg) {
		base.OnGameStateEvent(type, ev, arg);

		// The tutorial sees every event before this controller handles it.
		tutorialCtrl.OnGameStateEvent(type, ev, arg);

		if(ev == GameStateEventType.PLAYER_KILLED) {
			// For PLAYER_KILLED the argument is cast straight to CollectableInfo, so any other
			// argument type throws InvalidCastException.
			CollectableInfo collectableInfo = (CollectableInfo)arg;

			switch(collectableInfo.type) {
				// A change-stage collectable only acts in random mode. It disables the player
				// before the random stage change starts.
				case CollectableType.CHANGE_STAGE: 
					if(Constants.RANDOM_MODE) {
						playerCtrl.DisablePlayer();
						StartCoroutine(ChangeStageRandomly(collectableInfo));
					}
					break;

				case CollectableType.CHANGE_PLAYER_GUN:
					playerCtrl.ChangeGun();
					break;

				case CollectableType.TELEPORT:
					playerCtrl.Teleport();
					break;
			}

		}
		else if(ev == GameStateEventType.ADD_SCORE) {
			ScoreInfo scoreInfo = (ScoreInfo) arg;

			hudCtrl.OnAddScore(scoreInfo.score);



			// Once the score reaches the target, LEVELS scoring ends the run with GAME_OVER and
			// stage clear. Other scoring modes advance the stage in STAGES mode. Later ADD_SCORE
			// events during a change stop at the `changingStage` guard.
			if(gameInfo.Score >= gameInfo.ScoreToComplete) {
				if(Constants.GAME_SCORE_MODE == GameScoreMode.LEVELS) {
					GameStateManager.Instance.ChangeStateTo(GameStateType.GAME_OVER);

					if(stageCtrl != null) {
						stageCtrl.StageClear();
					}
				}
				else {

					if(Constants.GAME_MODE == GameMode.STAGES) {
						StartCoroutine(ChangeToNextStage());
					}

				}
			}

		}

	}

	/// <summary>
	/// Places the light 5 units further along z than the tile, so a tile at (2, 3, 0) gives (2, 3,
	/// 5). The light follows the player's transform and fades out.
	/// </summary>
	void SpawnHolyLight(Vector3 position) {
		if(holyObj != null) {
			Destroy(holyObj);
		}

		holyObj = (GameObject) Instantiate(Global.Instance.holylightPrefab);

		Vector3 pos = position;
		pos.z = pos.z + 5;
		holyObj.transform.position = pos;

		HolylightController holyCtrl = holyObj.GetComponent<HolylightController>();
		holyCtrl.Init(playerCtrl.GetPlayerInstance().transform);
		holyCtrl.FadeOut(0.5f, 0.4f);
	}

	public void SkipStage() {
		skipStage = true;
	}

	/// <summary>
	/// Moves the player to the next stage. It flashes, transforms at the nearest tile, waits for
	/// the animation, then selects the next stage and unlocks and saves it if it was locked. The
	/// player then reappears, and 0.25 s later the bonus multiplier rises and the stage resumes.
	/// After each wait it checks that the player still exists and aborts if not.
	/// </summary>
	IEnumerator ChangeToNextStage() {
		if(changingStage) {
			yield break;
		}
		changingStage = true;

		AudioController.Instance.PlayChangeStageSound();

		yield return null;

		if(playerCtrl.GetPlayerInstance() == null) {
			changingStage = false;
			yield break;
		}

		CameraController.Instance.Flash(0.3f, 0.5f);

		Vector3 playerPosition = playerCtrl.GetPlayerInstance().transform.position;
		Vector3 position = stageCtrl.GetClosestTilePosition(playerPosition);
		stageCtrl.ChangeStage(position);
		SpawnHolyLight(position);

		float delay = playerCtrl.ChangeStageAnimation(position);
		yield return new WaitForSeconds(delay + 0.05f);

		if(playerCtrl.GetPlayerInstance() == null) {
			changingStage = false;
			yield break;
		}

		Global.Instance.itemChangeStageActivator.Reset();
		stageCtrl.SelectNextStage(true, true, true);

		playerCtrl.UpdateStageData();


		StageInfo selectedStage = stageCtrl.SelectedStage;
		if(!selectedStage.Unlocked) {
			selectedStage.Unlocked = true;
			selectedStage.Save();

			
			gameInfo.StageUnlocked = selectedStage.Num;
			// Once set, random mode stays unlocked. Otherwise it unlocks when the new stage number
			// minus 1 equals STAGE_TO_UNLOCK_RANDOM_MODE, so a value of 5 unlocks it on reaching
			// stage 6.
			gameInfo.RandomModeUnlocked = gameInfo.RandomModeUnlocked || (selectedStage.Num-1 == Constants.STAGE_TO_UNLOCK_RANDOM_MODE); 
		}

		GameStateManager.Instance.UpdateStageData(selectedStage);

		delay = playerCtrl.AppearFromBottom(false);
		yield return new WaitForSeconds(delay);

		playerCtrl.EnablePlayer();

		yield return new WaitForSeconds(0.25f);
		StageController.Instance.IncrementBonusMultiplier();

		stageCtrl.ResumeStage();

		changingStage = false;

	}

	/// <summary>
	/// Follows the same sequence as ChangeToNextStage, but picks a random stage. It has no sound,
	/// flash, holy light or unlocking, and it writes the tile position back into the caller's
	/// CollectableInfo.
	/// </summary>
	IEnumerator ChangeStageRandomly(CollectableInfo info) {
		if(changingStage) {
			yield break;
		}
		changingStage = true;

		yield return null;

		if(playerCtrl.GetPlayerInstance() == null) {
			changingStage = false;
			yield break;
		}

		
		Vector3 playerPosition = playerCtrl.GetPlayerInstance().transform.position;
		info.position = stageCtrl.GetClosestTilePosition(playerPosition);
		stageCtrl.ChangeStage(info.position);

		float delay = playerCtrl.ChangeStageAnimation(info.position);
		yield return new WaitForSeconds(delay + 0.05f);

		if(playerCtrl.GetPlayerInstance() == null) {
			changingStage = false;
			yield break;
		}

		Global.Instance.itemChangeStageActivator.Reset();
		stageCtrl.SelectRandomStage(true, true);

		playerCtrl.UpdateStageData();

		delay = playerCtrl.AppearFromBottom(true);
		yield return new WaitForSeconds(delay);

		playerCtrl.EnablePlayer();

		yield return new WaitForSeconds(0.25f);
		StageController.Instance.IncrementBonusMultiplier();

		stageCtrl.ResumeStage();

		changingStage = false;
	}

	IEnumerator DestroyPlayer(float delay) {
		yield return new WaitForSeconds(delay);
		if(playerCtrl != null) {
			playerCtrl.KillPlayer(false);
		}
	}


	/// <summary>
	/// The sub-state only changes when the pause menu exists; without it the game stays in PLAYING.
	/// </summary>
	void PauseGame() {
		if(pauseCtrl != null) {
			state = PlayingControllerState.MENU_PAUSE;
			hudCtrl.Hide();

			pauseCtrl.PauseGame();
		}
	}

	void ShowPowerups() {
		if(powerupsCtrl != null) {
			state = PlayingControllerState.MENU_POWERUPS;
			hudCtrl.Hide();

			powerupsCtrl.ShowPowerups();
		}
	}

	void ShowSkins() {
		if(skinsCtrl != null) {
			state = PlayingControllerState.MENU_SKINS;
			hudCtrl.Hide();

			skinsCtrl.ShowSkins();
		}

	}

	void ResumeGame() {
		state = PlayingControllerState.PLAYING;
		hudCtrl.Show();
	}

	/// <summary>
	/// Reruns the whole of Play, which chooses ContinueGame or PlayGame from the previous game
	/// state and reloads the skip-stage flag.
	/// </summary>
	void ResumeGameFromSkins() {
		Play();
	}

	/// <summary>
	/// Quits the player and switches to the main menu, then destroys the spawned items.
	/// </summary>
	void BackToMain() {
		playerCtrl.QuitGame();
		GameStateManager.Instance.ChangeStateTo(GameStateType.MAIN_MENU);
		StageController.Instance.GetItemSpawner().DestroyInstances();
	}



	//Called by Unity3D when the game pauses
	void OnApplicationPause(bool pauseStatus) {
		// Only opens the pause menu when the application goes into the background during PLAYING.
		// Unlike the key path, it sets no input lockout.
		if (pauseStatus) {
			if(GameStateManager.Instance.GetGameInfo().CurrentState == GameStateType.PLAYING) {
				PauseGame();
			}
		}
	}

}
