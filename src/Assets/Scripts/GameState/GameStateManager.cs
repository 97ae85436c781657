using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the game's state machine over GameStateType and keeps the game's state (GameStateInfo):
/// the run's score and multiplier, deaths and continues, coins and the gift.
/// Lives on the GameObject that also holds SkinsManager, PowerupsManager and InappsManager.
/// </summary>
public class GameStateManager : MonoBehaviour
{
    private static GameStateManager _instance = null;
    public static GameStateManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = (GameStateManager)FindObjectOfType(typeof(GameStateManager));
            }
            return _instance;
        }
    }

    public GameStateType PreviousGameState { get; private set; }

    private GameStateInfo gameInfo;
    private GiftState giftState = new GiftState();

    private Dictionary<GameStateType, List<IGameStateObserver>> observers = new Dictionary<GameStateType, List<IGameStateObserver>>();
    private List<IGameStateObserver> initializedObservers = new List<IGameStateObserver>();

    private int scoreMultiplier = 1;
    private float scoreMultiplierTimeToLive = 0;
    private int maxMultiplier = Constants.MAX_MULTIPLIER;

    private int continuesInARow = 0;
    private int continuesBoughtInARow = 0;

    void Awake()
    {
        _instance = this;

        PreviousGameState = GameStateType.NONE;

        gameInfo = new GameStateInfo();
        gameInfo.Load();
        gameInfo.CurrentState = Constants.INITIAL_GAMESTATE;
    }

    void Start()
    {
        // Every controller attached its observers on Awake: play the initial state
        PlayObservers(gameInfo.CurrentState);
    }

    void Update()
    {
        // Each multiplier level lives MULTIPLIERS_TIME_TO_LIVE seconds of play, then drops one level
        if (scoreMultiplier > 1 && gameInfo.CurrentState == GameStateType.PLAYING)
        {
            scoreMultiplierTimeToLive -= TimeController.Instance.DeltaTime;
            if (scoreMultiplierTimeToLive <= 0)
            {
                scoreMultiplier--;
                scoreMultiplierTimeToLive = Constants.MULTIPLIERS_TIME_TO_LIVE;
            }
        }
    }

    void OnDestroy()
    {
        foreach (GameStateType type in new List<GameStateType>(observers.Keys))
        {
            foreach (IGameStateObserver observer in observers[type].ToArray())
            {
                observer.OnGameStateDestroy(type);
            }
        }
    }

    public GameStateInfo GetGameInfo()
    {
        return gameInfo;
    }

    #region State machine

    public void AttachObserver(GameStateType type, IGameStateObserver observer)
    {
        List<IGameStateObserver> list = GetObservers(type);
        if (!list.Contains(observer))
        {
            list.Add(observer);
        }
    }

    public void DetachObserver(GameStateType type, IGameStateObserver observer)
    {
        GetObservers(type).Remove(observer);
    }

    public void ChangeStateTo(GameStateType state)
    {
        GameStateType current = gameInfo.CurrentState;

        StopObservers(current);

        PreviousGameState = current;
        gameInfo.CurrentState = state;

        // Playing after anything but a continue is a new run
        if (state == GameStateType.PLAYING && current != GameStateType.CONTINUE_MENU)
        {
            StartRun();
        }

        PlayObservers(state);
    }

    private List<IGameStateObserver> GetObservers(GameStateType type)
    {
        List<IGameStateObserver> list;
        if (!observers.TryGetValue(type, out list))
        {
            list = new List<IGameStateObserver>();
            observers.Add(type, list);
        }
        return list;
    }

    private void PlayObservers(GameStateType type)
    {
        foreach (IGameStateObserver observer in GetObservers(type).ToArray())
        {
            if (!initializedObservers.Contains(observer))
            {
                initializedObservers.Add(observer);
                observer.OnGameStateInit(type);
            }
            observer.OnGameStatePlay(type);
        }
    }

    private void StopObservers(GameStateType type)
    {
        foreach (IGameStateObserver observer in GetObservers(type).ToArray())
        {
            observer.OnGameStateStop(type);
        }
    }

    private void RaiseEvent(GameStateEventType ev, object arg)
    {
        GameStateType type = gameInfo.CurrentState;
        foreach (IGameStateObserver observer in GetObservers(type).ToArray())
        {
            observer.OnGameStateEvent(type, ev, arg);
        }
    }

    #endregion

    #region Run

    public void SelectStageData(StageInfo stage)
    {
        UpdateStageData(stage);
    }

    public void UpdateStageData(StageInfo stage)
    {
        gameInfo.SetStageData(stage);
        maxMultiplier = stage.MaxMultiplier > 0 ? stage.MaxMultiplier : Constants.MAX_MULTIPLIER;
    }

    public void StartGame()
    {
        ChangeStateTo(GameStateType.PLAYING);
    }

    private void StartRun()
    {
        gameInfo.ResetRun();

        scoreMultiplier = 1;
        scoreMultiplierTimeToLive = 0;

        continuesInARow = 0;
        continuesBoughtInARow = 0;
    }

    /// <summary>
    /// Adds score as given: a collectable's value already holds the score multiplier (Collectable.Multiplier).
    /// </summary>
    public void AddScore(int score, CollectableInfo info)
    {
        gameInfo.AddScore(score);
        RaiseEvent(GameStateEventType.ADD_SCORE, new ScoreInfo(info, score));
    }

    public void Collect(CollectableInfo info)
    {
        RaiseEvent(GameStateEventType.PLAYER_KILLED, info);
    }

    /// <summary>
    /// Sets the score multiplier to the collected one (1 loses it), up to the stage's maximum.
    /// </summary>
    public void AddScoreMultiplier(int multiplier)
    {
        scoreMultiplier = Mathf.Clamp(multiplier, 1, maxMultiplier);
        scoreMultiplierTimeToLive = Constants.MULTIPLIERS_TIME_TO_LIVE;
    }

    public int GetScoreMultiplier()
    {
        return scoreMultiplier;
    }

    public int GetCoinMultiplier()
    {
        // Nothing in the game raises the coins given per bone
        return 1;
    }

    public bool CanSpawnItem(CollectableType type)
    {
        if (type == CollectableType.SCORE_MULTIPLIER)
        {
            return scoreMultiplier < maxMultiplier;
        }
        if (type == CollectableType.LOSE_MULTIPLIER)
        {
            return scoreMultiplier > 1;
        }
        return true;
    }

    #endregion

    #region Death and continue

    public void PlayerDeath()
    {
        GameStatePrefs.SaveTotalDeaths(GameStatePrefs.GetTotalDeaths() + 1);

        RaiseEvent(GameStateEventType.PLAYER_COLLISION, null);

        StartCoroutine(PlayerDeathCo());
    }

    IEnumerator PlayerDeathCo()
    {
        // Time may be slowed down by the death's explosion: wait in real time
        yield return StartCoroutine(Utils.WaitForRealSeconds(Constants.DELAY_ON_DEATH));

        if (gameInfo.CurrentState != GameStateType.PLAYING)
        {
            yield break;
        }

        if (CanContinue())
        {
            ChangeStateTo(GameStateType.CONTINUE_MENU);
        }
        else
        {
            ChangeStateTo(GameStateType.GAME_OVER);
        }
    }

    private bool CanContinue()
    {
        return Constants.ALLOW_CONTINUE
            && gameInfo.Score >= Constants.MIN_SCORE_TO_CONTINUE
            && continuesInARow < Constants.CONTINUE_MAX_INAROW;
    }

    /// <summary>
    /// Cost of a paid continue: CONTINUE_MIN_COST times the continues of this run plus one, up to CONTINUE_MAX_COST.
    /// </summary>
    public int GetContinueCost()
    {
        return Mathf.Min(Constants.CONTINUE_MIN_COST * (continuesInARow + 1), Constants.CONTINUE_MAX_COST);
    }

    public bool CanBuyContinue()
    {
        return continuesBoughtInARow < Constants.CONTINUE_MAX_BUYINAROW
            && gameInfo.TotalCoins >= GetContinueCost();
    }

    /// <summary>
    /// Pays the continue with coins and goes on playing.
    /// </summary>
    public void ContinueGame()
    {
        ContinueGame(false);
    }

    /// <summary>
    /// Goes on playing with this run's score; free after a video, otherwise paid with coins.
    /// </summary>
    public void ContinueGame(bool free)
    {
        if (!free)
        {
            if (!CanBuyContinue())
            {
                return;
            }
            AddCoins(-GetContinueCost());
            continuesBoughtInARow++;
        }

        continuesInARow++;
        ChangeStateTo(GameStateType.PLAYING);
    }

    #endregion

    #region Saved game

    public void AddCoins(int coins)
    {
        gameInfo.TotalCoins = Mathf.Max(0, gameInfo.TotalCoins + coins);
        GameStatePrefs.SaveTotalCoins(gameInfo.TotalCoins);
        GameStatePrefs.Save();
    }

    public int GetTotalCoins()
    {
        return gameInfo.TotalCoins;
    }

    public int GetMainModeHighscore()
    {
        return GameStatePrefs.GetMainHighscore();
    }

    public bool IsRandomModeUnlocked()
    {
        return GameStatePrefs.GetUnlocked(Constants.STAGE_TO_UNLOCK_RANDOM_MODE + 1);
    }

    #endregion

    #region Gifts

    /// <summary>
    /// The gift button is offered when the free gift is ready or a video can pay for it.
    /// </summary>
    public bool GiftsEnabled()
    {
        return giftState.IsGiftAvailable() || VideoAdsController.Instance.ExistsVideoAvailable();
    }

    public GiftState GetGiftState()
    {
        return giftState;
    }

    #endregion
}
