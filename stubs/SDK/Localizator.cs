// Stand-in for the publisher SDK's localizer (SDK not available here): reads the game's translation
// table (Resources/Data/Translations.txt: a `KEY<TAB>language...` header, then `key<TAB>text...` rows)
// and gives texts in the current language.
using System.Collections.Generic;
using UnityEngine;

public static class Localizator
{
	static Dictionary<string, string[]> table;
	static string[] languages;
	static string current;

	public static bool isInited { get; private set; }

	public static SystemLanguage defaultLanguage
	{
		get { return Application.systemLanguage; }
	}

	// The current language: a column name of the table ("English" unless the system is Russian).
	public static string language
	{
		get
		{
			if (current == null)
				current = Application.systemLanguage == SystemLanguage.Russian ? "Russian" : "English";
			return current;
		}
		set { current = value; }
	}

	public static string[] knownLanguages
	{
		get
		{
			Load();
			return languages;
		}
	}

	public static void Init()
	{
		Load();
	}

	public static void ForceInit()
	{
		Load();
	}

	// The text of the key in the current language; "" when the key or its text is missing.
	public static string GetString(string key)
	{
		Load();
		string[] row;
		if (key == null || !table.TryGetValue(key, out row))
			return "";
		int column = System.Array.IndexOf(languages, language);
		if (column < 0 || column >= row.Length)
			return "";
		return row[column];
	}

	// The translation of the text used as a key, or the text itself when there is none.
	public static string Localize(string source)
	{
		string text = GetString(source);
		return text != "" ? text : source;
	}

	static void Load()
	{
		if (table != null)
			return;
		table = new Dictionary<string, string[]>();
		languages = new string[0];
		TextAsset asset = Resources.Load<TextAsset>("Data/Translations");
		if (asset != null)
		{
			string[] lines = asset.text.Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				string line = lines[i].TrimEnd('\r');
				if (line.Length == 0)
					continue;
				string[] cells = line.Split('\t');
				string[] texts = new string[cells.Length - 1];
				System.Array.Copy(cells, 1, texts, 0, texts.Length);
				if (i == 0)
					languages = texts;
				else if (!table.ContainsKey(cells[0]))
					table.Add(cells[0], texts);
			}
		}
		else
		{
			Debug.LogWarning("Localizator: Data/Translations not found");
		}
		isInited = true;
	}
}
