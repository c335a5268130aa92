/*
 * The quality tiers from qualityinfo.xml: from which quality on an item is of a tier, the tier's
 * colour and name.
 */
using System.Collections.Generic;
using UnityEngine;

public class QualityInfo
{
	private class Tier
	{
		public int level;

		public Color color;

		public string name;
	}

	private static List<Tier> tiers = new List<Tier>();

	/// <summary>
	/// Adds the tier starting at _level; tiers are kept in order of level.
	/// </summary>
	public static void Add(int _level, Color _color, string _name)
	{
		Tier tier = new Tier();
		tier.level = _level;
		tier.color = _color;
		tier.name = _name;
		QualityInfo.tiers.Add(tier);
		QualityInfo.tiers.Sort((Tier _a, Tier _b) => _a.level.CompareTo(_b.level));
	}

	public static void Cleanup()
	{
		QualityInfo.tiers.Clear();
	}

	private static Tier get(int _quality)
	{
		Tier found = null;
		foreach (Tier tier in QualityInfo.tiers)
		{
			if (tier.level <= _quality || found == null)
			{
				found = tier;
			}
		}
		return found;
	}

	public static Color GetQualityColor(int _quality)
	{
		Tier tier = QualityInfo.get(_quality);
		return (tier != null) ? tier.color : Color.white;
	}

	/// <summary>
	/// A format for the item name with its tier, e.g. "Faulty {0}", with the tier in its colour
	/// (as a [rrggbb] tag) if asked.
	/// </summary>
	public static string GetQualityLevelName(int _quality, bool _useQualityColor)
	{
		Tier tier = QualityInfo.get(_quality);
		if (tier == null)
		{
			return "{0}";
		}
		string name = Localization.Get(tier.name, string.Empty);
		if (_useQualityColor)
		{
			name = Utils.ColorToHex(tier.color) + name + "[-]";
		}
		return name + " {0}";
	}
}
