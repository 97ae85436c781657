/*
 * Lets the arrow buttons step the language backward or forward through LoadLanguageScript.
 */
using UnityEngine;
using TMPro;

public class LocalizationSettingsController : MonoBehaviour {
    
    public TextMeshPro selectedLanguageLabel;
    public Button leftArrow;
	public Button rightArrow;
	
	public LoadLanguageScript localizationScript;

	// Use this for initialization
	void Start () {
        UpdateLanguage();
	}

    void UpdateLanguage()
    {
    }
	
	// Update is called once per frame
	void Update () {
	    if (leftArrow.pressed)
        {
            localizationScript.SelectPrevious();
            UpdateLanguage();
            // Clearing pressed consumes the press; otherwise the selection would move again every
            // frame.
            leftArrow.pressed = false;
        }
        if (rightArrow.pressed)
        {
            localizationScript.SelectNext();
            UpdateLanguage();
            rightArrow.pressed = false;
        }
	}
}
