/// <summary>
/// Languages of the game. The int value is saved in PlayerPrefs (GameStatePrefs.SaveLanguage), so the values
/// must never change. Each one has its string table, named after its code (see Localization.GetLanguageCode).
/// </summary>
public enum Languages
{
	ES = 0,
	EN = 1,
	ES_MX = 2,
	FR = 3,
	DE_DE = 4,
	PT_BR = 5,
	RU_RU = 6
}
