/*
 * Owns the single active stage instance and the stage-selection menu around it. Stage numbers are
 * 1-based and map onto prefabs: each prefab serves stageCountPerPrefab consecutive stages.
 * GetStageByIndex reuses that prefab's StageInfo from items and rewrites it for whichever stage is
 * requested. SelectItem is the path that swaps stages: it destroys the old instance, instantiates
 * the prefab, configures its TileArrayController, applies lock state and backgrounds, refreshes
 * the menu and fires onChangeStage. The menu is driven by visible and showingMenu, which the Show
 * and Hide coroutines toggle, and game events are forwarded to the Stage component on the current
 * instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AlneRio.Spawner;

public class StageController : MonoBehaviour
{
    public int stageCountPerPrefab = 1; // Number of stages made from a single prefab
    public int scorePerStage = 1; // Number of points per stage (for bonus play multiplayer)
    public int selectedItem; // Currently selected stage

    private static StageController _instance = null;

    /// <summary>
    /// Found on first access from the object tagged StageController, then cached; if no such object
    /// exists, FindGameObjectWithTag returns null and the GetComponent call throws.
    /// </summary>
    public static StageController Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = GameObject.FindGameObjectWithTag("StageController").GetComponent<StageController>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Tile settings index carried from the destroyed stage into the next one; -1 means none, and
    /// SelectItem resets it on every stage swap.
    /// </summary>
    private int prevStageSettingsIndex = -1;
    /// <summary>
    /// Counts RestartStage calls; SelectItem zeroes it only when the selected index actually
    /// changes, so reselecting the same stage keeps the count.
    /// </summary>
    private int livesLostInARow = 0;

    public List<StageInfo> items; // All stages blueprints (have all settings saved)
    public Transform bonusStagePrefab;
    public List<Transform> prefabs; // Prefabs that make up a stage (if stageCountPerPrefab > 1 a single prefab is used for several stages with different settings)
    public List<int> prefabsTileCount; // Determine count of tiles to be shown from this index

    public Transform selectedItemObject; // Current active instance of (prefab level)
    public Stage selectedStageObject;
    public StageInfo selectedStageInfo;

    // Stage info objects
    public Transform menuContainer;
    public TextMeshAnimController menuSelectedTitle;
    public TextMeshAnimController menuSelectedSubtitle;
    public TextMeshAnimController menuSelectedTitleAnim;
    public TextMeshAnimController menuSelectedSubtitleAnim;
    public TextMeshAnimController menuSelectedInfoAnim;
    public Transform menuArrowLeft;
    public Transform menuArrowRight;
    public Transform menuLock;
    public Button menuArrowLeftBtn;
    public Button menuArrowRightBtn;
    public Button menuBest;
    public TMPro.TextMeshPro menuBestNum;
    public Button menuToComplete;
    public TMPro.TextMeshPro menuToCompleteNum;
    public Button menuCompleted;
    public Button menuCompletedRight;
    public Button menuLocked;
    /// <summary>
    /// True while the menu accepts input; Show sets it, the Hide methods clear it, and Update reads
    /// arrow input only while it is set.
    /// </summary>
    private bool visible = false;

    // Listeners
    public delegate void OnChangeStageDelegate(StageInfo info);
    /// <summary>
    /// Invoked at the end of each successful SelectItem with the freshly loaded StageInfo.
    /// </summary>
    public OnChangeStageDelegate onChangeStage;

    // Bg materials
    public Material[] bgStagesMaterials;
    /// <summary>
    /// Backgrounds are chosen per prefab: bgStagesMaterials[k] is used for every stage built from
    /// prefabs[k] and applied to every renderer in bgStagesTransforms; the second pair works the
    /// same way.
    /// </summary>
    public Transform[] bgStagesTransforms;
    public Material[] bgStagesMaterials2;
    public Transform[] bgStagesTransforms2;

    /// <summary>
    /// Set as soon as ShowMenu starts but cleared only at the end of HideMenu, so
    /// UpdateMenuVisibility still treats the menu as shown during an animated hide.
    /// </summary>
    private bool showingMenu = false;
    public bool tilesInitilized; // tell level creation to initilize tiles
    private Transform bonusStageObject;
    /// <summary>
    /// Both start at zero until ResetBonusMultiplier sets the multiplier to 1 and the delay to 5.
    /// </summary>
    private int bonusMultiplier = 0;
    private int bonusDelay = 0;

    /// <summary>
    /// Starting at -1, these are passed by ref to Utils.SetTextNumber so their values persist
    /// between calls for the same text.
    /// </summary>
    private float defaultFontSize_toComplete = -1;
    private float defaultFontSize_bestNum = -1;

    void Start()
    {
        // Init the game with the last selected stage
        selectedItem = MaxUnlockedStageNum() - 1;
        
        // MaxUnlockedStageNum returns at least 1, so the index is the highest unlocked stage;
        // anything out of range falls back to the first stage.
        if((selectedItem < 0) || (selectedItem + 1 > MaxUnlockedStageNum()))
        {
            selectedItem = 0;
        }
        // Runs before showingMenu is set, so this first menu refresh hides the menu widgets.
        SelectItem(selectedItem, true);

        if(GameStateManager.Instance.GetGameInfo().CurrentState == GameStateType.SPLASH_SCREEN)
        {
            // Dont show tiles yet, because the hard rotation causes the tiles to be off
            selectedItemObject.gameObject.GetComponentInChildren<TileArrayController>().gameObject.SetActive(false);
        }

        // lets show the menu
        showingMenu = true;
        // visible starts false, so unless Show already ran, the menu is hidden at once without
        // animation; HideMenu has no yield on that path, so it finishes within this call and
        // leaves showingMenu false again.
        if(!visible)
        {
            Hide(false);
        }

        // Listeners
        GameStateInfo gameInfo = GameStateManager.Instance.GetGameInfo();
        if (gameInfo != null)
        {
            // Subscribed once here; this class never unsubscribes them.
            gameInfo.onHighscoreEvent += this.OnHighscoreHandler;
            gameInfo.onScoreZeroEvent += this.OnScoreZeroHandler;
            gameInfo.onStageCompletedEvent += this.OnStageCompletedHandler;
        }
    }

    void Update()
    {
        if(visible)
        {
            HandleInput();
        }
    }

    private void HandleInput()
    {
        // Left wins when both sides are pressed in the same frame; moving left stops at index 0.
        if ((Input.GetKeyDown(KeyCode.LeftArrow) ||
            menuArrowLeftBtn.pressed) && (selectedItem - 1 >= 0))
        {
            SelectItem(selectedItem - 1, true);
            AudioController.Instance.PlayMenuSlice();
        }
        else if (menuArrowRightBtn.visible)
        {
            // UpdateArrowsVisibility hides the right arrow on a locked stage, so browsing cannot
            // pass the first locked stage.
            if (Input.GetKeyDown(KeyCode.RightArrow) ||
                menuArrowRightBtn.pressed)
            {
                // Indices run from 0 to MaxStageNum()-1, matching the range SelectItem accepts.
                if (selectedItem + 1 < MaxStageNum())
                {
                    SelectItem(selectedItem + 1, true);
                    AudioController.Instance.PlayMenuSlice();
                }
            }
        }
        // Press flags are cleared every frame so each click is acted on once.
        menuArrowLeftBtn.pressed = false;
        menuArrowRightBtn.pressed = false;
    }

    public void ResetStagesInARow()
    {
        GameStateInfo gameInfo = GameStateManager.Instance.GetGameInfo();
        gameInfo.CurrentStageInARow = 0;
    }

    public void SelectStage(int num, bool initTiles, bool playerAppearsFromBottom = false, bool allowLockedStages = false)
    {
        // Converts the 1-based stage number to the 0-based index SelectItem uses.
        SelectItem(num - 1, initTiles, playerAppearsFromBottom, allowLockedStages);
    }

    public void ReselectStage()
    {
        SelectItem(selectedItem, true);
    }

    private int GetRealIndex(int virtualIndex)
    {
        // Maps a stage index to its prefab index; with stageCountPerPrefab 4, indices 0 to 3 use
        // prefab 0 and index 9 uses prefab 2.
        return virtualIndex / stageCountPerPrefab;
    }

    private int GetRealIndexOffset(int virtualIndex)
    {
        // Position of a stage within its prefab's group; index 9 with 4 stages per prefab gives
        // offset 1.
        return virtualIndex % stageCountPerPrefab;
    }

    private Transform GetPrefabByIndex(int index)
    {
        return prefabs [GetRealIndex(index)];
    }

    /// <summary>
    /// Returns the StageInfo of the stage's prefab after rewriting it for this index, so every call
    /// mutates the same shared object and earlier references see the new values. Load re-reads the
    /// highscore and unlock state for the new Num. Returns null at or above MaxStageNum().
    /// </summary>
    private StageInfo GetStageByIndex(int index)
    {
        if (index >= MaxStageNum())
        {
            return null;
        }
        int realNum = GetRealIndex(index);
        StageInfo info = items[realNum];
        info.Num = index + 1; // save the game number
        info.TileCount = GetPrefabTileCountByIndex(index);
        info.Load();
        // Title, target and bounds are derived only when a prefab serves several stages; with one
        // stage per prefab, the values stored on the StageInfo are kept.
        if (stageCountPerPrefab > 1)
        {
            // Show text lines information
            info.Subtitle = "STAGE_SELECTOR_LINES";

            // We need to deduce title and subtitle from number
            int offset = GetRealIndexOffset(index);
            if(Constants.RANDOM_MODE)
            {
                // int.MaxValue means no target: UpdateMenuVisibility then hides the to-complete
                // widgets.
                info.ScoreToComplete = int.MaxValue;
                info.Title = "RANDOM";
            }
            else
            {
                info.Title = "STAGE_WITH_NUM";
                // The highest selectable stage has Num equal to MaxStageNum(), so it gets no
                // completion target.
                if (info.Num >= MaxStageNum())
                {
                    info.ScoreToComplete = int.MaxValue;
                }
                else
                {
                    // The target grows linearly within a prefab: ScoreBase 10, ScorePerStageBase 5
                    // and offset 2 give 20.
                    info.ScoreToComplete = info.ScoreBase + offset * info.ScorePerStageBase;
                }
            }
            // The upper half of each group lets the player out of bounds: with 4 stages per
            // prefab, floor(4/2) = 2, so offsets 2 and 3 qualify; with 5 stages, offsets 2 to 4
            // qualify.
            info.AllowPlayerOutOfBounds = (offset >= Mathf.FloorToInt(stageCountPerPrefab/2f));
        }
        return info;
    }

    private int GetPrefabTileCountByIndex(int index)
    {
        return prefabsTileCount [GetRealIndex(index)];
    }

    public int MaxStageNum()
    {
        // Total stage count minus one; SelectItem and GetStageByIndex reject indices at or above
        // it. For example, 3 prefabs with 4 stages each give 11, so stages 1 to 11 are selectable.
        return prefabs.Count * stageCountPerPrefab - 1;
    }

    public void RefreshStage()
    {
        SelectItem(selectedItem, true);
    }

    public void UpdateSelectedStageInfo()
    {
        // Reloads the cached info from saved data without rebuilding the stage instance.
        StageInfo info = GetStageByIndex(selectedItem);
        selectedStageInfo = info;
    }

    private void HideStage()
    {
        // Pauses the tiles and deactivates the current instance without destroying it, so
        // HideBonusStage can bring the same instance back; an already inactive instance is left
        // untouched.
        if (selectedItemObject != null && selectedItemObject.gameObject.activeSelf)
        {
            TileArrayController tileController = selectedItemObject.gameObject.GetComponentInChildren<TileArrayController>();
            if (tileController != null)
            {
                tileController.PauseStage();
            }
            selectedItemObject.GetComponent<Stage>().ResetCamRotation(); // ensures correct hard rotation on restart
            selectedItemObject.gameObject.SetActive(false);
        }
    }

    private void ShowStage()
    {
        if (selectedItemObject != null)
        {
            // Reactivates the kept instance and restarts its tiles before resuming them.
            selectedItemObject.gameObject.SetActive(true);
            selectedItemObject.GetComponent<Stage>().RestartRotationAnim(); // ensures correct hard rotation on restart
            TileArrayController tileController = selectedItemObject.gameObject.GetComponentInChildren<TileArrayController>();
            if (tileController != null)
            {
                tileController.Restart(1.0f, false);
                tileController.ResumeStage();
            }
        }
    }

    public BonusStageController ShowBonusStage()
    {
        // Replaces the regular stage with a fresh bonus instance, after destroying any earlier
        // bonus instance and all spawned items. The bonus object is placed at this controller's
        // position but not parented to it, and the method returns whatever BonusStageController
        // the prefab carries.
        HideStage();

        if (bonusStageObject != null)
        {
            Destroy(bonusStageObject.gameObject);
            bonusStageObject = null;
        }

        // Destroy any item powerups
        ItemSpawner spawner = GetItemSpawner();
        if (spawner != null)
        {
            spawner.DestroyInstances();
        }

        Transform prefab = bonusStagePrefab;
        bonusStageObject = (Transform)Instantiate(prefab, this.transform.position, prefab.rotation);
        BonusStageController controller = bonusStageObject.GetComponent<BonusStageController>();
        return controller;
    }

    public void HideBonusStage()
    {
        // Destroys the bonus instance, if any, and shows the kept regular stage again.
        if (bonusStageObject != null)
        {
            Destroy(bonusStageObject.gameObject);
            bonusStageObject = null;
        }
        ShowStage();
    }

    /// <summary>
    /// Rebuilds the stage at index from scratch. Order matters: the old instance's tile settings
    /// index is read before the instance is destroyed. StageInfo is fetched only after selectedItem
    /// changes, so tile setup, lock state, backgrounds, menu and listeners all see the new stage.
    /// </summary>
    private void SelectItem(int index, bool initTiles, bool playerAppearsFromBottom = false, bool allowLockedStages = false, bool copySettingsFromPrevStage = false)
    {
        tilesInitilized = initTiles;

        // Cleared before the range check, so an out-of-range call leaves selectedStageObject null
        // while the old instance remains.
        selectedStageObject = null;

        if (index >= MaxStageNum())
        {
            return;
        }

        prevStageSettingsIndex = -1;

        if (selectedItemObject != null)
        {
            // Destroy old stage
            if (copySettingsFromPrevStage)
            {
                // Reached only when SelectNextStage advances to stage 2 in MAIN mode.
                prevStageSettingsIndex = selectedItemObject.gameObject.GetComponentInChildren<TileArrayController>().currentSettingsIndex;
            }
            Destroy(selectedItemObject.gameObject);
        }

        // Compared before selectedItem is overwritten; the result decides whether livesLostInARow
        // resets below.
        bool stageChanged = selectedItem != index;
        selectedItem = index;
        selectedItemObject = null;
        Transform prefab = GetPrefabByIndex(selectedItem);
        selectedItemObject = (Transform)Instantiate(prefab, this.transform.position, prefab.rotation);
        // Parented to the controller, unlike the bonus stage instance.
        selectedItemObject.parent = this.transform;

        StageInfo info = GetStageByIndex(selectedItem);
        selectedStageInfo = info;

        TileArrayController tileController = selectedItemObject.gameObject.GetComponentInChildren<TileArrayController>();
        if(tileController != null)
        {
            // The carried index is applied only if the new prefab has that many array settings.
            if((prevStageSettingsIndex >= 0) && (prevStageSettingsIndex < tileController.arraySettings.Length))
            {
                tileController.currentSettingsIndex = prevStageSettingsIndex;
            }
            tileController.SetStageNum(info.Num, MaxStageNum());

            int tileCount = GetPrefabTileCountByIndex(selectedItem);
            if (tileCount > 0)
            {
                // The second argument is 0 for stages that let the player out of bounds and 4
                // otherwise.
                tileController.SetTileCount(tileCount, info.AllowPlayerOutOfBounds ? 0 : 4);
            }

            if(playerAppearsFromBottom)
            {
                tileController.PlayerAppearsFromBottom();
            }
            if(initTiles)
            {
                tileController.Init();
            }
        }

        if(stageChanged)
        {
            livesLostInARow = 0;
        }

        // A locked stage is shown disabled, with the lock icon, unless the caller allows locked
        // stages.
        bool disabledStage = (!allowLockedStages && !info.Unlocked);
        selectedStageObject = selectedItemObject.GetComponent<Stage>();
        if(selectedStageObject != null)
        {
            selectedStageObject.SetDisabled(disabledStage);
        }
        menuLock.gameObject.SetActive(disabledStage);

        // Equivalent to the prefab index falling inside bgStagesMaterials; beyond it, the
        // renderers keep their previous material.
        if (selectedItem < bgStagesMaterials.Length * stageCountPerPrefab)
        {
            for (int i = 0; i < bgStagesTransforms.Length; i++)
            {
                bgStagesTransforms[i].GetComponent<Renderer>().material = GetStageBgMat(selectedItem + 1);
            }
        }
        if (selectedItem < bgStagesMaterials2.Length * stageCountPerPrefab)
        {
            for (int i = 0; i < bgStagesTransforms2.Length; i++)
            {
                bgStagesTransforms2[i].GetComponent<Renderer>().material = GetStageBgMat2(selectedItem + 1);
            }
        }

        UpdateMenuVisibility();

        if (onChangeStage != null)
        {
            onChangeStage(info);
        }
    }

    private void UpdateArrowsVisibility(StageInfo stageInfo)
    {
        // Both arrows show while the menu is up, except the right arrow on a locked stage;
        // otherwise both are hidden.
        if (showingMenu)
        {
            menuArrowLeftBtn.Show();
            menuArrowRightBtn.Show();
            if (!stageInfo.Unlocked)
            {
                menuArrowRightBtn.Hide();
            }
        }
        else
        {
            menuArrowLeftBtn.Hide();
            menuArrowRightBtn.Hide();
        }
    }

    public void PlayerAppearsFromBottom()
    {
        TileArrayController tileController = selectedItemObject.gameObject.GetComponentInChildren<TileArrayController>();
        if (tileController != null)
        {
            tileController.PlayerAppearsFromBottom();
        }
    }

    /// <summary>
    /// Sets the menu widgets from the selected stage's freshly loaded info. The left group shows
    /// the best score, completed or locked. The right group shows to-complete or completed only in
    /// HIGHSCORE mode, for an unlocked stage with a finite positive target.
    /// </summary>
    private void UpdateMenuVisibility()
    {
        StageInfo info = GetStageByIndex(selectedItem);
        UpdateArrowsVisibility(info);

        bool stageHighscoreMode = Constants.GAME_SCORE_MODE == GameScoreMode.HIGHSCORE;

        if (showingMenu)
        {
            // Unlocked/Locked
            if (!info.Unlocked)
            {
                menuBest.Hide();
                menuCompleted.Hide();
                menuLocked.Show();
                // The first stage gets an empty info line when locked; other stages show the
                // unlock hint with this stage's ScoreToComplete.
                if (selectedItem > 0)
                {
                    LocalizeText.SetLocalizedText(menuSelectedInfoAnim.textMesh, "REACH_SCORE_TO_UNLOCK_IN_CLASSIC_MODE", info.ScoreToComplete);
                }
                else
                {
                    menuSelectedInfoAnim.SetText(string.Empty);
                }
                menuSelectedInfoAnim.AnimateMessage(MsgAnimation.LeftToMiddle);
            }
            else
            {
                // Outside HIGHSCORE mode with a target of 20, Highscore 15 shows the best score,
                // 25 shows completed and 0 shows neither; in HIGHSCORE mode, any positive
                // highscore shows the best score.
                if ((info.Highscore > 0) && (stageHighscoreMode || (info.Highscore < info.ScoreToComplete)))
                {
                    menuBest.Show();
                    menuCompleted.Hide();
                    menuLocked.Hide();
                }
                else if (!stageHighscoreMode && info.Highscore > 0 && (info.Highscore >= info.ScoreToComplete))
                {
                    menuBest.Hide();
                    menuCompleted.Show();
                    menuLocked.Hide();
                }
                else
                {
                    menuBest.Hide();
                    menuCompleted.Hide();
                    menuLocked.Hide();
                }
                menuSelectedInfoAnim.Hide();
            }
        }
        else
        {
            menuBest.Hide();
            menuToComplete.Hide();
            menuCompleted.Hide();
            menuLocked.Hide();
            menuSelectedInfoAnim.Hide();
        }

        // ToComplete/Completed
        if (showingMenu && (Constants.GAME_SCORE_MODE == GameScoreMode.HIGHSCORE) && info.Unlocked && info.ScoreToComplete > 0 && info.ScoreToComplete < int.MaxValue)
        {
            // This block requires HIGHSCORE mode, so a highscore at or over the target shows
            // completed, and anything lower shows the target still to reach.
            if (stageHighscoreMode && (info.Highscore >= info.ScoreToComplete))
            {
                menuCompletedRight.Show();
                menuToComplete.Hide();
            }
            else if (!stageHighscoreMode || (info.Highscore < info.ScoreToComplete))
            {
                menuCompletedRight.Hide();
                menuToComplete.Show();
            }
            else
            {
                menuToComplete.Hide();
                menuCompletedRight.Hide();
            }
        }
        else
        {
            menuToComplete.Hide();
            menuCompletedRight.Hide();
        }

        // Copy text to menu
        LocalizeText.SetLocalizedText(menuSelectedTitle.textMesh, info.Title, info.Num);
        LocalizeText.SetLocalizedText(menuSelectedSubtitle.textMesh, info.Subtitle, info.TileCount);
        // Numbers are written only into widgets left visible above.
        if (menuBestNum != null && menuBest.visible)
        {
            Utils.SetTextNumber(menuBestNum, info.Highscore, 4, true, ref defaultFontSize_bestNum);
        }
        if (menuToCompleteNum != null && menuToComplete.visible)
        {
            Utils.SetTextNumber(menuToCompleteNum, info.ScoreToComplete, 4, true, ref defaultFontSize_toComplete);
        }
    }

    public void Show()
    {
        // Set before the animation starts, so input works while the menu slides in.
        visible = true;
        StartCoroutine(ShowMenu());
    }

    /// <summary>
    /// Slides the title and subtitle in and waits for the duration returned by the subtitle
    /// animation. It then shows the arrows and refreshes the widgets, stopping early if Hide ran
    /// during the wait.
    /// </summary>
    IEnumerator ShowMenu()
    {
        showingMenu = true;
        const float delay = 0.15f;
        menuSelectedTitleAnim.AnimateMessage(MsgAnimation.LeftToMiddle);

        float t = menuSelectedSubtitleAnim.AnimateMessage(MsgAnimation.LeftToMiddle);

        yield return new WaitForSeconds(t);
        if (!visible) yield break;

        menuArrowLeft.gameObject.SetActive(true);
        menuArrowRight.gameObject.SetActive(true);
        UpdateMenuVisibility();

        yield return new WaitForSeconds(delay);
        AudioController.Instance.PlayMenuSlice3();
    }

    public void Hide()
    {
        // Ignored when already hidden, so repeated calls do not restart the hide animation.
        if (!visible)
        {
            return;
        }
        Hide(true);
    }

    private void Hide(bool animate)
    {
        visible = false;
        StartCoroutine(HideMenu(animate));
    }

    /// <summary>
    /// Widgets and the lock icon hide at once. With animation, the title and then the subtitle
    /// slide out before showingMenu is cleared; without it, both are hidden immediately.
    /// </summary>
    IEnumerator HideMenu(bool animate)
    {
        menuArrowLeft.gameObject.SetActive(false);
        menuArrowRight.gameObject.SetActive(false);
        menuBest.Hide();
        menuToComplete.Hide();
        menuCompleted.Hide();
        menuCompletedRight.Hide();
        menuLocked.Hide();
        menuSelectedInfoAnim.Hide();
        if (menuLock != null)
        {
            menuLock.gameObject.SetActive(false);
        }
        if (animate)
        {
            const float delay = 0.15f;
            yield return new WaitForSeconds(delay);
            menuSelectedTitleAnim.AnimateMessage(MsgAnimation.MiddleToRight);

            yield return new WaitForSeconds(0.1f);
            float t = menuSelectedSubtitleAnim.AnimateMessage(MsgAnimation.MiddleToRight);

            yield return new WaitForSeconds(t);
        }
        else
        {
            menuSelectedTitleAnim.Hide();
            menuSelectedSubtitleAnim.Hide();
        }
        showingMenu = false;
    }

    public StageInfo GetStageByNum(int stageNum)
    {
        // 1-based wrapper; returns null for numbers above MaxStageNum().
        return GetStageByIndex(stageNum - 1);
    }

    public void UnlockStageByNum(int stageNum)
    {
        StageInfo info = GetStageByNum(stageNum);
        // Persisted through StageInfo.Save, which writes unlock state only in MAIN mode.
        info.Unlocked = true;
        info.Save();
    }

    public int SelectedStageNum
    {
        get { return selectedItem + 1; }
    }

    public int SelectedStageRealIndex
    {
        get { return GetRealIndex(selectedItem); }
    }

    public StageInfo SelectedStage
    {
        // Re-reads saved data on each access and rewrites the shared StageInfo, unlike
        // GetSelectedStageInfo, which returns the value cached at selection.
        get { return GetStageByNum(SelectedStageNum); }
    }

    public void RestartStage()
    {
        float speed = 1.0f;
        // Counts the restart toward livesLostInARow, then restarts the tiles and notifies the
        // Stage component.
        livesLostInARow++;
        selectedItemObject.gameObject.GetComponentInChildren<TileArrayController>().Restart(speed, true);
        OnRestartStageHandler();
    }

    public StageInfo GetSelectedStageInfo()
    {
        return selectedStageInfo;
    }

    public List<Transform> GetPlayerPositions()
    {
        float stepWidth;
        return GetPlayerPositionsAndTileWidth(out stepWidth);
    }

    private List<Transform> GetPlayerPositionsAndTileWidth(out float width)
    {
        // Width and positions come from the current tile array; with no instance or no array,
        // width is 0 and null is returned.
        if (selectedItemObject != null)
        {
            TileArrayController tileController = selectedItemObject.gameObject.GetComponentInChildren<TileArrayController>();
            if (tileController != null && tileController.currentArray != null)
            {
                width = tileController.currentArray.GetTileWorldWidth();
                return tileController.currentArray.GetPlayerPositions();
            }
        }
        width = 0;
        return null;
    }

    public void GetPlayerMovStep(out float hStep, out float vStep)
    {
        // Both steps stay -1 when no tile array exists; the vertical step is half a tile's height.
        hStep = -1;
        vStep = -1;
        if (selectedItemObject != null)
        {
            TileArrayController tileController = selectedItemObject.gameObject.GetComponentInChildren<TileArrayController>();
            if (tileController != null && tileController.currentArray != null)
            {
                hStep = tileController.currentArray.tileWidth;
                vStep = tileController.currentArray.tileHeight / 2f;
            }
        }
    }

    /// <summary>
    /// Horizontal range the player may occupy: the outermost player positions widened by half a
    /// tile per side, plus one more tile per side in LEVELS mode. Positions at x 0 and 4 with tile
    /// width 2 give -1 to 5, or -3 to 7 in LEVELS mode. No positions yields 0 to 0.
    /// </summary>
    public void GetPlayerBoundsX(out float minx, out float maxx)
    {
        float tileWidth = 0f;
        List<Transform> tiles = GetPlayerPositionsAndTileWidth(out tileWidth);
        if (tiles == null || tiles.Count <= 0)
        {
            minx = 0;
            maxx = 0;
            return;
        }
        minx = tiles[0].position.x;
        maxx = tiles[0].position.x;
        foreach (Transform tile in tiles)
        {
            if (tile.position.x < minx)
            {
                minx = tile.position.x;
            }
            else if (tile.position.x > maxx)
            {
                maxx = tile.position.x;
            }
        }
        minx = minx - tileWidth / 2f;
        maxx = maxx + tileWidth / 2f;
        if (Constants.GAME_SCORE_MODE == GameScoreMode.LEVELS)
        {
            minx = minx - tileWidth;
            maxx = maxx + tileWidth;
        }
    }

    public Material GetStageBgMat(int num)
    {
        // Takes a 1-based stage number and uses its prefab index; returns null when that prefab
        // has no material.
        int index = GetRealIndex(num - 1);
        if (index >= 0 && index < bgStagesMaterials.Length)
        {
            return bgStagesMaterials [index];
        }
        return null;
    }

    public Material GetStageBgMat2(int num)
    {
        int index = GetRealIndex(num - 1);
        if (index >= 0 && index < bgStagesMaterials2.Length)
        {
            return bgStagesMaterials2 [index];
        }
        return null;
    }

    /// <summary>
    /// These forwarders do nothing when no Stage is selected, and Unity's object test also treats a
    /// destroyed Stage as absent.
    /// </summary>
    public void OnRestartStageHandler()
    {
        if (selectedStageObject)
        {
            selectedStageObject.OnRestartStageHandler();
        }
    }

    public void OnGameStartHandler()
    {
        if (selectedStageObject)
        {
            selectedStageObject.OnGameStartHandler();
        }
    }

    public void OnStageCompletedHandler()
    {
        // Clears the unlocked-stage cache so the next MaxUnlockedStageNum call rescans the saved
        // unlock flags.
        maxUnlockedStageNum = -1;
        if (selectedStageObject)
        {
            selectedStageObject.OnStageCompletedHandler();
        }
    }

    public void OnHighscoreHandler()
    {
        if (selectedStageObject)
        {
            selectedStageObject.OnHighscoreHandler();
        }
    }

    public void OnScoreZeroHandler()
    {
        if (selectedStageObject)
        {
            selectedStageObject.OnScoreZeroHandler();
        }
    }

    /// <summary>
    /// Call only while a stage instance with a TileArrayController exists.
    /// </summary>
    public void StopStageClear()
    {
        selectedItemObject.gameObject.GetComponentInChildren<TileArrayController>().Stop();
    }

    public void StageClear()
    {
        selectedItemObject.gameObject.GetComponentInChildren<TileArrayController>().StageClear();
    }

    public void StageCompleteFlash()
    {
        selectedItemObject.gameObject.GetComponentInChildren<TileArrayController>().Flash();
    }

    public bool IsLastStage()
    {
        // True on the highest selectable stage, since indices stop at MaxStageNum()-1.
        return selectedItem + 1 == MaxStageNum();
    }

    public void ChangeStage(Vector3 tilePosition)
    {
        if (selectedStageObject)
        {
            selectedStageObject.ChangeStage(tilePosition);
        }
    }

    public void OpenTile(Vector3 position)
    {
        if (selectedStageObject)
        {
            selectedStageObject.OpenTile(position);
        }
    }

    public void PauseStage()
    {
        if (selectedStageObject)
        {
            selectedStageObject.PauseStage();
        }
    }

    public void WaitForScore()
    {
        if (selectedStageObject)
        {
            selectedStageObject.WaitForScore();
        }
    }

    public void ResumeStage()
    {
        if (selectedStageObject)
        {
            selectedStageObject.ResumeStage();
        }
    }

    public void ContinueGame()
    {
        if (selectedStageObject)
        {
            selectedStageObject.ContinueGame();
        }
    }

    /// <summary>
    /// Cache for MaxUnlockedStageNum; a value of 0 or below means it must be recomputed.
    /// </summary>
    private int maxUnlockedStageNum = -1;

    public int MaxUnlockedStageNum()
    {
        if(maxUnlockedStageNum > 0)
        {
            return maxUnlockedStageNum;
        }

        // Counts consecutive unlocked stages from 1 and stops at the first locked one, so unlocks
        // after a gap are not counted; the result is at least 1 even if stage 1 is locked.
        int maxUnlockedNum = 1;
        for(int num = MaxStageNum(), i = 1; i <= num; i++)
        {
            // read from the saved game, as a StageInfo is shared by the stages of its prefab
            if(!GameStatePrefs.GetUnlocked(i))
            {
                break;
            }
            maxUnlockedNum = i;
        }
        maxUnlockedStageNum = maxUnlockedNum;
        return maxUnlockedNum;
    }

    private int GetNextStageNum(bool allowLockedStages)
    {
        // Next stage number, wrapping to 1 past the last allowed stage: with 3 unlocked and stage
        // 3 selected, 4 exceeds 3 and gives 1.
        int maxStageNum = allowLockedStages ? MaxStageNum() : MaxUnlockedStageNum();

        if(maxStageNum <= 1)
        {
            return 1;
        }

        int nextNum = SelectedStageNum + 1;
        if(nextNum > maxStageNum || nextNum <= 0)
        {
            nextNum = 1;
        }
        return nextNum;
    }

    private int GetRandomStageNum()
    {
        int maxStageNum = MaxUnlockedStageNum();

        if(maxStageNum <= 1)
        {
            return 1;
        }

        // get some stage from the last 10
        int minStageNum = maxStageNum - 10;
        if(minStageNum <= 0)
        {
            minStageNum = 1;
        }
        bool found = false;
        int num = 1;
        // Up to 5 draws try to avoid the current stage; after that, the last draw is used even if
        // it repeats.
        int maxSearchIterations = 5;
        int iteration = 0;
        while(!found)
        {
            // The upper bound of Random.Range is exclusive for ints: with 15 unlocked, minStageNum
            // is 5 and the draw covers 5 to 15.
            num = Random.Range(minStageNum, maxStageNum+1);
            if(num != SelectedStageNum)
            {
                found = true;
            }
            iteration++;
            if(iteration >= maxSearchIterations)
            {
                found = true;
            }
        }
        return num;
    }

    public void SelectRandomStage(bool initTiles = true, bool playerAppearsFromBottom = false)
    {
        int stageNum = GetRandomStageNum();
        UpdateStageInARowCounter();
        SelectStage(stageNum, initTiles, playerAppearsFromBottom, false);
    }

    /// <summary>
    /// Rises on each random or next selection and records its peak in MaxStagesInARow;
    /// ResetStagesInARow zeroes it.
    /// </summary>
    private void UpdateStageInARowCounter()
    {
        GameStateInfo gameInfo = GameStateManager.Instance.GetGameInfo();
        gameInfo.CurrentStageInARow++;
        if (gameInfo.CurrentStageInARow > gameInfo.MaxStagesInARow)
        {
            gameInfo.MaxStagesInARow = gameInfo.CurrentStageInARow;
        }
    }

    public void SelectNextStage(bool allowLockedStages, bool initTiles = true, bool playerAppearsFromBottom = false)
    {
        int nextNum = GetNextStageNum(allowLockedStages);
        UpdateStageInARowCounter();
        // Tile settings are carried over only when advancing to stage 2 in MAIN mode.
        SelectItem(nextNum - 1, initTiles, playerAppearsFromBottom, allowLockedStages, nextNum == 2 && Constants.GAME_MODE == GameMode.MAIN);
    }

    public ItemSpawner GetItemSpawner()
    {
        if (selectedStageObject)
        {
            return selectedStageObject.GetItemSpawner();
        }
        return null;
    }

    public Vector3 GetClosestTilePosition(Vector3 position)
    {
        if (selectedStageObject)
        {
            return selectedStageObject.GetClosestTilePosition(position);
        }
        return position;
    }

    /// <summary>
    /// After ResetBonusMultiplier, the first four calls only count down; the fifth raises the
    /// multiplier to 2, and every later call adds 1, capped at MaxUnlockedStageNum().
    /// </summary>
    public void IncrementBonusMultiplier()
    {
        bonusDelay--;
        if (bonusDelay <= 0)
        {
            bonusMultiplier++;
            bonusDelay = 1;
            if (bonusMultiplier > MaxUnlockedStageNum())
            {
                bonusMultiplier = MaxUnlockedStageNum();
            }
        }
    }

    public void ResetBonusMultiplier()
    {
        bonusMultiplier = 1;
        bonusDelay = 5;
    }

    public int GetBonusMultiplier()
    {
        return bonusMultiplier;
    }

    public float GetTileWidth()
    {
        if (selectedStageObject)
        {
            return selectedStageObject.GetTileWidth();
        }
        return 0;
    }

    public void DestroyProjectiles(bool explode)
    {
        // Despawns each object tagged EnemyProjectile through InstanceManager.
        GameObject[] projectiles = GameObject.FindGameObjectsWithTag("EnemyProjectile");
        foreach (GameObject projectile in projectiles)
        {
            InstanceManager.Despawn(projectile.transform);
        }
    }
}
