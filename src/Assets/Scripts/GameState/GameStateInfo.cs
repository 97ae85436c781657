using System;

/// <summary>
/// The state of the game and of the current run, handed out by GameStateManager.GetGameInfo().
/// </summary>
public class GameStateInfo
{
    public delegate void HighscoreHandler();
    public event HighscoreHandler onHighscoreEvent;

    public delegate void ScoreZeroHandler();
    public event ScoreZeroHandler onScoreZeroEvent;

    public delegate void StageCompletedHandler();
    public event StageCompletedHandler onStageCompletedEvent;

    public event Action<GameStateInfo> EventOnUnlockedStage;
    public event Action<GameStateInfo> EventOnScoreChange;

    public GameStateType CurrentState = GameStateType.NONE;

    // Current run
    public int Score;
    public int Highscore;       // best score of the selected stage/mode before this run (GameOverController raises it)
    public int PrevHighscore;
    public int ScoreToComplete;
    public int StageNum;
    public bool IsStageClear;
    public bool RandomModeUnlocked; // unlocked during this run
    public bool WaitingForScore;
    public int CurrentStageInARow;
    public int MaxStagesInARow;

    // Tutorial
    public bool PlayingTutorial;
    public TutorialType CurrentTutorial;
    public int CurrentTutorialStep;

    // Saved game
    public int TotalCoins;
    public int TotalScore;
    public bool NewSkinUnlocked;

    private int stageUnlocked;

    public void Load()
    {
        TotalCoins = GameStatePrefs.GetTotalCoins();
        TotalScore = GameStatePrefs.GetTotalScore();
    }

    /// <summary>
    /// Number of the stage unlocked during this run (0 when none). Setting it saves the unlock.
    /// </summary>
    public int StageUnlocked
    {
        get { return stageUnlocked; }
        set
        {
            stageUnlocked = value;
            if (value > 0)
            {
                GameStatePrefs.SaveUnlocked(value, true);
                if (EventOnUnlockedStage != null)
                {
                    EventOnUnlockedStage(this);
                }
            }
        }
    }

    /// <summary>
    /// True when this run's score beats the highscore it started with.
    /// </summary>
    public bool IsHighscore
    {
        get { return Score > PrevHighscore; }
    }

    public bool IsPlaying()
    {
        return CurrentState == GameStateType.PLAYING;
    }

    /// <summary>
    /// Starts a run: the score goes back to Constants.INITIAL_SCORE.
    /// </summary>
    public void ResetRun()
    {
        Score = Constants.INITIAL_SCORE;
        PrevHighscore = Highscore;
        IsStageClear = false;
        RandomModeUnlocked = false;
        WaitingForScore = false;

        if (onScoreZeroEvent != null)
        {
            onScoreZeroEvent();
        }
    }

    public void SetStageData(StageInfo stage)
    {
        StageNum = stage.Num;
        ScoreToComplete = stage.ScoreToComplete;
        Highscore = stage.Highscore;
        PrevHighscore = Highscore;
    }

    public void AddScore(int score)
    {
        int prevScore = Score;
        Score += score;
        TotalScore += score;
        WaitingForScore = false;

        GameStatePrefs.SaveTotalScore(TotalScore);

        if (prevScore <= Highscore && Score > Highscore && onHighscoreEvent != null)
        {
            onHighscoreEvent();
        }

        if (prevScore < ScoreToComplete && Score >= ScoreToComplete && onStageCompletedEvent != null)
        {
            onStageCompletedEvent();
        }

        if (EventOnScoreChange != null)
        {
            EventOnScoreChange(this);
        }
    }

    /// <summary>
    /// Saves the highscore of the current mode (and stage), and writes the saved game.
    /// </summary>
    public void Save()
    {
        if (Constants.GAME_MODE == GameMode.MAIN)
        {
            GameStatePrefs.SaveMainHighscore(Highscore);
        }
        else if (Constants.GAME_MODE == GameMode.STAGES)
        {
            GameStatePrefs.SaveStageHighscore(StageNum, Highscore);
        }
        else if (Constants.GAME_MODE == GameMode.RANDOM)
        {
            GameStatePrefs.SaveRandomHighscore(Highscore);
        }

        GameStatePrefs.SaveTotalScore(TotalScore);
        GameStatePrefs.SaveTotalCoins(TotalCoins);
        GameStatePrefs.Save();
    }
}
