/*
 * Drives the survival menu as the observer of the SURVIVAL_MENU game state. When the state plays,
 * it shows the menu, starts menu music and picks a random stage. Enter or the play callback then
 * starts a game on that stage, while Escape or back returns to the main menu, once handleInput
 * allows input.
 */
using UnityEngine;

public class SurvivalController : GameStateController, IMainMenuCallback
{
    public SurvivalMenuController menuCtrl;
    
    public void Awake()
    {
		GameStateManager.Instance.AttachObserver(GameStateType.SURVIVAL_MENU, this);
		// Input stays blocked for the main-menu show delay after the state starts.
		delayToInput = Constants.SHOW_DELAY_MAINMENU;
    }

    public override void Update()
    {
        base.Update();
        if(stopped)
        {
            return;
        }        
        HandleInput();
    }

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
		// The random stage is chosen on entry, so Play starts whatever StageController currently
		// has selected.
		StageController.Instance.SelectRandomStage(true, false);
    }

    public override void OnGameStateStop(GameStateType type)
    {
        base.OnGameStateStop(type);
        menuCtrl.Hide();
    }

    void HandleInput()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            OnButtonPlayPressed();
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnButtonBackPressed();
        }
    }

    public void OnButtonPlayPressed()
    {
        if (!handleInput)
        {
            return;
        }

        GameStateManager.Instance.SelectStageData(StageController.Instance.SelectedStage);
		GameStateManager.Instance.StartGame();
    }

    public void OnButtonBackPressed()
    {
		if (!handleInput)
		{
			return;
		}
		AudioController.Instance.PlayMenuButtonPress();
		GameStateManager.Instance.ChangeStateTo(GameStateType.MAIN_MENU);
    }

    public void OnButtonNextPressed()
    {
        if (!handleInput)
        {
            return;
        }

		AudioController.Instance.PlayMenuButtonPress();
    }

    public void OnButtonSoundPressed(bool on)
    {
    }

    public void OnButton1Pressed()
    {

    }

    public void OnButton2Pressed()
    {
    }
}
