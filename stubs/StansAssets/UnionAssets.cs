// Stand-in for Stan's Assets' UnionAssets.FLE namespace (its event library): the game only names it
// in using directives, so it holds no public types.
namespace UnionAssets.FLE
{
	internal static class FLENamespace
	{
	}
}
