using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's texts by key, read from Data/Config/Localization.txt: a comma separated table whose
/// first row is "Key" followed by the language names, and each further row a key and its text in
/// each language ("quoted" fields may hold commas, "" a quote, \n a line break). The chosen
/// language is kept in PlayerPrefs under "Language".
/// </summary>
public static class Localization
{
	// Keys of the quest texts begin with this.
	public const string QuestPrefix = "quest_";

	private const string cDefaultLanguage = "English";

	public static Dictionary<string, string> dictionary = new Dictionary<string, string>();

	public static string[] knownLanguages;

	private static List<string[]> rows = new List<string[]>();

	private static string currentLanguage;

	public static string language
	{
		get
		{
			return currentLanguage;
		}
		set
		{
			int column = knownLanguages == null ? -1 : System.Array.IndexOf(knownLanguages, value);
			if (column < 0)
			{
				return;
			}
			currentLanguage = value;
			PlayerPrefs.SetString("Language", value);
			// A text missing in a language falls back to the first language.
			dictionary = new Dictionary<string, string>();
			foreach (string[] row in rows)
			{
				string text = column + 1 < row.Length ? row[column + 1] : string.Empty;
				if (text.Length == 0 && row.Length > 1)
				{
					text = row[1];
				}
				dictionary[row[0]] = text;
			}
		}
	}

	public static void Init()
	{
		rows.Clear();
		knownLanguages = null;
		string[] lines = File.ReadAllLines(Utils.GetGameDir("Data/Config") + "/Localization.txt", Encoding.UTF8);
		foreach (string line in lines)
		{
			if (line.Trim().Length == 0)
			{
				continue;
			}
			string[] fields = splitCsv(line);
			if (knownLanguages == null)
			{
				knownLanguages = new string[fields.Length - 1];
				System.Array.Copy(fields, 1, knownLanguages, 0, knownLanguages.Length);
			}
			else
			{
				rows.Add(fields);
			}
		}
		string wanted = PlayerPrefs.GetString("Language", cDefaultLanguage);
		language = System.Array.IndexOf(knownLanguages, wanted) >= 0 ? wanted : knownLanguages[0];
		Log.Out("Localization: {0} texts, language {1}", dictionary.Count, currentLanguage);
	}

	public static bool Exists(string _key)
	{
		return dictionary.ContainsKey(_key);
	}

	/// <summary>
	/// The text for the key, or the key itself when it has none.
	/// </summary>
	public static string Get(string _key)
	{
		string text;
		return dictionary.TryGetValue(_key, out text) ? text : _key;
	}

	/// <summary>
	/// The text for the key, the key matched regardless of case if _bCaseInsensitive; else the key.
	/// </summary>
	public static string Get(string _key, bool _bCaseInsensitive)
	{
		if (_bCaseInsensitive)
		{
			foreach (KeyValuePair<string, string> pair in dictionary)
			{
				if (string.Equals(pair.Key, _key, System.StringComparison.OrdinalIgnoreCase))
				{
					return pair.Value;
				}
			}
		}
		return Get(_key);
	}

	/// <summary>
	/// The text stored under _prefix + _key, or the key itself when it has none.
	/// </summary>
	public static string Get(string _key, string _prefix)
	{
		string text;
		return dictionary.TryGetValue(_prefix + _key, out text) ? text : _key;
	}

	private static string[] splitCsv(string _line)
	{
		List<string> fields = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < _line.Length; i++)
		{
			char c = _line[i];
			if (quoted)
			{
				if (c == '"' && i + 1 < _line.Length && _line[i + 1] == '"')
				{
					field.Append('"');
					i++;
				}
				else if (c == '"')
				{
					quoted = false;
				}
				else
				{
					field.Append(c);
				}
			}
			else if (c == '"')
			{
				quoted = true;
			}
			else if (c == ',')
			{
				fields.Add(field.ToString().Replace("\\n", "\n"));
				field.Clear();
			}
			else
			{
				field.Append(c);
			}
		}
		fields.Add(field.ToString().Replace("\\n", "\n"));
		return fields.ToArray();
	}
}
