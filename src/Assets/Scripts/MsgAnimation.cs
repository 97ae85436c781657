/// <summary>
/// Ways an AnimController slides its object in and out of the screen.
/// </summary>
public enum MsgAnimation
{
	LeftToMiddle,
	RightToMiddle,
	LeftToRight,
	MiddleToRight,
	MiddleToLeft
}
