/*
 * The buff elements of buffs.xml, each into a MultiBuffClass:
 *   <buffs>
 *     <buff id="bleeding" name=".." description=".." tooltip=".." icon=".." duration="30"
 *           stack_max="1" stack_mode="Discard" duration_mode="Automatic" categories="cat_bleeding"
 *           notification=".." smell=".." cast_sound=".." debuff_sound=".." expired_sound=".."
 *           debuff=".." debuff_chance="1" expiry=".." expiry_chance="1" critical_only="false"
 *           friendly_fire_check="false" hit_locations="Head,Torso" mutex="a,b" requires="a"
 *           overrides="a" cures="a" causes="a" conditions="wetness > 50" debuff_conditions="..">
 *       <modifier stat="health" uid="1" ot_value="-1" frequency="1"/>
 *       <action value="damage(1,1t)"/> <debuff_action value="buff(infection)"/>
 *     </buff>
 *   </buffs>
 * Texts are localization keys; lists are comma separated.
 */
using System;
using System.Collections.Generic;
using System.Xml;

public partial class BuffsFromXml
{
	/// <summary>
	/// Only direct children named buff are read; other children are ignored.
	/// </summary>
	private static void ParseBuffs(XmlElement _root)
	{
		foreach (XmlNode node in _root.ChildNodes)
		{
			if (node.NodeType == XmlNodeType.Element && node.Name == "buff")
			{
				BuffsFromXml.parseBuff((XmlElement)node);
			}
		}
	}

	private static void parseBuff(XmlElement _elem)
	{
		if (!_elem.HasAttribute("id"))
		{
			throw new Exception("Buff has no id");
		}
		string id = _elem.GetAttribute("id");
		// NewClass gives null for an id already in use, which ends the whole parse with an
		// exception.
		MultiBuffClass buff = MultiBuffClass.NewClass(id);
		if (buff == null)
		{
			throw new Exception("Buff '" + id + "' is defined twice");
		}
		// Only name and description are looked up in the localization now. The other texts keep
		// their raw keys or are null when the attribute is absent.
		buff.Name = Localization.Get(_elem.GetAttribute("name"), string.Empty);
		buff.Description = Localization.Get(_elem.GetAttribute("description"), string.Empty);
		buff.Tooltip = BuffsFromXml.text(_elem, "tooltip");
		buff.Icon = BuffsFromXml.text(_elem, "icon");
		buff.DebuffBuff = BuffsFromXml.text(_elem, "debuff");
		buff.ExpiryBuff = BuffsFromXml.text(_elem, "expiry");
		buff.CastSound = BuffsFromXml.text(_elem, "cast_sound");
		buff.DebuffSound = BuffsFromXml.text(_elem, "debuff_sound");
		buff.ExpiredSound = BuffsFromXml.text(_elem, "expired_sound");
		buff.SmellName = BuffsFromXml.text(_elem, "smell");
		// Only the exact text "true" switches these on; "True" or "1" leave them false.
		buff.CriticalHitOnly = _elem.GetAttribute("critical_only") == "true";
		buff.FriendlyFireCheck = _elem.GetAttribute("friendly_fire_check") == "true";
		// Chances, duration, stacking and categories are set only when their attribute is present,
		// so the class defaults stay otherwise.
		if (_elem.HasAttribute("debuff_chance"))
		{
			buff.DebuffBuffChance = Utils.ParseFloat(_elem.GetAttribute("debuff_chance"));
		}
		if (_elem.HasAttribute("expiry_chance"))
		{
			buff.ExpiryBuffChance = Utils.ParseFloat(_elem.GetAttribute("expiry_chance"));
		}
		if (_elem.HasAttribute("duration"))
		{
			// One duration text fills both the float and the int duration.
			BuffsFromXml.ParseDuration(_elem.GetAttribute("duration"), out buff.FDuration, out buff.IDuration);
		}
		if (_elem.HasAttribute("stack_max"))
		{
			buff.StackMax = int.Parse(_elem.GetAttribute("stack_max"));
		}
		if (_elem.HasAttribute("stack_mode"))
		{
			// Enum.Parse is case sensitive and throws on an unknown name, so a misspelt mode fails
			// the whole buff.
			buff.StackMode = (EnumBuffStacking)Enum.Parse(typeof(EnumBuffStacking), _elem.GetAttribute("stack_mode"));
		}
		if (_elem.HasAttribute("duration_mode"))
		{
			buff.DurationMode = (MultiBuffClass.EnumDurationMode)Enum.Parse(typeof(MultiBuffClass.EnumDurationMode), _elem.GetAttribute("duration_mode"));
		}
		if (_elem.HasAttribute("categories"))
		{
			buff.Descriptor.CategoryFlags = MultiBuffAction.ParseCategories(_elem.GetAttribute("categories"));
		}
		// Null when absent; BuffDescriptor writes null as an empty string and reads it back as
		// null.
		buff.Descriptor.NotificationClass = BuffsFromXml.text(_elem, "notification");
		if (_elem.HasAttribute("overrides"))
		{
			buff.Descriptor.Overrides = new List<string>(BuffsFromXml.list(_elem, "overrides"));
		}
		if (_elem.HasAttribute("hit_locations"))
		{
			buff.HitLocationMasks = new List<EnumBodyPartHit>();
			foreach (string location in BuffsFromXml.list(_elem, "hit_locations"))
			{
				buff.HitLocationMasks.Add((EnumBodyPartHit)Enum.Parse(typeof(EnumBodyPartHit), location));
			}
		}
		// Mutex, cures and causes are appended to the existing collections, and an absent
		// attribute adds nothing. Requires and overrides are replaced with new collections, and
		// only when their attribute exists.
		buff.Mutex.UnionWith(BuffsFromXml.list(_elem, "mutex"));
		if (_elem.HasAttribute("requires"))
		{
			buff.Requires = new HashSet<string>(BuffsFromXml.list(_elem, "requires"));
		}
		buff.Cures.AddRange(BuffsFromXml.list(_elem, "cures"));
		buff.Causes.AddRange(BuffsFromXml.list(_elem, "causes"));
		if (_elem.HasAttribute("conditions"))
		{
			buff.BuffConditions = BuffsFromXml.ParseConditions(_elem.GetAttribute("conditions"));
		}
		if (_elem.HasAttribute("debuff_conditions"))
		{
			buff.DebuffConditions = BuffsFromXml.ParseConditions(_elem.GetAttribute("debuff_conditions"));
		}
		// Action values are stored as their raw text, for example "damage(1,1t)". Child elements
		// with other names are ignored.
		foreach (XmlNode node in _elem.ChildNodes)
		{
			if (node.NodeType != XmlNodeType.Element)
			{
				continue;
			}
			XmlElement child = (XmlElement)node;
			switch (child.Name)
			{
				case "modifier":
					BuffsFromXml.ParseModifier(buff, child);
					break;
				case "action":
					buff.Actions.Add(child.GetAttribute("value"));
					break;
				case "debuff_action":
					buff.DebuffActions.Add(child.GetAttribute("value"));
					break;
			}
		}
	}

	private static string text(XmlElement _elem, string _name)
	{
		return _elem.HasAttribute(_name) ? _elem.GetAttribute(_name) : null;
	}

	/// <summary>
	/// For example, "Head, Torso" gives ["Head","Torso"]. A present but empty attribute gives one
	/// empty string, not an empty array.
	/// </summary>
	private static string[] list(XmlElement _elem, string _name)
	{
		if (!_elem.HasAttribute(_name))
		{
			return new string[0];
		}
		string[] parts = _elem.GetAttribute(_name).Split(',');
		for (int i = 0; i < parts.Length; i++)
		{
			parts[i] = parts[i].Trim();
		}
		return parts;
	}
}
