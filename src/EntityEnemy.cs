/*
 * Shared base for hostile creatures. Their model starts hidden, and VisiblityCheck shows it only
 * after a short tick delay and within a squared view distance that grows while the viewer zooms.
 * Director investigation markers pass through m_pendingMarker with Reference and Release calls. A
 * creature gets an alert time when a non-distraction investigation ends, whether through a new
 * command or as noticed in OnUpdateLive. DamageEntity raises the damage multiplier for stunned
 * creatures or crouching attackers and tags the source, and ProcessDamageResponseLocal uses that
 * tag to notify the local player who landed the hit.
 */
using System.Collections;
using System.Diagnostics;
using System.Linq;
using UnityEngine;

public abstract class EntityEnemy : EntityAlive
{
	protected IAIDirectorMarker m_pendingMarker;

	private bool wasInvestigating;

	public bool IsHordeZombie;

	/// <summary>
	/// Counted down once per OnUpdateLive; until it reaches zero, VisiblityCheck keeps the model
	/// hidden.
	/// </summary>
	private int visibilityDelayTicks = 2;

	protected EntityEnemy()
	{
	}

	public override void Init(int _entityClass)
	{
		base.Init(_entityClass);
		this.emodel.SetVisible(false, false);
	}

	public override void InitFromPrefab(int _entityClass)
	{
		base.InitFromPrefab(_entityClass);
		this.emodel.SetVisible(false, false);
	}

	public override void VisiblityCheck(float _distanceSqr, bool _masterIsZooming)
	{
		bool isVisible;
		if (this.visibilityDelayTicks <= 0)
		{
			// These are squared distances, 120 units while zooming and 90 otherwise, so a creature
			// 100 units away shows only while the viewer zooms.
			int maxDistanceSqr = (_masterIsZooming ? 14400 : 8100);
			isVisible = _distanceSqr<maxDistanceSqr;
		}
		else
		{
			isVisible = false;
		}
		this.emodel.SetVisible(isVisible, false);
	}

	public override void PostInit()
	{
		base.PostInit();
		if (!this.isEntityRemote)
		{
			this.isFeral = this.world.aiDirector.BloodMoonComponent.BloodMoonActive;
		}
	}

	public override bool IsDrawMapIcon()
	{
		return false;
	}

	public override Vector3 GetMapIconScale()
	{
		return new Vector3(0.75f, 0.75f, 1f);
	}

	public override bool IsSavedToFile()
	{
		// Dynamically spawned creatures are not saved while alive; dead ones and other spawn
		// sources fall through to the base.
		if (this.GetSpawnerSource() == EnumSpawnerSource.Dynamic && !this.IsDead())
		{
			return false;
		}
		return base.IsSavedToFile();
	}

	protected override bool canDespawn()
	{
		// Horde creatures are kept while the world has no players at all.
		if (this.IsHordeZombie && !this.world.GetPlayers().Any<EntityPlayer>())
		{
			return false;
		}
		return base.canDespawn();
	}

	public override void OnUpdateLive()
	{
		base.OnUpdateLive();
		// True while a valid non-distraction marker is current. When it drops to false after being
		// true on the previous tick, the creature gets an alert time of 300.
		bool isInvestigating = (this.CurrentDirectorMarker == null || !this.CurrentDirectorMarker.Valid ? false : !this.CurrentDirectorMarker.IsDistraction);
		if (!isInvestigating && this.wasInvestigating)
		{
			this.SetAlertTime(300);
		}
		this.wasInvestigating = isInvestigating;
		if (this.visibilityDelayTicks > 0)
		{
			this.visibilityDelayTicks--;
		}
	}

	public override void DirectorCommandInvestigateMarker(IAIDirectorMarker marker)
	{
		// When a marker is already pending, the same marker again does nothing, and a different
		// one replaces it. The old marker is released and the new one referenced; if the new one
		// is null and the old was not a distraction, an alert time is set instead.
		if (this.m_pendingMarker != null)
		{
			if (this.m_pendingMarker != marker)
			{
				bool isDistraction = this.m_pendingMarker.IsDistraction;
				bool released = this.m_pendingMarker.Release();
				this.m_pendingMarker = marker;
				if (this.m_pendingMarker != null)
				{
					this.m_pendingMarker.Reference();
					return;
				}
				else if (!isDistraction)
				{
					this.SetAlertTime(300);
					return;
				}
				else
				{
					return;
				}
			}
		}
		else
		{
			// With nothing pending, a null marker clears the current one, storing its position as
			// LastTargetPos and alerting unless it was a distraction. A non-null marker is
			// referenced, applied at once and released again, which leaves nothing pending.
			this.m_pendingMarker = marker;
			if (this.m_pendingMarker == null)
			{
				if (this.CurrentDirectorMarker == null)
				{
					return;
				}
				if (!this.CurrentDirectorMarker.IsDistraction)
				{
					this.SetAlertTime(300);
				}
				this.LastTargetPos = this.CurrentDirectorMarker.Position;
				this.SetDirectorMarker(null);
			}
			else
			{
				this.m_pendingMarker.Reference();
				this.SetDirectorMarker(this.m_pendingMarker);
				bool released = this.m_pendingMarker.Release();
				this.m_pendingMarker = null;
				return;
			}
		}
	}

	[DebuggerHidden]
	protected IEnumerator DelayedSetPendingDirectorMarker()
	{
		// Waits a random 0 to 1 seconds, then applies any pending marker and drops its reference,
		// or clears the marker if none is pending. The world check skips this once the entity has
		// no world.
		yield return new WaitForSeconds(UnityEngine.Random.value);
		if (this.world != null)
		{
			if (this.m_pendingMarker != null)
			{
				this.SetDirectorMarker(this.m_pendingMarker);
				this.m_pendingMarker.Release();
				this.m_pendingMarker = null;
			}
			else
			{
				this.SetDirectorMarker(null);
			}
		}
	}

	protected override bool isRadiationSensitive()
	{
		return false;
	}

	protected override bool isDetailedHeadBodyColliders()
	{
		return true;
	}

	protected override void OnEntityTargeted(EntityAlive target)
	{
		base.OnEntityTargeted(target);
		// Only the owning side reports an attack intent, and never for dynamically spawned
		// creatures.
		if (!this.isEntityRemote && this.GetSpawnerSource() != EnumSpawnerSource.Dynamic && target is EntityPlayer)
		{
			this.world.aiDirector.NotifyIntentToAttack(this, target as EntityPlayer);
		}
	}

	public override int DamageEntity(DamageSource _damageSource, int _strength, bool _criticalHit, float _impulseScale)
	{
		if (!this.IsDead())
		{
			// Stun bonus: a kneeling creature takes a multiplier of 2 and a prone one a multiplier
			// of 3.
			EnumEntityStunType currentStun = this.bodyDamage.CurrentStun;
			if (currentStun == EnumEntityStunType.Kneel)
			{
				_damageSource.DamageMultiplier = 2f;
				_damageSource.BonusDamageType = EnumDamageBonusType.Stun;
			}
			else if (currentStun == EnumEntityStunType.Prone)
			{
				_damageSource.DamageMultiplier = 3f;
				_damageSource.BonusDamageType = EnumDamageBonusType.Stun;
			}
		}
		// The sneak bonus applies only to an unalerted, live creature with no attack target and no
		// stun bonus already set. The attacker must be known, crouching and hitting with a bullet
		// or melee.
		if (!this.IsAlert && !this.IsDead() && _damageSource.BonusDamageType == EnumDamageBonusType.None && this.GetAttackTarget() == null && _damageSource.getEntityId() != -1)
		{
			EntityAlive entity = this.world.GetEntity(_damageSource.getEntityId()) as EntityAlive;
			if (entity != null && entity.IsCrouching && (_damageSource.GetName() == EnumDamageSourceType.Bullet || _damageSource.GetName() == EnumDamageSourceType.Melee))
			{
				_damageSource.DamageMultiplier = Constants.cSneakDamageMultiplier;
				_damageSource.BonusDamageType = EnumDamageBonusType.Sneak;
			}
		}
		return base.DamageEntity(_damageSource, _strength, _criticalHit, _impulseScale);
	}

	public override void ProcessDamageResponseLocal(DamageResponse _dmResponse)
	{
		// Only the local player who landed a bonus hit is notified, and the stun multiplier is
		// passed as an int, so 2 or 3.
		if (_dmResponse.Source.BonusDamageType != EnumDamageBonusType.None)
		{
			EntityPlayerLocal localPlayer = this.world.GetLocalPlayer();
			if (localPlayer != null && localPlayer.entityId == _dmResponse.Source.getEntityId())
			{
				EnumDamageBonusType bonusDamageType = _dmResponse.Source.BonusDamageType;
				if (bonusDamageType == EnumDamageBonusType.Sneak)
				{
					localPlayer.NotifySneakDamage();
				}
				else if (bonusDamageType == EnumDamageBonusType.Stun)
				{
					localPlayer.NotifyDamageMultiplier((int)_dmResponse.Source.DamageMultiplier);
				}
			}
		}
		base.ProcessDamageResponseLocal(_dmResponse);
	}

	protected override bool isGameMessageOnDeath()
	{
		return false;
	}
}
