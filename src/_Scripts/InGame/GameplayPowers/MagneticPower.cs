/*
 * Pulls nearby collectables of one type toward this object while active, by asking the stage's
 * ItemSpawner for them on a fixed cooldown and telling each one to follow this transform. Activate
 * and Deactivate keep isActive and the visibility of the effect particles in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class MagneticPower : MonoBehaviour {
	
	private ItemSpawner itemSpawner;
	public CollectableType type = CollectableType.DEFAULT;
	public float range = 1.2f;
	private List<Collectable> collectables = new List<Collectable>();
	private float powerCooldown = 0.6f;
	private float currentCooldown;
	
	public bool isActive;
	
	public ParticleSystem effect;
	
	private GameStateInfo gameInfo;
	
	public PlayerInstanceController playerInstanceController;
	
	void Awake()
	{
		gameInfo = GameStateManager.Instance.GetGameInfo();
		
		if (isActive) Activate();
		else Deactivate();
	}
	
	public void Activate()
	{
		isActive = true;
		effect.gameObject.SetActive(true);
	}
	
	public void Deactivate()
	{
		isActive = false;
		effect.gameObject.SetActive(false);
	}
	
	
	void Update()
	{
		if (!isActive) return;
		
		// Power cooldown
		currentCooldown -= TimeController.Instance.DeltaTime;
		// currentCooldown starts at zero, so the first active Update applies the power at once,
		// then again every 0.6 seconds of TimeController time.
		if (currentCooldown <= 0)
		{
			ApplyPower();
			currentCooldown = powerCooldown;
		}
	}
	
	public void ApplyPower()
	{
		if (itemSpawner == null)
		{
			itemSpawner = StageController.Instance.GetItemSpawner();
		}
		
		if (gameInfo.WaitingForScore || gameInfo.PlayingTutorial || playerInstanceController.IsOnAir())
		{
			return;
		}
		
      	// Check if there is some valuable item in the range
  		collectables.Clear();
 		bool firstItem = true;
  		// range is counted in platform spacings, not world units; the spawner appends to the list,
  		// which is why it is cleared first.
  		itemSpawner.CollectItemsByDistance(transform.position, range, type, ref collectables);
  		
 		foreach (Collectable collectable in collectables)
 		{
 			// Order by next positions, the nearest ones will be count first 
			collectable.FollowTarget(transform, firstItem);	// Attract the object to the target position
			
			firstItem = false;
 		}
	}
}
