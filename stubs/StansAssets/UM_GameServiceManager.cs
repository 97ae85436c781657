// Stand-in for Stan's Assets' Ultimate Mobile game services (UM_GameServiceManager: Google Play
// Games / Game Center): no service is asked. Connect signs in a local player at once; leaderboard
// and achievement calls are kept in public lists for tests to read and said on the console.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UM_ConnectionState
{
	DISCONNECTED,
	CONNECTING,
	CONNECTED
}

public class UM_GameServiceManager : SA_Singleton<UM_GameServiceManager>
{
	public static event Action OnPlayerConnected;
	public static event Action OnPlayerDisconnected;

	// Scores submitted: leaderboard id and score, in order.
	public List<KeyValuePair<string, long>> SubmittedScores = new List<KeyValuePair<string, long>>();
	// Leaderboard ids whose UI was asked for, in order.
	public List<string> ShownLeaderboards = new List<string>();
	// How often the achievements UI was asked for.
	public int AchievementsUIShown;
	// Progress per achievement id, in percent (0..100).
	public Dictionary<string, float> AchievementProgress = new Dictionary<string, float>();

	public UM_ConnectionState ConnectionSate { get; private set; }

	public void Connect()
	{
		if (ConnectionSate == UM_ConnectionState.CONNECTED)
		{
			return;
		}
		ConnectionSate = UM_ConnectionState.CONNECTED;
		Debug.Log("[GameServices] local player connected");
		if (OnPlayerConnected != null)
		{
			OnPlayerConnected();
		}
	}

	public void ShowLeaderBoardUI(string leaderboardId)
	{
		ShownLeaderboards.Add(leaderboardId);
		Debug.Log("[GameServices] leaderboard shown: " + leaderboardId);
	}

	public void SubmitScore(string leaderboardId, long score)
	{
		SubmittedScores.Add(new KeyValuePair<string, long>(leaderboardId, score));
		Debug.Log("[GameServices] score " + score + " submitted to " + leaderboardId);
	}

	public void ShowAchievementsUI()
	{
		AchievementsUIShown++;
		Debug.Log("[GameServices] achievements shown");
	}

	public float GetAchievementProgress(string achievementId)
	{
		float progress;
		return AchievementProgress.TryGetValue(achievementId, out progress) ? progress : 0f;
	}

	public void UnlockAchievement(string achievementId)
	{
		AchievementProgress[achievementId] = 100f;
		Debug.Log("[GameServices] achievement unlocked: " + achievementId);
	}

	// The game passes the percentage reached so far (score / goal), so the progress becomes that
	// percentage; it never goes back.
	public void IncrementAchievement(string achievementId, float percentages)
	{
		float progress = Mathf.Min(100f, Mathf.Max(GetAchievementProgress(achievementId), percentages));
		AchievementProgress[achievementId] = progress;
		Debug.Log("[GameServices] achievement " + achievementId + ": " + progress + "%");
	}
}
