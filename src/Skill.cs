/*
 * One skill or perk of a player, cloned from the skill catalog (Skills.AllSkills). Skills gain
 * experience and level up; perks and passive skills are bought with skill points. Each effect of a
 * skill changes a value (damage, loot quality...) by an amount that grows with the skill's level.
 * Reaching a level may need other skills (or the player) at some level, and unlocks recipes.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Skill
{
	/// <summary>
	/// The values skills change, named as the effects of the skill catalog name them.
	/// </summary>
	public enum Effects
	{
		HealthGain,
		EntityDamage,
		BlockDamage,
		LootQuality,
		LootTime,
		TreasureRadius,
		ArmorDefense
	}

	/// <summary>
	/// How an effect's amount is applied to a value.
	/// </summary>
	public interface IModifier
	{
		float Apply(float _value, float _amount);
	}

	public class Addition : IModifier
	{
		public float Apply(float _value, float _amount)
		{
			return _value + _amount;
		}
	}

	public class Subtraction : IModifier
	{
		public float Apply(float _value, float _amount)
		{
			return _value - _amount;
		}
	}

	public class Multiplication : IModifier
	{
		public float Apply(float _value, float _amount)
		{
			return _value * _amount;
		}
	}

	public class Division : IModifier
	{
		public float Apply(float _value, float _amount)
		{
			return (_amount != 0f) ? (_value / _amount) : _value;
		}
	}

	public class SetValue : IModifier
	{
		public float Apply(float _value, float _amount)
		{
			return _amount;
		}
	}

	/// <summary>
	/// An effect's amount at a level is BaseValue + ValuePerLevel * level.
	/// </summary>
	public class Effect
	{
		public string Name;

		public Skill Parent;

		public IModifier Modifier = new Multiplication();

		public float BaseValue;

		public float ValuePerLevel;

		public IModifier ModifyValue(float _level, ref float _value)
		{
			_value = Modifier.Apply(_value, BaseValue + ValuePerLevel * _level);
			return Modifier;
		}

		internal Effect Clone()
		{
			return (Effect)MemberwiseClone();
		}
	}

	/// <summary>
	/// To reach Level the skill named SkillRequired (the player when empty) must be at
	/// SkillLevelRequired.
	/// </summary>
	public struct Requirement
	{
		public int Level;

		public string SkillRequired;

		public int SkillLevelRequired;
	}

	public class LockedRecipe
	{
		public string Name;

		public int Level;

		public bool Locked = true;
	}

	public int Id;

	public string Name;

	public string Group = string.Empty;

	public string TitleKey;

	public string DescriptionKey;

	public string Icon;

	public int Level;

	public int MaxLevel = Skills.MaxLevel;

	public bool IsPassive;

	public bool IsPerk;

	public bool IsCrafting;

	// A perk that applies to every value, not only to those of the skills it requires.
	public bool AlwaysFire;

	public List<Requirement> SkillRequirements = new List<Requirement>();

	public Dictionary<string, Effect> effects = new Dictionary<string, Effect>(System.StringComparer.OrdinalIgnoreCase);

	public List<LockedRecipe> LockedRecipes;

	public Skills Parent;

	// The level a new player starts with, and the experience gathered towards the next level.
	public int DefaultLevel;

	private int experience;

	public bool IsLocked
	{
		get
		{
			return Level < 1;
		}
	}

	public bool IsDefaultValues
	{
		get
		{
			return Level == DefaultLevel && experience == 0;
		}
	}

	public int ExpToNextLevel
	{
		get
		{
			return Mathf.Max(1, (int)(Skills.BaseExpToLevel * Mathf.Pow(Skills.ExpMultiplier, Level)));
		}
	}

	public float PercentThisLevel
	{
		get
		{
			return (Level >= MaxLevel) ? 0f : ((float)experience / (float)ExpToNextLevel);
		}
	}

	/// <summary>
	/// Adds experience and raises the level for every ExpToNextLevel gathered, up to MaxLevel; the
	/// skill windows hear of it.
	/// </summary>
	public void AddExperience(int _exp, bool _notify, int _instigatorId, bool _levelUp)
	{
		if (_exp <= 0 || Level >= MaxLevel)
		{
			return;
		}
		experience += _exp;
		while (_levelUp && Level < MaxLevel && experience >= ExpToNextLevel)
		{
			experience -= ExpToNextLevel;
			Level++;
			if (_notify)
			{
				Log.Out("Skill {0} reached level {1}", Name, Level);
			}
		}
		if (Level >= MaxLevel)
		{
			experience = 0;
		}
		RefreshRecipes();
		XUiEventManager.Instance.SkillExperienceAdded(this, _exp);
	}

	public int GetSkillPointCost()
	{
		return (int)(Skills.SkillPointCostPerLevel * (1f + Skills.SkillPointCostMultiplier * Level));
	}

	/// <summary>
	/// A perk can be bought when it is not at its top level, nothing it needs for the next level is
	/// missing and its player has the skill points.
	/// </summary>
	public bool CanPurchase()
	{
		bool missing;
		GetNextMissingRequirement(out missing);
		return Level < MaxLevel && !missing && Parent != null && Parent.playerEntity != null && Parent.playerEntity.SkillPoints >= GetSkillPointCost();
	}

	/// <summary>
	/// The first requirement of the next level that is not met; _hasRequirement tells whether there
	/// is one.
	/// </summary>
	public Requirement GetNextMissingRequirement(out bool _hasRequirement)
	{
		for (int i = 0; i < SkillRequirements.Count; i++)
		{
			Requirement requirement = SkillRequirements[i];
			if (requirement.Level != Level + 1)
			{
				continue;
			}
			int level = 0;
			if (string.IsNullOrEmpty(requirement.SkillRequired))
			{
				level = (Parent != null && Parent.playerEntity != null) ? Parent.playerEntity.Level : 0;
			}
			else if (Parent != null)
			{
				Skill skill = Parent.GetSkillByName(requirement.SkillRequired);
				level = (skill != null) ? skill.Level : 0;
			}
			if (level < requirement.SkillLevelRequired)
			{
				_hasRequirement = true;
				return requirement;
			}
		}
		_hasRequirement = false;
		return default(Requirement);
	}

	public void ModifyValue(Effects _effect, ref float _value)
	{
		Effect effect;
		if (effects.TryGetValue(_effect.ToString(), out effect))
		{
			effect.ModifyValue(Level, ref _value);
		}
	}

	/// <summary>
	/// Recipes of the skill unlock once it reaches their level.
	/// </summary>
	public void RefreshRecipes()
	{
		if (LockedRecipes == null)
		{
			return;
		}
		for (int i = 0; i < LockedRecipes.Count; i++)
		{
			LockedRecipes[i].Locked = Level < LockedRecipes[i].Level;
		}
	}

	/// <summary>
	/// A copy for one player: its effects point to the copy, and recipes are locked per player.
	/// </summary>
	public Skill Clone()
	{
		Skill skill = (Skill)MemberwiseClone();
		skill.effects = new Dictionary<string, Effect>(System.StringComparer.OrdinalIgnoreCase);
		foreach (KeyValuePair<string, Effect> pair in effects)
		{
			Effect effect = pair.Value.Clone();
			effect.Parent = skill;
			skill.effects[pair.Key] = effect;
		}
		if (LockedRecipes != null)
		{
			skill.LockedRecipes = new List<LockedRecipe>();
			for (int i = 0; i < LockedRecipes.Count; i++)
			{
				skill.LockedRecipes.Add(new LockedRecipe { Name = LockedRecipes[i].Name, Level = LockedRecipes[i].Level, Locked = LockedRecipes[i].Locked });
			}
		}
		return skill;
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write(Name);
		_bw.Write(Level);
		_bw.Write(experience);
	}

	/// <summary>
	/// Reads a skill written by Write. The skill's definition comes from the catalog entry of its
	/// name when this skill has none yet.
	/// </summary>
	public void Read(BinaryReader _br, uint _version)
	{
		string name = _br.ReadString();
		int level = _br.ReadInt32();
		int exp = _br.ReadInt32();
		Skill definition;
		if (Name == null && Skills.AllSkills.TryGetValue(name.GetHashCode(), out definition))
		{
			Skill copy = definition.Clone();
			Group = copy.Group;
			TitleKey = copy.TitleKey;
			DescriptionKey = copy.DescriptionKey;
			Icon = copy.Icon;
			MaxLevel = copy.MaxLevel;
			IsPassive = copy.IsPassive;
			IsPerk = copy.IsPerk;
			IsCrafting = copy.IsCrafting;
			AlwaysFire = copy.AlwaysFire;
			SkillRequirements = copy.SkillRequirements;
			DefaultLevel = copy.DefaultLevel;
			LockedRecipes = copy.LockedRecipes;
			effects = copy.effects;
			foreach (Effect effect in effects.Values)
			{
				effect.Parent = this;
			}
		}
		Name = name;
		Id = name.GetHashCode();
		Level = level;
		experience = exp;
	}
}
