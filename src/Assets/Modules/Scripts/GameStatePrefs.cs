/*
 * Wraps PlayerPrefs in static accessors for settings and saved progress. Booleans are stored as
 * the ints 0 or 1, and per-stage and per-power-up values use keys built from their number. The
 * save methods for scores, coins, deaths, stage unlocks, the selected skin and gift time also set
 * GameSaved to true; settings, language, bought flags, sign-out, skin lists and power-up counts do
 * not.
 */
using UnityEngine;
using System;

public class GameStatePrefs
{
	public static bool GameSaved		
	{
		// Any nonzero stored value reads as true, and a missing key reads as false.
		get { return PlayerPrefs.GetInt("GameSaved", 0) != 0; }
		set
		{
			if (value)
				PlayerPrefs.SetInt("GameSaved", 1);
			else
				PlayerPrefs.SetInt("GameSaved", 0);
		}
	}

	public static bool MusicOff
	{
		get { return PlayerPrefs.GetInt("MusicOff", 0) != 0; }
		set
		{
			if (value)
				PlayerPrefs.SetInt("MusicOff", 1);
			else
				PlayerPrefs.SetInt("MusicOff", 0);
		}
	}

	public static bool SfxOff
	{
		get { return PlayerPrefs.GetInt("SfxOff", 0) != 0; }
		set
		{
			if (value)
				PlayerPrefs.SetInt("SfxOff", 1);
			else
				PlayerPrefs.SetInt("SfxOff", 0);
		}
	}

	public static bool RemoveAds
	{
		get { return PlayerPrefs.GetInt("RemoveAds", 0) != 0; }
		set
		{
			if (value)
				PlayerPrefs.SetInt("RemoveAds", 1);
			else
				PlayerPrefs.SetInt("RemoveAds", 0);
		}
	}

	public static int LastStagePlayed
	{
		// Defaults to stage 1 when nothing has been saved.
		get { return PlayerPrefs.GetInt("LastStagePlayed", 1); }
		set { PlayerPrefs.SetInt("LastStagePlayed", value); }
	}

	public static void SaveSkinsUnlocked(string str)
	{
		PlayerPrefs.SetString("Skins.Unlocked", str);
	}

	public static string GetSkinsUnlocked()
	{
		return PlayerPrefs.GetString("Skins.Unlocked");
	}

	public static void SaveLanguage(int lang)
	{
		PlayerPrefs.SetInt("Language", lang);
	}

	public static int GetLanguage()
	{
		// Returns -1 when no language has been saved.
		return PlayerPrefs.GetInt("Language", -1);
	}

	public static void SaveSkinsGivenAsGift(int giftCount)
	{
		PlayerPrefs.SetInt("Skins.GivenAsGift", giftCount);
	}

	public static int GetSkinsGivenAsGift()
	{
		return PlayerPrefs.GetInt("Skins.GivenAsGift", 0);
	}

	public static void SaveStageHighscore(int stageNum, int score)
	{
		GameSaved = true;
		// Stage 3 gives the key Stage.3.Highscore; a stage with no saved score reads as 0.
		var key = string.Format("Stage.{0}.Highscore", stageNum.ToString());
		PlayerPrefs.SetInt(key, score);
	}

	public static int GetStageHighscore(int stageNum)
	{
		var key = string.Format("Stage.{0}.Highscore", stageNum.ToString());
		return PlayerPrefs.GetInt(key);
	}

	public static void SaveMainHighscore(int score)
	{
		GameSaved = true;
		PlayerPrefs.SetInt("Main.Highscore", score);
	}

	public static int GetMainHighscore()
	{
		return PlayerPrefs.GetInt("Main.Highscore");
	}

	public static void SaveRandomHighscore(int score)
	{
		GameSaved = true;
		PlayerPrefs.SetInt("Random.Highscore", score);
	}

	public static int GetRandomHighscore()
	{
		return PlayerPrefs.GetInt("Random.Highscore");
	}

	public static void SaveTotalScore(int total)
	{
		GameSaved = true;
		PlayerPrefs.SetInt("TotalScore", total);
	}

	public static int GetTotalScore()
	{
		return PlayerPrefs.GetInt("TotalScore", 0);
	}

	public static void SaveTotalCoins(int totalCoins)
	{
		GameSaved = true;
		// Negative totals are stored as 0.
		PlayerPrefs.SetInt("TotalCoins", Mathf.Max(0, totalCoins));
	}

	public static int GetTotalDeaths()
	{
		return PlayerPrefs.GetInt("TotalDeaths");
	}

	public static void SaveTotalDeaths(int totalDeaths)
	{
		GameSaved = true;
		PlayerPrefs.SetInt("TotalDeaths", totalDeaths);
	}

	public static int GetTotalCoins()
	{
		// Reads below Constants.MIN_COINS return MIN_COINS, so a missing key, which reads as 0,
		// returns MIN_COINS whenever that is larger.
		var coins = PlayerPrefs.GetInt("TotalCoins");
		if (coins < Constants.MIN_COINS)
		{
			coins = Constants.MIN_COINS;
		}
		return coins;
	}

	public static void SaveUnlocked(int stageNum, bool val)
	{
		GameSaved = true;
		var key = string.Format("Stage.{0}.Unlocked", stageNum.ToString());
		PlayerPrefs.SetInt(key, val ? 1 : 0);
	}

	public static bool GetUnlocked(int stageNum)
	{
		if (Constants.ALL_UNLOCKED)
		{
			return true;
		}

		var key = string.Format("Stage.{0}.Unlocked", stageNum.ToString());
		// Stage 1 counts as unlocked without any stored key; other stages need a stored 1, and
		// Constants.ALL_UNLOCKED unlocks every stage.
		return (stageNum == 1) || 
			(PlayerPrefs.GetInt(key) == 1);
	}

	public static void LoadPowerup(Powerup p)
	{
		// The key uses the enum's integer value, e.g. a type with value 2 reads Powerup.Count.2;
		// counts never saved load as 0.
		var key = string.Format("Powerup.Count.{0}", (int)p.type);
		p.count = PlayerPrefs.GetInt(key, 0);
	}

	public static void SavePowerup(Powerup p)
	{
		var key = string.Format("Powerup.Count.{0}", (int) p.type);
		PlayerPrefs.SetInt(key, p.count);
	}

	public static void SavePowerupBought(bool powerupBought)
	{
		PlayerPrefs.SetInt("PowerupBought", powerupBought ? 1 : 0);
	}

	public static bool GetPowerupBought()
	{
		return PlayerPrefs.GetInt("PowerupBought", 0) != 0 ? true : false;
	}

	public static void SaveSkinBought(bool skinBought)
	{
		PlayerPrefs.SetInt("SkinBought", skinBought ? 1 : 0);
	}

	public static bool GetSkinBought()
	{
		return PlayerPrefs.GetInt("SkinBought", 0) != 0 ? true : false;
	}

	public static void SaveSelectedSkin(int skinID)
	{
		GameSaved = true;
		PlayerPrefs.SetInt("SelectedSkin", skinID);
	}

	public static int GetSelectedSkin()
	{
		// Skin id 1 is the default selection.
		return PlayerPrefs.GetInt("SelectedSkin", 1);
	}

	public static void SaveLastGiftTime(DateTime lastGiftTime)
	{
		GameSaved = true;
		PlayerPrefs.SetString("Gifts.LastGiftTime", lastGiftTime.Ticks.ToString());
	}

	public static DateTime GetLastGiftTime()
	{
		// The time is stored as a tick-count string. With nothing saved, "0" is parsed and
		// DateTime.MinValue is returned, and a stored string that is not an integer makes
		// Int64.Parse throw.
		var time = PlayerPrefs.GetString("Gifts.LastGiftTime", "0");
		return new DateTime(Int64.Parse(time));
	}

	public static void SaveUserSignedOut(bool signedOut)
	{
		PlayerPrefs.SetInt("UserSignedOut", signedOut ? 1 : 0);
	}

	public static bool IsUserSignedOut()
	{
		return PlayerPrefs.GetInt("UserSignedOut", 0) == 1;
	}

	public static void Save()
	{
		PlayerPrefs.Save();
		GameSaved = true;
	}

	public static void Clear()
	{
		// Music, sound and ad-removal settings are read before DeleteAll and written back
		// afterwards, so a reset keeps them while every other key is erased; GameSaved is then set
		// to false.
		var musicOff = MusicOff;
		var sfxOff = GameStatePrefs.SfxOff;
		var removeAds = RemoveAds;

		PlayerPrefs.DeleteAll();

		GameStatePrefs.SfxOff = sfxOff;
		GameStatePrefs.MusicOff = musicOff;
		GameStatePrefs.RemoveAds = removeAds;

		PlayerPrefs.Save();
		GameSaved = false;
	}
}
