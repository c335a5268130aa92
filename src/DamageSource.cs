/*
 * Where a hit comes from: its kind, and for hits by an entity (DamageSourceEntity) the attacker, the
 * direction and the hit transform. Entities scale the damage through DamageMultiplier and mark
 * sneak or stun bonuses before the hit is processed.
 */
using UnityEngine;

public class DamageSource
{
	public static DamageSource fall = new DamageSource(EnumDamageSourceType.Fall);

	public static DamageSource disease = new DamageSource(EnumDamageSourceType.Disease);

	public static DamageSource radiation = new DamageSource(EnumDamageSourceType.Radiation);

	protected EnumDamageSourceType damageSourceType;

	public float DamageMultiplier = 1f;

	public EnumDamageBonusType BonusDamageType;

	public float BaseDismemberChance;

	public float DismemberBonus;

	public bool CanStun;

	// Set once the damage was handed on to the entity this one is attached to.
	public bool bIsDamageTransfer;

	public DamageSource(EnumDamageSourceType _damageSourceType)
	{
		damageSourceType = _damageSourceType;
	}

	public EnumDamageSourceType GetName()
	{
		return damageSourceType;
	}

	public virtual int getEntityId()
	{
		return -1;
	}

	public virtual Vector3 getDirection()
	{
		return Vector3.zero;
	}

	public virtual string getHitTransformName()
	{
		return null;
	}

	/// <summary>
	/// Sources without an attacker (falling, starving, the environment) count once per short time
	/// span for each kind, however often they are applied.
	/// </summary>
	public virtual bool IsIgnoreConsecutiveDamages()
	{
		return true;
	}

	/// <summary>
	/// The body part and armor slot of the transform that was hit, told by the transform's tag;
	/// None and Count when the hit names no transform.
	/// </summary>
	public void GetEntityDamageBodyPartAndEquipmentSlot(EntityAlive _entity, out EnumBodyPartHit _bodyPart, out XMLData.Item.EnumEquipmentSlot _slot)
	{
		_bodyPart = EnumBodyPartHit.None;
		_slot = XMLData.Item.EnumEquipmentSlot.Count;
		if (getHitTransformName() == null || _entity.emodel == null)
		{
			return;
		}
		Transform hitTransform = _entity.emodel.GetHitTransform(this);
		if (hitTransform == null)
		{
			return;
		}
		switch (hitTransform.tag)
		{
		case "Head":
			_bodyPart = EnumBodyPartHit.Head;
			_slot = XMLData.Item.EnumEquipmentSlot.Head;
			break;
		case "Chest":
			_bodyPart = EnumBodyPartHit.Torso;
			_slot = XMLData.Item.EnumEquipmentSlot.Chest;
			break;
		case "Left_UpperArm":
			_bodyPart = EnumBodyPartHit.LeftUpperArm;
			_slot = XMLData.Item.EnumEquipmentSlot.Hands;
			break;
		case "Right_UpperArm":
			_bodyPart = EnumBodyPartHit.RightUpperArm;
			_slot = XMLData.Item.EnumEquipmentSlot.Hands;
			break;
		case "Left_LowerArm":
			_bodyPart = EnumBodyPartHit.LeftLowerArm;
			_slot = XMLData.Item.EnumEquipmentSlot.Hands;
			break;
		case "Right_LowerArm":
			_bodyPart = EnumBodyPartHit.RightLowerArm;
			_slot = XMLData.Item.EnumEquipmentSlot.Hands;
			break;
		case "Left_UpperLeg":
			_bodyPart = EnumBodyPartHit.LeftUpperLeg;
			_slot = XMLData.Item.EnumEquipmentSlot.Legs;
			break;
		case "Right_UpperLeg":
			_bodyPart = EnumBodyPartHit.RightUpperLeg;
			_slot = XMLData.Item.EnumEquipmentSlot.Legs;
			break;
		case "Left_LowerLeg":
			_bodyPart = EnumBodyPartHit.LeftLowerLeg;
			_slot = XMLData.Item.EnumEquipmentSlot.Legs;
			break;
		case "Right_LowerLeg":
			_bodyPart = EnumBodyPartHit.RightLowerLeg;
			_slot = XMLData.Item.EnumEquipmentSlot.Legs;
			break;
		}
	}
}
