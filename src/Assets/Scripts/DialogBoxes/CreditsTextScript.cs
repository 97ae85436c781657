/*
 * On Awake, fills three labels: the first through localisation using text1 as the key, left empty
 * when text1 is blank, and the other two with their raw strings.
 */
using UnityEngine;
using TMPro;

public class CreditsTextScript : MonoBehaviour
{
	public string text1;
	public string text2;
	public string text3;

    public TextMeshPro textMesh1;
    public TextMeshPro textMesh2;
    public TextMeshPro textMesh3;
	
	void Awake()
	{
		textMesh1.text = string.Empty;
		
		if(!string.IsNullOrEmpty(text1))
		{
			LocalizeText.SetLocalizedText(textMesh1, text1);
		}
		
		textMesh2.text = text2;
		textMesh3.text = text3;
	}
}
