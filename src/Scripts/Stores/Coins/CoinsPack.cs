/*
 * A plain coin reward item built with its coin amount, not a component. Apart from its name and
 * localized name, its item methods return zero, empty or null values.
 */
using UnityEngine;

public class CoinsPack : IItemToBuy {

	public int amount;

	
	public CoinsPack(int amount){
		this.amount = amount;
	}

	public string GetName() {
		return "COINS";
	}
	
	public string GetLocalizedName() {
		// Looks up the COINS key, which is the same value GetName returns unlocalized.
		return Localization.GetText("COINS", true);
	}
	
	public string GetDescription() {
		return string.Empty;
	}
	
	public Sprite GetSprite() {
		return null;
	}
	
	public int GetCost() {
		return 0;
	}
	
	public bool IsLocked() {
		return false;
	}
	
	public bool IsBought() {
		return false;
	}
	
	public bool IsDisabled() {
		return false;
	}
	
	public long GetRemainingDisableTime() {
		return 0L;
	}
	
	public int GetCount() {
		return 0;
	}
	
	public Material GetTitleMaterial()	{
		return null;
	}
	
	public string GetLockDescription() {
		return string.Empty;
	}
	
	public object[] GetLockDescriptionParams() {
		return null;
	}
	
	public Vector3 GetPositionOffset() {
		return Vector3.zero;
	}
	
	public string GetButtonText() {
	return string.Empty;
	}
	
	public string GetCurrencyCode() {
		return string.Empty;
	}
		
	public void Refresh()
	{
	}

}
