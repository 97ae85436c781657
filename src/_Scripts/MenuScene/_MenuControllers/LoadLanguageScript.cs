using System;
using UnityEngine;

/// <summary>
/// Changes the language of the game to the previous or next one of Languages; the choice is saved and the
/// texts on screen are localized again.
/// </summary>
public class LoadLanguageScript : MonoBehaviour
{
	public void SelectPrevious()
	{
		Select(-1);
	}

	public void SelectNext()
	{
		Select(1);
	}

	private void Select(int step)
	{
		int count = Enum.GetValues(typeof(Languages)).Length;
		int current = (int)Localization.CurrentLanguageConfiguration.language;

		Localization.SetLanguage((Languages)((current + step + count) % count));
	}
}
