/// <summary>
/// Powerup kinds. The int value is part of the PlayerPrefs key of the powerup's count
/// ("Powerup.Count.{0}"), so the values must never change.
/// </summary>
public enum PowerupType
{
	FLY = 0,
	HELMET = 1,
	MAGNET = 2,
	SLOW_MOTION = 3,
	SKIP_STAGE = 4
}
