/*
 * Base shop item for powerups. count holds the charges the player owns: Load restores it, and
 * Equip and Consume save it through GameStatePrefs each time they add or remove one. A powerup is
 * active while it has charges and is not locked. Subclasses can override IsLocked and Equip to add
 * rules and effects.
 */
using UnityEngine;

public class Powerup : MonoBehaviour, IItemToBuy
{
	public string nameKey;
	public PowerupType type;
	public Sprite sprite;
	public int cost;
	public bool locked = false;
	public int minScoreRequired = 0;
	public Vector3 positionOffset = Vector3.zero;
	public Material titleMaterial;
	public int order;
	public int count = 0;
	public bool canBeAGift = true;

	private object[] lockDescriptionParams;

	private void Awake()
	{
	}

	public void Load()
	{
		GameStatePrefs.LoadPowerup(this);
	}

	public Sprite GetSprite()
	{
		return this.sprite;
	}

	public virtual bool IsLocked()
	{
		return this.locked;
	}

	public bool IsActive()
	{
		// This calls the virtual IsLocked, so a subclass lock rule also hides charges the player
		// owns.
		return this.count > 0 && !this.IsLocked();
	}

	public int GetCount()
	{
		return this.count;
	}

	public virtual void Equip()
	{
		this.count++;
		GameStatePrefs.SavePowerup(this);
	}

	public virtual bool Consume()
	{
		// Returns false at zero, so Consume never takes count below zero.
		if (this.count <= 0)
		{
			return false;
		}
		
		this.count--;
		GameStatePrefs.SavePowerup(this);
		
		return true;
	}

	public virtual void Refresh()
	{
	}
	

	public string GetName() {
		return string.Format("POWERUP_{0}_NAME", this.nameKey);
	}

	public string GetLocalizedName() {
		return Localization.GetText(string.Format("POWERUP_{0}_NAME", this.nameKey), true);
	}
		
	public string GetDescription() {
		return string.Format("POWERUP_{0}_DESCRIPTION", this.nameKey);
	}

	public string GetLockDescription() {
		if (this.minScoreRequired > 0) {
			return "POWERUP_MIN_SCORE_REQUIRED";
		}
		return null;
	}

	public object[] GetLockDescriptionParams() {
		if (this.lockDescriptionParams == null) {
			// The array is reused across calls and refreshed each time. It holds the localized
			// name and minScoreRequired as format arguments for POWERUP_MIN_SCORE_REQUIRED.
			this.lockDescriptionParams = new object[] { this.GetLocalizedName(), this.minScoreRequired };
		} else {
			this.lockDescriptionParams[0] = this.GetLocalizedName();
			this.lockDescriptionParams[1] = this.minScoreRequired;
		}
		return this.lockDescriptionParams;
	}

	public bool IsBought() {
		return this.count > 0;
	}

	public bool IsDisabled() {
		return this.GetRemainingDisableTime() > 0;
	}
	
	public long GetRemainingDisableTime() {
		return 0L;
	}

	public int GetCost() {
		return this.cost;
	}

	public Material GetTitleMaterial() {
		return this.titleMaterial;
	}

	public Vector3 GetPositionOffset() {
		return this.positionOffset;
	}

	public string GetButtonText() {
		return "EQUIP";
	}

	public string GetCurrencyCode() {
		return string.Empty;
	}

}
