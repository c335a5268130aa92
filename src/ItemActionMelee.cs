/*
 * A melee weapon or tool: a press swings it, and what is in reach (Range) is hit.
 */
using UnityEngine;

public class ItemActionMelee : ItemActionAttack
{
	public override void ExecuteAction(ItemActionData _actionData, bool _bReleased)
	{
		// A swing starts on the press. Releases, and presses made while a swing is still running,
		// are ignored.
		if (_bReleased || this.IsActionRunning(_actionData))
		{
			return;
		}
		_actionData.lastUseTime = Time.time;
		ItemInventoryData invData = _actionData.invData;
		// The swing plays whether or not it reaches anything.
		invData.holdingEntity.RightArmAnimationAttack = true;
		WorldRayHitInfo hitInfo = invData.hitInfo;
		// hitInfo is the holder's aim. A hit counts only within Range, compared as squared
		// distances: Range 2 allows distanceSq up to 4.
		if (hitInfo == null || !hitInfo.bHitValid || hitInfo.hit.distanceSq > this.Range * this.Range)
		{
			return;
		}
		ItemValue itemValue = invData.itemValue;
		// Condition is the fraction of uses left. For example, MaxUseTimes 100 and UseTimes 25
		// give 75/100 = 0.75. Items without a use limit count as 1.
		float condition = (itemValue.MaxUseTimes > 0) ? (float)(itemValue.MaxUseTimes - itemValue.UseTimes) / itemValue.MaxUseTimes : 1f;
		EntityPlayer player = invData.holdingEntity as EntityPlayer;
		// A DamageType of Undef falls back to Melee. Block and entity damage are worked out for
		// this item value and this holder.
		ItemActionAttack.Hit(invData.world, hitInfo, invData.holdingEntity.entityId, (this.DamageType != EnumDamageSourceType.Undef) ? this.DamageType : EnumDamageSourceType.Melee, this.GetDamageBlock(itemValue, player), this.GetDamageEntity(itemValue, player), 1f, condition, this.item.CritChance.Value, this.getDismembermentBaseChance(_actionData), this.getDismembermentBonus(_actionData), null, this.damageMultiplier, this.getBuffActions(_actionData), ((ItemActionAttackData)_actionData).attackDetails, this.ActionExp, this.ActionExpBonusMultiplier, invData.holdingEntity, null, ItemActionAttack.EnumAttackMode.RealAndHarvesting);
		// Wear is added after the hit, and only to items with a use limit, by the amount the
		// degradation-rate attribute gives for this item.
		if (itemValue.MaxUseTimes > 0)
		{
			itemValue.UseTimes += AttributeBase.GetVal<AttributeDegradationRate>(itemValue, 1);
		}
	}
}
