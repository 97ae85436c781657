using UnityEngine;

/// <summary>
/// An item shown in the shop sliders: a skin, a powerup, a coins in-app or a coins pack.
/// </summary>
public interface IItemToBuy
{
	string GetName();
	string GetLocalizedName();
	string GetDescription();
	Sprite GetSprite();
	int GetCost();
	bool IsLocked();
	bool IsBought();
	bool IsDisabled();
	long GetRemainingDisableTime();
	int GetCount();
	Material GetTitleMaterial();
	string GetLockDescription();
	object[] GetLockDescriptionParams();
	Vector3 GetPositionOffset();
	string GetButtonText();
	string GetCurrencyCode();
	void Refresh();
}
