/// <summary>
/// Animations of an AnimationUVController. Each name (but NONE) is the seqName of one of its Sequences.
/// </summary>
public enum AnimationType
{
	NONE,
	IDLE,
	WALKING,
	RUNNING,
	PUNCH,
	KICK,
	KICK2
}
