/*
 * Runs the stage-select screen as the observer of the STAGE_SELECTOR game state. When the state
 * plays, it shows the stage menu, syncs the play button with the selected stage, and resets the
 * tutorial, music, player and stage view. Selection changes arrive through the stage controller's
 * onChangeStage event and keep selectedStage current. Enter, Escape and the menu callbacks start a
 * game with the selected stage or return to the main menu, but only while handleInput allows
 * input.
 */
using UnityEngine;

public class StageSelectorController : GameStateController, IMainMenuCallback
{
    public StageMenuController menuCtrl;
    public StageController stageCtrl;
    public GameObject stageSelectorContainer;

    StageInfo selectedStage;

    public void Awake()
    {
		// Registers in Awake so the state callbacks reach this controller.
		GameStateManager.Instance.AttachObserver(GameStateType.STAGE_SELECTOR, this);

		if (stageCtrl != null)
		{
			stageCtrl.onChangeStage += OnChangeSelectedStage;
		}
		Debug.Log("AttachObserver");
		// Input stays blocked for the main-menu show delay after the state starts.
		delayToInput = Constants.SHOW_DELAY_MAINMENU;
    }

    public override void Update()
    {
        base.Update();
        // Runs before the stopped check, so the container is hidden even while this state is
        // stopped.
        if(stageSelectorContainer.activeSelf && !menuCtrl.gameObject.activeSelf)
        {
            stageSelectorContainer.SetActive(false);
        }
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

		TutorialController.Instance.ResetState();
        stageSelectorContainer.SetActive(true);
		TimeController.Instance.SpeedUpEnabled = false;

        menuCtrl.gameObject.SetActive(true);
        menuCtrl.Show();

        // Applies the current selection directly, because entering the state does not raise
        // onChangeStage.
        OnChangeSelectedStage(stageCtrl.GetSelectedStageInfo());

		AudioController.Instance.PlayMainMenuMusic(false);
		PlayerController.Instance.DestroyPlayer();
		StageController.Instance.RefreshStage();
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

    void OnChangeSelectedStage(StageInfo stageInfo)
    {
        // The stage is stored even when stopped, so the play check uses the latest one; the play
        // button is only refreshed while running.
        selectedStage = stageInfo;

        if(stopped)
        {
            return;
        }
        if (!selectedStage.Unlocked)
        {
            menuCtrl.HidePlay();
        }
        else
        {
            menuCtrl.ShowPlay();
        }
    }

    public void OnButtonPlayPressed()
    {
        // A locked stage blocks the start; a null selection does not.
        if (!handleInput || (selectedStage != null && !selectedStage.Unlocked))
        {
            return;
        }
		        
		AudioController.Instance.PlayMenuButtonPress();
        // The stage passed on is read from StageController.Instance, not from selectedStage.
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
        if(!handleInput)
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
