/// <summary>
/// What a spawner does when a wave ends: start again (REPEAT) or stop (ONCE).
/// </summary>
public enum SpawnMode
{
	REPEAT,
	ONCE
}
