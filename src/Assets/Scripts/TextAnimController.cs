using UnityEngine;

/// <summary>
/// AnimController over a GUIText: animates the text's object and sets its text.
/// </summary>
public class TextAnimController : AnimController
{
	public GUIText guiTextObj;

	protected override void Awake()
	{
		base.Awake();

		if (obj == null)
			obj = gameObject;

		if (guiTextObj == null)
			guiTextObj = obj.GetComponent<GUIText>();
	}

	public GUIText GetGuiText()
	{
		return guiTextObj;
	}

	public virtual void SetText(string text)
	{
		guiTextObj.text = text;
	}
}
