// Stand-in for the FyberAdColonyFix helper that ships with the Fyber plugin's AdColony adapter
// (Android init, pause and resume of AdColony): there is no AdColony, so it only says what was asked.
using UnityEngine;

public static class FyberAdColonyFix
{
	public static void AndroidInitializePlugin()
	{
		Debug.Log("[Fyber] AdColony initialized");
	}

	public static void AndroidPause()
	{
		Debug.Log("[Fyber] AdColony paused");
	}

	public static void AndroidResume()
	{
		Debug.Log("[Fyber] AdColony resumed");
	}
}
