/*
 * Abstract contract for GUI controls: show, hide and immediate hide, plus text and font size
 * accessors.
 */
using UnityEngine;

public abstract class ControlBase : MonoBehaviour
{
	public abstract float Show();
	public abstract float Hide();
	public abstract void HideNow();
	

	public abstract void SetText(string txt);
	public abstract string GetText();
	
	public abstract void SetFontSize(float fontSize);
	public abstract float GetFontSize();



}
