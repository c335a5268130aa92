/*
 * One use of an item (Action0, Action1 of its config): what happens when the holder triggers it,
 * while it is held and when it is put away. The base action does nothing when executed; its kinds
 * (ItemActionEat, ItemActionRanged, ...) do. Its properties: Delay, Range, Sound_start,
 * Sound_repeat, Sound_empty, Sound_reload, Particles_muzzle_fire, Particles_muzzle_smoke,
 * Hitmask_override, Buff (buffs the target gets), ActionExp, ActionExpBonusMultiplier.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemAction
{
	public ItemClass item;

	public int ActionIndex;

	public float Delay;

	public float Range;

	public int ActionExp;

	public float ActionExpBonusMultiplier;

	public List<MultiBuffClassAction> BuffActions;

	protected string soundStart;

	protected string soundRepeat;

	protected string soundEmpty;

	protected string soundReload;

	protected string particlesMuzzleFire;

	protected string particlesMuzzleSmoke;

	protected int hitmaskOverride;

	public virtual void ReadFrom(DynamicProperties _props)
	{
		this.Delay = _props.GetFloat("Delay", 0f);
		this.Range = _props.GetFloat("Range", 0f);
		this.ActionExp = _props.GetInt("ActionExp", 0);
		this.ActionExpBonusMultiplier = _props.GetFloat("ActionExpBonusMultiplier", 0f);
		this.soundStart = _props.Values["Sound_start"];
		this.soundRepeat = _props.Values["Sound_repeat"];
		this.soundEmpty = _props.Values["Sound_empty"];
		this.soundReload = _props.Values["Sound_reload"];
		this.particlesMuzzleFire = _props.Values["Particles_muzzle_fire"];
		this.particlesMuzzleSmoke = _props.Values["Particles_muzzle_smoke"];
		this.hitmaskOverride = _props.GetInt("Hitmask_override", 0);
		if (_props.Values["Buff"] != null)
		{
			this.BuffActions = new List<MultiBuffClassAction>();
			foreach (string buff in _props.Values["Buff"].Split(','))
			{
				this.BuffActions.Add(MultiBuffClassAction.NewAction(buff.Trim()));
			}
		}
	}

	public virtual ItemActionData CreateModifierData(ItemInventoryData _invData, int _indexInEntityOfAction)
	{
		return new ItemActionData(_invData, _indexInEntityOfAction);
	}

	public string GetSoundStart()
	{
		return this.soundStart;
	}

	/// <summary>
	/// The meta value a new item starts with.
	/// </summary>
	public virtual int GetInitialMeta()
	{
		return 0;
	}

	/// <summary>
	/// Runs the action: _bReleased is false while the trigger is pressed and true when let go.
	/// </summary>
	public virtual void ExecuteAction(ItemActionData _actionData, bool _bReleased)
	{
	}

	public virtual bool IsActionRunning(ItemActionData _actionData)
	{
		return _actionData.lastUseTime > 0f && Time.time - _actionData.lastUseTime < this.Delay;
	}

	public virtual void StartHolding(ItemActionData _actionData)
	{
	}

	public virtual void StopHolding(ItemActionData _actionData)
	{
	}

	public virtual void OnHoldingUpdate(ItemActionData _actionData)
	{
	}

	public virtual WorldRayHitInfo GetExecuteActionTarget(ItemActionData _actionData)
	{
		return _actionData.invData.hitInfo;
	}

	public virtual ItemClass.EnumCrosshairType GetCrosshairType(ItemActionData _actionData)
	{
		return ItemClass.EnumCrosshairType.Plus;
	}

	public virtual RenderCubeType GetFocusType(ItemActionData _actionData)
	{
		return RenderCubeType.None;
	}

	public virtual EnumCameraShake GetCameraShakeType(ItemActionData _actionData)
	{
		return EnumCameraShake.None;
	}

	public virtual bool IsAimingGunPossible(ItemActionData _actionData)
	{
		return true;
	}

	public virtual bool AllowItemLoopingSound(ItemActionData _actionData)
	{
		return false;
	}

	public virtual bool CanReload(ItemActionData _actionData)
	{
		return false;
	}

	public virtual void ReloadGun(ItemActionData _actionData, float _warmupTime)
	{
	}

	public virtual void CancelReload(ItemActionData _actionData)
	{
	}

	public virtual void SwapAmmoType(EntityAlive _entity, int _ammoItemId = -1)
	{
	}

	/// <summary>
	/// Shows what the action does on every client (sounds, muzzle flash, ...).
	/// </summary>
	public virtual void ItemActionEffects(GameManager _gameManager, ItemActionData _actionData, int _firingState, Vector3 _startPos, Vector3 _direction)
	{
	}

	public virtual void UpdateNozzleParticlesPosAndRot(ItemActionData _actionData)
	{
	}
}
