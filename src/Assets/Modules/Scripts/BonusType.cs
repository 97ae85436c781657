/// <summary>
/// What the bonus menu gives: a gift (skin, powerup or coins) or a skin.
/// </summary>
public enum BonusType
{
	GIFT,
	SKIN
}
