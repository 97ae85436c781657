/*
 * Drives timed spawning of instances from an InstanceProvider. StartSpawner arms a wave countdown,
 * and Update counts it down with the game's delta time, but only while the game is PLAYING and no
 * tutorial runs. StartWave then arms a per-spawn countdown, and SpawnNext, which subclasses
 * override, places instances through SpawnInstance and must re-arm currentDelayToSpawn to keep
 * going. A delay of -1 marks a countdown as idle. EndSpawn finishes a cycle, restarting it in
 * REPEAT mode and starting any chained spawners, while SpawnInstance turns the spawner position
 * into a world position, optionally pinned to a screen edge, with depth and random offsets.
 */
using UnityEngine;

public class SpawnerBase : MonoBehaviour 
{
	public InstanceProvider instanceProvider;

	public bool autoStart = true;
	public float delayWave = 1;
	public float delaySpawns = 1;

	public SpawnMode mode = SpawnMode.REPEAT;

	// directions
	public Vector2 spawnDirection = new Vector3(1, 0); // vertical or horizontal spawn
	public Vector3 instanceDirection = Vector3.zero;

	public Camera cam;

	public bool viewportRelative = true;
	public float spawnWidth = 1;
	public float spawnDepth = 0;

	public Vector3 maxRandomOffset = Vector3.zero;
	public Vector3 minRandomOffset = Vector3.zero;

	public bool spawnAsChilds = false;
	public Transform instancesContainer;

	protected float currentDelayToWave;
	protected float currentDelayToSpawn;

	protected bool spawning = false;
	public bool spawnAtScreenBounds = false;

	public bool alterDirectionPerRow;

	private long spawnCount = 0;

	public SpawnerBase[] startSpawnersAtEnd;

	public bool spawnAtStart = false;
	private bool firstSpawn = false;

	/// <summary>
	/// Starts the spawner.
	/// </summary>
	public void StartSpawner()
	{
		// Ignored while already spawning, so a running countdown is not reset. With spawnAtStart
		// the wave delay is 0, which Update still treats as armed (0 >= 0), so the wave fires on
		// the next playing frame.
		if (!spawning)
		{
			spawning = true;
			currentDelayToWave = delayWave;
			firstSpawn = true;
			if (spawnAtStart)
			{
				currentDelayToWave = 0;
			}
		}
	}

	public void StopSpawner()
	{
		StopSpawner(false);
	}

	/// <summary>
	/// Stops the spawner.
	/// </summary>
	/// <param name="destroyInstances">If set to <c>true</c> destroy instances.</param>
	public void StopSpawner(bool destroyInstances)
	{
		spawning = false;
		// -1 disarms both countdowns so Update skips them; resetting spawnCount also restarts the
		// odd/even direction alternation.
		currentDelayToWave = -1;
		currentDelayToSpawn = -1;
		firstSpawn = false;
		spawnCount = 0;
	
		if (destroyInstances && instancesContainer != null)
		{
			for(int i = 0; i < instancesContainer.childCount; i++)
			{
				Object.Destroy(instancesContainer.GetChild(i).gameObject);
			}
		}
	}

	protected virtual void StartWave()
	{
		currentDelayToSpawn = delaySpawns;
		
		// firstSpawn stays true only until the first SpawnInstance completes, so only the first
		// wave after StartSpawner skips the spawn delay.
		if (spawnAtStart && firstSpawn)
		{
			currentDelayToSpawn = 0;
		}
	}

	protected virtual void SpawnNext()
	{

	}

	protected  virtual void EndSpawn()
	{
		// Cleared before StartSpawner, whose guard would otherwise ignore the restart.
		spawning = false;
		
		if (mode == SpawnMode.REPEAT)
		{
			StartSpawner();
		}

		if (startSpawnersAtEnd != null)
		{
			foreach(SpawnerBase sp in startSpawnersAtEnd)
			{
				sp.StartSpawner();
			}
		}
	}

	protected virtual void SpawnInstance (int prefabNum, int posIndex, int posCount)
	{
		// Counted before the early return below, so skipped slots still advance the alternation
		// parity.
		spawnCount++;

		// first spawn not needed
		if (prefabNum == 0 && instanceProvider.prefabs[0] == null)
		{
			if (!firstSpawn)
			{
				return;
			}
			else if (instanceProvider.prefabs.Length > 1)
			{
				prefabNum = 1;
			}
		}

		Vector3 dir = instanceDirection;

		Vector3 spawnPos = transform.position;
		
		// position in viewport
		if (viewportRelative)
		{
			spawnPos = cam.WorldToViewportPoint (spawnPos);
		}

		if (spawnAtScreenBounds)
		{
			// spawnCount is 1 on the first instance, so with instanceDirection (1,0,0) the first
			// instance moves (-1,0,0), the second (1,0,0), and so on.
			if (alterDirectionPerRow &&  spawnCount%2 == 1)
			{
				dir *= -1;
			}
			
			// For a vertical spawn line an instance starts on the screen side it moves away from:
			// moving left (x<0) starts at viewport x=1, otherwise at x=0. The horizontal case does
			// the same on y.
			if (spawnDirection.y != 0 && spawnDirection.x == 0)
			{
				if (dir.x < 0)
				{
					spawnPos.x = 1f;
				}
				else
				{
					spawnPos.x = 0f;
				}	
			}
			else if (spawnDirection.x != 0 && spawnDirection.y == 0)
			{
				if (dir.y < 0)
				{
					spawnPos.y = 1f;
				}
				else
				{
					spawnPos.y = 0f;
				}
			}
		}
		
		// position in world
		Vector3 newPos = spawnPos;
		if (viewportRelative) 
		{
			newPos = cam.ViewportToWorldPoint (spawnPos);
		}
		
		// random offset
		newPos.z -= (float)posIndex/(float)posCount*spawnDepth;

		newPos.x += Random.Range (minRandomOffset.x, maxRandomOffset.x);
		newPos.y += Random.Range (minRandomOffset.y, maxRandomOffset.y);
		newPos.z += Random.Range (minRandomOffset.z, maxRandomOffset.z);

		Transform newInstance = instanceProvider.CreateInstance(prefabNum, newPos);

		if (dir != Vector3.zero)
		{
			StraightMov2 sm = newInstance.GetComponent<StraightMov2>();
			if (sm != null)
			{
				sm.direction = dir;
			}
		}

		// A container takes precedence over spawnAsChilds.
		if (instancesContainer != null)
		{
			newInstance.parent = instancesContainer;
		}
		else if (spawnAsChilds)
		{
			newInstance.parent = transform;
		}

		// Cleared here so later spawns use the normal delays and null-slot skipping.
		firstSpawn = false;
	}

	// Use this for initialization
	protected virtual void Start () 
	{
		if (cam == null)
		{
			cam = CameraController.Instance.GetStaticCamera();
		}

		if (spawnAtScreenBounds)
		{
			// Edge pinning writes viewport coordinates, so viewport mode is forced on.
			viewportRelative = true;
		}

		if (autoStart)
		{
			StartSpawner();
		}
	}
	
	// Update is called once per frame
	protected virtual void Update () 
	{
		GameStateInfo gameInfo = GameStateManager.Instance.GetGameInfo();

		// Outside PLAYING state and during the tutorial the countdowns freeze rather than reset.
		if (!spawning || gameInfo.PlayingTutorial || gameInfo.CurrentState != GameStateType.PLAYING) return;

		// espera hasta inicio de la oleada
		if (currentDelayToWave >= 0)
		{
			currentDelayToWave -= TimeController.Instance.DeltaTime;
			if (currentDelayToWave <= 0)
			{
				// reset delayToStart value so we don't enter this branch until delayToStart is set to 0 again
				currentDelayToWave = -1;
				StartWave ();
			}
			// Returning here means the spawn countdown armed by StartWave only starts ticking on
			// the next frame.
			return;
		}

		// espera entre cada instancia
		if (currentDelayToSpawn >= 0)
		{
			currentDelayToSpawn -= TimeController.Instance.DeltaTime;
			if (currentDelayToSpawn <= 0)
			{
				// idem delayToStart
				currentDelayToSpawn = -1;
				// SpawnNext must set currentDelayToSpawn again to schedule more spawns; otherwise
				// both countdowns stay at -1 and nothing more happens while spawning stays true.
				SpawnNext ();
			}
			return;
		}
	}

	public bool IsSpawning()
	{
		return spawning;
	}
}
