/*
 * Moves a character's looks between two forms. One is the named text fields that ProfileSDF holds,
 * which LoadProfile reads and ToFields builds. The other is a binary form, in which Write and Read
 * must list the same fields in the same order. The text form stores colours as four 0–255 numbers
 * and DNA as comma-separated floats. The binary form keeps colours as four floats, so only the
 * text form rounds colours to 8 bits.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UMA;
using UnityEngine;

/// <summary>
/// The looks of a player's character: archetype, sex, colours, hair and beard, and its body DNA.
/// Profiles are kept by ProfileSDF and sent to the server when the player spawns.
/// </summary>
public class PlayerProfile
{
	public string Archetype = string.Empty;

	public bool IsMale = true;

	public Color HairColor = Color.white;

	public Color SkinColor = Color.white;

	public Color EyeColor = Color.white;

	public string HairName = string.Empty;

	public string BeardName = string.Empty;

	public UMADnaHumanoid Dna = new UMADnaHumanoid();

	public static PlayerProfile LoadLocalProfile()
	{
		return LoadProfile(ProfileSDF.CurrentProfileName());
	}

	// A profile that does not exist loads with the defaults.
	public static PlayerProfile LoadProfile(string _name)
	{
		PlayerProfile profile = new PlayerProfile();
		Dictionary<string, string> fields = new ProfileSDF().GetFields(_name);
		string value;
		if (fields.TryGetValue("archetype", out value)) profile.Archetype = value;
		// Only the exact text "1" means male; any other stored value gives false.
		if (fields.TryGetValue("male", out value)) profile.IsMale = value == "1";
		if (fields.TryGetValue("hairColor", out value)) profile.HairColor = Utils.ParseColor32(value);
		if (fields.TryGetValue("skinColor", out value)) profile.SkinColor = Utils.ParseColor32(value);
		if (fields.TryGetValue("eyeColor", out value)) profile.EyeColor = Utils.ParseColor32(value);
		if (fields.TryGetValue("hair", out value)) profile.HairName = value;
		if (fields.TryGetValue("beard", out value)) profile.BeardName = value;
		// An empty dna field keeps the default DNA values. Otherwise there is one float per
		// comma-separated part, parsed invariantly so that "0.5" reads the same in every locale,
		// and a malformed part throws.
		if (fields.TryGetValue("dna", out value) && value.Length > 0)
		{
			string[] parts = value.Split(',');
			float[] dna = new float[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				dna[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
			}
			profile.Dna.Values = dna;
		}
		return profile;
	}

	// The fields as ProfileSDF stores them.
	public Dictionary<string, string> ToFields()
	{
		string[] dna = new string[Dna.Values.Length];
		for (int i = 0; i < dna.Length; i++)
		{
			// The "R" round-trip format lets float.Parse in LoadProfile recover the exact same
			// value.
			dna[i] = Dna.Values[i].ToString("R", CultureInfo.InvariantCulture);
		}
		// Null strings are stored as empty, so a reload gives "" rather than null.
		return new Dictionary<string, string>
		{
			{ "archetype", Archetype ?? string.Empty },
			{ "male", IsMale ? "1" : "0" },
			{ "hairColor", colorText(HairColor) },
			{ "skinColor", colorText(SkinColor) },
			{ "eyeColor", colorText(EyeColor) },
			{ "hair", HairName ?? string.Empty },
			{ "beard", BeardName ?? string.Empty },
			{ "dna", string.Join(",", dna) }
		};
	}

	/// <summary>
	/// Unity's Color-to-Color32 conversion clamps each channel to 0..1 and scales it to 0..255, so
	/// white is written as "255,255,255,255".
	/// </summary>
	private static string colorText(Color _color)
	{
		Color32 c = _color;
		return c.r + "," + c.g + "," + c.b + "," + c.a;
	}

	/// <summary>
	/// The order is archetype, sex, three colours of four floats each, hair, beard, then a DNA
	/// count followed by that many floats, exactly as Write puts them.
	/// </summary>
	public static PlayerProfile Read(BinaryReader _reader)
	{
		PlayerProfile profile = new PlayerProfile();
		profile.Archetype = _reader.ReadString();
		profile.IsMale = _reader.ReadBoolean();
		profile.HairColor = readColor(_reader);
		profile.SkinColor = readColor(_reader);
		profile.EyeColor = readColor(_reader);
		profile.HairName = _reader.ReadString();
		profile.BeardName = _reader.ReadString();
		float[] dna = new float[_reader.ReadInt32()];
		for (int i = 0; i < dna.Length; i++)
		{
			dna[i] = _reader.ReadSingle();
		}
		profile.Dna.Values = dna;
		return profile;
	}

	public void Write(BinaryWriter _writer)
	{
		// BinaryWriter.Write throws on a null string, hence the empty-string fallback for each
		// text field.
		_writer.Write(Archetype ?? string.Empty);
		_writer.Write(IsMale);
		writeColor(_writer, HairColor);
		writeColor(_writer, SkinColor);
		writeColor(_writer, EyeColor);
		_writer.Write(HairName ?? string.Empty);
		_writer.Write(BeardName ?? string.Empty);
		float[] dna = Dna.Values;
		_writer.Write(dna.Length);
		foreach (float value in dna)
		{
			_writer.Write(value);
		}
	}

	private static Color readColor(BinaryReader _reader)
	{
		return new Color(_reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle());
	}

	private static void writeColor(BinaryWriter _writer, Color _color)
	{
		_writer.Write(_color.r);
		_writer.Write(_color.g);
		_writer.Write(_color.b);
		_writer.Write(_color.a);
	}
}
