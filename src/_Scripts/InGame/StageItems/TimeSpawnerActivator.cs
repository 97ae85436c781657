using UnityEngine;

public class TimeSpawnerActivator : SpawnerActivator {

	// Playing time (seconds) from which the spawner is active
	public float minTime;

	// Playing time until which it stays active (0: no end)
	public float maxTime;

	private float currentTime;

	public override void Reset()
	{
		base.Reset();

		currentTime = 0;
		isActive = false;
	}

	// Update is called once per frame
	protected override void Update ()
	{
		GameStateInfo gameInfo = GameStateManager.Instance.GetGameInfo();
		if (gameInfo.CurrentState != GameStateType.PLAYING) return;

		currentTime += TimeController.Instance.DeltaTime;

		if (currentTime >= minTime && (maxTime <= 0 || currentTime < maxTime))
		{
			if (spawner != null && !spawner.IsSpawning()) spawner.StartSpawner();
			isActive = true;
		}
		else
		{
			if (spawner != null && spawner.IsSpawning()) spawner.StopSpawner();
			isActive = false;
		}
	}
}
