// Stand-in for TouchScript's TouchScript.Gestures namespace: the game only names it in a using
// directive, so it holds no public types.
namespace TouchScript.Gestures
{
	internal static class GesturesNamespace
	{
	}
}
