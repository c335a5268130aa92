/*
 * Writes the archetype and alternate-hair definitions of one bundle to a text file, and passes XML
 * elements to ParseArchetype with a fixed flag. Save picks the bundle from the file name. It then
 * writes a header, each alternate hair slot in Archetypes.AltHairSlots that belongs to that
 * bundle, each archetype in the list that belongs to it, and a footer. Every record line comes
 * from a format string whose first argument is the same fixed text. The nested blocks for slots,
 * masks, textures, expressions and DNA each end with their own closing line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public partial class ArchetypesFromXml
{
	public ArchetypesFromXml()
	{
	}

    /// <summary>
    /// The file goes under the game directory with a fixed extension appended, and any existing
    /// file at that path is overwritten.
    /// </summary>
    public static void Save(string _filename, List<Archetype> _archetypes)
    {
        var streamWriter = new StreamWriter(Utils.GetGameDir(A.IT.CC(65647)) + A.IT.CC(4007) + _filename + A.IT.CC(197441));
        // A file name that matches none of the four known names selects the None bundle, so only
        // items whose bundle is None are written.
        var bundlesToSave = Archetype.ArchetypeBundle.None;
        if (_filename.Equals(A.IT.CC(217305)))
        {
            bundlesToSave = Archetype.ArchetypeBundle.Preorder;
        }

        if (_filename.Equals(A.IT.CC(217328)))
        {
            bundlesToSave = Archetype.ArchetypeBundle.DLC1;
        }

        if (_filename.Equals(A.IT.CC(217351)))
        {
            bundlesToSave = Archetype.ArchetypeBundle.DLC2;
        }

        if (_filename.Equals(A.IT.CC(217374)))
        {
            bundlesToSave = Archetype.ArchetypeBundle.DLC3;
        }

        // Passed as the first argument to every format string below.
        var collect = A.IT.CC(195716);
        streamWriter.WriteLine(A.IT.CC(217978));
        foreach (UMAAltSlot altSlot in Archetypes.AltHairSlots.Values)
        {
            // Only slots whose Bundle equals the chosen bundle are written.
            if (bundlesToSave != altSlot.Bundle)
                continue;
            var overlayText = string.Empty;
            // The overlay part is included only for a non-null, non-empty AltOverlay; otherwise an
            // empty string takes its place.
            if (altSlot.AltOverlay != null && altSlot.AltOverlay != string.Empty)
            {
                overlayText = string.Format(A.IT.CC(218003), altSlot.AltOverlay);
            }

            streamWriter.WriteLine(
                string.Format(A.IT.CC(218040), collect, altSlot.Name, overlayText));
            var slotData = altSlot.SlotData;
            streamWriter.WriteLine(string.Format(A.IT.CC(218095), collect, slotData.Name));
            for (var index = 0; index < slotData.Masks.Count; ++index)
            {
                // Enum names are lowercased. Mask's constructor parses slot and layer without
                // regard to case, and an undefined layer value prints as digits, which that
                // constructor also accepts.
                streamWriter.WriteLine(
                    string.Format(A.IT.CC(218148), collect, slotData.Masks[index].EquipmentSlot.ToString().ToLower(), slotData.Masks[index].EquipmentLayer.ToString().ToLower()));
            }

            // Pairs stop at the shorter of the two lists; AddTexture keeps the two lists the same
            // length when it is used.
            for (var index = 0; index < slotData.Textures.Count && index < slotData.Colors.Count; ++index)
            {
                streamWriter.WriteLine(string.Format(A.IT.CC(218233), collect, slotData.Textures[index], slotData.Colors[index]));
            }

            streamWriter.WriteLine(string.Format(A.IT.CC(218324), collect));
            streamWriter.WriteLine(string.Format(A.IT.CC(218357), collect));
        }

        foreach (Archetype archetype in _archetypes)
        {
            if (bundlesToSave != archetype.BundleType)
                continue;

            // Color.cyan counts as no alt hair colour, so the alt colour is left out when it
            // equals cyan. Colours are written as 0-255 integers through Color32, with alpha
            // dropped: a Color of (1, 0, 0) is written as 255, 0, 0.
            streamWriter.WriteLine(string.Format(A.IT.CC(218386), collect, archetype.Name, archetype.IsMale.ToString().ToLower(), !(archetype.AltHairColor != Color.cyan) ? string.Empty : string.Format(A.IT.CC(218646), (int) ((Color32) archetype.AltHairColor).r, (int) ((Color32) archetype.AltHairColor).g, (int) ((Color32) archetype.AltHairColor).b), string.Format(A.IT.CC(197649), (int) ((Color32) archetype.HairColor).r, (int) ((Color32) archetype.HairColor).g, (int) ((Color32) archetype.HairColor).b), string.Format(A.IT.CC(197649), (int) ((Color32) archetype.EyeColor).r, (int) ((Color32) archetype.EyeColor).g, (int) ((Color32) archetype.EyeColor).b), string.Format(A.IT.CC(197649), (int) ((Color32) archetype.SkinColor).r, (int) ((Color32) archetype.SkinColor).g, (int) ((Color32) archetype.SkinColor).b), archetype.Type.ToString(), archetype.CurrentStance.ToString(), archetype.VoiceSet));
            streamWriter.WriteLine(string.Format(A.IT.CC(218705), collect));
            // Each base slot writes a line with its slot, layer and mesh name, then its masks and
            // its texture-colour pairs, then a closing line.
            foreach (UMASlot umaSlot in archetype.BaseSlots)
            {
                streamWriter.WriteLine(
                    string.Format(A.IT.CC(218752), collect, umaSlot.EquipmentSlot.ToString().ToLower(), umaSlot.EquipmentLayer.ToString().ToLower(), umaSlot.Name));
                for (var index = 0; index < umaSlot.Masks.Count; ++index)
                {
                    streamWriter.WriteLine(
                        string.Format(A.IT.CC(218148), collect, umaSlot.Masks[index].EquipmentSlot.ToString().ToLower(), umaSlot.Masks[index].EquipmentLayer.ToString().ToLower()));
                }

                for (var index = 0; index < umaSlot.Textures.Count && index < umaSlot.Colors.Count; ++index)
                {
                    streamWriter.WriteLine(
                        string.Format(A.IT.CC(218233), collect, umaSlot.Textures[index], umaSlot.Colors[index]));
                }

                streamWriter.WriteLine(string.Format(A.IT.CC(218324), collect));
            }

            streamWriter.WriteLine(string.Format(A.IT.CC(218851), collect));
            streamWriter.WriteLine(string.Format(A.IT.CC(218900), collect));
            // Preview slots use the same per-slot layout as base slots, inside their own block.
            foreach (UMASlot umaSlot in archetype.PreviewSlots)
            {
                streamWriter.WriteLine(
                    string.Format(A.IT.CC(218752), collect, umaSlot.EquipmentSlot.ToString().ToLower(), umaSlot.EquipmentLayer.ToString().ToLower(), umaSlot.Name));
                for (var index = 0; index < umaSlot.Masks.Count; ++index)
                {
                    streamWriter.WriteLine(
                        string.Format(A.IT.CC(218148), collect, umaSlot.Masks[index].EquipmentSlot.ToString().ToLower(), umaSlot.Masks[index].EquipmentLayer.ToString().ToLower()));
                }

                for (var index = 0; index < umaSlot.Textures.Count && index < umaSlot.Colors.Count; ++index)
                {
                    streamWriter.WriteLine(
                        string.Format(A.IT.CC(218233), collect, umaSlot.Textures[index], umaSlot.Colors[index]));
                }

                streamWriter.WriteLine(string.Format(A.IT.CC(218324), collect));
            }

            streamWriter.WriteLine(string.Format(A.IT.CC(218953), collect));
            // Booleans are lowercased; the blink duration and the two delays use default ToString
            // formatting.
            streamWriter.WriteLine(string.Format(A.IT.CC(219008), collect, archetype.ExpressionData.BlinkingEnabled.ToString().ToLower(), archetype.ExpressionData.BlinkDuration.ToString(), archetype.ExpressionData.BlinkMinDelay.ToString(), archetype.ExpressionData.BlinkMaxDelay.ToString(), archetype.ExpressionData.SaccadesEnabled.ToString().ToLower()));
            // Writes one line per expression key, in the dictionary's enumeration order.
            foreach (string key in archetype.ExpressionData.ExpressionValues.Keys)
            {
                streamWriter.WriteLine(
                    string.Format(A.IT.CC(219230), collect, key, archetype.ExpressionData.ExpressionValues[key]));
            }

            streamWriter.WriteLine(string.Format(A.IT.CC(219309), collect));
            streamWriter.WriteLine(string.Format(A.IT.CC(219348), collect));
            // Only DNA entries marked as used are written, up to the shorter of Names and Values.
            for (var index = 0; index < archetype.Dna.Names.Length && index < archetype.Dna.Values.Length; ++index)
            {
                if (archetype.Dna.GetUsed(index))
                {
                    streamWriter.WriteLine(string.Format(A.IT.CC(219230), collect, archetype.Dna.Names[index], archetype.Dna.Values[index]));
                }
            }

            streamWriter.WriteLine(string.Format(A.IT.CC(219371), collect));
            streamWriter.WriteLine(string.Format(A.IT.CC(219396), collect));
        }

        // The footer is written even when nothing matched the bundle.
        streamWriter.WriteLine(A.IT.CC(219427));
        streamWriter.Flush();
        streamWriter.Close();
    }

	/// <summary>
	/// Calls ParseArchetype with the flag set to true; ParseArchetypeDisabled passes false.
	/// </summary>
	private static void ParseArchetypeEnabled(XmlElement element, Archetype archetype)
	{
		ParseArchetype(element, archetype, true);
	}

	private static void ParseArchetypeDisabled(XmlElement element, Archetype archetype)
	{
		ParseArchetype(element, archetype, false);
	}
}
