using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Pooled pickup. Contact with the Player layer collects it, and contact with the Ground layer
/// removes it or replaces it with convertToPrefab. It reports its removal to the ItemSpawner given
/// in Init.
/// </summary>
public class Collectable : MonoBehaviour, Poolable
{
    /// <summary>
    /// The collect prefab.
    /// </summary>
    public Transform collectPrefab;

    /// <summary>
    /// The convert to prefab.
    /// </summary>
    public Transform convertToPrefab;

    /// <summary>
    /// The destroy prefab.
    /// </summary>
    public Transform destroyPrefab;

    /// <summary>
    /// The score bonus.
    /// </summary>
    public int scoreBonus;

    /// <summary>
    /// The next item modifier.
    /// </summary>
    public int nextItemPlusMultiplier;

    /// <summary>
    /// The collectable type.
    /// </summary>
    public CollectableType type;

    /// <summary>
    /// Should the camera shake when picked?
    /// </summary>
    public bool shakeCamera;
      
    /// <summary>
    /// The score multiplier.
    /// </summary>
    public int scoreMultiplier = 1;
    
    /// <summary>
    /// Is the item destroyed on ground collision?
    /// </summary>
    public bool destroyAtGround = true;

    /// <summary>
    /// The destroy delay. If zero then there's no delay
    /// </summary>
    public float destroyDelay = 0.1f;    
    
    /// <summary>
    /// Has the collectable been initialized.
    /// </summary>
    protected bool activated;
    
    /// <summary>
    /// The spawner. The object that creates the instance. This is  used when it dies or is picked.
    /// </summary>
    protected ItemSpawner itemSpawner;
    
    /// <summary>
    /// Multiplier showing text object.
    /// </summary>
    public ItemTooltipText multiplierTextObject;
    
    /// <summary>
    /// A shadow the instance can have to aid visualization.
    /// </summary>
    public Transform shadow;

    /// <summary>
    /// Can show multiplier messages
    /// </summary>
    public bool allowsShowMutliplier;
    
    /// <summary>
    /// Can show an message directed to the player.
    /// </summary>
    public bool allowsShowHelp = true;
    
    /// <summary>
    /// Init resets this to -1, which a non-negative Multiplier never equals, so the next
    /// UpdateMultiplier refreshes the text.
    /// </summary>
    private int currentMultiplier = -1;
    
    /// <summary>
    /// While true, UpdateMultiplier leaves the text alone so help text is not overwritten. Only
    /// Init clears it.
    /// </summary>
    private bool showingHelp = false;
    
    private GameStateInfo gameInfo;    
    
    private bool canBeSpawnedOnPlayerPosition = true;
    
    public GameObject model;    
    private float followingSpeed = 10f;
    
    /// <summary>
    /// Seconds of game time after Init during which CanBeAttracted returns false.
    /// </summary>
    private float delayToBeAttracted = 0.25f;
    private float currentDelayToBeAttracted = 0f;
 
    /// <summary>
    /// Init sets this to the inverse of showShadow. Bonus items give score but no coins.
    /// </summary>
    private bool isBonus = false;
    private Transform targetToFollow = null;
    private bool followingTarget = false;
    
    /// <summary>
    /// When false, collecting while following a target spawns no collect effect.
    /// </summary>
    private bool explodeOnTargetCollision = true;

    /// <summary>
    /// Taken from the last created text. Multiplier text shows at 1.25 times this size and help
    /// text at 1 times.
    /// </summary>
    private float defaultFontSize = 1f;

    // Use this for initialization
    protected virtual void Awake()
    {
        activated = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (activated && allowsShowMutliplier)
        {
            UpdateMultiplier();
        }

        if(currentDelayToBeAttracted > 0f)
        {
            currentDelayToBeAttracted -= TimeController.Instance.DeltaTime;            
        }

        if (IsFollowingTarget())
        {      
            // followingTarget stays true after the target is gone, so a destroyed target removes
            // the item instead of leaving it adrift.
            if(this.targetToFollow == null)
            {
                ForceDestroy ();
            }
            else
            {
                // Closes a fixed share of the remaining gap each frame, so the item slows as it
                // nears. At followingSpeed 10 and a 0.02 s frame it covers 20 percent of the gap.
                transform.position += (targetToFollow.transform.position - transform.position) * TimeController.Instance.DeltaTime * followingSpeed;
                followingTarget = true;
            }
        }
    }

    /// <summary>
    /// The final value of points gived by the collectable: scoreBonus * scoreMultiplier * the game's score multiplier.
    /// </summary>
    /// <value>The multiplier.</value>
    public int Multiplier
    {
        get
        {
            // Example: scoreBonus 10, scoreMultiplier 2 and a game multiplier of 3 give 60.
            return scoreBonus * scoreMultiplier * GameStateManager.Instance.GetScoreMultiplier();
        }
    }
    
    /// <summary>
    /// Activates the collectable.
    /// </summary>
    /// <returns>The collectable.</returns>
    /// <param name="delay">Delay.</param>
    IEnumerator ActivateCollectable(float delay)
    {   
        if (model != null) 
        {
            // The model stays hidden for the whole delay, and HandleCollision ignores contacts
            // until activated is set.
            model.SetActive (false);    
        }
        yield return new WaitForSeconds(delay);
        if (model != null) 
        {
            model.SetActive (true);    
        }

        // Checked after the delay, not at spawn. If the player now holds the same spawner
        // position, the item is removed and returned to the pool without ever activating.
        if (!canBeSpawnedOnPlayerPosition && itemSpawner.GetPlayerPosition() == itemSpawner.GetPositionByInstance(transform))
        {    
            itemSpawner.OnDestroyItem(transform);
            PoolManager.ReturnToPoolOrDestroy(gameObject);
            yield break;
        }
                
        activated = true;
        OnActivate();
    }
    
    /// <summary>
    /// Adds the text to the instance
    /// </summary>
    /// <returns>The text to instance.</returns>
    /// <param name="text">Text.</param>
    private ItemTooltipText AddTextToInstance(string text)
    {
        var v = transform.position;
        // The text always sits on the z = 0 plane, whatever the item's depth.
        v.z = 0;
        GameObject go = Instantiate(Global.Instance.itemTextPrefab, v, Global.Instance.itemTextPrefab.transform.localRotation) as GameObject;
        
        go.transform.parent = transform;
        ItemTooltipText itemText = go.GetComponent<ItemTooltipText>();
        if (itemText != null)
        {
            itemText.Init(v, text, transform);
            defaultFontSize = itemText.GetFontSize();
        }
        
        return itemText;
    }
   
    /// <summary>
    /// Creates the multiplier object.
    /// </summary>
    private void CreateMultiplierObject()
    {
        multiplierTextObject = AddTextToInstance("x" + currentMultiplier);
        multiplierTextObject.SetColorAlpha( 0.75f );
    }
    
    /// <summary>
    /// Updates the multiplier text.
    /// </summary>
    private void UpdateMultiplier()
    {
        if (currentMultiplier != Multiplier && !showingHelp)
        {
            currentMultiplier = Multiplier;                
            
            // Shown only above x1. At 1 or less the text is hidden and emptied.
            if(currentMultiplier > 1)
            {              
                if(multiplierTextObject == null)
                {
                    CreateMultiplierObject();
                }
                else
                {
                    multiplierTextObject.SetText("x" + currentMultiplier);
                }
            
                multiplierTextObject.gameObject.SetActive(true );
                multiplierTextObject.SetColorAlpha( 0.75f );
                multiplierTextObject.SetFontSize( defaultFontSize * 1.25f );
            }
            else if (multiplierTextObject != null)
            {
                multiplierTextObject.gameObject.SetActive(false );
                multiplierTextObject.SetText(string.Empty);                       
            }
        }
    }

    /// <summary>
    /// Shows an help message.
    /// </summary>
    /// <param name="text">Text.</param>
    public virtual void ShowHelpText(string text)
    {
        if(multiplierTextObject == null)
        {
            CreateMultiplierObject();
        }

        // Reuses the multiplier text object, so help and multiplier never show at once.
        multiplierTextObject.gameObject.SetActive(true );
        multiplierTextObject.SetColorAlpha( 1f );
        multiplierTextObject.SetFontSize( defaultFontSize);    
        
        multiplierTextObject.SetText(text);        
        showingHelp = true;
    }

    /// <summary>
    /// Initialize the instance.
    /// </summary>
    /// <param name="itemSpawner">Item spawner.</param>
    /// <param name="showShadow">If set to <c>true</c> shows shadow.</param>
    /// <param name="scoreMultiplier">Score multiplier.</param>
    /// <param name="destroyOnCollision">If set to <c>true</c> destroy on ground.</param>
    /// <param name="delayToActivate">Time to wait before activating the instance.</param>
    /// <param name="canBeSpawnedAtPlayerPosition">If set to <c>false</c> the instance is removed when it activates at the player position.</param>
    public virtual void Init(ItemSpawner itemSpawner, bool showShadow, int scoreMultiplier, bool destroyOnCollision, float delayToActivate, bool canBeSpawnedAtPlayerPosition)
    {
        gameInfo = GameStateManager.Instance.GetGameInfo();   
        this.canBeSpawnedOnPlayerPosition = canBeSpawnedAtPlayerPosition;
        this.scoreMultiplier = scoreMultiplier;                
        destroyAtGround = destroyOnCollision;
        this.itemSpawner = itemSpawner;
        
        if(this.shadow == null)
        {
            // With no shadow assigned, a child named "shadow" must exist under model, or under the
            // root when model is null, since the next line uses it unconditionally.
            this.shadow = (model == null) ? transform.FindChild("shadow"): model.transform.FindChild("shadow");
        }      
        
        shadow.gameObject.SetActive(showShadow);
        
        // A delay of zero or less activates at once, so OnActivate runs before the help and
        // multiplier state below is reset and before InternalInit.
        if(delayToActivate > 0)
        {
            activated = false;
            StartCoroutine(ActivateCollectable(delayToActivate));
        }
        else
        {
            activated = true;
            OnActivate();
        }

        // Reset on every Init because pooled instances are reused.
        showingHelp = false;
        currentMultiplier = -1;        
        InternalInit();   
        this.currentDelayToBeAttracted = this.delayToBeAttracted;
        isBonus = !showShadow;
    }

    /// <summary>
    /// Called when the collactable is activated
    /// </summary>
    protected virtual void OnActivate ()
    {                 
          
    }

    /// <summary>
    /// Performs internal initialization.
    /// </summary>
    protected virtual void InternalInit()
    {     
        if (this.type == CollectableType.DEFAULT)
        {
            // Created hidden. UpdateMultiplier sets its text and shows it once Multiplier exceeds
            // 1.
            if(multiplierTextObject == null)
            {
                CreateMultiplierObject();
            }
            
            multiplierTextObject.gameObject.SetActive(false );
        }        
    }
    
    /// <summary>
    /// Raises the trigger stay event.
    /// </summary>
    /// <param name="collisionInfo">Collision info.</param>
    void OnTriggerStay(Collider collisionInfo)
    {
        // Ground is handled on enter only. Player contact is retried every frame, so an item that
        // activates while already overlapping the player still gets collected.
        if(collisionInfo.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            return;
        }
        HandleCollision(collisionInfo);
    }
    
    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="collisionInfo">Collision info.</param>
    void OnTriggerEnter(Collider collisionInfo)
    {        
        HandleCollision(collisionInfo);
    }

    /// <summary>
    /// Handles the collision.
    /// </summary>
    /// <param name="collisionInfo">Collision info.</param>
    protected virtual void HandleCollision(Collider collisionInfo)
    {
        // Also blocks repeat handling during destroyDelay, since activated is cleared below.
        if(!activated)
        {
            return;
        }
        
        bool isPlayer = collisionInfo.gameObject.layer == LayerMask.NameToLayer("Player");
        bool isGround = collisionInfo.gameObject.layer == LayerMask.NameToLayer("Ground");
        
        // Only Player and Ground contacts count. Ground is ignored when destroyAtGround is false
        // or while following a target.
        if((!isPlayer && !isGround) || (isGround && !destroyAtGround))
        {
            return;
        }
        if (IsFollowingTarget() && isGround)
        {
            return;
        }
        
        if(isPlayer)
        {
            if(collectPrefab != null)
            {
                if (!IsFollowingTarget() || explodeOnTargetCollision)                
                {
                    GameObject go = PoolManager.Spawn(collectPrefab.gameObject, transform.position);
                    go.transform.position = transform.position;
                }
            } 
        }
        else if(isGround)
        {
            if(destroyPrefab != null)
            {
                GameObject go = PoolManager.Spawn(destroyPrefab.gameObject, transform.position);
                go.transform.position = transform.position;                
            }
        }

        if(isPlayer)
        {
            if(scoreBonus > 0)
            {
                // COIN adds scoreBonus coins. DEFAULT adds Multiplier to the score and, unless the
                // item is a bonus, one coin times the coin multiplier.
                if(type == CollectableType.COIN)
                {
                    GameStateManager.Instance.AddCoins(scoreBonus );
                }
                else if(type == CollectableType.DEFAULT)
                {
                    if (!isBonus)
                    {
                        CoinCollectedScript.GiveCoins (1 * GameStateManager.Instance.GetCoinMultiplier (), transform.position);
                    }

                    GameStateManager.Instance.AddScore(Multiplier, new CollectableInfo(type, transform.position));
                }
            }

            this.PlaySound();

            // NONE items make no Collect call and skip OnCollected.
            if(type != CollectableType.NONE)
            {
                GameStateManager.Instance.Collect(new CollectableInfo(type, transform.position));
                OnCollected();
            }            
            
            if(shakeCamera)
            {
                CameraController.Instance.ShakeCamera(1.5f);
            }
        }        
        
        if(itemSpawner != null && itemSpawner.isActive)
        {
            if(isGround && convertToPrefab != null)
            {                
                // The slot is looked up before the item is reported destroyed. A negative result
                // means no slot, so nothing replaces it.
                int position = itemSpawner.GetPositionByInstance(transform);
                itemSpawner.OnDestroyItem(transform);
                if(position >= 0) 
                {
                    // The replacement carries a larger multiplier: scoreMultiplier 2 and
                    // nextItemPlusMultiplier 1 give 3.
                    itemSpawner.SpawnItem(convertToPrefab, position, this.scoreMultiplier + this.nextItemPlusMultiplier, this.gameInfo.PlayingTutorial, true);
                }
            }
            else
            {
                itemSpawner.OnDestroyItem(transform);                
            }
        }          

        // Cleared before the delay so triggers during destroyDelay are ignored.
        activated = false;  
        if(destroyDelay <= 0)
        {
            PoolManager.ReturnToPoolOrDestroy (gameObject);
        }
        else
        {
            StartCoroutine( DelayedDestroy(destroyDelay) );
        }
    }

    /// <summary>
    /// Used when the followed target is lost. It gives no effect, score or sound.
    /// </summary>
    private void ForceDestroy()
    {
        if(itemSpawner != null && itemSpawner.isActive)
        {
            itemSpawner.OnDestroyItem(transform);                
        }
        PoolManager.ReturnToPoolOrDestroy (gameObject);
    }

    IEnumerator DelayedDestroy(float delay)
    {
        yield return new WaitForSeconds(delay);
        PoolManager.ReturnToPoolOrDestroy (gameObject);
    }
    
    /// <summary>
    /// Plays the sound.
    /// </summary>
    protected virtual void PlaySound()
    {
        AudioController.Instance.PlayItemCollectSound(type);
    }
    
    /// <summary>
    /// Performs additional collection.
    /// </summary>
    protected virtual void OnCollected()
    {        
    }   
    
    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
    {
        if(type == CollectableType.DEFAULT)
        {
            activated = false;  
        }
    }

    public bool IsFollowingTarget()
    {
        // Stays true after the target is cleared, until OnPooled.
        return targetToFollow != null || this.followingTarget;
    }
    
    public bool CanBeAttracted()
    {
        return currentDelayToBeAttracted <= 0;
    }
    
    public void FollowTarget(Transform target, bool explode)
    {
        targetToFollow = target;
        explodeOnTargetCollision = explode;
    }
    
    #region Poolable
    public void OnSpawned() 
    {

    }

    public void OnPooled()
    {
        // A reused instance must not keep following the previous target or accept contacts before
        // its next Init.
        activated = false;
        targetToFollow = null;
        followingTarget = false;
    }

    #endregion
}

public struct ScoreInfo
{
    public CollectableInfo info;
    public int score;

    public ScoreInfo(CollectableInfo i, int s)
    {
        info = i;
        score = s;
    }
}

public struct CollectableInfo
{
    public CollectableType type;
    public Vector3 position;

    public CollectableInfo(CollectableType t, Vector3 p)
    {
        type = t;
        position = p;
    }
}
