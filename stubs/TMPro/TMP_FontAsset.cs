// Stand-in for TextMesh Pro's font asset (TMPro.TMP_FontAsset): a named asset with no glyphs.
namespace TMPro
{
	public class TMP_FontAsset : UnityEngine.Object
	{
	}
}
