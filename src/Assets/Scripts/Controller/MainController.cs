/*
 * Drives the main menu game state. It registers for MAIN_MENU state events, initialises and shows
 * the MainMenuController, and receives that menu's button presses through IMainMenuCallback. Each
 * handler first checks handleInput, then plays feedback and moves the game to another state:
 * PLAYING for the main or random mode, STAGE_SELECTOR or CREDITS. Keyboard input is read in Update
 * only while the menu is visible and the controller is not stopped.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class MainController : GameStateController, IMainMenuCallback
{
	public MainMenuController menuCtrl;

	public void Awake()
	{
		GameStateManager.Instance.AttachObserver(GameStateType.MAIN_MENU, this);
		Debug.Log("AttachObserver");
		delayToInput = Constants.SHOW_DELAY_MAINMENU;
	}

	public override void Update()
	{
		base.Update ();

		if (stopped) return;

		// input
		HandleInput();
	}

	public override void OnGameStateInit(GameStateType type)
	{
		base.OnGameStateInit(type);
		menuCtrl.Init();
		// Connects the menu to this controller so its button presses reach the handlers below.
		menuCtrl.callback = this;
		
	}

	public override void OnGameStatePlay(GameStateType type)
	{
		base.OnGameStatePlay(type);
		TimeController.Instance.SpeedUpEnabled = false;
		menuCtrl.Show();
		AudioController.Instance.PlayMainMenuMusic(false);
		// Entering the menu removes any player object left from an earlier game.
		PlayerController.Instance.DestroyPlayer();
	}

	public override void OnGameStateStop(GameStateType type)
	{
		base.OnGameStateStop(type);
		menuCtrl.Hide();
	}

	private void HandleInput()
	{
		if (!menuCtrl.visible) return;

		if (Input.GetKeyDown (KeyCode.Return)) {
			OnButtonPlayPressed ();
		}
		
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// Escape quits the application from the main menu.
			Application.Quit();
		}
	}

	public void OnButtonPlayPressed()
	{
        if (!handleInput) return;

        // The 0.15 s wait runs before the start sound and the state change.
        StartCoroutine(StartGame(0.15f));
	}

    private IEnumerator StartGame(float delay)
    {
        yield return new WaitForSeconds(delay);

        AudioController.Instance.PlayGameStartSound();

        Constants.GAME_MODE = GameMode.MAIN;
        // Stage 1 must be selected before SelectStageData reads SelectedStage. The switch to
        // PLAYING comes last.
        StageController.Instance.SelectStage(1, true, false, false);
        GameStateManager.Instance.SelectStageData(StageController.Instance.SelectedStage);

        GameStateManager.Instance.ChangeStateTo(GameStateType.PLAYING);
    }

	public void OnButtonBackPressed()
	{
		if (!handleInput) return;

		AudioController.Instance.PlayMenuButtonPress();
		GameStateManager.Instance.ChangeStateTo(GameStateType.CREDITS);
	}

    public void OnButtonNextPressed()
    {
        if (!handleInput) return;

        AudioController.Instance.PlayMenuButtonPress();
    }

	public void OnButtonSoundPressed(bool on)
	{
		if (!handleInput) return;

		// One toggle drives both sound effects and music; passing false mutes both.
		AudioController.Instance.SetMuteSfx(!on);
		AudioController.Instance.SetMuteMusic(!on);
	}


    public void OnButton1Pressed()
    {
        if (!handleInput) return;

        AudioController.Instance.PlayMenuButtonPress();
        Constants.GAME_MODE = GameMode.STAGES;
		StageController.Instance.SelectStage(GameStatePrefs.LastStagePlayed, true, false, true);
		GameStateManager.Instance.ChangeStateTo(GameStateType.STAGE_SELECTOR);
    }

    public void OnButton2Pressed()
    {
        if (!handleInput) return;

		// A locked random mode only plays the locked sound and leaves the state unchanged.
		if (!GameStateManager.Instance.IsRandomModeUnlocked()) {
			AudioController.Instance.PlayMenuButtonLocked();
			return;
        }

        AudioController.Instance.PlayMenuButtonPress();
        Constants.GAME_MODE = GameMode.RANDOM;
        StageController.Instance.SelectRandomStage(true, false);
        // The random stage is picked and its info refreshed before its data is handed to the game
        // state.
        StageController.Instance.UpdateSelectedStageInfo();
        GameStateManager.Instance.SelectStageData(StageController.Instance.SelectedStage);

        GameStateManager.Instance.ChangeStateTo(GameStateType.PLAYING);
    }
}
