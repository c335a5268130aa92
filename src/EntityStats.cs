/*
 * The stats and buffs of a living entity. Tick applies every stat modifier to its stat, then runs
 * the buffs (their actions and timers) and ends the expired ones. Named variables (IsUnderwater,
 * IsRadiated...) are counters that buff classes watch: setting one may start a buff whose buff
 * conditions it meets and end one whose debuff conditions it meets.
 */
using System.Collections.Generic;
using UnityEngine;

public class EntityStats
{
	public Stat Health;

	public Stat Stamina;

	public Stat Sickness;

	public Stat Gassiness;

	public Stat SpeedModifier;

	public Stat Wellness;

	public Stat CoreTemp;

	public Stat Food;

	public Stat Water;

	public List<Buff> Buffs = new List<Buff>();

	public List<EntityUINotification> Notifications = new List<EntityUINotification>();

	public float HeightTemperatureOffset;

	private EntityAlive entity;

	private EnumBuffCategoryFlags immunityFlags;

	private Dictionary<string, float> variables = new Dictionary<string, float>();

	private List<IEntityBuffsChanged> buffChangedListeners = new List<IEntityBuffsChanged>();

	private Stat[] stats;

	public EntityStats(EntityAlive _entity, float _maxHealth, float _maxStamina)
	{
		entity = _entity;
		Health = new Stat(_entity, _maxHealth, _maxHealth);
		Stamina = new Stat(_entity, _maxStamina, _maxStamina);
		Sickness = new Stat(_entity, 0f, 100f);
		Gassiness = new Stat(_entity, 0f, 100f);
		SpeedModifier = new Stat(_entity, 1f, 10f);
		Wellness = new Stat(_entity, 100f, 100f);
		CoreTemp = new Stat(_entity, 70f, 150f);
		Food = new Stat(_entity, 100f, 100f);
		Water = new Stat(_entity, 100f, 100f);
		stats = new Stat[] { Health, Stamina, Sickness, Gassiness, SpeedModifier, Wellness, CoreTemp, Food, Water };
	}

	public EnumBuffCategoryFlags ImmunityFlags
	{
		get
		{
			return immunityFlags;
		}
	}

	// The stats take their modifiers' effect first, so a modifier that ends with its buff still
	// acts on that last tick.
	public void Tick(float _dt, ulong _worldTime)
	{
		for (int i = 0; i < stats.Length; i++)
		{
			stats[i].Tick(_dt, _worldTime, immunityFlags);
		}
		for (int i = 0; i < Buffs.Count; )
		{
			Buff buff = Buffs[i];
			buff.Tick(_dt, _worldTime);
			if (buff.Expired)
			{
				Buffs.RemoveAt(i);
				buff.OnExpiry();
				unlink(buff);
			}
			else
			{
				i++;
			}
		}
	}

	#region Buffs

	public void AddBuffChangedDelegate(IEntityBuffsChanged _listener)
	{
		if (!buffChangedListeners.Contains(_listener))
		{
			buffChangedListeners.Add(_listener);
		}
	}

	public void AddBuff(Buff _buff)
	{
		Buffs.Add(_buff);
		if (_buff is MultiBuff)
		{
			Notifications.Add(new EntityUINotification((MultiBuff)_buff));
		}
		for (int i = 0; i < buffChangedListeners.Count; i++)
		{
			buffChangedListeners[i].EntityBuffAdded(_buff);
		}
	}

	/// <summary>
	/// Ends the buff of the given class with its debuff actions.
	/// </summary>
	public void Debuff(string _classId)
	{
		MultiBuff buff = MultiBuff.FindExisingBuff(this, _classId);
		if (buff == null)
		{
			return;
		}
		Buffs.Remove(buff);
		buff.OnDebuffed();
		unlink(buff);
	}

	public bool FindBuff(string _classId)
	{
		return MultiBuff.FindExisingBuff(this, _classId) != null;
	}

	public Buff GetBuff(string _classId)
	{
		return MultiBuff.FindExisingBuff(this, _classId);
	}

	public void RemoveAllBuffs()
	{
		List<Buff> buffs = new List<Buff>(Buffs);
		Buffs.Clear();
		for (int i = 0; i < buffs.Count; i++)
		{
			unlink(buffs[i]);
		}
	}

	private void unlink(Buff _buff)
	{
		_buff.Unlink();
		Notifications.RemoveAll((EntityUINotification _n) => _n.Buff == _buff);
		for (int i = 0; i < buffChangedListeners.Count; i++)
		{
			buffChangedListeners[i].EntityBuffRemoved(_buff);
		}
	}

	#endregion

	#region Immunity

	public void AddImmunity(EnumBuffCategoryFlags _flags)
	{
		immunityFlags |= _flags;
	}

	public void RemoveImmunity(EnumBuffCategoryFlags _flags)
	{
		immunityFlags &= ~_flags;
	}

	public void ClearImmunity()
	{
		immunityFlags = EnumBuffCategoryFlags.None;
	}

	#endregion

	#region Variables

	public void SetVariable(string _name, float _value)
	{
		variables[_name] = _value;
		for (int i = 0; i < Buffs.Count; i++)
		{
			MultiBuff buff = Buffs[i] as MultiBuff;
			if (buff != null && buff.SetCounterAndCheckDebuff(_name, _value))
			{
				Debuff(buff.MultiBuffClass.Id);
				i--;
			}
		}
		MultiBuffClassAction.CheckBuffConditions(_name, _value, entity);
	}

	public void IncrementVariable(string _name, float _amount)
	{
		float value;
		variables.TryGetValue(_name, out value);
		value += _amount;
		variables[_name] = value;
		for (int i = 0; i < Buffs.Count; i++)
		{
			MultiBuff buff = Buffs[i] as MultiBuff;
			if (buff != null && buff.IncrementCounterAndCheckDebuff(_name, _amount))
			{
				Debuff(buff.MultiBuffClass.Id);
				i--;
			}
		}
		MultiBuffClassAction.CheckBuffConditions(_name, value, entity);
	}

	public void MinVariable(string _name, float _value)
	{
		float value;
		SetVariable(_name, variables.TryGetValue(_name, out value) ? Mathf.Min(value, _value) : _value);
	}

	public void MaxVariable(string _name, float _value)
	{
		float value;
		SetVariable(_name, variables.TryGetValue(_name, out value) ? Mathf.Max(value, _value) : _value);
	}

	#endregion

	#region Stat values

	/// <summary>
	/// The stat of that name (Health, Stamina, ... as EnumMultiBuffModifier names them), or null.
	/// </summary>
	private Stat getStat(string _name)
	{
		for (int i = 0; i < stats.Length; i++)
		{
			if (string.Equals(((EnumMultiBuffModifier)i).ToString(), _name.Trim(), System.StringComparison.OrdinalIgnoreCase))
			{
				return stats[i];
			}
		}
		return null;
	}

	public void SetValue(string _statName, float _value)
	{
		Stat stat = getStat(_statName);
		if (stat != null)
		{
			stat.Value = _value;
		}
	}

	public void ResetValue(string _statName)
	{
		Stat stat = getStat(_statName);
		if (stat != null)
		{
			stat.Value = stat.OriginalValue;
		}
	}

	/// <summary>
	/// Back to the starting values after a death. Wellness stays, since dying costs some of it.
	/// </summary>
	public void ResetStats()
	{
		for (int i = 0; i < stats.Length; i++)
		{
			if (stats[i] != Wellness)
			{
				stats[i].Reset();
			}
		}
	}

	/// <summary>
	/// A player's health can grow only as far as its wellness.
	/// </summary>
	public void UpdatePlayerProgression()
	{
		if (entity is EntityPlayer)
		{
			Health.BaseMax = Wellness.Value;
		}
	}

	public void AddGeneratedCoreTempHeat(float _heat)
	{
		CoreTemp.Value += _heat;
	}

	public void DebugLogWeatherState()
	{
		Log.Out("Weather state of {0}: core temperature {1:0.0} (max {2:0.0}), height offset {3:0.0}", entity, CoreTemp.Value, CoreTemp.Max, HeightTemperatureOffset);
	}

	#endregion
}
