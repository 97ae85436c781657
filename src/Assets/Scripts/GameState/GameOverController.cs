/*
 * Runs the GAME_OVER state. On play it resumes the stage and starts ShowMenu. That coroutine first
 * decides whether the stage was cleared, unlocking the next stage and playing the clear sequence
 * if so. It then records highscores, shows the menu in steps, may play a voice line, and opens
 * menu input only at the end. The buttons replay, return to a screen chosen by the game mode, or
 * start the next stage.
 */
using System.Collections;
using UnityEngine;

public class GameOverController : GameStateController, IMainMenuCallback
{
    public GameOverMenuController menuCtrl;
    public GameUnlocksController achievementCtrl;

    /// <summary>
    /// Gap between Show(false) and ShowMenu.
    /// </summary>
    private float showMenuDelay = 0.1f;
    /// <summary>
    /// Split in two halves around the game over voice, so menu input opens one full second after
    /// ShowMenu.
    /// </summary>
    private float delayToAllowInput = 1f;
    private float timeIsUpDelay = 1f;

    public void Awake()
    {
        GameStateManager.Instance.AttachObserver(GameStateType.GAME_OVER, this);
        Debug.Log("AttachObserver");

        delayToInput = Constants.SHOW_DELAY_GAMEOVER;
    }

 	// Use this for initialization
    public override void OnGameStateInit(GameStateType type)
    {
        base.OnGameStateInit(type);
        menuCtrl.Init();
        menuCtrl.callback = this;

        // The unlocks controller is optional, so it is set up and hidden only when assigned.
        if (achievementCtrl)
        {
            achievementCtrl.Init();
        }
    }

    public override void OnGameStatePlay(GameStateType type)
    {
        Debug.Log("GameOver -> Show");
        base.OnGameStatePlay(type);
        StageController.Instance.ResumeStage();
        StartCoroutine(ShowMenu());


    }

    public override void OnGameStateStop(GameStateType type)
    {
        base.OnGameStateStop(type);
        menuCtrl.Hide();
        if (achievementCtrl)
        {
            achievementCtrl.Hide();
        }
    }

    public override void OnGameStateDestroy(GameStateType type)
    {
        base.OnGameStateDestroy(type);
    }

    public void UpdateHighscores()
    {
        GameStateInfo info = GameStateManager.Instance.GetGameInfo();

        // Store previous highscore
        info.PrevHighscore = info.Highscore;

        if (info.Highscore < info.Score)
            info.Highscore = info.Score;

        //set global highscore
        StageInfo stage = StageController.Instance.GetStageByNum(info.StageNum);
        if (stage != null)
        {
            // The stage's stored highscore is overwritten whenever the stage is found, even if it
            // did not change.
            stage.Highscore = info.Highscore;
            stage.Save();
        }

        // The score of this run is submitted, not the highscore.
        ServicesController.Instance.SubmitScore(info.Score);

        info.Save();
    }

    IEnumerator ShowMenu()
    {
        GameStateInfo gameInfo = GameStateManager.Instance.GetGameInfo();
        gameInfo.IsStageClear = false;
        if (Constants.GAME_SCORE_MODE == GameScoreMode.LEVELS) 
        {
            // A clear counts only the first time the target is reached. With a ScoreToComplete of
            // 1000, a score of 1200 and a highscore of 800, the stage is cleared; if the highscore
            // was already 1000 or more, it is not. This must run before UpdateHighscores raises
            // the highscore.
            gameInfo.IsStageClear = (gameInfo.Score >= gameInfo.ScoreToComplete && gameInfo.Highscore < gameInfo.ScoreToComplete);
        }

        if (gameInfo.IsStageClear)
        {
            // Returns null when the current stage is the last one, so nothing is unlocked.
            StageInfo nextStage = StageController.Instance.GetStageByNum(gameInfo.StageNum + 1);
            if (nextStage != null)
            {
                nextStage.Unlocked = true;
                nextStage.Save();
            }

            PlayerController.Instance.StageClear();

            yield return new WaitForSeconds(Constants.SHOW_DELAY_STAGECLEAR);

            StageController.Instance.StopStageClear();
        }

        UpdateHighscores();

        // Menu input stays off while the menu animates in; it is turned back on at the end of this
        // coroutine.
        menuCtrl.allowInput = false;
        menuCtrl.Show(false);

        yield return new WaitForSeconds(showMenuDelay);

        menuCtrl.ShowMenu();
        
        yield return new WaitForSeconds(delayToAllowInput / 2);
        if (!gameInfo.IsStageClear)
        {
            // The voice plays only on a real loss, and only when the state was entered from NONE
            // or from CONTINUE_MENU.
            if (GameStateManager.Instance.PreviousGameState == GameStateType.NONE || GameStateManager.Instance.PreviousGameState == GameStateType.CONTINUE_MENU)
            {
                AudioController.Instance.PlayGameOverVoice();
            }
        }


        yield return new WaitForSeconds(delayToAllowInput / 2);

        menuCtrl.allowInput = true;
    }


    #region IMainMenu implementation

    public void OnButtonPlayPressed()
    {
        if (!handleInput)
            return;
        
        GameStateManager.Instance.StartGame();
        AudioController.Instance.PlayMenuButtonPress();
    }

    public void OnButtonBackPressed()
    {
        if (!handleInput)
            return;
        
        // STAGES mode returns to the stage selector; every other mode, including any unlisted one,
        // returns to the main menu.
        if (Constants.GAME_MODE == GameMode.MAIN)
        {
            GameStateManager.Instance.ChangeStateTo(GameStateType.MAIN_MENU);
        }
        else if (Constants.GAME_MODE == GameMode.STAGES)
        {
            GameStateManager.Instance.ChangeStateTo(GameStateType.STAGE_SELECTOR);
        }
        else if (Constants.GAME_MODE == GameMode.RANDOM)
        {
            GameStateManager.Instance.ChangeStateTo(GameStateType.MAIN_MENU);
        }
        else
        {
            GameStateManager.Instance.ChangeStateTo(GameStateType.MAIN_MENU);
        }
        AudioController.Instance.PlayMenuButtonPress();
    }

    public void OnButtonNextPressed()
    {
        if (!handleInput)
            return;
        
        PlayerController.Instance.KillPlayer(false);
        GameStateInfo gameInfo = GameStateManager.Instance.GetGameInfo();
        // When the current stage is the last one, for example stage 5 of 5, no new stage is
        // selected and StartGame replays the current stage.
        if (gameInfo.StageNum + 1 <= StageController.Instance.MaxStageNum())
        {
            StageController.Instance.SelectStage(gameInfo.StageNum + 1, false, false, false);
            GameStateManager.Instance.SelectStageData(StageController.Instance.SelectedStage);
        }
        GameStateManager.Instance.StartGame();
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
    #endregion
}
