/// <summary>
/// Animation that a TextMeshAnimator plays when it autostarts.
/// </summary>
public enum TextAnimationType
{
	SCALE_IN,
	FADE_PINGPONG
}
