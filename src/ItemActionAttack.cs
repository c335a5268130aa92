/*
 * An action that hurts what it hits: entity and block damage (scaled by the item's quality and
 * wear), the ammo it loads (Magazine_items, Magazine_size, per-ammo ray counts and spreads), rays
 * per shot, reload time and kickback. Hit applies one hit to an entity or a block.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemActionAttack : ItemAction
{
	public enum EnumAttackMode
	{
		RealAndHarvesting,
		RealNoHarvesting,
		Simulate
	}

	/// <summary>
	/// What the hits of one attack did: the block being worked on and the damage it has taken,
	/// and the last entity hit.
	/// </summary>
	public class AttackHitInfo
	{
		public Vector3i blockPos;

		public BlockValue blockValue;

		public float blockDamage;

		public bool bBlockDestroyed;

		public int hitEntityId = -1;
	}

	public string[] MagazineItemNames;

	public int BulletsPerMagazine;

	public int[] MagazineItemRayCount;

	public float[] MagazineItemSpread;

	public int RaysPerShot = 1;

	public float RaysSpread;

	public bool InfiniteAmmo;

	public bool AutoFire;

	public EnumDamageSourceType DamageType;

	protected bool bSingleMagazineUsage;

	protected float reloadingTime;

	protected float damageMultiplier = 1f;

	protected float damageEntity;

	protected float damageBlock;

	protected float dismemberChance;

	protected float kickback;

	public override void ReadFrom(DynamicProperties _props)
	{
		base.ReadFrom(_props);
		if (_props.Values["Magazine_items"] != null)
		{
			this.MagazineItemNames = _props.Values["Magazine_items"].Split(',');
		}
		this.BulletsPerMagazine = _props.GetInt("Magazine_size", 0);
		if (_props.Values["Magazine_item_ray_counts"] != null)
		{
			string[] counts = _props.Values["Magazine_item_ray_counts"].Split(',');
			this.MagazineItemRayCount = new int[counts.Length];
			for (int i = 0; i < counts.Length; i++)
			{
				this.MagazineItemRayCount[i] = int.Parse(counts[i]);
			}
		}
		if (_props.Values["Magazine_item_ray_spreads"] != null)
		{
			string[] spreads = _props.Values["Magazine_item_ray_spreads"].Split(',');
			this.MagazineItemSpread = new float[spreads.Length];
			for (int i = 0; i < spreads.Length; i++)
			{
				this.MagazineItemSpread[i] = Utils.ParseFloat(spreads[i]);
			}
		}
		this.RaysPerShot = _props.GetInt("Rays_per_shot", 1);
		this.RaysSpread = _props.GetFloat("Rays_spread", 0f);
		this.InfiniteAmmo = _props.GetBool("Infinite_ammo", false);
		this.AutoFire = _props.GetBool("Auto_fire", false);
		this.bSingleMagazineUsage = _props.GetBool("Single_magazine_usage", false);
		this.reloadingTime = _props.GetFloat("Reload_time", 2f);
		this.damageMultiplier = _props.GetFloat("Damage_multiplier", 1f);
		this.damageEntity = _props.GetFloat("DamageEntity", 0f);
		this.damageBlock = _props.GetFloat("DamageBlock", 0f);
		this.dismemberChance = _props.GetFloat("Dismember_chance", 0f);
		this.kickback = _props.GetFloat("Kickback", 0f);
		if (_props.Values["DamageType"] != null)
		{
			this.DamageType = (EnumDamageSourceType)System.Enum.Parse(typeof(EnumDamageSourceType), _props.Values["DamageType"]);
		}
	}

	public override ItemActionData CreateModifierData(ItemInventoryData _invData, int _indexInEntityOfAction)
	{
		return new ItemActionAttackData(_invData, _indexInEntityOfAction);
	}

	/// <summary>
	/// A worn item does less: from full damage when new down to half when used up.
	/// </summary>
	public static float DegradationModifier(float _value, float _conditionLeft)
	{
		return _value * (0.5f + 0.5f * Mathf.Clamp01(_conditionLeft));
	}

	public float GetDamageEntity(ItemValue _itemValue, EntityPlayer _player = null)
	{
		float damage = AttributeBase.GetVal<AttributeEntityDamage>(_itemValue, this.damageEntity);
		if (_player != null)
		{
			_player.Skills.ModifyValue(Skill.Effects.EntityDamage, ref damage, _itemValue.type, false);
		}
		return damage;
	}

	public float GetDamageBlock(ItemValue _itemValue, EntityPlayer _player = null)
	{
		float damage = AttributeBase.GetVal<AttributeBlockDamage>(_itemValue, this.damageBlock);
		if (_player != null)
		{
			_player.Skills.ModifyValue(Skill.Effects.BlockDamage, ref damage, _itemValue.type, false);
		}
		return damage;
	}

	/// <summary>
	/// The push the shooter gets, against the direction of the shot.
	/// </summary>
	public Vector3 GetKickbackForce(Vector3 _direction)
	{
		return -_direction.normalized * this.kickback;
	}

	protected virtual bool canShowOverlay(ItemActionAttackData _actionData)
	{
		return false;
	}

	protected virtual float getDismembermentBaseChance(ItemActionData _actionData)
	{
		return AttributeBase.GetVal<AttributeDismembermentBaseChance>(_actionData.invData.itemValue, this.dismemberChance);
	}

	protected virtual float getDismembermentBonus(ItemActionData _actionData)
	{
		return AttributeBase.GetVal<AttributeDismembermentBonus>(_actionData.invData.itemValue, 0f);
	}

	/// <summary>
	/// The buffs a hit gives: the action's own and the one the item's attributes apply.
	/// </summary>
	protected virtual List<MultiBuffClassAction> getBuffActions(ItemActionData _actionData)
	{
		List<MultiBuffClassAction> list = (this.BuffActions != null) ? new List<MultiBuffClassAction>(this.BuffActions) : new List<MultiBuffClassAction>();
		MultiBuffClassAction buff = AttributeBase.GetBuff(_actionData.invData.itemValue);
		if (buff != null)
		{
			list.Add(buff);
		}
		return list;
	}

	/// <summary>
	/// Applies one hit. An entity (tag "E_...") takes the entity damage, may be hit critically and
	/// gets the buffs; a block collects the block damage in _attackDetails and is destroyed when
	/// that reaches its maximum. _weaponCondition is the fraction of uses left, _staminaFactor
	/// scales both damages. Simulate only records what would happen.
	/// </summary>
	public static void Hit(World _world, WorldRayHitInfo _hitInfo, int _attackerEntityId, EnumDamageSourceType _damageType, float _blockDamage, float _entityDamage, float _staminaFactor, float _weaponCondition, float _criticalHitChance, float _dismemberChance, float _dismemberBonus, string _surfaceCategory, float _damageMultiplier, List<MultiBuffClassAction> _buffActions, AttackHitInfo _attackDetails, int _actionExp, float _actionExpBonusMultiplier, EntityAlive _attacker, Entity _ignoredEntity, EnumAttackMode _attackMode)
	{
		if (_hitInfo == null || !_hitInfo.bHitValid)
		{
			return;
		}
		bool real = _attackMode != EnumAttackMode.Simulate;
		if (_attacker == null)
		{
			_attacker = _world.GetEntity(_attackerEntityId) as EntityAlive;
		}
		if (_hitInfo.tag.StartsWith("E_"))
		{
			Transform root = GameUtils.GetHitRootTransform(_hitInfo.tag, _hitInfo.transform);
			EntityAlive target = (root != null) ? root.GetComponent<EntityAlive>() : null;
			if (target == null || target == _ignoredEntity || target.entityId == _attackerEntityId)
			{
				return;
			}
			_attackDetails.hitEntityId = target.entityId;
			if (!real)
			{
				return;
			}
			bool critical = Random.value < _criticalHitChance;
			DamageSourceEntity source = new DamageSourceEntity(_damageType, _attackerEntityId);
			source.BaseDismemberChance = _dismemberChance;
			source.DismemberBonus = _dismemberBonus;
			int strength = (int)(ItemActionAttack.DegradationModifier(_entityDamage, _weaponCondition) * _staminaFactor * _damageMultiplier);
			target.DamageEntity(source, strength, critical);
			if (_buffActions != null)
			{
				string context = (_hitInfo.transform != null) ? _hitInfo.transform.name : null;
				foreach (MultiBuffClassAction buff in _buffActions)
				{
					buff.Execute(_attackerEntityId, target, critical, EnumBodyPartHit.None, context);
				}
			}
			EntityPlayer player = _attacker as EntityPlayer;
			if (player != null && _actionExp > 0)
			{
				player.AddExp((int)(_actionExp * (1f + _actionExpBonusMultiplier)));
			}
			return;
		}
		Vector3i blockPos = _hitInfo.hit.blockPos;
		BlockValue blockValue = _world.GetBlock(_hitInfo.hit.clrIdx, blockPos);
		if (blockValue.type == 0)
		{
			return;
		}
		if (!_attackDetails.blockPos.Equals(blockPos) || !_attackDetails.blockValue.Equals(blockValue))
		{
			_attackDetails.blockPos = blockPos;
			_attackDetails.blockValue = blockValue;
			_attackDetails.blockDamage = 0f;
		}
		_attackDetails.blockDamage += ItemActionAttack.DegradationModifier(_blockDamage, _weaponCondition) * _staminaFactor * _damageMultiplier;
		Block block = Block.list[blockValue.type];
		_attackDetails.bBlockDestroyed = _attackDetails.blockDamage >= block.MaxDamage;
		if (real && _attackDetails.bBlockDestroyed)
		{
			if (block.OnBlockDestroyedBy(_world, _hitInfo.hit.clrIdx, blockPos, blockValue, _attackerEntityId, _attackMode == EnumAttackMode.RealAndHarvesting))
			{
				_world.SetBlockRPC(_hitInfo.hit.clrIdx, blockPos, BlockValue.Air);
			}
			_attackDetails.blockDamage = 0f;
		}
	}
}
