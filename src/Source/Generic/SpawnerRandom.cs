/*
 * Spawns waves of randomly chosen prefabs. Each spawn step places one instance in every row,
 * picked from a cumulative probability table, and once spawnsPerWave steps have run, the next step
 * ends the cycle through EndSpawn.
 */
using UnityEngine;

/// <summary>
/// Fixed (max) number of spawns per wave
/// Always the same delay between spawns
/// </summary>
public class SpawnerRandom : SpawnerBase 
{
	public int spawnsPerWave = 100;

	// instancias por fila path
	public int spawnRows = 3;

	protected int currentSpawnCount = 0;

	public float[] probabilityRanges; // cumulative upper bound of the random value for each prefab

	public float[] probSequenceFactor;
	private int[] lastSpawnPerRow;

	protected override void StartWave()
	{
		base.StartWave ();
		currentSpawnCount = 0;
		// Per-prefab factors default to 1 whenever their count does not match probabilityRanges.
		if (probSequenceFactor == null || probSequenceFactor.Length != probabilityRanges.Length)
		{
			probSequenceFactor = new float[probabilityRanges.Length];
			for(int i = 0; i< probabilityRanges.Length; i++)
			{
				probSequenceFactor[i] = 1f;
			}
		}

		if(lastSpawnPerRow == null || lastSpawnPerRow.Length != spawnRows)
		{
			lastSpawnPerRow = new int[spawnRows];
		}

		for(int i = 0; i< spawnRows; i++)
		{
			lastSpawnPerRow[i] = 0;
		}
	}

	protected override void SpawnNext()
	{
		// The end check runs on the step after the last batch, so a wave lasts one extra
		// delaySpawns: with spawnsPerWave 2, batches come at steps 1 and 2 and EndSpawn at step 3.
		if (currentSpawnCount >= spawnsPerWave)
		{
			EndSpawn();
		}
		else
		{
			for (int i = 0; i < spawnRows; i++)
			{
				int newInstNum = GetRandomInstance(i);
				SpawnInstance(newInstNum, i, spawnRows);
			}

			currentSpawnCount ++;

			currentDelayToSpawn = delaySpawns;
		}
	}

	private int GetRandomInstance(int row)
	{
		int newInstNum = -1;
		float randF = Random.value;

		int r = 0;
		float prevRangeMax = 0;
		// The first bound the roll does not exceed picks the prefab: with ranges {0.5, 0.8, 1.0},
		// a roll of 0.65 fails 0.5, passes 0.8 and picks prefab 1.
		foreach(float range in probabilityRanges)
		{
			prevRangeMax = range;
			if (randF <= prevRangeMax)
			{
				newInstNum = r;
				break;
			}

			r++;
		}

		// default random instance
		if (newInstNum < 0)
		{
			newInstNum = Random.Range(0, instanceProvider.prefabs.Length);
		}

		lastSpawnPerRow[row] = newInstNum;
		return newInstNum;
	}
}
