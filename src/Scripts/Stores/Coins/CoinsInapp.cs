/*
 * Shop entry for a real-money coin pack. Its name shows the coin amount and its button shows the
 * store price, and InappsManager fills cost and currencyCode from the store product with the
 * matching productID.
 */
using UnityEngine;
using UnionAssets.FLE;

public class CoinsInapp : MonoBehaviour, IItemToBuy {

	public string productID;

	public int coinsAmount;
	public float cost;
	public string currencyCode;
	public Sprite sprite;
	public Material titleMaterial;
	public Vector3 offset;

	public string GetName() {
		return Utils.CostToString(this.coinsAmount);
	}

	public string GetLocalizedName() {
		return this.GetName();
	}

	public string GetDescription() {
		return string.Empty;
	}

	public Sprite GetSprite() {
		return sprite;
	}

	public int GetCost() {
		// The in-game coin cost is 0, and the real price is held in cost and shown by
		// GetButtonText.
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
		return titleMaterial;
	}

	public string GetLockDescription() {
		return string.Empty;
	}

	public object[] GetLockDescriptionParams() {
		return null;
	}

	public string GetButtonText() {
		return Utils.CostToString(this.cost);
	}

	public string GetCurrencyCode() {
		// Falls back to the default currency code until store prices have loaded.
		if (string.IsNullOrEmpty(this.currencyCode)) {
			return Constants.DEFAULT_CURRENCY_CODE;
		}
		return this.currencyCode;
	}

	public Vector3 GetPositionOffset() {
		return offset;
	}
		
	public void Refresh()
	{
	}

}
