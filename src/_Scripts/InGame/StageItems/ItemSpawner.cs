/*
 * Keeps one slot per spawn position and fills the slots with pooled collectables, at random during
 * normal play or in fixed layouts during tutorials. positionsState runs parallel to positions:
 * each ItemPositionInfo holds the live instance, its ItemSpawnInfo and a time-to-live counted in
 * spawn rounds. SetPositions must run before spawning, since it calls Init and sizes the slot
 * list. Spawn drives each round; DestroyItemInstance clears slots and keeps each type's
 * currentCount in step, while OnDestroyItem handles items removed elsewhere. It also spawns
 * untracked items and finds items for attraction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemSpawner : MonoBehaviour
{
	public delegate void ItemSpawnerEventHandler(ItemSpawnInfo item);
	
	public event ItemSpawnerEventHandler OnItemSpawned;

	/// <summary>
	/// Index 0 is treated as the default item, the coin, throughout.
	/// </summary>
	private List<ItemSpawnInfo> itemsToSpawn;	// List of objects that can be spawned
	private List<ItemPositionInfo> positionsState;
	private List<Transform> positions = new List<Transform>();
	public float probability = 0.5f;
	
	public bool isActive = true;
	private bool initialized = false;

	// Information about current state of the game (score, etc)
	private GameStateInfo gameInfo;
	
	
	private void Init()
	{
		itemsToSpawn = new List<ItemSpawnInfo>();
		// AddRange copies references, so the counter reset below changes the shared ItemSpawnInfo
		// objects themselves.
		itemsToSpawn.AddRange(Global.Instance.itemsToSpawn);
		
		// Reset counters
		for (int i = 0; i < itemsToSpawn.Count; i++)
		{
			itemsToSpawn[i].currentCount = 0;
		}
		
		// positions has the same elements as positionsState
		positionsState = new List<ItemPositionInfo>();
		
		// Get game state information
		gameInfo = GameStateManager.Instance.GetGameInfo();
		
		initialized = true;
	}
	
	public void Restart()
	{
		DestroyInstances();
	}
	
	public void SetPositions(List<Transform> pos)
	{
		// Init runs lazily on the first SetPositions call, and the other methods rely on it having
		// run.
		if (!initialized) Init();
		
		positions = pos;
		ResetPositionsState();
	}
	
	private void ResetPositionsState()
	{
		if (positionsState == null) positionsState = new List<ItemPositionInfo>();		
		// The slot list only grows: with 5 slots and 7 positions two are added, but going back to
		// 5 positions keeps all 7 slots. Every slot is then emptied.
		if (positionsState.Count < positions.Count)
		{
			for (int index = positionsState.Count; index < positions.Count; index++)
			{
				positionsState.Add(new ItemPositionInfo());
			}
		}
		
		for (int i = 0; i < positionsState.Count; i++)
		{
			ItemPositionInfo state = positionsState[i];
			DestroyItemInstance(state, true);
		}
	}
	
	
	//=============================
	// ----- SPAWN SYSTEM ----------
	//=============================
	
	// Called on platform creation
    public void Spawn()
    {
        if (!isActive) return;
        if (GameStateManager.Instance.GetGameInfo().CurrentState != GameStateType.PLAYING) return;
        
        SpawnNow(); 
    }
    
    private void UpdateInstancesTimeToLive()
    {
    	for (int i = 0; i < positionsState.Count; i++) 
     	{
     		ItemPositionInfo itemState = positionsState[i];
     		// A timeToLive of zero means the item never expires. Otherwise it drops by one per
     		// spawn round and the item is removed in the round where it reads 1, so an item
     		// spawned with 3 goes on the third round after it appeared.
     		if (itemState.timeToLive > 0) 
     		{
     			if (itemState.timeToLive == 1) DestroyItemInstance(itemState, true);
     				
     			itemState.timeToLive--;
     		}
     	}
    }
    
    // Spawn a random default item at the first random position
    private void SpawnDefaultTutorial(int playerPosIndex, bool showHelp = true)
    {
    	int startIndex = 0;
     	int lastIndex = positions.Count - 1;
     
     	// Dont spawn in the middle of the visible platforms
     	int n = Mathf.FloorToInt((positions.Count - 3f) / 2);	// Where 3 is the visible platforms
     	if (n > 0)
     	{
     		startIndex += n;
     		lastIndex -= n;
     	}
     	 
     	// Calculate random position to spawn
     	int randomPosIndex = UnityEngine.Random.Range(startIndex, lastIndex + 1);
     			
     	// Check for the first any random position free
     	for (int i = 0; i <= (lastIndex - startIndex); i++)
     	{
 			if (playerPosIndex != randomPosIndex)
 			{
 				if (ExistsItemOnPosition(randomPosIndex)) 
 				{
					// The tutorial item replaces whatever stood there; the old instance is
					// released first so its type's count stays correct.
					DestroyItemInstance(positionsState[randomPosIndex], true);
 				}
 				
				int item = 0;	// Default item
				SpawnItem(item, randomPosIndex, showHelp, true);
				
 				break;
 			}
 			else
 			{
 				// Steps to the next index inside the window and wraps, so with window 2 to 4 index
 				// 4 moves to 2. Each window index is tried at most once, so if the only index is
 				// the player's, nothing spawns.
 				randomPosIndex = (randomPosIndex + 1 - startIndex) % (lastIndex - startIndex + 1) + startIndex;
 			}
     	}
    }
    
    private void SpawnCoinsTutorial(int playerPosIndex)
    {
    	// Spawn only default collectable (coin)
		if (gameInfo.CurrentTutorialStep > 0) return;
		
		SpawnDefaultTutorial(playerPosIndex, false);
    }
    
    private int GetItemIndex(CollectableType type)
    {
    	for (int i = 0; i < itemsToSpawn.Count; i++) 
    	{
    		ItemSpawnInfo item = itemsToSpawn[i];
    		if (item.type == type) return i;
    	}
    	
    	// Falls back to 0, the default item, when no entry has the type.
    	return 0;
    }
    
    private void SpawnMultiplierTutorial(int playerPosIndex)
    {
   		// Multiplier and coin go towards the side with room for both
   		int dir = playerPosIndex + 2 < positions.Count ? 1 : -1;
   		// dir is +1 when two positions exist to the player's right, else -1: with 5 positions,
   		// player 2 puts the multiplier at 3 and the coin at 4, while player 3 puts them at 2 and
   		// 1.
   		int multiplierPosIndex = playerPosIndex + dir;
   		if (ExistsItemOnPosition(multiplierPosIndex))
   		{
			DestroyItemInstance(positionsState[multiplierPosIndex], true);
   		}
		SpawnItem(GetItemIndex(CollectableType.SCORE_MULTIPLIER), multiplierPosIndex, false, true);
				
		// Spawn a coin after the multiplier
		int coinPosIndex = multiplierPosIndex + dir;
		if (ExistsItemOnPosition (coinPosIndex)) 
		{
			DestroyItemInstance(positionsState[coinPosIndex], true);
		}
		SpawnItem(0, coinPosIndex, false, true);
    }
    
    private void SpawnLoseMultiplierTutorial(int playerPosIndex)
    {
   		// Multiplier and coin go towards the side with room for both
   		int dir = playerPosIndex + 2 < positions.Count ? 1 : -1;
   		int multiplierPosIndex = playerPosIndex + dir;
   		if (ExistsItemOnPosition(multiplierPosIndex))
   		{
			DestroyItemInstance(positionsState[multiplierPosIndex], true);
   		}
		SpawnItem(GetItemIndex(CollectableType.SCORE_MULTIPLIER), multiplierPosIndex, false, true);

		// Spawn the lose multiplier item on the other side, if there is a platform there
		int landminePosIndex = 	playerPosIndex - dir;
		// The lose-multiplier item goes on the player's other side and is skipped when that index
		// falls off either end.
		if (landminePosIndex >= 0 && landminePosIndex < positions.Count)
		{
			if (ExistsItemOnPosition(landminePosIndex))
			{
				DestroyItemInstance(positionsState[landminePosIndex], true);
			}
			SpawnItem(GetItemIndex(CollectableType.LOSE_MULTIPLIER), landminePosIndex, false, true);
		}
		
		// Spawn a coin after the multiplier
		int coinPosIndex = multiplierPosIndex + dir;
		if (ExistsItemOnPosition (coinPosIndex)) 
		{
			DestroyItemInstance(positionsState[coinPosIndex], true);
		}
		SpawnItem(0, coinPosIndex, false, true);
    }
    
    public bool ExistItemInStage(CollectableType type)
    {
     	foreach (ItemPositionInfo state in positionsState)
     	{
     		if (state.itemInstance != null && state.itemInfo.type == type) return true;
     	}
     	
     	return false;
    }
    
    private void SpawnNow()
    {
    	if (!isActive) return;
    	
    	PlayerInstanceController player = PlayerController.Instance.GetPlayerInstance();
    	// With no player or a falling one, nothing spawns and item ages are not advanced.
    	if (player == null || player.falling) return;
    	
    	UpdateInstancesTimeToLive();
     	
     	// Get player position in the platform list
     	int playerPos = GetPlayerPosition();
     	     	
     	if (gameInfo.PlayingTutorial)
     	{
     		switch (gameInfo.CurrentTutorial)
     		{
     			case TutorialType.COINS:
     				SpawnCoinsTutorial(playerPos);
     				break;
   				
   				case TutorialType.MULTIPLIERS:
   					SpawnMultiplierTutorial(playerPos);
   					break;
   				
   				case TutorialType.LOSE_MULTIPLIERS:
   					SpawnLoseMultiplierTutorial(playerPos);
   					break;
     			
     			default:
     				SpawnDefaultTutorial(playerPos);
     				break;
     		}
     		
     		return;
 		}
 		
     	// Spawn only if the availability probability succeeds
     	float prob;
     	
     	int currentNumOfItems = 0;
     	int startIndex = 0;
     	int lastIndex = positions.Count - 1;
     	
     	int currentStageNum = StageController.Instance.GetSelectedStageInfo().Num;
     	
     	for (int posIndex = startIndex; posIndex <= lastIndex; posIndex++)
     	{
	 		// Check if is there a default item in the current position
 			bool existsItem = ExistsItemOnPosition(posIndex);
 			// Occupied slots are left alone, so a random round never replaces an item.
 			if (existsItem) 
 			{
 				currentNumOfItems++;
 				continue;
 			}
 		
     		prob = UnityEngine.Random.value;
     		
     		// Each empty slot rolls on its own against probability; with 0.5 about half the empty
     		// slots get an item, never the player's own slot.
     		if (prob <= probability)
     		{
	 			// Create new instance
 		 		if (player == null || playerPos != posIndex) 
 		 		{
   					// Get one random item between the candidates (multi-chance system)
   					int item = GetRandomItemToSpawn(posIndex, playerPos, currentStageNum);
   					SpawnItem(item, posIndex, false);
   					
   					currentNumOfItems++;
				}
			}
     	}
    }
    
    public int GetPlayerPosition()
    {
    	PlayerInstanceController player = PlayerController.Instance.GetPlayerInstance();
    	if (player == null) return -1;
    	
    	int startIndex = 0;
     	int lastIndex = positions.Count - 1;
     	
     	int playerPos = -1;
     	
     	float tileWidth = StageController.Instance.GetTileWidth() / 2f;
     	
     	// The player's stage position is preferred when it has one; otherwise its transform
     	// position is used.
     	var playerPosition = player.GetPlayerStagePosition() != null ? player.GetPlayerStagePosition().Value : player.transform.position;
     	
     	for (int posIndex = startIndex; posIndex <= lastIndex; posIndex++)
     	{
     		Transform pos = positions[posIndex];
     		// The loop does not stop at a match, so when several positions lie within half a tile
     		// width the highest index wins; with none the result stays -1.
     		if (player != null && Utils.IsNear(playerPosition, pos.position, tileWidth)) playerPos = posIndex;
     	}
     	
     	return playerPos;
    }
    
    public bool ExistsItemOnPosition(int positionIndex)
    {
    	// Occupancy is judged by itemInfo, which is set and cleared together with the instance;
    	// the index must lie within positionsState.
    	return positionsState[positionIndex].itemInfo != null;
    }
    
    private int GetRandomItemToSpawn(int pos, int playerPos, int currentStageNum)
    {
 		int itemToSpawn = 0;	// Default item

    	// Set a 50% chance to spawn a coin
    	float coinProbability = UnityEngine.Random.value;
    	// Half of all calls return the default item at once.
    	if (coinProbability < 0.5f) return itemToSpawn;
    	 
    	// Get one random item between the candidates (multi-chance system)
    	int item = UnityEngine.Random.Range(1, itemsToSpawn.Count);	// Dont spawn the default item
     	bool probabilityReady = false;
     	int trys = 0;
     	// Each candidate that fails a rule moves to the next index and costs one try, so at most
     	// Count entries are examined and the default item is returned if none passes. With 4
     	// entries starting at 3 the order is 3, 0, 1, 2.
     	while (!probabilityReady && trys < itemsToSpawn.Count)
     	{
     		ItemSpawnInfo itemInfo = itemsToSpawn[item];
     		
     		// Depends on the mode
     		if (!itemInfo.allowsAutomaticSpawn)
     		{
     			item = (item + 1) % itemsToSpawn.Count;
     			trys++;
     			continue;
     		}
     		
     		// Dont spawn in survival mode
     		if (itemInfo.survivalExclusive && !Constants.RANDOM_MODE)
     		{
     			item = (item + 1) % itemsToSpawn.Count;
     			trys++;
     			continue;
     		}
     			
     		// Dont spawn in this mode if the minimum stage is not reached
     		if (!Constants.RANDOM_MODE && itemInfo.minStageToAppear > currentStageNum)
     		{
     			item = (item + 1) % itemsToSpawn.Count;
     			trys++;
     			continue;
     		}
     		
     		// Dont spawn if it has an activator and its disabled
     		if (itemInfo.activator != null && !itemInfo.activator.IsActive)
     		{
     			item = (item + 1) % itemsToSpawn.Count;
     			trys++;
     			continue;
     		}
     		
      		// Dont spawn if it has a max of instances per stage allowed
     		if (itemInfo.maxCount > 0 && itemInfo.currentCount >= itemInfo.maxCount) 
     		{
     			item = (item + 1) % itemsToSpawn.Count;
     			trys++;
     			continue;
     		}
     		
      		// Dont spawn if it is too near to the player
     		if (itemInfo.minPlayerDistance > 0 
     			&& Mathf.Abs(pos - playerPos) < itemInfo.minPlayerDistance
     			&& positions.Count > itemInfo.minPlayerDistance + 1)	// Check if this condition can be applied to this platform
     		{
     			// The distance rule applies only when there are more than minPlayerDistance + 1
     			// positions: with minPlayerDistance 2 it is ignored on 3 positions, and on 4 or
     			// more an item at index 4 with the player at 3 is skipped.
     			item = (item + 1) % itemsToSpawn.Count;
     			trys++;
     			continue;
     		}
     		 
     		// A probability of zero or less means the item always passes this roll.
     		float itemProb = UnityEngine.Random.value;
     		// Force item availability if the given probability was surpassed
     		if (itemInfo.probability <= 0 || itemProb < itemInfo.probability) 
     		{
  				// Check availability in this mode
   				// and if the state enables the capacity to spawn this item type
  				if ((itemInfo.availableInMainMode || Constants.GAME_MODE != GameMode.MAIN)
  					&& GameStateManager.Instance.CanSpawnItem(itemInfo.type))
  				{
 					// We get the item!
 					itemToSpawn = item;
 				
 					break;
  				}
     		}
     		
     		// A candidate that loses the roll or is unavailable in this mode also moves on.
     		item = (item + 1) % itemsToSpawn.Count;
     		
     		// Get out from the loop if we trying to spawn many times
     		trys++;
     		if (trys >= itemsToSpawn.Count) probabilityReady = true;
     	}
    	
    	return itemToSpawn;
    }
    
    private ItemSpawnInfo GetItemInfoByType(CollectableType type)
    {
    	for (int i = 0; i < itemsToSpawn.Count; i++)
    	{
    		ItemSpawnInfo itemInfo = itemsToSpawn[i];
    		
    		if (itemInfo.type == type) return itemInfo; 
    	}
    	
    	return null;
    }
    
    // Called when any item was removed from anywhere else in the game
    public void OnDestroyItem(Transform item)
    {
    	for (int i = 0; i < positionsState.Count; i++)
     	{
     		ItemPositionInfo itemState = positionsState[i];
     		// The slot is cleared without releasing the object, since it is being removed
     		// elsewhere; instances are matched by instance ID.
     		if (itemState.itemInstance != null && itemState.itemInstance.GetInstanceID() == item.GetInstanceID()) 
     		{
     			DestroyItemInstance(itemState, false);
     		}
     	}
    }
    
    private int GetPrefabItemIndex(Transform prefab)
    {
    	for (int i = 0; i < itemsToSpawn.Count; i++) 
    	{
    		var item = itemsToSpawn[i];
    		if (item.prefab == prefab) return i;
    	}
    	
    	return -1;
    }
    
    public int GetPositionByInstance(Transform itemInstance)
    {
    	for (int i = 0; i < positionsState.Count; i++)
    	{
    		ItemPositionInfo itemState = positionsState[i];
    		if (itemState.itemInstance == itemInstance) return i;
    	}
    	
    	return -1;
    }
    
    private Vector3 GetPositionByIndex(int positionIndex)
    {
    	var position = positions[positionIndex].position;
     	// Items sit at z -1 and take the player's stage height when it has one.
     	position.z = -1;
     	
     	var player = PlayerController.Instance.GetPlayerInstance();
     	if(player != null && player.GetPlayerStagePosition() != null && player.GetPlayerStagePosition().HasValue)
     	{
     		position.y = player.GetPlayerStagePosition().Value.y;
     	}
    	
    	return position;
    }
    
    // Spawn when touching the trigger
   	public Transform SpawnItem(Transform prefab, int positionIndex, int scoreMultiplier, bool showHelp, bool canBeSpawnedAtPlayerPosition)
   	{
   		int index = GetPrefabItemIndex(prefab);
   		// scoreMultiplier is passed by name because it follows the optional showShadow parameter.
   		return SpawnItem(index, positionIndex, showHelp, canBeSpawnedAtPlayerPosition, scoreMultiplier:scoreMultiplier);
   	}
   	    
    public Transform SpawnItem(int itemIndex, int positionIndex, bool showHelp, bool canBeSpawnedAtPlayerPosition = false, bool showShadow = true, int scoreMultiplier = 1, bool destroyOnCollision = true, float delayToActivate = 0.1f)
    {
     	// The slot is overwritten without releasing an instance already in it, so callers free an
     	// occupied slot first, as the tutorial layouts do and the random pass avoids.
     	ItemPositionInfo state = positionsState[positionIndex];
     	Vector3 itemPos = GetPositionByIndex(positionIndex);
     		
     	Transform itemPrefab = itemsToSpawn[itemIndex].prefab;
     	Transform item = InternalSpawn(itemPrefab, showHelp, showShadow, scoreMultiplier, destroyOnCollision, itemPos, delayToActivate, canBeSpawnedAtPlayerPosition);
     			
		state.itemInstance = item;
		state.itemInfo = itemsToSpawn[itemIndex];
		// Update counters
		state.itemInfo.currentCount++;
		// currentCount feeds the maxCount check in GetRandomItemToSpawn; the slot's time-to-live
		// restarts from the type's value.
		state.timeToLive = state.itemInfo.timeToLive;
		
		if (OnItemSpawned != null) OnItemSpawned(state.itemInfo);
     	
     	return item;
    }
    
    public Transform SpawnDefaultItem(bool showHelp, bool showShadow, int scoreMultiplier, bool destroyOnCollision, Vector3 position, float delayToActivate, bool canBeSpawnedAtPlayerPosition)
    {
    	// This default item is kept in no slot and does not change currentCount.
    	return InternalSpawn(itemsToSpawn[0].prefab, showHelp, showShadow, scoreMultiplier, destroyOnCollision, position, delayToActivate, canBeSpawnedAtPlayerPosition);
    }
    
    private Transform InternalSpawn(Transform prefab, bool showHelp, bool showShadow, int scoreMultiplier, bool destroyOnCollision, Vector3 position, float delayToActivate, bool canBeSpawnedAtPlayerPosition)
    {
     	Transform item = PoolManager.Spawn(prefab.gameObject, position).transform;
		item.transform.position = position;
		
		Collectable controller = item.GetComponent<Collectable>();
		
		// Prepare to be collected
		if (controller != null) 
		{
			// Help text appears only when both the caller and the collectable allow it.
			controller.Init(this, showShadow, scoreMultiplier, destroyOnCollision, delayToActivate, canBeSpawnedAtPlayerPosition);
			if (showHelp && controller.allowsShowHelp) 
			{
				controller.ShowHelpText("HELP_COLLECT");
			}
		}
		
		return item;
    }

	public List<Transform> SpawnBonusPath(Vector3 origin, Vector3 destination, int itemCount, CollectableType itemType = CollectableType.DEFAULT)
	{
		List<Transform> items = new List<Transform>();
		
		float diff = (destination.y - origin.y);
		
		int scoreMultiplier = StageController.Instance.GetBonusMultiplier();
		
		// Items are spaced evenly in height and keep origin's x and z: origin y 0, destination y
		// 10 and 5 items give heights 2, 4, 6, 8 and 10. With itemCount zero the loop never runs
		// and the list is empty.
		Vector3 offset = new Vector3(0, diff / itemCount, 0);
		
		// itemType must exist in itemsToSpawn, since the lookup returns null otherwise and its
		// prefab is read below.
		var itemInfo = GetItemInfoByType(itemType);
		 
		for (int i = 1; i <= itemCount; i++)
		{
			float delayToActivate = 0.0f;
 			// Bonus items are kept in no slot; the caller holds the returned list and can release
 			// it with DestroyInstances(List).
 			Transform item = InternalSpawn(itemInfo.prefab, false, false, scoreMultiplier, false, origin + (offset * i), delayToActivate, true);
			items.Add(item);
		}
		
		return items;
	}
    
    
    //==============================
    // ---- DESTROY SYSTEM ----------
    //==============================
    
    // Remove items from any position
   	public void DestroyInstances()
  	{
   		if (positionsState == null) return;
  		
  		foreach (ItemPositionInfo state in positionsState)
  		{
  			if (state != null && state.itemInstance != null) 
    		{
	    		DestroyItemInstance(state, true);
    		}
  		}
 		
 		// ResetPositionsState also grows the slot list to match positions and empties every slot
 		// again.
 		ResetPositionsState();
    }
    
    private void DestroyItemInstance(ItemPositionInfo i, bool destroyInstance)
    {
     	// destroyInstance is false when the object is already gone; the slot is cleared either
     	// way, and currentCount never drops below zero.
     	if (i.itemInstance != null && destroyInstance)
    	{
	    	PoolManager.ReturnToPoolOrDestroy(i.itemInstance.gameObject);
    	}
    	
    	// Clean the state manually.. trigger will call OnDestroyItem
    	i.itemInstance = null;
    
    	if (i.itemInfo != null && i.itemInfo.currentCount > 0)
     	{
    		i.itemInfo.currentCount--;
    	}
    	
    	i.itemInfo = null;
    }
    
    private void OnDestroy()
    {
    	DestroyInstances();
    }
    
    public void DestroyInstances(List<Transform> instances)
    {
    	if (instances == null) return;
    	
 		foreach (Transform item in instances)
 		{
 			if (item != null) PoolManager.ReturnToPoolOrDestroy(item.gameObject);
   		}
 		instances.Clear();
    }
    
    public void CollectOpenTiles(List<int> openTiles)
    {
    	openTiles.Clear();
    	
 		for (int i = 0; i < positionsState.Count; i++)
 		{
			ItemPositionInfo info = positionsState[i];
			
			// Only occupied slots whose type is marked openTile are reported.
			if (info.itemInfo != null && info.itemInfo.openTile)
			{
				openTiles.Add(i);
			}
 		}
    }
    
    public void CollectItemsByDistance(Vector3 targetPosition, float range, CollectableType type, ref List<Collectable> items)
    {
 		// The range is scaled by the distance between the first two positions, so at least two are
 		// needed: comparing squared values, spacing 2 and range 1.2 give a reach of 2.4 world
 		// units.
 		float sqrPlatformsDistance = (positions[1].position - positions[0].position).sqrMagnitude;
 		float sqrRange = range * range;
    	foreach (ItemPositionInfo state in positionsState)
     	{
     		if (state == null || state.itemInstance == null) continue;
     		
     		Collectable collectable = state.itemInstance.GetComponent<Collectable>();
     		if (collectable == null) continue;
     		
     		// Items already following a target are skipped, so one item is not pulled twice.
     		if (collectable.IsFollowingTarget()) continue;
     		
     		if (!collectable.CanBeAttracted()) continue;
     		if (state.itemInfo.type != type) continue;
     		
     		// Check if its in range
     		if ((targetPosition - state.itemInstance.position).sqrMagnitude <= sqrRange * sqrPlatformsDistance)
     		{
     			items.Add(collectable);
     		}

     	}
    }
}
