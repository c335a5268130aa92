/*
 * A character look from archetypes.xml: sex, kind (player, zombie, bear...), colours, the UMA
 * slots of its body (BaseSlots) and of the clothes shown in previews (PreviewSlots), its facial
 * expression settings and body DNA, its stance and voice, and the bundle it comes with.
 */
using System.Collections.Generic;
using UMA;
using UnityEngine;

public class Archetype
{
	public enum ArchetypeBundle
	{
		None,
		Preorder,
		DLC1,
		DLC2,
		DLC3
	}

	public enum StanceTypes
	{
		None,
		Relaxed,
		Aggressive
	}

	/// <summary>
	/// How the face moves: blinking, eye darts and fixed expression pose values by name.
	/// </summary>
	public class Expression
	{
		public bool BlinkingEnabled = true;

		public float BlinkDuration = 0.15f;

		public float BlinkMinDelay = 3f;

		public float BlinkMaxDelay = 10f;

		public bool SaccadesEnabled = true;

		public Dictionary<string, float> ExpressionValues = new Dictionary<string, float>();

		public Expression Clone()
		{
			Expression copy = (Expression)this.MemberwiseClone();
			copy.ExpressionValues = new Dictionary<string, float>(this.ExpressionValues);
			return copy;
		}
	}

	public string Name;

	public bool IsMale;

	public ArchetypeType Type = ArchetypeType.Player;

	public ArchetypeBundle BundleType;

	public StanceTypes CurrentStance;

	public string VoiceSet = string.Empty;

	public bool CanCustomize;

	public bool HasChanges;

	public Color HairColor = Color.white;

	public Color EyeColor = Color.white;

	public Color SkinColor = Color.white;

	/// <summary>
	/// The colour of the alternative hair; cyan means none.
	/// </summary>
	public Color AltHairColor = Color.cyan;

	public List<UMASlot> BaseSlots = new List<UMASlot>();

	public List<UMASlot> PreviewSlots = new List<UMASlot>();

	public Expression ExpressionData = new Expression();

	public UMADnaHumanoid Dna = new UMADnaHumanoid();

	public Archetype(string _name, bool _isMale)
	{
		this.Name = _name;
		this.IsMale = _isMale;
	}

	/// <summary>
	/// A copy to edit: its own slot lists, expression values and DNA.
	/// </summary>
	public Archetype Clone()
	{
		Archetype copy = (Archetype)this.MemberwiseClone();
		copy.BaseSlots = new List<UMASlot>(this.BaseSlots);
		copy.PreviewSlots = new List<UMASlot>(this.PreviewSlots);
		copy.ExpressionData = this.ExpressionData.Clone();
		copy.Dna = new UMADnaHumanoid();
		for (int i = 0; i < this.Dna.Names.Length; i++)
		{
			if (this.Dna.GetUsed(i))
			{
				copy.Dna.SetValue(i, this.Dna.GetValue(i));
			}
		}
		copy.HasChanges = false;
		return copy;
	}
}
