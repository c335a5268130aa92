/*
 * All archetypes by name, the alternative hair slots, and how an archetype is put together as a
 * UMA character.
 */
using System.Collections.Generic;
using UMA;
using UnityEngine;

public class Archetypes
{
	public static Archetypes Instance = new Archetypes();

	public static Dictionary<string, UMAAltSlot> AltHairSlots = new Dictionary<string, UMAAltSlot>();

	private Dictionary<string, Archetype> archetypes = new Dictionary<string, Archetype>();

	public static void Cleanup()
	{
		Archetypes.Instance = new Archetypes();
		Archetypes.AltHairSlots.Clear();
	}

	public Archetype GetArchetype(string _name)
	{
		Archetype archetype;
		return (_name != null && this.archetypes.TryGetValue(_name, out archetype)) ? archetype : null;
	}

	public string[] GetArchetypeNames()
	{
		string[] names = new string[this.archetypes.Count];
		this.archetypes.Keys.CopyTo(names, 0);
		return names;
	}

	/// <summary>
	/// Adds the archetype, or replaces the one of its name.
	/// </summary>
	public void SetArchetype(Archetype _archetype)
	{
		this.archetypes[_archetype.Name] = _archetype;
	}

	public void SaveArchetypesToFile()
	{
		ArchetypesFromXml.Save("archetypes", new List<Archetype>(this.archetypes.Values));
	}

	/// <summary>
	/// Fills the UMA recipe with the archetype's slots (and its clothes if _showClothing), their
	/// overlays coloured by "hair", "eyes", "skin" or "r,g,b", and its DNA (a customizable
	/// archetype takes the profile's, a player's own when none is given). _useColors uses the
	/// given colours instead of the archetype's (or that profile's).
	/// </summary>
	public static void BuildUMA(Archetype _archetype, UMAData _umaData, SlotLibrary _slotLibrary, OverlayLibrary _overlayLibrary, Entity _entity, string _profileName = "", bool _showClothing = true, bool _useColors = false, Color _hairColor = default(Color), Color _eyeColor = default(Color), Color _skinColor = default(Color), PlayerProfile _profile = null)
	{
		if (_profile == null && _archetype.CanCustomize && _entity is EntityPlayer)
		{
			_profile = ((EntityPlayer)_entity).playerProfile;
		}
		if (!_useColors)
		{
			bool own = _archetype.CanCustomize && _profile != null;
			_hairColor = own ? _profile.HairColor : _archetype.HairColor;
			_eyeColor = own ? _profile.EyeColor : _archetype.EyeColor;
			_skinColor = own ? _profile.SkinColor : _archetype.SkinColor;
		}
		UMAData.UMARecipe recipe = _umaData.umaRecipe;
		recipe.slotDataList = new SlotData[0];
		List<UMASlot> slots = new List<UMASlot>(_archetype.BaseSlots);
		if (_showClothing)
		{
			slots.AddRange(_archetype.PreviewSlots);
		}
		foreach (UMASlot umaSlot in slots)
		{
			SlotData slot = _slotLibrary.InstantiateSlot(umaSlot.Name);
			for (int i = 0; i < umaSlot.Textures.Count; i++)
			{
				OverlayData overlay = _overlayLibrary.InstantiateOverlay(umaSlot.Textures[i]);
				string color = (i < umaSlot.Colors.Count) ? umaSlot.Colors[i] : string.Empty;
				overlay.SetColor(0, color == "hair" ? _hairColor : color == "eyes" ? _eyeColor : color == "skin" ? _skinColor : color.Contains(",") ? (Color)Utils.ParseColor32(color) : Color.white);
				slot.AddOverlay(overlay);
			}
			recipe.SetSlot(umaSlot.Index, slot);
		}
		recipe.AddDna((_archetype.CanCustomize && _profile != null) ? _profile.Dna : _archetype.Dna);
		_umaData.ArchetypeName = _archetype.Name;
		_umaData.ArchetypeIsPlayer = _archetype.Type == ArchetypeType.Player;
		_umaData.Dirty(true, true, true);
	}
}
