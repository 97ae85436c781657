/*
 * Holds one stage's menu and scoring data and reads and writes its persisted parts through
 * GameStatePrefs. Load fills Highscore by game mode, as one shared score in MAIN and RANDOM and
 * per stage number in STAGES, and loads the unlock flag for Num. It runs on Start and whenever
 * StageController fetches the info.
 */
using UnityEngine;

public class StageInfo : MonoBehaviour
{
    public int Num;
    public string Title;
    public string Subtitle;
    public int TileCount;
    public bool Unlocked;
    public int Highscore;
    public int ScoreToComplete;
    public int ScoreBase;
    public int ScorePerStageBase;
    public bool AllowPlayerOutOfBounds;

    public int MaxMultiplier = -1;

    void Start()
    {
        Load();
    }

    void Update()
    {
    }

    public void Load()
    {
        if(Constants.GAME_MODE == GameMode.MAIN)
        {
            Highscore = GameStatePrefs.GetMainHighscore();
        }
        else if(Constants.GAME_MODE == GameMode.STAGES)
        {
            Highscore = GameStatePrefs.GetStageHighscore(Num);
        }
        else if(Constants.GAME_MODE == GameMode.RANDOM)
        {
            Highscore = GameStatePrefs.GetRandomHighscore();
        }
        Unlocked = GameStatePrefs.GetUnlocked(Num);
    }

    public void Save()
    {
        // Unlock state is written only in MAIN mode; the other modes persist just the highscore.
        if(Constants.GAME_MODE == GameMode.MAIN)
        {
            GameStatePrefs.SaveMainHighscore(Highscore);
            GameStatePrefs.SaveUnlocked(Num, Unlocked);
        }
        else if(Constants.GAME_MODE == GameMode.STAGES)
        {
            GameStatePrefs.SaveStageHighscore(Num, Highscore);
        }
        else if(Constants.GAME_MODE == GameMode.RANDOM)
        {
            GameStatePrefs.SaveRandomHighscore(Highscore);
        }
    }
}
