/*
 * Lays out a row of TilePair objects across a unit-wide span and runs them through a repeating
 * cycle. Separate chooses a gap for every active pair and starts it opening. Each pair then
 * reports through onReadyToCollide, and once enough pairs have reported, Collide closes all of
 * them to the smallest chosen gap. The pairs' onReadyToSeparate reports then start the next
 * Separate. The ready counters, pairsDestroyed and the pause flags are shared by these steps, and
 * Init must run once before Update does anything. Colors come from two shared global animations,
 * with even and odd pairIds alternating, unless the array is a background.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TileArray : MonoBehaviour {

    public TileArrayInfo currentSettings;
    public float tileWidth = 0.1f;
    public int maxTiles = 100;
    public int extraTiles = 2;
    public float tileHeight = 0.175f;

    public int minVerticalSeparation = 1;
    public int maxVerticalSeparation = 4;
    public int maxCountMinInARow = 3;
    public Transform tilePairPrefab;
    public Transform tilePrefab;

    /// <summary>
    /// pairs holds every created pair, including closed extra ones, while activePairs holds only
    /// those counted by the collide/separate thresholds. Indexes into activePairs line up with
    /// sepValues, openTiles and OpenTilePair.
    /// </summary>
    protected List<TilePair> pairs = new List<TilePair>();
    protected List<TilePair> activePairs = new List<TilePair>();
    /// <summary>
    /// Indices in activePairs order, filled by itemSpawner.CollectOpenTiles during Separate; those
    /// pairs always get separation 2.
    /// </summary>
    protected List<int> openTiles = new List<int>();
    protected int activePairCount = 0;
    protected int pairsReadyToCollide = 0;
    protected int pairsReadyToSeparate = 0;
    protected int pairsDestroyed = 0;
    /// <summary>
    /// Smallest separation chosen in the latest Separate pass. It is reset to float.MaxValue before
    /// each pass and passed to every active pair's Collide.
    /// </summary>
    protected float minSeparation = float.MaxValue;
    public Camera cam;
    public bool setPlayerPosInTheMiddle = false;
    public bool isBackground = false;
    public bool shakeCamera = true;
    public float zChildOffset = 0f;

    public float yChildOffset = 0f;
    public float yChildOffsetIncrement = 0f;
    public int fullHeightTileDistance = 0;
    public int zeroHeightTileDistance = 0;
    protected int selectedPair = 0;
    public bool allowSelection = false;
    public float minSpeedUp = 0.5f;
    public float speedUp = 0f;
    public float currentSpeedUp = 1f;
    public ItemSpawner itemSpawner;
    /// <summary>
    /// Floor transforms of non-closed pairs in creation order, handed to itemSpawner.SetPositions.
    /// </summary>
    protected List<Transform> tilePositions;

    public bool movingTiles = false;
    public Vector3 movementDir = Vector3.zero;
    public bool autostart = true;
    public float movementSpeed = 0;
    public Material colorDisabled, colorDisabledAlt;
    protected bool disabled = false;
    protected bool closeExtraTiles = true;
    public int minSafePositions = 1;
    protected GameStateInfo gameInfo;
    public float timeScale = 1f;

    public Transform tileExplosion;


    protected bool playerAppearsFromBottom = false;


    protected SharedColorAnimation tileColorAnimation1, tileColorAnimation2;
    protected bool useSharedMaterials;

	// Use this for initialization
	void Awake () {
        // Foreground arrays take the two global shared animations, so all of them recolor
        // together; background arrays set materials per pair instead.
        useSharedMaterials = !isBackground;
        if (useSharedMaterials)
        {
            tileColorAnimation1 = Global.Instance.sharedMaterialAnimation1;
            tileColorAnimation2 = Global.Instance.sharedMaterialAnimation2;
        }
        
	}

    void Start() {
        if (autostart) {
            Init();
        }
    }

    /// <summary>
    /// Guards Init so it runs once; it is set at the end of CreatePairs.
    /// </summary>
    bool init = false;
    public void Init() {
        if (init)
            return;

        if (cam == null) {
            cam = Camera.main;
        }

        // This coroutine loops for the component's lifetime and may start before any pair exists;
        // MoveFirstToEnd returns early while the list is empty.
        if (movingTiles) {
            StartCoroutine(MoveFirstToEndCo());
        }

        CreatePairs();
        waitForScoreToCollide = false;
    }

    void CreatePairs() {
        if (isBackground)
        {
            tileHeight = 0.05f;
        }

        pairs.Clear();
        activePairs.Clear();
        openTiles.Clear();
        pairsReadyToCollide = 0;
        pairsReadyToSeparate = 0;
        activePairCount = 0;

        // Checking !init adds the extra background tiles only on the first build, so Restart does
        // not keep growing extraTiles.
        if (isBackground && !init)
        {
            extraTiles += 8;
        }

        // Example: tileWidth 0.15, maxTiles 100, extraTiles 2 gives min(6.67, 100) = 6.67, floored
        // to 6, so total = 8.
        int total = Mathf.FloorToInt(Mathf.Min(1f / tileWidth, maxTiles)) + extraTiles;

        tilePositions = new List<Transform>();

        int fullHeightTile = fullHeightTileDistance;
        int zeroHeightTile = zeroHeightTileDistance;

        // Leftover width is split evenly on both sides. With 6 tiles of 0.15, freeSpace = 0.1 and
        // initPos = 0.05.
        float freeSpace = 1f - (total - extraTiles) * tileWidth;

        float initPos = freeSpace / 2f;

        // i starts at -extraTiles/2, so half the extras sit left of the visible span. With total
        // 12 and extraTiles 2, i runs from -1 to 10, and i = -1 and i = 10 are the extras.
        for (int i = (0-(extraTiles / 2)); i < total - (extraTiles / 2); i++) {
            Vector3 pos = transform.position;
            pos.z += zChildOffset;

            Transform go = (Transform)GameObject.Instantiate(tilePairPrefab, pos, tilePairPrefab.rotation);
            go.parent = transform;
            TilePair tilePair = go.GetComponent<TilePair>();
            tilePair.tilePrefab = tilePrefab;

            // Center of the tile in the 0..1 span: with initPos 0 and width 0.1, pair 0 is at 0.05
            // and pair 3 at 0.35.
            tilePair.leftPos = (initPos + (i * tileWidth) + (tileWidth / 2f));
            tilePair.verticalOffset = yChildOffset + (yChildOffsetIncrement * i);
            tilePair.tileExplosion = tileExplosion;

            if (movementSpeed > 0) {
                tilePair.movementSpeed = movementSpeed;
                tilePair.movementDir = movementDir;
            }

            
            tilePair.width = tileWidth;
            if (isBackground)
            {
                tilePair.width += 0.001f;
            }
            tilePair.tileHeight = tileHeight;
            tilePair.minVerticalSeparation = minVerticalSeparation;
            tilePair.maxVerticalSeparation = maxVerticalSeparation;

            // The counter starts at the distance and counts down, so with a distance of 3 the 3rd,
            // 6th, 9th… pairs get offset -1.5 and zero height. A distance of 0 disables this.
            fullHeightTile--;
            if (fullHeightTileDistance > 0 && fullHeightTile <= 0) {
                tilePair.verticalOffset = -1.5f;
                tilePair.tileHeight = 0;
                fullHeightTile = fullHeightTileDistance;
            }

            zeroHeightTile--;
            if (zeroHeightTileDistance > 0 && zeroHeightTile <= 0) {
                tilePair.tileHeight = 1f;
                zeroHeightTile = zeroHeightTileDistance;
            }

            tilePair.pairId = i;
            tilePair.separation = 0;
            tilePair.isBackground = this.isBackground;


            // These two handlers drive the cycle; each report bumps a counter that is checked
            // against activePairCount.
            tilePair.onReadyToCollide += OnReadyToCollide;
            tilePair.onReadyToSeparate += OnReadyToSeparate;

            tilePair.parentTileArray = this;

            tilePair.transform.parent = transform;

            tilePair.isExtraPair = (i < 0 || i >= total - extraTiles);
            // Only foreground arrays close their extra pairs. Closed pairs stay in pairs but are
            // left out of activePairs, so the ready thresholds never wait on them.
            tilePair.closed = closeExtraTiles && tilePair.isExtraPair && !isBackground;
            
            if (!tilePair.closed || isBackground) {
                activePairCount++;
                activePairs.Add(tilePair);
            }

            pairs.Add(tilePair);
        }


        // Settings are applied to the freshly created pairs before InitPairs initialises them.
        ChangeSettings(currentSettings, true);

        InitPairs();

        if (itemSpawner != null) {
            itemSpawner.SetPositions(tilePositions);
        }
        

        // Picks the middle pair, for example index 6 of 12. SelectPair ignores this unless
        // allowSelection is set.
        selectedPair = Mathf.FloorToInt(pairs.Count / 2);
        SelectPair(selectedPair);

        gameInfo = GameStateManager.Instance.GetGameInfo();
        init = true;
        colliding = false;
        // The first Separate is delayed by 0.1 s through a coroutine.
        StartCoroutine(SeparateDelayed());
    }

    public IEnumerator SeparateDelayed() {
        yield return new WaitForSeconds(0.1f);
        Separate();
    }

    /// <summary>
    /// Destroys every pair and rebuilds the row; firstSeparation goes back to true, which keeps the
    /// tile warning hidden until the pairs next report ready to collide.
    /// </summary>
    public void Restart() {
        if (pairs != null) {
            foreach (TilePair p in pairs) {
                p.DestroyTiles();
                Destroy(p.gameObject);
            }
        }
        CreatePairs();
        firstSeparation = true;
        waitForScoreToCollide = false;
        ConfigureTileWarning();
    }

    protected bool waitingToCollide = false;
    protected bool colliding = false;
    protected bool readyToCollide = false;
    void InitPairs() {
        foreach (TilePair p in pairs)
        {
            p.Init();
            if (!p.closed)
            {
                tilePositions.Add(p.GetFloorPosition());
            }
            if (useSharedMaterials)
            {
                // In C#, -1 % 2 is -1, not 0, so odd negative extra pairIds also take the second
                // animation.
                p.SetSharedMaterial(p.pairId % 2 == 0 ? tileColorAnimation1.GetTargetMaterial() : tileColorAnimation2.GetTargetMaterial());
            }
        }

        pairsDestroyed = 0;
    }

    public List<Transform> GetPlayerPositions() {
        return tilePositions;
    }

	protected virtual void Update () {
        if (!init)
            return;

	    // Outside tutorials, or on COINS tutorial step 0, Update can also trigger Collide. Its
	    // check compares only pairsReadyToCollide with activePairCount, without adding
	    // pairsDestroyed. It is the path that fires during that tutorial step, since
	    // OnReadyToCollide skips Collide while a tutorial plays.
	    if (!gameInfo.PlayingTutorial || gameInfo.CurrentTutorial == TutorialType.COINS && gameInfo.CurrentTutorialStep == 0)
	    {
	        if (pairsReadyToCollide >= activePairCount && !waitingToCollide)
	        {
                PlayColorAnimation();
	            Collide();
	            if (gameInfo.CurrentTutorial == TutorialType.COINS && gameInfo.CurrentTutorialStep == 0)
	            {
	                gameInfo.CurrentTutorialStep = 1;
	            }
	        }
	    }

        // The tile warning is shown only while unpaused, after the first collide-ready report, and
        // while the SLOW_MOTION powerup is active; otherwise it is hidden.
        if (!TimeController.Instance.Paused && !firstSeparation && PowerupsManager.Instance.IsPowerupActive(PowerupType.SLOW_MOTION))
        {
            WarningUpdate();
        }
        else
        {
            if (warning != null && warning.IsVisible())
            {
                warning.Hide();
            }
        }

        // While waiting for score the stage stays paused until gameInfo.WaitingForScore clears,
        // and a DEFAULT collectable is respawned whenever none is present.
        if (waitForScoreToCollide)
        {
            if (!gameInfo.WaitingForScore)
            {
                waitForScoreToCollide = false;
                ResumeStage();
            }
            else
            {
                if (!itemSpawner.ExistItemInStage(CollectableType.DEFAULT))
                {
                    itemSpawner.Spawn();
                }
            }
        }
	}

    TileWarning warning;
    void ConfigureTileWarning()
    {
        if (warning == null)
        {
            // Looked up by tag once and cached, then sized to tileWidth.
            warning = GameObject.FindGameObjectWithTag("TileWarning").GetComponent<TileWarning>();
            warning.UpdateSize(tileWidth);
        }
    }

    void WarningUpdate()
    {
        ConfigureTileWarning();

        // The warning is only valid between the collide-ready report and the next Separate, which
        // is the window where readyToCollide is true.
        if (itemSpawner == null || sepValues == null || PlayerController.Instance.GetPlayerInstance() == null || !readyToCollide)
        {
            warning.Hide();
            return;
        }

        int playerPos = itemSpawner.GetPlayerPosition();
        // The spawner's player index is used as an index into sepValues and activePairs. The
        // warning shows when that pair holds the minimum separation and has not been destroyed.
        if (playerPos >= 0 && playerPos < sepValues.Length && 
            sepValues[playerPos] <= minSeparation && 
            !activePairs[playerPos].destroyed )
        {
            warning.Show(activePairs[playerPos].transform.position);
        }
        else
        {
            warning.Hide();
        }
    }


    public void StartColorAnimation() {
        if (pairs != null && !disabled) {
            foreach (TilePair p in pairs) {
                p.StartColorAnimation();
            }
        }
    }

    /// <summary>
    /// Stores the preset, pushes timings and materials to every pair, then recolors the shared
    /// animations. The disabled materials replace the preset's while disabled.
    /// </summary>
    public void ChangeSettings(TileArrayInfo set, bool playColorAnim) {
        currentSettings = set;

        if (pairs != null) {
            foreach (TilePair p in pairs) {
                SetPairParams(p, playColorAnim);
            }
        }
        if (useSharedMaterials)
        {
            if (!disabled)
            {
                SetSharedTileColors(tileColorAnimation1, currentSettings.tileMaterial, playColorAnim);
                SetSharedTileColors(tileColorAnimation2, currentSettings.tileMaterialAlt, playColorAnim);
            }
            else
            {
                SetSharedTileColors(tileColorAnimation1, colorDisabled, playColorAnim);
                SetSharedTileColors(tileColorAnimation2, colorDisabledAlt, playColorAnim);
            }
        }
    }

    void SetPairParams(TilePair tilePair, bool playAnim) {
        if (!disabled) {
            if (!useSharedMaterials)
            {
                tilePair.SetMaterial((tilePair.pairId % 2) == 0 ? currentSettings.tileMaterial : currentSettings.tileMaterialAlt, playAnim);    
            }
            
            if (gameInfo == null) {
                gameInfo = GameStateManager.Instance.GetGameInfo();
            }
            var slowRatio = 1f;

            // timeScale scales the collision time and delay but not the separation time.
            tilePair.animTimeCollision = currentSettings.animTimeCollision * timeScale * slowRatio;
            tilePair.animTimeSeparation = currentSettings.animTimeSeparation * slowRatio;
            tilePair.delay = currentSettings.animDelay * timeScale * slowRatio;

            tilePair.asymmetricOffset = currentSettings.asymmetricOffset;

            tilePair.disabled = false;
        }
        else
        {
            tilePair.disabled = true;
            if (!useSharedMaterials)
            {
                tilePair.SetMaterial((tilePair.pairId % 2) == 0 ? colorDisabled : colorDisabledAlt, playAnim);
            }
            
        }
    }

    /// <summary>
    /// The material is swapped and reported before the color either plays once or snaps to its
    /// initial color.
    /// </summary>
    void SetSharedTileColors(SharedColorAnimation anim, Material m, bool playAnim)
    {
        anim.ChangeMaterial(m);
        anim.OnMaterialChanged();
        if (playAnim)
        {
            anim.PlayOnce();
        }
        else
        {
            anim.SetInitialColor();
        }
    }


    void PlaySharedColorAnimation()
    {
        tileColorAnimation1.PlayOnce();
        tileColorAnimation2.PlayOnce();
    }


    public void PlayColorAnimation() {
        if (pairs != null && !disabled) {
            if (useSharedMaterials)
            {
                PlaySharedColorAnimation();
            }
            else
            {
                foreach (TilePair p in pairs)
                {
                    p.PlayColorAnimation();
                }    
            }
        }
    }

    
    /// <summary>
    /// Does nothing while disabled or paused. Otherwise it refreshes the stripes, closes every
    /// active pair toward minSeparation, and resets the collide counter for the next round.
    /// </summary>
    protected virtual void Collide() {
        if (disabled || waitingToCollide)
            return;

        MarkMinTiles();

        foreach (TilePair p in activePairs) {
            p.Collide(minSeparation);
        }

        pairsReadyToCollide = 0;

        AudioController.Instance.PlaySeparation();

        colliding = true;
    }

    /// <summary>
    /// Destroyed pairs are added to the reported count when checking the threshold. During
    /// tutorials the Collide here is skipped and left to Update.
    /// </summary>
    void OnReadyToCollide(int pairId) {
        pairsReadyToCollide++;

        if (pairsReadyToCollide + pairsDestroyed >= activePairCount) {
            MarkMinTiles();
            firstSeparation = false;
            readyToCollide = true;

            if (!gameInfo.PlayingTutorial)
            {
                Collide();
            }
            
        }
    }

    /// <summary>
    /// Open tiles always get 2. In the COINS tutorial, pairs with an item get the minimum and the
    /// rest get the maximum. Otherwise the result depends on animationType, and an unmatched type
    /// returns 0.
    /// </summary>
    protected virtual float GetPairSeparation(TilePair p, int tileIndex)
    {
        if (openTiles.Contains(tileIndex))
        {
            return 2f;
        }

        if (gameInfo.PlayingTutorial && gameInfo.CurrentTutorial == TutorialType.COINS)
        {
            return itemSpawner.ExistsItemOnPosition(tileIndex) ? p.GetMinSeparation() : p.GetMaxSeparation();
        }

        float result = 0f;
        switch (this.currentSettings.animationType)
        {
            case ArrayAnimation.RANDOM:
                result = p.RandomSeparation();
                break;
            case ArrayAnimation.ALTER:
            case ArrayAnimation.ALTER_RANDOM:
                // Example for ALTER with mod 2, currentAlterMod 0 and no inversion: pairId 3 gives
                // remainder 1, which differs, so it gets the minimum; pairId 4 gives 0, so it gets
                // the maximum. Inversion swaps the two results.
                if ((currentSettings.animationAlterInvertida && (p.pairId % currentSettings.animationAlterMod) == currentAlterMod) ||
                    (!currentSettings.animationAlterInvertida && (p.pairId % currentSettings.animationAlterMod) != currentAlterMod))
                {
                    result = p.GetMinSeparation();
                }
                else
                {
                    result = p.GetMaxSeparation();
                }
                break;
            default:
                break;
        }
        return result;
    }

    protected virtual void Separate() {
        // Background arrays separate only once and then keep that layout.
        if (isBackground && (separationCount > 0))
        {
            return;
        }
        // The timings compound each pass. With speedUp 0.1, currentSpeedUp goes 1 → 0.9 → 0.8, so
        // the times are scaled by 0.9, then by 0.72 overall, until currentSpeedUp drops below
        // minSpeedUp.
        if (speedUp != 0 && currentSpeedUp >= minSpeedUp) {
            currentSpeedUp -= speedUp;
            foreach (TilePair pair in pairs) {
                pair.animTimeCollision *= currentSpeedUp;
                pair.animTimeSeparation *= currentSpeedUp;
                pair.delay *= currentSpeedUp;
            }
        }

        if (currentSettings.animationType == ArrayAnimation.ALTER)
        {
            // ALTER cycles through the remainders in order: with mod 2, the passes use 0, 1, 0, 1…
            currentAlterMod = (int)(this.separationCount % currentSettings.animationAlterMod);
        }
        else if (currentSettings.animationType == ArrayAnimation.ALTER_RANDOM) {
            currentAlterMod = Random.Range(0, currentSettings.animationAlterMod);
        }

        // Refilled after the spawner places items so GetPairSeparation sees this pass's open
        // tiles.
        openTiles.Clear();
        if (itemSpawner != null) {
            itemSpawner.Spawn();
            itemSpawner.CollectOpenTiles(openTiles);
        }
        
        minSeparation = float.MaxValue;
        // Reallocated only when the number of active pairs changes.
        if (sepValues == null || sepValues.Length != activePairs.Count)
        {
            sepValues = new float[activePairs.Count];
        }
        int tileIndex = 0;
        foreach (TilePair p in activePairs)
        {
            float sep = GetPairSeparation(p, tileIndex);
            minSeparation = Mathf.Min(minSeparation, sep);
            sepValues[tileIndex] = sep;
            tileIndex++;
        }


        // This walks every active pair (start 0, step 1). countMins counts all minimal entries and
        // lastMinSepRepeating the current run of them.
        var sepIndex = 0;
        var count = 0;
        var len = activePairs.Count;
        var increment = 1;
        var countMins = 0;
        var lastMinSepRepeating = 0;
        

        // When the cap is above 1 the first run starts counted at 1. With a cap of 3 and the first
        // three pairs minimal, the count reaches 4 at index 2, and that pair is raised, so the
        // leading run is held to 2.
        if (maxCountMinInARow > 1)
            lastMinSepRepeating = 1;
        else
            lastMinSepRepeating = 0;

        for (var i = sepIndex; i*increment < len; i+=increment)
        {
            if (sepValues[i] == minSeparation)
            {
                countMins++;
                lastMinSepRepeating++;
            }
            else
            {
                lastMinSepRepeating = 0;
                if (sepValues[i] < minSeparation)
                {
                    countMins = 1;
                    lastMinSepRepeating = 1;
                }
            }

            // A minimal pair is raised by tileHeight when every pair so far is minimal, when a run
            // passes the cap, or when a run of exactly the cap reaches the last pair. Example: cap
            // 3, five pairs, last three minimal → the last is raised.
            if (countMins == activePairs.Count || lastMinSepRepeating > maxCountMinInARow || 
                (maxCountMinInARow > 1 && lastMinSepRepeating == maxCountMinInARow && i * increment + increment == len)
                )
            {
                if (minSeparation == sepValues[i])
                {
                    sepValues[i] = minSeparation + tileHeight;
                }
                lastMinSepRepeating = 0;
            }
            // The first minSafePositions pairs, in order, whose gap is above the minimum are
            // separated with false; all others with true.
            if (count < minSafePositions && sepValues[i] > minSeparation)
            {
                activePairs[i].Separate(sepValues[i], false);
                count++;
            }
            else
            {
                activePairs[i].Separate(sepValues[i], true);
            }
        }
        // The collision sound plays from the second pass on.
        separationCount++;
        pairsReadyToSeparate = 0;
        readyToCollide = false;

        if (separationCount > 1)
            AudioController.Instance.PlayCollision();


        // The middle active pair opens its bottom tile once: index 2 of 5, or floor(1.5) = 1 of 4.
        if (playerAppearsFromBottom)
        {
            int id = Mathf.FloorToInt((activePairs.Count - 1) / 2f);
            activePairs[id].OpenBottomTile();
            playerAppearsFromBottom = false;
        }
    }

    void MarkMinTiles() {
        if (sepValues == null || activePairs == null)
            return;
        int tileIndex = 0;
        foreach (TilePair p in activePairs) {
            // Stripes mark pairs whose gap is within 0.1 of the minimum.
            p.ShowStripes(Mathf.Abs(sepValues[tileIndex] - minSeparation) < 0.1f);
            tileIndex++;
        }
    }

    void OnReadyToSeparate(int pairId) {
        pairsReadyToSeparate++;
        // Destroyed pairs count toward the threshold; when it is met the camera shakes for
        // foreground arrays and the next Separate starts.
        if (pairsReadyToSeparate + pairsDestroyed >= activePairCount) {
            if (shakeCamera && !isBackground)
                ShakeCamera();
            colliding = false;
            Separate();
        }
    }

    void ShakeCamera() {
        CameraController.Instance.ShakeCamera(1f);
    }

    public void SelectPair(int pairId) {
        if (!allowSelection) {
            return;
        }

        // Clamped into range: -3 becomes 0, and 20 with 12 pairs becomes 11.
        pairId = Mathf.Max(0, pairId);
        pairId = Mathf.Min(pairId, pairs.Count - 1);

        foreach (TilePair p in pairs) {
            if (pairs[pairId] == p) {
                p.Select();
            }
            else {
                p.Unselect();
            }
        } 

        selectedPair = pairId;
    }

    /// <summary>
    /// Chosen by world x rather than list order because MoveFirstToEnd repositions pairs.
    /// </summary>
    public TilePair GetFirstPair() {
        TilePair first = null;
        foreach (TilePair p in pairs) {
            if (first == null || p.transform.position.x < first.transform.position.x) {
                first = p;
            }
        }
        return first;
    }

    public TilePair GetLastPair() {
        TilePair last = null;
        foreach (TilePair p in pairs) {
            if (last == null || p.transform.position.x > last.transform.position.x) {
                last = p;
            }
        }
        return last;
    }

    IEnumerator MoveFirstToEndCo() {
        while (true) {
            yield return new WaitForSeconds(.2f);
            MoveFirstToEnd();
        }
    }

    public void MoveFirstToEnd() {
        TilePair first = GetFirstPair();
        if (first == null) {
            return;
        }

        TilePair last = GetLastPair();

        float width = first.GetWorldWidth();
        Vector3 newpos = first.transform.position;
        // One pair width along the first-to-last direction. If the point four widths from the
        // first pair along it lies outside the open viewport 0..1 range, the first pair jumps to
        // one width past the last.
        Vector3 direction = (last.transform.position - first.transform.position).normalized * width;

        Vector3 nextPos = cam.WorldToViewportPoint(first.transform.position + 4f * direction);

        if (nextPos.x <= 0f || nextPos.x >= 1f || nextPos.y <= 0f || nextPos.y >= 1f) {
            newpos = last.transform.position + direction;
            first.transform.position = newpos;
        } 
    }

    /// <summary>
    /// Reapplies the current preset so pairs and shared colors switch to or from the disabled
    /// materials.
    /// </summary>
    public void SetDisabled(bool pDisabled) {
        disabled = pDisabled;
        ChangeSettings(currentSettings, true);
    }

    public float GetTileWorldWidth() {
        // Uses the first pair's tile width; returns 0 when there are no pairs.
        if (pairs != null && pairs.Count > 0)
            return pairs[0].GetTileWorldWidth();
        return 0;
    }

    public void Stop() {
        if (pairs == null)
            return;

        foreach (TilePair tp in pairs) {
            tp.Stop();
        }
    }

    public void StageClear() {
        foreach (TilePair tp in pairs) {
            tp.StageClear();
        }
    }

    public List<Transform> GetTilePositions() {
        return tilePositions;
    }

    /// <summary>
    /// Indexes activePairs, and bumps pairsDestroyed first so both ready thresholds count this pair
    /// as done.
    /// </summary>
    public void OpenTilePair(int pairIndex) {
        pairsDestroyed++;
        activePairs[pairIndex].Destroy();
    }

    public void PlayerAppearsFromBottom() {
        playerAppearsFromBottom = true;
    }

    /// <summary>
    /// Blocks Collide and Update's collide trigger until ResumeStage clears the flag.
    /// </summary>
    public void PauseStage() {
        waitingToCollide = true;
    }

    protected bool waitForScoreToCollide = false;
    bool firstSeparation = true;
    /// <summary>
    /// Pauses as well, and Update calls ResumeStage once gameInfo.WaitingForScore turns false.
    /// </summary>
    public void WaitForScore()
    {
        waitingToCollide = true;
        waitForScoreToCollide = true;
        gameInfo.WaitingForScore = true;
    }

    public void ResumeStage() {
        waitingToCollide = false;
    }

    protected long separationCount = 0;

    protected int currentAlterMod = 0;
    /// <summary>
    /// One chosen separation per active pair, index-aligned with activePairs.
    /// </summary>
    protected float[] sepValues;
}
