// Stand-in for the Fyber SDK's Fyber namespace: the game only names it in using directives, so it
// holds no public types.
namespace Fyber
{
	internal static class FyberNamespace
	{
	}
}
