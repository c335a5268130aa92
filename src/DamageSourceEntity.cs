/*
 * A hit dealt by an entity (or on its behalf, as a buff's damage): it names the attacker and, for
 * weapon hits, the direction and the transform that was hit. Such hits can stun and are never
 * merged with the previous one.
 */
using UnityEngine;

public class DamageSourceEntity : DamageSource
{
	private int entityId;

	private Vector3 direction;

	private string hitTransformName;

	public DamageSourceEntity(EnumDamageSourceType _damageSourceType, int _entityId) : this(_damageSourceType, _entityId, Vector3.zero, null)
	{
	}

	public DamageSourceEntity(EnumDamageSourceType _damageSourceType, int _entityId, Vector3 _direction, string _hitTransformName) : base(_damageSourceType)
	{
		entityId = _entityId;
		direction = _direction;
		hitTransformName = _hitTransformName;
		CanStun = true;
	}

	public override int getEntityId()
	{
		return entityId;
	}

	public override Vector3 getDirection()
	{
		return direction;
	}

	public override string getHitTransformName()
	{
		return hitTransformName;
	}

	public override bool IsIgnoreConsecutiveDamages()
	{
		return false;
	}
}
