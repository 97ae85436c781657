/*
 * Runs the bonus screen. ShowBonus hides the previous menu and remembers its music, then
 * ShowStageDelayed waits, shows the bonus stage, picks or applies the prize and starts its
 * animation. When that animation completes, HandleBonusAnimationCompleted configures and shows the
 * bonus menu and turns on input. The menu then reports button presses back through the
 * IMainMenuCallback methods. Play and retry call ShowBonus again, back runs HideBonus to bring
 * back the previous menu and its music, and the first button shares a screenshot with a message
 * about lastGift. bonusType, allowRetry and lastGift carry the current round's state between these
 * steps.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BonusController : MonoBehaviour, IMainMenuCallback
{
	public BonusMenuController menuCtrl;
	public BonusStageController bonusStage;
	public MenuController previousMenu;
	private AudioClip previousMenuMusic;

	private BonusType bonusType;
	private bool handleInput;
	/// <summary>
	/// False when the round was started with a preset gift; it is passed to the menu's
	/// configuration only for skin rounds.
	/// </summary>
	private bool allowRetry = true;
	/// <summary>
	/// Prize of the current round, set in ShowStageDelayed; the share button does nothing while it
	/// is null.
	/// </summary>
	private IItemToBuy lastGift;

	private float defaultTitleFontSize = -1f;

	/// <summary>
	/// Coin prizes, each picked with equal chance. The single coinPack instance below is reused as
	/// the gift for every coin prize, with its amount overwritten each time.
	/// </summary>
	int[] coinsGiftAmounts = new int [] { 100, 150, 200};
	CoinsPack coinPack = new CoinsPack(0);

	public void Awake()
	{
	}

	void Start()
	{
		Init();
	}

	/// <summary>
	/// Registers this object as the menu's callback so the menu's button presses reach the handlers
	/// below.
	/// </summary>
	private void Init()
	{
		menuCtrl.Init();
		menuCtrl.callback = this;
 	}

#region Show

	/// <summary>
	/// Runs when the stage animation reports completion; handleInput starts false, so every button
	/// handler ignores presses until this point.
	/// </summary>
	private void HandleBonusAnimationCompleted()
	{
		// A gift round passes whether a rewarded video is available; a skin round passes
		// allowRetry and false instead.
		if (bonusType == BonusType.GIFT)
		{
			this.menuCtrl.Configure(false, VideoAdsController.Instance.ExistsVideoAvailable());
		}
		else if (bonusType == BonusType.SKIN)
		{
			menuCtrl.Configure(this.allowRetry, false);
		}

		menuCtrl.Show();
		handleInput = true;
		menuCtrl.allowInput = true;
		// Coin display updates and the add-coins control, turned off in ShowBonus, come back only
		// once the prize is on screen.
		MenusController.Instance.commonMenu.updateCoins = true;
		MenusController.Instance.commonMenu.ShowAddCoins();
	}

	public void ShowBonus(BonusType type, float delay = 0.75f, IItemToBuy gift = null)
	{
		MenusController.Instance.commonMenu.updateCoins = false;
		MenusController.Instance.commonMenu.HideAddCoins();

		this.bonusType = type;
		// Passing a preset gift disables retry for the round; play and retry call ShowBonus
		// without one.
		this.allowRetry = (gift == null);
		
		// Music is captured only when a visible menu is being replaced, so that HideBonus has a
		// clip to restore.
		if (previousMenu != null && previousMenu.visible)
		{
			previousMenuMusic = AudioController.Instance.GetCurrentMusicLoop();
			previousMenu.Hide();
		}

		StartCoroutine(ShowStageDelayed(delay, gift));
	}
		
	/// <summary>
	/// The first skin gift is certain when one is available: 1.0 until any skin has been given as a
	/// gift, then 0.10.
	/// </summary>
	private float GetSkinGiftProbability()
	{
		int skinsGiven = SkinsManager.Instance.SkinsGivenAsGift();
		if (skinsGiven <= 0)
		{
			return 1.0f;
		}

		return 0.10f;
	}

	private void SetMenuTitle(string key, params object [] args)
	{
		LocalizeText.SetLocalizedText((((TextAndBg)menuCtrl.title).text as TextMeshAnimController).textMesh, key, args);
	}

	/// <summary>
	/// Picks one prize from a single roll rnd in [0,1]. Example with one skin already given: rnd
	/// 0.3 misses the 0.10 skin chance, then meets the 0.5 power-up chance if a gift power-up
	/// exists; rnd 0.7 misses both and falls through to coins. The power-up check also runs when a
	/// skin was rolled but UnlockRandomSkin returned null.
	/// </summary>
	private IItemToBuy SortearGift(BonusStageController bonusStage)
	{
		IItemToBuy gift = null;

		float skinProbability = GetSkinGiftProbability();
		float powerupProbability = 0.5f;

		bool hasSkinGifts = SkinsManager.Instance.HasSkinGift();
		bool hasPowerupGifts = PowerupsManager.Instance.ExistsGiftPowerupToActivate();

		float rnd = UnityEngine.Random.value;
		bool giftFound = false;

		if (rnd <= skinProbability && hasSkinGifts)
		{
			Skin skin = SkinsManager.Instance.UnlockRandomSkin(true);
			if (skin != null)
			{
				bonusStage.SetGift(skin, false, 1f);
				SetMenuTitle("SKULL_UNLOCKED_TITLE", skin.GetName());
				giftFound = true;
				gift = skin;
			}
		}

		if (!giftFound && rnd <= powerupProbability && hasPowerupGifts)
		{
			Powerup powerup = PowerupsManager.Instance.GetRandomUnlockedPowerup();
			if (powerup != null)
			{
				// The power-up is equipped at once as well as displayed.
				powerup.Equip();
				bonusStage.SetGift(powerup, true, 0.85f);
				SetMenuTitle("ITEM_FOUND_TITLE", powerup.GetLocalizedName());
				giftFound = true;
				gift = powerup;
			}
		}

		if (!giftFound)
		{
			var index = UnityEngine.Random.Range(0, coinsGiftAmounts.Length);
			var rndCoins = coinsGiftAmounts[index];	
			
			// Coins are credited before they are displayed; coinPack keeps the amount so the share
			// message can report it.
			GameStateManager.Instance.AddCoins(rndCoins);
			bonusStage.SetCoinsGift(rndCoins);
			SetMenuTitle("COINS_FOUND_TITLE", Localization.GetText("COINS"));
			
			coinPack.amount = rndCoins;
			gift = coinPack;
		}

		return gift;
	}

	/// <summary>
	/// After the delay, starts the bonus music and stage. A skin round unlocks the passed skin, or
	/// a random one when none was passed; a gift round draws its prize through SortearGift. The
	/// completion handler is attached right after StartAnimation.
	/// </summary>
	private IEnumerator ShowStageDelayed(float delay, IItemToBuy gift = null)
	{
		yield return new WaitForSeconds(delay);

		AudioController.Instance.PlayBonusMusic();
		
		bonusStage = StageController.Instance.ShowBonusStage();
		if (bonusType == BonusType.SKIN)
		{
			Skin skinUnlocked;
			if (gift != null)
			{
				skinUnlocked = gift as Skin;
				SkinsManager.Instance.UnlockSkin(skinUnlocked);
			} 
			else
			{
				skinUnlocked = SkinsManager.Instance.UnlockRandomSkin(false);	
			}			
			
			bonusStage.SetGift(skinUnlocked, false, 1f);
			SetMenuTitle("SKULL_UNLOCKED_TITLE", skinUnlocked.GetName());
			this.lastGift = skinUnlocked;
		}
		else if (bonusType == BonusType.GIFT)
		{
			lastGift = SortearGift(bonusStage);
		}

		bonusStage.StartAnimation(bonusType);
		bonusStage.onAnimationCompleted += HandleBonusAnimationCompleted;

		// The menu state follows the actual prize type, so a gift round that produced a skin also
		// uses the skin state.
		if (this.lastGift is Skin)
		{
			this.menuCtrl.SetStateAsSkin();
		}
		else
		{
			this.menuCtrl.SetStateAsGift();
		}
	}

	/// <summary>
	/// Hides the menu first, then after delay flashes the camera and swaps the bonus stage back for
	/// the previous menu. With no previous menu, the bonus music keeps playing.
	/// </summary>
	private IEnumerator HideBonus(float delay)
	{
		menuCtrl.Hide();
		yield return new WaitForSeconds(delay);

		CameraController.Instance.Flash(0.5f, 0.5f);

		StageController.Instance.HideBonusStage();
		CameraController.Instance.ResetZoom();
		MenusController.Instance.commonMenu.updateCoins = true;
		
		if (this.previousMenu != null)
		{
			AudioController.Instance.PlayMusicLoopClip(previousMenuMusic);
			this.previousMenu.Show();
		}
	}
#endregion

#region Handle Input Callback

	public void OnButton1Pressed()
	{
		// Sharing needs a finished reveal and a prize.
		if (!this.handleInput || lastGift == null)
		{
			return;
		}

		AudioController.Instance.PlayMenuButtonPress();
		var img = ScreenCapture.Instance.GetScreenshot(CaptureMethod.ReadPixels_Synch);
		if (lastGift is Skin)
		{
			var skin = lastGift as Skin;
			UM_ShareUtility.ShareMedia(Localization.GetText("SHARE_SKIN_TITLE"),
				string.Format(Localization.GetText("SHARE_SKIN_MSG"), skin.GetName()), img); 
		}
		else
		{
			string powerName = lastGift.GetName();
			// Coin prizes put the amount first, e.g. amount 150 gives "150" followed by a space
			// and the gift's name.
			if (lastGift is CoinsPack)
			{
				powerName = string.Format("{0} {1}", ((CoinsPack)lastGift).amount, powerName);
			}
			UM_ShareUtility.ShareMedia(Localization.GetText("SHARE_GIFT_TITLE"),
				string.Format(Localization.GetText("SHARE_GIFT_MSG"), powerName), img); 
		} 
	}

	public void OnButton2Pressed()
	{
		// Retry
		if (!this.handleInput)
		{
			return;
		}

		// A retry costs a rewarded video; when it finishes, the round restarts without a preset
		// gift, so allowRetry becomes true again. Without a video, only the locked sound plays.
		if (VideoAdsController.Instance.ExistsVideoAvailable())
		{
			AudioController.Instance.PlayMenuButtonPress();
			VideoAdsController.Instance.ShowVideo(delegate()
			{
				this.menuCtrl.Hide();
				this.ShowBonus(this.bonusType, 0.75f);
			});
		}
		else
		{
			AudioController.Instance.PlayMenuButtonLocked();
		}
	}

	public void OnButtonPlayPressed()
	{
		if (!this.handleInput)
		{
			return;
		}
		
		menuCtrl.Hide();
		// Replays the same bonus type with the default delay and no preset gift.
		ShowBonus(bonusType);
		AudioController.Instance.PlayMenuButtonPress();
	}

	public void OnButtonBackPressed()
	{
		if (!this.handleInput)
		{
			return;
		}
		
		// The coroutine runs up to its first wait at once, so the menu is already hidden when the
		// press sound plays.
		StartCoroutine(HideBonus(0.5f));
		AudioController.Instance.PlayMenuButtonPress();
	}

	public void OnButtonNextPressed()
	{
		if (!this.handleInput)
		{
			return;
		}
	}

	public void OnButtonSoundPressed(bool on)
	{
	}
#endregion
}
