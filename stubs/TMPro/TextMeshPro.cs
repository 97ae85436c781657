// Stand-in for TextMesh Pro's 3D text component (TMPro.TextMeshPro): a component that holds its
// text, colour, font and size; nothing is drawn.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
		public string text = string.Empty;
		public Color color = Color.white;
		public float fontSize = 36;
		public TMP_FontAsset font;
	}
}
