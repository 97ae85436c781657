/// <summary>
/// Kinds of collectable items. DEFAULT is the bone that gives score; NONE is never collected.
/// </summary>
public enum CollectableType
{
	DEFAULT,
	NONE,
	COIN,
	SCORE_MULTIPLIER,
	LOSE_MULTIPLIER,
	CHANGE_STAGE,
	CHANGE_PLAYER_GUN,
	TELEPORT
}
