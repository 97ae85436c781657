/// <summary>
/// Enumerations shared by several controllers.
/// </summary>
public class Enums
{
	public enum ExplosionType
	{
		SMALL,
		PLAYER,
		TILE
	}
}
