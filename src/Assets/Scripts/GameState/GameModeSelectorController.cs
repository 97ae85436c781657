/*
 * Drives the game mode selection menu for the GAMEMODE_SELECTOR state. On play it turns off time
 * speed-up, shows the menu and starts the menu music. While the state runs, Update polls the
 * keyboard and sends keys to the same handlers the on-screen buttons call. Each handler waits for
 * the base class input gate, plays the button sound, stores the chosen mode in
 * Constants.GAME_MODE, and changes state, after selecting a stage when it goes straight to
 * PLAYING.
 */
using UnityEngine;

public class GameModeSelectorController : GameStateController, IMainMenuCallback
{
    public GameModeMenuController menuCtrl;

    public void Awake()
    {
        GameStateManager.Instance.AttachObserver(GameStateType.GAMEMODE_SELECTOR, this);

        // Input opens once the base class has counted down this main menu delay after each play.
        delayToInput = Constants.SHOW_DELAY_MAINMENU;
    }

    public override void Update()
    {
        base.Update();
        // stopped stays true until OnGameStatePlay, so keys pressed before the state plays or
        // after it stops are not polled.
        if (stopped)
            return;

        HandleInput();
    }

	// Use this for initialization
    public override void OnGameStateInit(GameStateType type)
    {
        base.OnGameStateInit(type);
        menuCtrl.Init();
        menuCtrl.callback = this;
    }

    public override void OnGameStatePlay(GameStateType type)
    {
        base.OnGameStatePlay(type);

        TimeController.Instance.SpeedUpEnabled = false;
        menuCtrl.Show();
        AudioController.Instance.PlayMainMenuMusic(false);
    }

    public override void OnGameStateStop(GameStateType type)
    {
        base.OnGameStateStop(type);
        menuCtrl.Hide();
    }

    #region IMainMenu implementation


    void HandleInput()
    {
        // Left arrow maps to stage mode, right arrow to random mode, Return to main mode, and
        // Escape to back.
        if (Input.GetKeyDown(KeyCode.LeftArrow)) OnButton1Pressed();
        if (Input.GetKeyDown(KeyCode.RightArrow)) OnButton2Pressed();
        if (Input.GetKeyDown(KeyCode.Return)) OnButtonPlayPressed();
        if (Input.GetKeyDown(KeyCode.Escape)) OnButtonBackPressed();
    }

    public void OnButtonPlayPressed()
    {
        if (!handleInput)
            return;
        
        AudioController.Instance.PlayMenuButtonPress();
        Constants.GAME_MODE = GameMode.MAIN;
        // Main mode always starts at stage 1.
        StageController.Instance.SelectStage(1, true, false, false);
        // The selected stage's data is handed to the manager before the state change, so PLAYING
        // starts with this stage.
        GameStateManager.Instance.SelectStageData(StageController.Instance.SelectedStage);
        GameStateManager.Instance.ChangeStateTo(GameStateType.PLAYING);
    }

    public void OnButton1Pressed()
    {
        if (!handleInput)
            return;
        
        AudioController.Instance.PlayMenuButtonPress();
        Constants.GAME_MODE = GameMode.STAGES;
        GameStateManager.Instance.ChangeStateTo(GameStateType.STAGE_SELECTOR);
    }

    public void OnButton2Pressed()
    {
        // A locked random mode ignores the press without any sound.
        if (!handleInput || !GameStateManager.Instance.IsRandomModeUnlocked())
            return;
        
        AudioController.Instance.PlayMenuButtonPress();
        Constants.GAME_MODE = GameMode.RANDOM;
        // A random stage is picked and its info refreshed before it is passed to the manager, so
        // PLAYING gets the updated stage.
        StageController.Instance.SelectRandomStage(true, false);
        StageController.Instance.UpdateSelectedStageInfo();
        GameStateManager.Instance.SelectStageData(StageController.Instance.SelectedStage);
        GameStateManager.Instance.ChangeStateTo(GameStateType.PLAYING);
    }

    public void OnButtonBackPressed()
    {       
        if (!handleInput)
            return;
        
        AudioController.Instance.PlayMenuButtonPress();
        GameStateManager.Instance.ChangeStateTo(GameStateType.MAIN_MENU);
    }

    public void OnButtonSoundPressed(bool on)
    {
    }

    public void OnButtonNextPressed()
    {
    }

    #endregion
}
