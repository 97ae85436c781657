/*
 * Keeps a TextMeshPro label showing the localized string for a stored key, and redraws it whenever
 * the language-change event fires. Init caches the text component and its starting font size,
 * picks font slot 1 or 2, and subscribes to that event. SetText formats the text, and ScaleFont
 * then resizes it and applies the current language's font and scale for that slot.
 * SetLocalizedText adds the component to a label on demand.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LocalizeText : MonoBehaviour
{
	public string key;
	public object[] args;
	public int defaultCharCount;
	public int defaultMaxCharCount;
	/// <summary>
	/// Font slot: 1 or 2 selects font1 or font2 of the current language configuration, and zero or
	/// less is replaced in Init.
	/// </summary>
	public int font;

	private TextMeshPro text;
	private float defaultFontSize;
	private bool init;
	private bool initilizedOnAwake;


	public void SetDefaultFontSize(float size)
	{
		this.defaultFontSize = size;
	}

	private void Awake()
	{
		this.Init();

		if (string.IsNullOrEmpty(this.key))
		{
			return;
		}
		this.SetText(this.key, this.args);
	}

	private void Start()
	{
	}


	private void Init()
	{
		if (this.init) return;

		this.init = true;
		this.text = this.GetComponent<TextMeshPro>();
		// This base is taken before any scaling, so ScaleFont starts again from it on every call
		// and per-language scale factors never build on each other.
		this.defaultFontSize = this.text.fontSize;

		if (this.font <= 0)
		{
			this.font = 1;
			// A label already using the default language's second font becomes slot 2, and every
			// other font falls to slot 1.
			if (text.font == Localization.DefaultLanguageConfiguration.font2)
			{
				this.font = 2;
			}
		}
		Localization.OnChangeLanguageEvent += this.HandleChangeLanguage;
	}

	private void OnDestroy()
	{
		if (Localization.OnChangeLanguageEvent != null)
		{
			Localization.OnChangeLanguageEvent -= this.HandleChangeLanguage;
		}
	}

	private void HandleChangeLanguage()
	{
		if (string.IsNullOrEmpty(this.key))
		{
			return;
		}

		this.SetText(this.key, this.args);
	}

	public void SetText(string key, params object[] args)
	{
		this.key = key;
		this.args = args;
		if (!string.IsNullOrEmpty(key))
		{
			if(args!=null && args.Length>0)
			{
				this.text.text = string.Format(Localization.GetText(key, true), args);
			}
			else
			{
				this.text.text = Localization.GetText(key, true);
			}
		}
		// Even with an empty key the label is still resized and refonted.
		this.ScaleFont();
	}
		
	private void ScaleFont()
	{
		var newSize = Utils.GetFontSizeForText(this.text.text, this.defaultFontSize, this.defaultCharCount, this.defaultMaxCharCount);

		if (newSize > 0)
		{
			this.text.fontSize = newSize;
		}
		else
		{
			this.text.fontSize = this.defaultFontSize;
		}

		try
		{
			if (this.font == 1)
			{
				this.text.font = Localization.CurrentLanguageConfiguration.font1;
				this.text.fontSize *= Localization.CurrentLanguageConfiguration.font1Scale;
			}
			else if (this.font == 2)
			{
				this.text.font = Localization.CurrentLanguageConfiguration.font2;
				this.text.fontSize *= Localization.CurrentLanguageConfiguration.font2Scale;
			}
		}
		catch (System.Exception)
		{
		}

	}

	public static void SetLocalizedText(TextMeshPro textMesh, string key, params object[] args)
	{
		var localizeText = textMesh.gameObject.GetComponent<LocalizeText>();
		if (localizeText == null)
		{
			localizeText = textMesh.gameObject.AddComponent<LocalizeText>();
			localizeText.Init();
			localizeText.defaultFontSize = textMesh.fontSize;
		}

		localizeText.SetText(key, args);
	}
}
