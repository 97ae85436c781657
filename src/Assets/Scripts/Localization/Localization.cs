using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using TMPro;

/// <summary>
/// Texts of the game in each language of Languages.
/// Each language has a string table shipped with the game (Assets/Resources/Localization/{code}.txt, embedded
/// in the assembly): one "KEY=text" a line, '#' starts a comment line, "\n" in a text is a line break.
/// The chosen language is kept in GameStatePrefs (-1: none chosen, Constants.DEFAULT_LANGUAGE is used).
/// </summary>
public static class Localization
{
	public delegate void OnChangeLanguageDelegate();

	// Called after the language changes, so the texts on screen can be localized again
	public static OnChangeLanguageDelegate OnChangeLanguageEvent;

	// One configuration for each language, by its int value; the scene sets their fonts
	public static LanguageConfiguration[] LanguageConfigurations = CreateConfigurations();

	// Font for texts that show only numbers, whatever the language
	public static TMP_FontAsset DefaultNumbersFont;

	private static Dictionary<Languages, Dictionary<string, string>> tables = new Dictionary<Languages, Dictionary<string, string>>();

	public static LanguageConfiguration CurrentLanguageConfiguration
	{
		get { return LanguageConfigurations[(int)CurrentLanguage()]; }
	}

	public static LanguageConfiguration DefaultLanguageConfiguration
	{
		get { return LanguageConfigurations[(int)DefaultLanguage()]; }
	}

	public static string GetText(string key)
	{
		return GetText(key, false);
	}

	/// <summary>
	/// Text of key in the current language, else in the default language, else the key itself
	/// (silent: the key is expected to be missing sometimes, eg. a name that is not a key, so no warning is logged).
	/// </summary>
	public static string GetText(string key, bool silent)
	{
		string text;
		if (GetTable(CurrentLanguage()).TryGetValue(key, out text) ||
			GetTable(DefaultLanguage()).TryGetValue(key, out text))
		{
			return text;
		}

		if (!silent)
		{
			Debug.LogWarning("Localization: no text for key " + key);
		}
		return key;
	}

	public static void SetLanguage(Languages language)
	{
		GameStatePrefs.SaveLanguage((int)language);

		if (OnChangeLanguageEvent != null)
		{
			OnChangeLanguageEvent();
		}
	}

	/// <summary>
	/// Code of a language, as Constants.DEFAULT_LANGUAGE names it and its string table file is named: "es", "pt-br"...
	/// </summary>
	public static string GetLanguageCode(Languages language)
	{
		return language.ToString().ToLowerInvariant().Replace('_', '-');
	}

	private static Languages CurrentLanguage()
	{
		int lang = GameStatePrefs.GetLanguage();
		if (lang < 0 || lang >= LanguageConfigurations.Length)
		{
			return DefaultLanguage();
		}
		return (Languages)lang;
	}

	private static Languages DefaultLanguage()
	{
		foreach (Languages language in Enum.GetValues(typeof(Languages)))
		{
			if (GetLanguageCode(language) == Constants.DEFAULT_LANGUAGE)
			{
				return language;
			}
		}
		return (Languages)0;
	}

	private static LanguageConfiguration[] CreateConfigurations()
	{
		Array languages = Enum.GetValues(typeof(Languages));
		LanguageConfiguration[] configurations = new LanguageConfiguration[languages.Length];
		foreach (Languages language in languages)
		{
			configurations[(int)language] = new LanguageConfiguration(language);
		}
		return configurations;
	}

	private static Dictionary<string, string> GetTable(Languages language)
	{
		Dictionary<string, string> table;
		if (!tables.TryGetValue(language, out table))
		{
			table = LoadTable(GetLanguageCode(language));
			tables[language] = table;
		}
		return table;
	}

	private static Dictionary<string, string> LoadTable(string code)
	{
		Dictionary<string, string> table = new Dictionary<string, string>();

		Stream stream = typeof(Localization).Assembly.GetManifestResourceStream("Localization." + code + ".txt");
		if (stream == null)
		{
			Debug.LogWarning("Localization: no string table for language " + code);
			return table;
		}

		using (StreamReader reader = new StreamReader(stream, System.Text.Encoding.UTF8))
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				line = line.Trim();
				int separator = line.IndexOf('=');
				if (line.Length == 0 || line.StartsWith("#") || separator <= 0)
				{
					continue;
				}
				string key = line.Substring(0, separator).Trim();
				string text = line.Substring(separator + 1).Trim().Replace("\\n", "\n");
				table[key] = text;
			}
		}
		return table;
	}
}
