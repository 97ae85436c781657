using TMPro;

/// <summary>
/// Settings of one language: the fonts its texts use (font1: main font, font2: second font) and the scale
/// applied to the size of the texts in each font.
/// </summary>
[System.Serializable]
public class LanguageConfiguration
{
	public Languages language;
	public TMP_FontAsset font1;
	public TMP_FontAsset font2;
	public float font1Scale = 1f;
	public float font2Scale = 1f;

	public LanguageConfiguration(Languages language)
	{
		this.language = language;
	}
}
