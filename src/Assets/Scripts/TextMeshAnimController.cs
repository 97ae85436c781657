using UnityEngine;
using TMPro;

/// <summary>
/// Text anim controller over a TextMeshPro text instead of a GUIText: animates the text's object and sets its text.
/// It is a TextAnimController, so a Button finds it as the TextAnimController of its own object.
/// </summary>
public class TextMeshAnimController : TextAnimController
{
	public TextMeshPro textMesh;

	protected override void Awake()
	{
		base.Awake();

		if (textMesh == null)
			textMesh = obj.GetComponent<TextMeshPro>();
	}

	public override void SetText(string text)
	{
		textMesh.text = text;
	}
}
