/*
 * One value of a living entity (health, stamina, food...) with its maximum. Stat modifiers attached
 * to it run on every tick: persistent ones change Value itself, while MaxModifier and ValueModifier
 * are offsets that the modifiers build up again on each tick.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stat
{
	public EntityAlive Entity;

	// The maximum without modifiers, and the value and maximum the stat started with.
	public float BaseMax;

	public float OriginalMax;

	public float OriginalValue;

	public float MaxModifier;

	public float ValueModifier;

	private float value;

	private List<StatModifier> modifiers = new List<StatModifier>();

	public Stat(EntityAlive _entity, float _value, float _max)
	{
		Entity = _entity;
		BaseMax = _max;
		OriginalMax = _max;
		value = _value;
		OriginalValue = _value;
	}

	public float Max
	{
		get
		{
			return Mathf.Max(0f, BaseMax + MaxModifier);
		}
	}

	/// <summary>
	/// The stat's value with this tick's offset; what is set is kept between 0 and Max.
	/// </summary>
	public float Value
	{
		get
		{
			return value + ValueModifier;
		}
		set
		{
			this.value = Mathf.Clamp(value - ValueModifier, 0f, Max);
		}
	}

	public void AddModifier(StatModifier _modifier)
	{
		_modifier.Stat = this;
		modifiers.Add(_modifier);
	}

	public void RemoveModifier(StatModifier _modifier)
	{
		modifiers.Remove(_modifier);
	}

	/// <summary>
	/// Rebuilds the offsets from the modifiers, drops the expired ones and keeps the value within the
	/// maximum. A modifier of a category the entity is immune to only lets its time run.
	/// </summary>
	public void Tick(float _dt, ulong _worldTime, EnumBuffCategoryFlags _immunity)
	{
		MaxModifier = 0f;
		ValueModifier = 0f;
		for (int i = 0; i < modifiers.Count; i++)
		{
			modifiers[i].Apply(_dt, _worldTime, (modifiers[i].Categories & _immunity) != 0);
		}
		for (int i = modifiers.Count - 1; i >= 0; i--)
		{
			if (modifiers[i].Expired)
			{
				modifiers[i].Remove();
			}
		}
		value = Mathf.Clamp(value, 0f, Max);
	}

	/// <summary>
	/// Back to how the stat started, without modifiers.
	/// </summary>
	public void Reset()
	{
		for (int i = modifiers.Count - 1; i >= 0; i--)
		{
			modifiers[i].Remove();
		}
		MaxModifier = 0f;
		ValueModifier = 0f;
		BaseMax = OriginalMax;
		value = OriginalValue;
	}

	// The food and drink meters of a player read their stat as a life level.
	public float GetLifeLevelFraction()
	{
		return (Max > 0f) ? (Value / Max) : 0f;
	}

	public int GetMaxLifeLevel()
	{
		return (int)Max;
	}

	public void SetLifeLevel(int _level)
	{
		Value = _level;
	}

	public bool IsFilledUp()
	{
		return Value >= Max;
	}
}
