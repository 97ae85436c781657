/*
 * Describes one selectable character skin as a shop item, holding the sprites and offsets used to
 * draw it and a lock flag. Most cost, count and disable members of IItemToBuy return fixed zero,
 * empty or null values.
 */
using System;
using UnityEngine;

public class Skin : MonoBehaviour, IItemToBuy
{
	public int ID = -1;
	public string nameKey;
	public string name;
	public Sprite sprite;
	public Sprite helmetSprite;
	public Sprite baldSprite;
	public Vector3 helmetOffset;
	public Vector3 positionOffset = Vector3.zero;
	public bool locked;
	public bool isRandom;
	public bool isGift;
	private bool isSelected;
	public bool fly = false;
	
	private void Awake()
	{
		// ID must be set in the inspector, and a skin left at the default of -1 throws on Awake.
		if (this.ID == -1)
		{
			throw new Exception("Skin without ID");
		}
	}
	
	private void Start()
	{
	}

	public string GetQuoteKey(){
		// For nameKey "knight" this yields SKIN_QUOTE_KNIGHT, and a null nameKey throws here.
		return string.Format ("SKIN_QUOTE_{0}", this.nameKey.ToUpper());
	}

	public Sprite GetSprite()
	{
		return this.sprite;
	}
	
	public bool IsLocked()
	{
		if (Constants.ALL_UNLOCKED)
		{
			return false;
		}
		return this.locked;
	}
	
	public int GetCount()
	{
		return 0;
	}
	
	public void Unlock()
	{
		this.locked = false;
	}
	
	public virtual void Select()
	{
		this.isSelected = true;
	}
	
	public virtual void Deselect()
	{
		this.isSelected = false;
	}
	
	public void Refresh()
	{
	}


	public string GetName() {
		// The display name falls back to nameKey when name is null or empty, and GetLocalizedName
		// returns it unchanged.
		if (!string.IsNullOrEmpty(this.name)) {
			return this.name;
		}
		return this.nameKey;
	}
	
	public string GetLocalizedName() {
		return this.GetName();
	}
	
	public string GetDescription() {
		return string.Empty;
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
	
	public int GetCost() {
		return 0;
	}
	
	public Material GetTitleMaterial() {
		return null;
	}
	
	public string GetLockDescription() {
		return null;
	}
	
	public object[] GetLockDescriptionParams() {
		return null;
	}
	
	public Vector3 GetPositionOffset() {
		return this.positionOffset;
	}
	
	public string GetButtonText() {
		return string.Empty;
	}
	
	public string GetCurrencyCode() {
		return string.Empty;
	}
}
