/*
 * Connects game-state events to one TileArray and a set of TileArrayInfo presets. It registers as
 * a PLAYING observer, gives the array its item spawner, and switches to a different preset every
 * changeEveryThisScore points. Its other methods mostly forward to currentArray when one is set.
 */
using UnityEngine;

public class TileArrayController : GameStateController {

    public TileArray currentArray;
    public TileArrayInfo[] arraySettings;
    public int currentSettingsIndex = 0;
    public int changeEveryThisScore = 10;
    public bool autostart = true;
    public ItemSpawner itemSpawner;
    public RelativeScreenPosition playerPosition;

    public float animTimeSeparation = 0.5f;
    public float animTimeCollision = 0.4f;
    public float animDelay = 0.2f;

    protected int stageNum = 1;
    public ColorAnimation bgAnimation;

    public void Awake() {
        GameStateManager.Instance.AttachObserver(GameStateType.PLAYING, this);
        // Awake runs before any Start, so the spawner is in place before the array's CreatePairs
        // passes tile positions to it.
        currentArray.itemSpawner = this.itemSpawner;
    }

    void OnDestroy() {
        if (GameStateManager.Instance != null)
        {
            GameStateManager.Instance.DetachObserver(GameStateType.PLAYING, this);
        }
        
    }

	// Use this for initialization
	public override void Start () {
	    if (autostart)
	    {
	        Init();
	    }
	}

    public void SetStageNum(int num, int maxStageNum)
    {
        stageNum = num;

        var animRatio = 0f;

        // Collision time shrinks toward 0.6× over the first half of the stages. With maxStageNum
        // 10 and stage 2, the ratio is Lerp(1, 0.6, 0.4) = 0.84, so 0.4 becomes 0.336. At stage 5
        // and above the ratio is 0.6.
        float half = maxStageNum / 2f;
        if (stageNum >= half)
        {
            animRatio = 0.6f;
        }
        else
        {
            animRatio = Mathf.Lerp(1, 0.6f, stageNum / half);
        }

        var slowRatio = 1f;
        // The preset objects are rewritten in place. Pairs pick up the new times on the next
        // ChangeSettings.
        foreach (TileArrayInfo tileArray in arraySettings)
        {
            tileArray.animTimeSeparation = animTimeSeparation * slowRatio;
            tileArray.animTimeCollision = animTimeCollision * animRatio * slowRatio;
            tileArray.animDelay = animDelay * slowRatio;
        }

        if (bgAnimation != null)
        {
            if (stageNum >= maxStageNum/2f)
            {
                bgAnimation.StartAnimation();
            }
            else
            {
                bgAnimation.StopAnimation();
            }
        }
    }

    public void Init() {

        if (playerPosition == null) {
            playerPosition = PlayerController.Instance.playerPosition.gameObject.GetComponent<RelativeScreenPosition>();
        }

        if (currentArray != null) {
            currentArray.Init();
        }   

        // A negative index falls through to ChangeArraySettings, which then picks preset 0,
        // because randomising requires a non-negative index.
        if (currentSettingsIndex >= 0) {
            currentArray.ChangeSettings(arraySettings[currentSettingsIndex], true);
        }
        else {
            ChangeArraySettings(true);
        }   
    }

    public void Restart(float timeScale, bool allowChangeSettings = true) {
        currentArray.timeScale = timeScale;

        // timeScale is set before Restart so the rebuilt pairs use it when settings are applied.
        if (allowChangeSettings)
        {
            ChangeArraySettings(false);    
        }
            
        currentArray.Restart();


        itemSpawner.Restart();
        Flash();
    }

    public override void OnGameStateEvent(GameStateType type, GameStateEventType ev, object arg) {
        base.OnGameStateEvent(type, ev, arg);

        if (ev == GameStateEventType.ADD_SCORE) {
            int score = GameStateManager.Instance.GetGameInfo().Score;
            // With 10, presets change at scores 10, 20, 30….
            if (score > 0 && (score % changeEveryThisScore) == 0) {
                ChangeArraySettings(true);
            }
        }
    }

    void ChangeArraySettings(bool playColorAnim) {
        int newSetting = 0;
        GameStateInfo info = GameStateManager.Instance.GetGameInfo();
        // With a nonzero GAME_MODE on stage 1 or 2, preset 0 is always used.
        bool excludeSetting = Constants.GAME_MODE != 0 && (info.StageNum == 1 || info.StageNum == 2);
        if (!excludeSetting && currentSettingsIndex >= 0)
        {
            newSetting = UnityEngine.Random.Range(0, arraySettings.Length);
            if (newSetting == currentSettingsIndex) {
                // A roll equal to the current preset steps to the next one. With 3 presets and
                // current 1, rolling 1 gives 2. A single preset always maps back to 0.
                newSetting = (newSetting + 1) % arraySettings.Length;
            }
        }
        
        currentSettingsIndex = newSetting;
        currentArray.ChangeSettings(arraySettings[currentSettingsIndex], playColorAnim);
    }

    public void SetDisabled(bool disabled) {
        if (currentArray != null) {
            currentArray.SetDisabled(disabled);
        }
    }

    public void SetTileCount(int count, int extraTiles) {
        if (currentArray != null) {
            currentArray.maxTiles = count;
            currentArray.extraTiles = extraTiles;

            // Examples: count 2 gives width 0.2, count 4 gives 0.15, count 8 gives 1/10, and count
            // 12 gives 1/12. TileArray caps the visible tiles at maxTiles, so count 4 still shows
            // 4 tiles. Both values take effect on the next CreatePairs.
            if (count <= 2)
            {
                currentArray.tileWidth = 0.2f;
            }
            else if (count >= 3 && count <= 5)
            {
                currentArray.tileWidth = 0.15f;
            }
            else if (count < 10) {
                currentArray.tileWidth = 1f / (count + 2);
            }
            else {
                currentArray.tileWidth = 1f / count;
            }
        }
    }

    public void Stop() {
        if (currentArray != null) {
            currentArray.Stop();
        }
    }

    public void StageClear() {
        if (currentArray != null) {
            currentArray.StageClear();
        }
    }

    public void Flash() {
        if (currentArray != null) {
            currentArray.PlayColorAnimation();
        }
    }

    public System.Collections.Generic.List<Transform> GetTilePositions() {
        if (currentArray != null) {
            return currentArray.GetTilePositions();
        }
        return null;
    }

    public void OpenTilePair(int pairIndex) {
        if (currentArray != null) {
            currentArray.OpenTilePair(pairIndex);
        }
    }

    public void PlayerAppearsFromBottom() {
        if (currentArray != null) {
            currentArray.PlayerAppearsFromBottom();
            // The bottom tile opens on the next Separate, and the stage stays paused until
            // ResumeStage.
            currentArray.PauseStage();
        }
    }

    public void PauseStage() {
        if (currentArray != null) {
            currentArray.PauseStage();
        }
    }

    public void WaitForScore()
    {
        if (currentArray != null)
        {
            currentArray.WaitForScore();
        }
    }

    public void ResumeStage() {
        if (currentArray != null) {
            currentArray.ResumeStage();
        }
    }

    public float GetTileWidth()
    {
        if (currentArray != null)
        {
            return currentArray.GetTileWorldWidth();
        }
        return 0f;
    }
}
