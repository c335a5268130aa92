/*
 * Reads archetypes.xml (and the bundle files) into Archetypes:
 *   <archetypes>
 *     <althair name=".." overlay=".."> <slot ../> </althair>
 *     <archetype name=".." male="true" type="Player" stance="None" voice=".." customize="false"
 *                hair="r,g,b" eyes="r,g,b" skin="r,g,b" althair="r,g,b" enabled="true">
 *       <base> <slot equip="Head" layer="Base" name=".."> <texture name=".." color="skin"/>
 *              <mask slot="Head" layer="Inner"/> </slot> </base>
 *       <preview> <slot ../> </preview>
 *       <expression blinking="true" blinkduration="0.15" blinkmin="3" blinkmax="10" saccades="true">
 *         <value name=".." value=".."/> </expression>
 *       <dna> <value name="height" value="0.5"/> </dna>
 *     </archetype>
 *   </archetypes>
 * A disabled archetype is read but not offered.
 */
using System;
using System.Xml;
using UnityEngine;

public partial class ArchetypesFromXml
{
	/// <summary>
	/// Reads every element child of the document's root. An althair element becomes an alternative
	/// hair slot, and an archetype element becomes an archetype tied to _bundle; other names and
	/// non-element nodes are skipped. An exception from any step, such as an unknown enum or dna
	/// name, is caught here, logged with the file name and stack trace, and returned as false.
	/// Althair slots stored before the failure stay in Archetypes.AltHairSlots.
	/// </summary>
	public static bool Load(XmlFile _xmlFile, Archetype.ArchetypeBundle _bundle)
	{
		try
		{
			XmlElement root = _xmlFile.XmlDoc.DocumentElement;
			// The test counts child nodes of any kind, so a root holding only comments passes and
			// simply adds nothing.
			if (root.ChildNodes.Count < 1)
			{
				throw new Exception("No element <archetypes> found!");
			}
			foreach (XmlNode node in root.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element == null)
				{
					continue;
				}
				if (element.Name == "althair")
				{
					UMAAltSlot altSlot = new UMAAltSlot();
					altSlot.Name = element.GetAttribute("name");
					altSlot.AltOverlay = element.GetAttribute("overlay");
					altSlot.Bundle = _bundle;
					XmlElement slot = element["slot"];
					// An althair without a slot child gets an empty UMASlot from the default
					// constructor, not null.
					altSlot.SlotData = (slot != null) ? ArchetypesFromXml.parseSlot(slot) : new UMASlot();
					// Keyed by name, so a later althair with the same name replaces the earlier
					// one, also when several bundle files are loaded one after another.
					Archetypes.AltHairSlots[altSlot.Name] = altSlot;
				}
				else if (element.Name == "archetype")
				{
					// Only the exact lowercase string "true" makes the archetype male; a missing
					// attribute, "True" or "1" all give false.
					Archetype archetype = new Archetype(element.GetAttribute("name"), element.GetAttribute("male") == "true");
					archetype.BundleType = _bundle;
					// Only the exact string "false" disables; a missing enabled attribute or any
					// other value counts as enabled.
					if (element.GetAttribute("enabled") == "false")
					{
						ArchetypesFromXml.ParseArchetypeDisabled(element, archetype);
					}
					else
					{
						ArchetypesFromXml.ParseArchetypeEnabled(element, archetype);
					}
				}
			}
		}
		catch (Exception ex)
		{
			Log.Error("Cannot load XML for archetypes: XML " + _xmlFile.Filename + " parsing failed: " + ex.Message + ".");
			Log.Error(ex.StackTrace);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Reads the archetype's attributes and children; an enabled one is added to Archetypes.
	/// </summary>
	private static void ParseArchetype(XmlElement _element, Archetype _archetype, bool _enabled)
	{
		// Enum.Parse here is case-sensitive and throws on an unknown name, which aborts the rest
		// of the file in Load. A missing attribute keeps the archetype's existing value.
		if (_element.HasAttribute("type"))
		{
			_archetype.Type = (ArchetypeType)Enum.Parse(typeof(ArchetypeType), _element.GetAttribute("type"));
		}
		if (_element.HasAttribute("stance"))
		{
			_archetype.CurrentStance = (Archetype.StanceTypes)Enum.Parse(typeof(Archetype.StanceTypes), _element.GetAttribute("stance"));
		}
		// GetAttribute returns an empty string for a missing attribute, so voice becomes "" rather
		// than null and customize becomes false.
		_archetype.VoiceSet = _element.GetAttribute("voice");
		_archetype.CanCustomize = _element.GetAttribute("customize") == "true";
		// Each colour is set only when its attribute is present; otherwise the archetype's
		// existing colour is kept.
		ArchetypesFromXml.parseColor(_element, "hair", ref _archetype.HairColor);
		ArchetypesFromXml.parseColor(_element, "eyes", ref _archetype.EyeColor);
		ArchetypesFromXml.parseColor(_element, "skin", ref _archetype.SkinColor);
		ArchetypesFromXml.parseColor(_element, "althair", ref _archetype.AltHairColor);
		foreach (XmlNode node in _element.ChildNodes)
		{
			XmlElement child = node as XmlElement;
			if (child == null)
			{
				continue;
			}
			switch (child.Name)
			{
				case "base":
				case "preview":
					// GetElementsByTagName searches all descendants, not only direct children, so
					// a slot nested deeper inside base or preview is read too. The target list is
					// chosen per slot from the section's name.
					foreach (XmlElement slot in child.GetElementsByTagName("slot"))
					{
						(child.Name == "base" ? _archetype.BaseSlots : _archetype.PreviewSlots).Add(ArchetypesFromXml.parseSlot(slot));
					}
					break;
				case "expression":
					Archetype.Expression expression = _archetype.ExpressionData;
					// Blinking and saccades stay on unless the attribute is exactly "false". Each
					// of the three timings is written only when its attribute exists.
					expression.BlinkingEnabled = child.GetAttribute("blinking") != "false";
					expression.SaccadesEnabled = child.GetAttribute("saccades") != "false";
					if (child.HasAttribute("blinkduration"))
					{
						expression.BlinkDuration = Utils.ParseFloat(child.GetAttribute("blinkduration"));
					}
					if (child.HasAttribute("blinkmin"))
					{
						expression.BlinkMinDelay = Utils.ParseFloat(child.GetAttribute("blinkmin"));
					}
					if (child.HasAttribute("blinkmax"))
					{
						expression.BlinkMaxDelay = Utils.ParseFloat(child.GetAttribute("blinkmax"));
					}
					foreach (XmlElement value in child.GetElementsByTagName("value"))
					{
						// Values are keyed by name, so a repeated name keeps the last value read.
						expression.ExpressionValues[value.GetAttribute("name")] = Utils.ParseFloat(value.GetAttribute("value"));
					}
					break;
				case "dna":
					string[] names = _archetype.Dna.Names;
					foreach (XmlElement value in child.GetElementsByTagName("value"))
					{
						// The name must match an entry of the archetype's dna name table exactly,
						// and its position is the index SetValue writes. For example, "height" at
						// position 2 of Names writes index 2.
						int index = Array.IndexOf(names, value.GetAttribute("name"));
						if (index < 0)
						{
							// An unknown dna name fails the whole file, while an unknown child
							// element of the archetype is silently skipped by the switch.
							throw new Exception("Archetype " + _archetype.Name + ": unknown dna " + value.GetAttribute("name"));
						}
						_archetype.Dna.SetValue(index, Utils.ParseFloat(value.GetAttribute("value")));
					}
					break;
			}
		}
		if (_enabled)
		{
			Archetypes.Instance.SetArchetype(_archetype);
		}
	}

	private static void parseColor(XmlElement _element, string _attribute, ref Color _color)
	{
		if (_element.HasAttribute(_attribute))
		{
			_color = Utils.ParseColor32(_element.GetAttribute(_attribute));
		}
	}

	private static UMASlot parseSlot(XmlElement _slot)
	{
		// Both equip and layer must name enum members; a missing attribute yields "", which
		// Enum.Parse rejects. The name attribute may be empty.
		UMASlot slot = new UMASlot((XMLData.Item.EnumEquipmentSlot)Enum.Parse(typeof(XMLData.Item.EnumEquipmentSlot), _slot.GetAttribute("equip")), (EquipmentLayers)Enum.Parse(typeof(EquipmentLayers), _slot.GetAttribute("layer")), _slot.GetAttribute("name"));
		// Textures and masks are also searched among all descendants and added in document order.
		foreach (XmlElement texture in _slot.GetElementsByTagName("texture"))
		{
			slot.AddTexture(texture.GetAttribute("name"), texture.GetAttribute("color"));
		}
		foreach (XmlElement mask in _slot.GetElementsByTagName("mask"))
		{
			slot.AddMask(mask.GetAttribute("slot"), mask.GetAttribute("layer"));
		}
		return slot;
	}
}
