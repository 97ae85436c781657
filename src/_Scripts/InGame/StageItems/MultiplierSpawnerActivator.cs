/*
 * Stays active only while doubling the score multiplier stays within Constants.MAX_MULTIPLIER.
 */
using UnityEngine;

public class MultiplierSpawnerActivator : SpawnerActivator {
    public override void Reset()
	{
		base.Reset();
	}
		
	protected override void Update () {
		isActive = GameStateManager.Instance.GetScoreMultiplier() * 2 <= Constants.MAX_MULTIPLIER;
	}
}
