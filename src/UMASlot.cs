/*
 * Describes one equipment slot of a character: its mesh name, the slot and layer it occupies,
 * texture and colour pairs, and masks naming other slot-layer pairs. Both constructors start with
 * empty lists and no UI slot. AddTexture keeps Textures and Colors index-aligned. The static
 * helpers map slot names, in any case, onto the two slot enums, and Mask parses a slot and a layer
 * from text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UMASlot
{
	public EquipmentSlots UISlot;
	public XMLData.Item.EnumEquipmentSlot EquipmentSlot;
	public EquipmentLayers EquipmentLayer;
	public string Name;
	public bool ShowAltHair;
	public List<string> Textures;
	public List<string> Colors;
	public List<Mask> Masks;

	public UMASlot()
	{
		UISlot = EquipmentSlots.None;
		Textures = new List<string>();
		Colors = new List<string>();
		Masks = new List<Mask>();
		ShowAltHair = false;
	}

	public UMASlot(XMLData.Item.EnumEquipmentSlot _slot, EquipmentLayers _layer, string _mesh)
	{
		Name = _mesh;
		EquipmentSlot = _slot;
		EquipmentLayer = _layer;
		UISlot = EquipmentSlots.None;
		Textures = new List<string>();
		Colors = new List<string>();
		Masks = new List<Mask>();
		ShowAltHair = false;
	}

	/// <summary>
	/// Gives the mesh name plus the first colour, or the name alone when there are no colours: Name
	/// "coat" with Colors ["blue"] gives "coatblue".
	/// </summary>
	public string HashName
	{
		get
		{
			return Name + (Colors is { Count: > 0 } ? Colors[0].ToString() : string.Empty);
		}
	}

	/// <summary>
	/// Packs slot and layer into one key: slot 3 on layer 2 gives 3 + 2 * 8 = 19. Keys stay
	/// distinct as long as slot values are below 8.
	/// </summary>
	public int Index => (int) EquipmentSlot + (int) EquipmentLayer * 8;

	public void AddTexture(string _name, string _color)
	{
		// A texture name that is already present is ignored along with its colour, so each texture
		// keeps the first colour it was given.
		if (!Textures.Contains(_name))
		{
			Textures.Add(_name);
			Colors.Add(_color);
		}
	}

	public void AddMask(string _slot, string _layer)
	{
		// Mask's parsing throws on an unknown slot name or a non-numeric, unknown layer name.
		var item = new Mask(_slot, _layer);
		Masks.Add(item);
	}

    /// <summary>
    /// Matching ignores case; unknown names give None, and a null name throws.
    /// </summary>
    public static EquipmentSlots GetEquipSlotFromSlotName(string slotName)
    {
        switch (slotName.ToLower())
        {
            case "headgear":
                return EquipmentSlots.Headgear;
            case "glasses":
                return EquipmentSlots.Eyewear;
            case "face":
                return EquipmentSlots.Face;
            case "tshirt":
                return EquipmentSlots.Shirt;
            case "jacket":
                return EquipmentSlots.Jacket;
            case "chest":
                return EquipmentSlots.ChestArmor;
            case "hands":
                return EquipmentSlots.Hands;
            case "legs":
                return EquipmentSlots.Legs;
            case "feet":
                return EquipmentSlots.Feet;
            case "leg":
                return EquipmentSlots.LegArmor;
            default:
                return EquipmentSlots.None;
        }
    }

    /// <summary>
    /// Tshirt, jacket and chest all map to Chest, and legs and leg both map to Legs, so this
    /// mapping drops distinctions that GetEquipSlotFromSlotName keeps. Unknown names return Count.
    /// </summary>
    public static XMLData.Item.EnumEquipmentSlot GetEnumEquipSlotFromSlotName(string slotName)
    {
        switch (slotName.ToLower())
        {
            case "headgear":
                return XMLData.Item.EnumEquipmentSlot.Head;
            case "glasses":
                return XMLData.Item.EnumEquipmentSlot.Eyes;
            case "face":
                return XMLData.Item.EnumEquipmentSlot.Face;
            case "tshirt":
                return XMLData.Item.EnumEquipmentSlot.Chest;
            case "jacket":
                return XMLData.Item.EnumEquipmentSlot.Chest;
            case "chest":
                return XMLData.Item.EnumEquipmentSlot.Chest;
            case "hands":
                return XMLData.Item.EnumEquipmentSlot.Hands;
            case "legs":
                return XMLData.Item.EnumEquipmentSlot.Legs;
            case "feet":
                return XMLData.Item.EnumEquipmentSlot.Feet;
            case "leg":
                return XMLData.Item.EnumEquipmentSlot.Legs;
            default:
                return XMLData.Item.EnumEquipmentSlot.Count;
        }
    }

    public struct Mask
	{
		public XMLData.Item.EnumEquipmentSlot EquipmentSlot;
		public EquipmentLayers EquipmentLayer;

		public Mask(string slot, string layer)
		{
			// The slot text must name an enum member, ignoring case, or Enum.Parse throws.
			EquipmentSlot = (XMLData.Item.EnumEquipmentSlot) Enum.Parse(typeof(XMLData.Item.EnumEquipmentSlot), slot, true);
            var idx = -1;
            // A numeric layer is cast directly, without checking that it is a defined value;
            // otherwise the text is parsed as a layer name, ignoring case.
            if (int.TryParse(layer, out idx))
            {
                EquipmentLayer = (EquipmentLayers)idx;
            }
            else
            {
                EquipmentLayer = (EquipmentLayers) Enum.Parse(typeof(EquipmentLayers), layer, true);
            }
		}

		/// <summary>
		/// Uses the same packing as UMASlot.Index, so a mask's key can be compared with a slot's
		/// key.
		/// </summary>
		public int Index => (int) EquipmentSlot + (int) EquipmentLayer * 8;
	}
}
