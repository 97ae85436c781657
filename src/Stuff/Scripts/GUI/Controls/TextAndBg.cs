/*
 * ControlBase implementation pairing an optional background Transform with up to two animated
 * texts. Show and Hide play LeftToMiddle and MiddleToRight on whichever texts are set and toggle
 * the background. Text and font size access goes only through the text field, branching on whether
 * it is a TextMeshAnimController or a TextAnimController.
 */
using UnityEngine;
using TMPro;

public class TextAndBg : ControlBase
{
    public Transform bg;
    public AnimController text; //anim for title animation on name input and the anims in the hiscore table (since v1014); it is an AnimController to be able to use both TextMeshAnimController or TextAnimController. We assume both title animation and the anims in the hiscore table are using TextMeshPro so we cast to TextMeshAnimController
    public AnimController textTf; //anim for texts in the hiscore table (before v1014)

    public override float Show()
	{
        float time = 0;
        if (text != null)
            time = text.AnimateMessage(MsgAnimation.LeftToMiddle);
        // When both texts are set, textTf's duration overwrites the one from text, so the returned
        // time is that of the last one animated; Hide works the same way.
        if (textTf != null)
            time = textTf.AnimateMessage(MsgAnimation.LeftToMiddle);
        if(bg != null)
            bg.gameObject.SetActive(true);
        return time;
	}

	public override float Hide()
	{
		float time = 0;
        if (text != null)
            time = text.AnimateMessage(MsgAnimation.MiddleToRight);
        if (textTf != null)
            time = textTf.AnimateMessage(MsgAnimation.MiddleToRight);
        if (bg != null)
            bg.gameObject.SetActive(false);
        return time;
	}

	public override void HideNow ()
	{
        if (text != null)
            text.Hide();
        if (textTf != null)
            textTf.Hide();
        if (bg != null)
            bg.gameObject.SetActive(false);
	}
	
	
	public override void SetText(string txt)
	{
        // When text is null or neither controller type, nothing is written; textTf is never
        // updated.
        if (text != null)
            if (text is TextMeshAnimController)
            {
                TextMeshAnimController textMeshAnimController = (TextMeshAnimController)text;
                textMeshAnimController.SetText(txt);
            }
            else if (text is TextAnimController)
            {
                TextAnimController textAnimController = (TextAnimController)text;
                textAnimController.SetText(txt);
            }
	}
    public override string GetText()
    {
        // Stays empty when text is null or of another AnimController type.
        string txt = string.Empty;
        if (text != null)
            if (text is TextMeshAnimController)
            {
                TextMeshAnimController textMeshAnimController = (TextMeshAnimController)text;
                txt = textMeshAnimController.textMesh.text;
            }
            else if (text is TextAnimController)
            {
                TextAnimController textAnimController = (TextAnimController)text;
                txt = textAnimController.GetGuiText().text;
            }
        return txt;
    }

    /// <summary>
    /// The TextAnimController path stores an integer size, so 14.6 becomes 15 through
    /// Mathf.RoundToInt.
    /// </summary>
    public override void SetFontSize(float fontSize)
    {
        if (text != null)
            if (text is TextMeshAnimController)
            {
                ((TextMeshAnimController)text).textMesh.fontSize = fontSize;
            }
            else if (text is TextAnimController)
            {
                ((TextAnimController)text).guiTextObj.fontSize = Mathf.RoundToInt(fontSize);
            }
    }

    public override float GetFontSize()
    {
        // Returned when text is null or of another type; the TextAnimController branch widens its
        // integer size to float.
        float fontSize = 0;
        if (text != null)
            if (text is TextMeshAnimController)
            {
                return ((TextMeshAnimController)text).textMesh.fontSize;
            }
            else if (text is TextAnimController)
            {
                return ((TextAnimController)text).guiTextObj.fontSize;
            }
        return fontSize;
    }
}
