/*
 * Eating or drinking: when the trigger is let go the holder gains food, water, health, stamina,
 * wellness and gas, gets the action's buffs, and the item is used up if Consume is set.
 */
using UnityEngine;

public class ItemActionEat : ItemAction
{
	public int GainFood;

	public int GainWater;

	public int GainHealth;

	public int GainStamina;

	public int GainWellness;

	public int GainGas;

	public bool Consume = true;

	public override void ReadFrom(DynamicProperties _props)
	{
		base.ReadFrom(_props);
		this.GainFood = _props.GetInt("Gain_food", 0);
		this.GainWater = _props.GetInt("Gain_water", 0);
		this.GainHealth = _props.GetInt("Gain_health", 0);
		this.GainStamina = _props.GetInt("Gain_stamina", 0);
		this.GainWellness = _props.GetInt("Gain_wellness", 0);
		this.GainGas = _props.GetInt("Gain_gas", 0);
		this.Consume = _props.GetBool("Consume", true);
	}

	public override void ExecuteAction(ItemActionData _actionData, bool _bReleased)
	{
		if (!_bReleased || this.IsActionRunning(_actionData))
		{
			return;
		}
		_actionData.lastUseTime = Time.time;
		EntityAlive entity = _actionData.invData.holdingEntity;
		entity.Stats.Food.Value += this.GainFood;
		entity.Stats.Water.Value += this.GainWater;
		entity.Stats.Health.Value += this.GainHealth;
		entity.Stats.Stamina.Value += this.GainStamina;
		entity.Stats.Wellness.Value += this.GainWellness;
		entity.Stats.Gassiness.Value += this.GainGas;
		if (this.BuffActions != null)
		{
			foreach (MultiBuffClassAction buff in this.BuffActions)
			{
				buff.Execute(entity.entityId, entity, false, EnumBodyPartHit.None, null);
			}
		}
		if (this.Consume)
		{
			entity.inventory.DecItem(_actionData.invData.itemValue, 1);
		}
	}
}
