/*
 * Loads every Powerup under powerupsContainer once, sorted by order, restores each one's saved
 * state and indexes it by type. It then answers shop questions over that list: whether a type is
 * active, whether any powerup is affordable, and which one can be given as a gift. It also keeps a
 * persisted flag recording that the player has bought a powerup at least once, and that flag turns
 * off shop highlighting.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PowerupsManager : MonoBehaviour
{
	private static PowerupsManager _instance = null;
	public static PowerupsManager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameStateManager.Instance.GetComponent<PowerupsManager>();
			}
			return _instance;
		}
	}
	
	public Transform powerupsContainer;
	private bool initialized;
	private Dictionary<int, Powerup> powerups = new Dictionary<int, Powerup>();
	private List<Powerup> powerupsList = new List<Powerup>();
	public event Action<Powerup> EventBuyPowerup;
	private bool powerupBought;
	
	private void Awake()
	{
		this.Init();
	}


	public void Init()
	{
		if (this.initialized)
		{
			return;
		}

		powerupsList.Clear();
		this.powerupsContainer.gameObject.GetComponentsInChildren<Powerup>(this.powerupsList);
		// Sorting by order sets the display order and the order in which the loops below check
		// powerups.
		powerupsList.Sort( new Comparison<Powerup>( (Powerup x, Powerup y) => {
			return x.order.CompareTo(y.order);
		} ));
		
		this.powerups.Clear();
		for (int i = 0; i < this.powerupsList.Count; i++)
		{
			Powerup p = this.powerupsList[i];
			p.Load();
			// Dictionary.Add throws if two powerups share a type, so each type must appear only
			// once under the container.
			this.powerups.Add((int)p.type, p);
		}

		this.powerupBought = GameStatePrefs.GetPowerupBought();
		
		this.initialized = true;
	}

	public bool PowerupBought
	{
		get { return this.powerupBought; }
	}

	public List<Powerup> GetPowerups()
	{
		this.Init();
		return this.powerupsList;
	}


	public bool IsPowerupActive(PowerupType type) {
		if(!this.powerups.ContainsKey((int)type)) 
		{
			return false;
		}
		return this.powerups[((int)type)].IsActive();
	}

	public void ResetPowerups() {
		// Consume removes one charge from each powerup, and one with no charges is left unchanged.
		for (int i = 0; i < this.powerupsList.Count; i++)
		{
			Powerup p = this.powerupsList[i];
			p.Consume();
		}
	}

	public bool HighlightPowerups()
	{
		return !this.powerupBought && this.CanBuyAnyPowerup();
	}

	public bool CanBuyAnyPowerup()
	{
		var gold = GameStateManager.Instance.GetGameInfo().TotalCoins;
		for (int i = 0; i < this.powerupsList.Count; i++)
		{
			Powerup p = this.powerupsList[i];
			if (!p.IsActive() && !p.IsLocked() && !p.IsDisabled() && p.GetCost() <= gold)
			{
				return true;
			}
		}
		
		return false;
	}

	public Powerup GetRandomUnlockedPowerup()
	{
		Powerup ret = null;

		// Starts at a random index and wraps around. With four powerups and a start of 2, the
		// checks run 2, 3, 0, 1 and the first eligible one is returned. The result is null if none
		// qualifies or the list is empty.
		var startIndex = UnityEngine.Random.Range(0, this.powerupsList.Count);
		for (int i = 0; i < this.powerupsList.Count; i++)
		{
			var powerup = this.powerupsList[(startIndex + i) % this.powerupsList.Count];
			var ok = !powerup.IsActive() && !powerup.IsDisabled() && !powerup.IsLocked() && powerup.canBeAGift;
			if (ok)
			{
				ret = powerup;
				break;
			}
		}

		return ret;
	}

	public bool ExistsGiftPowerupToActivate()
	{
		bool ret = false;
		
		for (int i = 0; i < this.powerupsList.Count; i++)
		{
			Powerup p = this.powerupsList[i];
			var ok = !p.IsActive() && !p.IsDisabled() && !p.IsLocked() && p.canBeAGift;
			if (ok)
			{
				return true;
			}
		}

		return ret;
	}

	public void OnPowerUpBought(Powerup powerup)
	{
		if (!this.powerupBought)
		{
			this.powerupBought = true;
			GameStatePrefs.SavePowerupBought(this.powerupBought);
		}
		if (this.EventBuyPowerup != null) this.EventBuyPowerup(powerup);
	}
}
