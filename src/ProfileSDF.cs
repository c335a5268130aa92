/*
 * Reads the whole profile file into a sorted map when constructed and writes the whole map back in
 * Save, so every change lives only in memory until Save runs; DeleteProfile and SaveProfile call
 * Save themselves. A profile is stored as one entry per field, under its name and a dot, and
 * GetProfiles and ProfileExists only see it while its male field is present.
 */
using System.Collections.Generic;
using System.IO;
using UMA;
using UnityEngine;

/// <summary>
/// The player profiles (the looks of the player's character) and which one is selected, kept in
/// Profiles.sdf in the user's folder as "key=value" lines: "selected" and "&lt;profile&gt;.&lt;field&gt;".
/// </summary>
public class ProfileSDF
{
	private const string cSelected = "selected";

	private readonly SortedDictionary<string, string> values = new SortedDictionary<string, string>();

	private static string FileName => Application.persistentDataPath + "/Profiles.sdf";

	public ProfileSDF()
	{
		if (!File.Exists(FileName))
		{
			return;
		}
		foreach (string line in File.ReadAllLines(FileName))
		{
			// Lines with no '=' or starting with one are skipped; the value keeps any later '='
			// signs, and a repeated key keeps its last value.
			int eq = line.IndexOf('=');
			if (eq > 0)
			{
				values[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
		}
	}

	public static string CurrentProfileName()
	{
		// Reads the file afresh on every call.
		return new ProfileSDF().GetSelectedProfile();
	}

	public string GetSelectedProfile()
	{
		string name;
		return values.TryGetValue(cSelected, out name) ? name : string.Empty;
	}

	public void SetSelectedProfile(string _name)
	{
		values[cSelected] = _name;
	}

	public string[] GetProfiles()
	{
		List<string> names = new List<string>();
		foreach (string key in values.Keys)
		{
			// Example: the key Bob.male lists the profile Bob.
			if (key.EndsWith(".male"))
			{
				names.Add(key.Substring(0, key.Length - ".male".Length));
			}
		}
		return names.ToArray();
	}

	public bool ProfileExists(string _name)
	{
		return values.ContainsKey(_name + ".male");
	}

	public void DeleteProfile(string _name)
	{
		foreach (string key in new List<string>(values.Keys))
		{
			// The dot keeps a delete of Bob from removing Bobby's fields.
			if (key.StartsWith(_name + "."))
			{
				values.Remove(key);
			}
		}
		Save();
	}

	// Stores the profile, selects it and writes the file.
	public void SaveProfile(string _name, Color _hairColor, Color _skinColor, Color _eyeColor, string _hairName, string _beardName, UMADnaHumanoid _dna, bool _isMale, string _archetype)
	{
		PlayerProfile profile = new PlayerProfile();
		profile.HairColor = _hairColor;
		profile.SkinColor = _skinColor;
		profile.EyeColor = _eyeColor;
		profile.HairName = _hairName;
		profile.BeardName = _beardName;
		// A null DNA is stored as a fresh default one.
		profile.Dna = _dna ?? new UMADnaHumanoid();
		profile.IsMale = _isMale;
		profile.Archetype = _archetype;
		foreach (KeyValuePair<string, string> field in profile.ToFields())
		{
			values[_name + "." + field.Key] = field.Value;
		}
		SetSelectedProfile(_name);
		Save();
	}

	public void Save()
	{
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, string> pair in values)
		{
			lines.Add(pair.Key + "=" + pair.Value);
		}
		File.WriteAllLines(FileName, lines);
	}

	// The stored fields of a profile by field name; empty when there is no such profile.
	public Dictionary<string, string> GetFields(string _name)
	{
		Dictionary<string, string> fields = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> pair in values)
		{
			if (pair.Key.StartsWith(_name + "."))
			{
				// Drops the name and dot: for Bob, the key Bob.male becomes male.
				fields[pair.Key.Substring(_name.Length + 1)] = pair.Value;
			}
		}
		return fields;
	}
}
