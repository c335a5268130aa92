/*
 * What an entity wears: one item per body slot and clothing layer (four layers of eight slots, slot
 * index = slot + layer * 8). Worn armor takes a share of the damage of a hit on its slot and wears
 * down by it; the share each item takes comes from its armor class or its protection attributes.
 */
using System.IO;
using UnityEngine;
using XMLData.Item;

public class Equipment
{
	private const int cSlotsPerLayer = 8;

	private const int cLayers = 4;

	private EntityAlive entity;

	private ItemValue[] slots;

	private Transform[] slotTransforms = new Transform[cSlotsPerLayer * cLayers];

	private Transform headLightTransform;

	public Equipment(EntityAlive _entity) : this()
	{
		entity = _entity;
	}

	private Equipment()
	{
		slots = new ItemValue[cSlotsPerLayer * cLayers];
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i] = ItemValue.None.Clone();
		}
	}

	public static int GetSlotIndex(int _slot, int _layer)
	{
		return _slot + _layer * cSlotsPerLayer;
	}

	public int GetSlotCount()
	{
		return slots.Length;
	}

	public ItemValue GetSlotItem(int _idx)
	{
		return slots[_idx];
	}

	/// <summary>
	/// Puts the item into the slot; true when that changed what the slot holds.
	/// </summary>
	public bool SetSlotItem(int _idx, ItemValue _itemValue, bool _isLocal)
	{
		ItemValue itemValue = (_itemValue != null) ? _itemValue : ItemValue.None.Clone();
		bool changed = !slots[_idx].Equals(itemValue);
		slots[_idx] = itemValue;
		return changed;
	}

	public void SetSlotTransform(EnumEquipmentSlot _slot, Transform _transform, int _layer)
	{
		slotTransforms[GetSlotIndex((int)_slot, _layer)] = _transform;
	}

	public void HackSetHeadLightTransform(Transform _transform, int _layer)
	{
		headLightTransform = _transform;
	}

	/// <summary>
	/// Whether something is worn on the head and its light shines.
	/// </summary>
	public bool IsItemActive()
	{
		if (headLightTransform == null || !headLightTransform.gameObject.activeSelf)
		{
			return false;
		}
		for (int layer = 0; layer < cLayers; layer++)
		{
			if (!slots[GetSlotIndex((int)EnumEquipmentSlot.Head, layer)].IsEmpty())
			{
				return true;
			}
		}
		return false;
	}

	public void DropItems()
	{
		for (int i = 0; i < slots.Length; i++)
		{
			if (!slots[i].IsEmpty())
			{
				entity.world.GetGameManager().ItemDropServer(new ItemStack(slots[i], 1), entity.GetPosition(), new Vector3(0.5f, 0f, 0.5f), -1, Constants.cItemDroppedOnDeathLifetime);
				slots[i] = ItemValue.None.Clone();
			}
		}
	}

	#region Armor

	public static EnumDamageSourceType GetDamageSourceFromArmorType(EnumArmorTypes _armorType)
	{
		switch (_armorType)
		{
		case EnumArmorTypes.Concussive:
			return EnumDamageSourceType.Melee;
		case EnumArmorTypes.Puncture:
			return EnumDamageSourceType.Bullet;
		case EnumArmorTypes.Radiation:
			return EnumDamageSourceType.Radiation;
		case EnumArmorTypes.Fire:
			return EnumDamageSourceType.Fire;
		case EnumArmorTypes.Disease:
			return EnumDamageSourceType.Disease;
		case EnumArmorTypes.Asphyxiation:
			return EnumDamageSourceType.Drowning;
		case EnumArmorTypes.Corrosive:
			return EnumDamageSourceType.Corrosive;
		case EnumArmorTypes.Electrical:
			return EnumDamageSourceType.Electrical;
		}
		return EnumDamageSourceType.Undef;
	}

	private static EnumArmorTypes getArmorType(EnumDamageSourceType _damageSource)
	{
		switch (_damageSource)
		{
		case EnumDamageSourceType.Melee:
		case EnumDamageSourceType.FallingBlock:
		case EnumDamageSourceType.Explosion:
			return EnumArmorTypes.Concussive;
		case EnumDamageSourceType.Bullet:
			return EnumArmorTypes.Puncture;
		}
		for (int i = 0; i < (int)EnumArmorTypes.Count; i++)
		{
			if (GetDamageSourceFromArmorType((EnumArmorTypes)i) == _damageSource)
			{
				return (EnumArmorTypes)i;
			}
		}
		return EnumArmorTypes.Count;
	}

	private static float protection(ItemValue _itemValue, EnumArmorTypes _armorType, float _default)
	{
		switch (_armorType)
		{
		case EnumArmorTypes.Concussive:
			return AttributeBase.GetVal<AttributeConcussiveProtection>(_itemValue, _default);
		case EnumArmorTypes.Puncture:
			return AttributeBase.GetVal<AttributePunctureProtection>(_itemValue, _default);
		case EnumArmorTypes.Radiation:
			return AttributeBase.GetVal<AttributeRadiationProtection>(_itemValue, _default);
		case EnumArmorTypes.Water:
			return AttributeBase.GetVal<AttributeWetnessProtection>(_itemValue, _default);
		case EnumArmorTypes.Insulation:
			return AttributeBase.GetVal<AttributeInsulation>(_itemValue, _default);
		case EnumArmorTypes.Fire:
			return AttributeBase.GetVal<AttributeFireProtection>(_itemValue, _default);
		case EnumArmorTypes.Disease:
			return AttributeBase.GetVal<AttributeDiseaseProtection>(_itemValue, _default);
		case EnumArmorTypes.Asphyxiation:
			return AttributeBase.GetVal<AttributeAsphyxiationProtection>(_itemValue, _default);
		case EnumArmorTypes.Corrosive:
			return AttributeBase.GetVal<AttributeCorrosiveProtection>(_itemValue, _default);
		default:
			return AttributeBase.GetVal<AttributeElectricalProtection>(_itemValue, _default);
		}
	}

	/// <summary>
	/// The share (0..1) of damage of that kind the item takes. With item degradation a worn-out item
	/// protects less, down to its armor class's minimum factor.
	/// </summary>
	public static float CalcAbsorbtion(ItemValue _itemValue, EnumDamageSourceType _damageSource, EnumArmorDamageModifier _modifier)
	{
		ItemClass itemClass = ItemClass.GetForId(_itemValue.type);
		EnumArmorTypes armorType = getArmorType(_damageSource);
		if (itemClass == null || armorType == EnumArmorTypes.Count)
		{
			return 0f;
		}
		float absorbtion = protection(_itemValue, armorType, (itemClass.Armor != null) ? itemClass.Armor.Absorbtion[(int)armorType] : 0f);
		if (_modifier == EnumArmorDamageModifier.ItemDegradation && _itemValue.MaxUseTimes > 0)
		{
			float minFactor = (itemClass.Armor != null) ? itemClass.Armor.DegradationModifierMin : 1f;
			absorbtion *= Mathf.Lerp(1f, minFactor, (float)_itemValue.UseTimes / (float)_itemValue.MaxUseTimes);
		}
		return Mathf.Clamp01(absorbtion);
	}

	/// <summary>
	/// The damage left after the items worn on the slot took their share; that share is given in
	/// _armorDamage.
	/// </summary>
	public float CalcDamage(float _damage, ref EnumEquipmentSlot _slot, EnumDamageSourceType _damageSource, EnumArmorDamageModifier _modifier, ref float _armorDamage)
	{
		if (_slot == EnumEquipmentSlot.Count)
		{
			return _damage;
		}
		float absorbtion = 0f;
		for (int layer = 0; layer < cLayers; layer++)
		{
			ItemValue itemValue = slots[GetSlotIndex((int)_slot, layer)];
			if (!itemValue.IsEmpty())
			{
				absorbtion += CalcAbsorbtion(itemValue, _damageSource, _modifier);
			}
		}
		absorbtion = Mathf.Clamp01(absorbtion);
		_armorDamage = _damage * absorbtion;
		return _damage - _armorDamage;
	}

	/// <summary>
	/// Wears down the items on the slot by the damage they took.
	/// </summary>
	public void UseSlotItem(EnumEquipmentSlot _slot, int _damage)
	{
		if (_slot == EnumEquipmentSlot.Count || _damage <= 0)
		{
			return;
		}
		for (int layer = 0; layer < cLayers; layer++)
		{
			ItemValue itemValue = slots[GetSlotIndex((int)_slot, layer)];
			if (!itemValue.IsEmpty() && itemValue.MaxUseTimes > 0)
			{
				itemValue.UseTimes = Mathf.Min(itemValue.UseTimes + _damage, itemValue.MaxUseTimes);
			}
		}
	}

	#endregion

	#region Copies and serialization

	public Equipment CloneForSerialize()
	{
		Equipment equipment = new Equipment();
		for (int i = 0; i < slots.Length; i++)
		{
			equipment.slots[i] = slots[i].Clone();
		}
		return equipment;
	}

	/// <summary>
	/// Takes over what the other equipment holds (as it came from the network or a saved copy).
	/// </summary>
	public void Apply(Equipment _other, bool _isFavorite)
	{
		for (int i = 0; i < slots.Length && i < _other.slots.Length; i++)
		{
			slots[i] = _other.slots[i].Clone();
		}
	}

	public void Write(BinaryWriter _bw)
	{
		_bw.Write((byte)slots.Length);
		for (int i = 0; i < slots.Length; i++)
		{
			slots[i].Write(_bw);
		}
	}

	public static Equipment Read(BinaryReader _br)
	{
		Equipment equipment = new Equipment();
		int count = _br.ReadByte();
		for (int i = 0; i < count; i++)
		{
			ItemValue itemValue = new ItemValue();
			itemValue.Read(_br);
			if (i < equipment.slots.Length)
			{
				equipment.slots[i] = itemValue;
			}
		}
		return equipment;
	}

	#endregion
}
