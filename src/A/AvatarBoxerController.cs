/*
 * Drives legacy Animation clips on the arms model of an EntityAlive. Awake finds the model under
 * "meshes_arms/mesh", speeds up the punch clips and starts the idle loop. Each Update counts down
 * the attack timer. Then, while the arms are visible and the four required clips exist, it plays
 * the death clip once when the entity dies; otherwise, when no tracked clip is enabled, it
 * estimates horizontal speed from the entity's movement and picks idle, Punch_D or BoxerPunch_A,
 * scaling clip speed by that estimate. StartAnimationAttack and StartAnimationJumping play clips
 * directly until death has played, and SetVisible controls the flag that gates Update.
 */
using UnityEngine;

namespace A
{
	internal class AvatarBoxerController : MonoBehaviour, IAvatarController
	{
		/// <summary>
		/// Requires a "meshes_arms" child whose "mesh" child has at least one child; that first
		/// grandchild becomes modelRoot and must carry an Animation component.
		/// </summary>
		protected void Awake()
		{
			this.entity = base.transform.gameObject.GetComponent<EntityAlive>();
			this.armsTransform = base.transform.Find("meshes_arms");
			this.modelRoot = this.armsTransform.Find("mesh").GetChild(0);
			// Each clip is looked up by name and only touched when present, so a model missing any
			// of these clips still initialises.
			if (this.modelRoot.GetComponent<Animation>()["BoxerPunch_A"] != null)
			{
				this.modelRoot.GetComponent<Animation>()["BoxerPunch_A"].speed = 1.8f;
			}
			if (this.modelRoot.GetComponent<Animation>()["Punch_D"] != null)
			{
				this.modelRoot.GetComponent<Animation>()["Punch_D"].speed = 1.8f;
			}
			if (this.modelRoot.GetComponent<Animation>()["BoxerIdle"] != null)
			{
				this.modelRoot.GetComponent<Animation>().Play("BoxerIdle");
				this.modelRoot.GetComponent<Animation>()["BoxerIdle"].speed = 0.3f;
			}
		}

		public void SwitchModelAndView(string _modelName, bool _bFPV, bool _bMale)
		{
		}

		public void SetMoving(bool _b)
		{
			// While isMoving is true, Update never falls back to idle, even when the measured
			// speed is near zero.
			this.isMoving = _b;
		}

		public Texture2D IS(Texture2D _texture, bool _b)
		{
			return null;
		}

		public Texture2D GetTexture()
		{
			return null;
		}

		public void SetInRightHand(Transform _transform)
		{
		}

		public void BN(bool _b)
		{
		}

		public bool IsAnimationAttackPlaying()
		{
			// Stays true for 0.3 seconds after StartAnimationAttack, because Update subtracts
			// Time.deltaTime from the timer each frame.
			return this.timeAttackAnimationPlaying > 0f;
		}

		public void StartAnimationAttack()
		{
			// After the death clip has started, no punch is played, but the attack timer is still
			// set below.
			if (!this.deathPlayed && this.modelRoot.GetComponent<Animation>()["BoxerPunch_A"] != null)
			{
				this.modelRoot.GetComponent<Animation>().Play("BoxerPunch_A");
			}
			this.timeAttackAnimationPlaying = 0.3f;
		}

		public bool IsAnimationSpecialAttackPlaying()
		{
			return false;
		}

		public void StartAnimationSpecialAttack()
		{
		}

		public virtual bool IsAnimationSpecialAttack2Playing()
		{
			return false;
		}

		public virtual void StartAnimationSpecialAttack2()
		{
		}

		public bool IsAnimationRagingPlaying()
		{
			return false;
		}

		public void StartAnimationRaging()
		{
		}

		public bool IsAnimationHarvestingPlaying()
		{
			return false;
		}

		public void StartAnimationHarvesting()
		{
		}

		public Transform CN()
		{
			return null;
		}

		public Transform GetRightHandTransform()
		{
			return null;
		}

		public bool IsAnimationUsePlaying()
		{
			return false;
		}

		public void StartAnimationUse()
		{
		}

		public void SetLookPosition(Vector3 _pos)
		{
		}

		public void SetRagdollEnabled(bool _b)
		{
		}

		public void StartAnimationFiring()
		{
		}

		public void StartAnimationReloading()
		{
		}

		public void StartAnimationHit(EnumBodyPartHit _bodyPart, int _dir, int _hitDamage, bool _criticalHit, int _movementState, float random)
		{
		}

		public bool IsAnimationHitRunning()
		{
			return false;
		}

		public void StartAnimationJumping()
		{
			// Like the attack, the jump clip is refused once the death clip has played.
			if (!this.deathPlayed && this.modelRoot.GetComponent<Animation>()["BoxerJump"] != null)
			{
				this.modelRoot.GetComponent<Animation>().Play("BoxerJump");
			}
		}

		public void SetAlive()
		{
		}

		public void StartDeathAnimation(EnumBodyPartHit _bodyPart, int _movementState, float random)
		{
		}

		public void SetVisible(bool _b)
		{
			// Checks the real activeSelf as well as the cached flag, so the object is resynced if
			// it was toggled elsewhere.
			if (_b != this.isVisible || _b != this.armsTransform.gameObject.activeSelf)
			{
				this.isVisible = _b;
				this.armsTransform.gameObject.SetActive(_b);
			}
		}

		public void SetWalkingSpeed(float _f)
		{
		}

		public void SetHeadAngles(float _nick, float _yaw)
		{
		}

		public void SetArmsAngles(float _rightArmAngle, float _leftArmAngle)
		{
		}

		public void SetAiming(bool _bEnable)
		{
		}

		public void SetCrouching(bool _bEnable)
		{
		}

		public void PN(bool _b)
		{
		}

		public void SetDrunk(float _numBeers)
		{
		}

		public virtual void SetMinibikeAnimation(string _anim, float _amount)
		{
		}

		public virtual void SetMinibikeAnimation(string _anim, bool _isPlaying)
		{
		}

		protected void Update()
		{
			// The countdown runs before the visibility check, so an attack still expires while the
			// arms are hidden.
			if (this.timeAttackAnimationPlaying > 0f)
			{
				this.timeAttackAnimationPlaying -= Time.deltaTime;
			}
			if (!this.isVisible)
			{
				return;
			}
			// If any of these four clips is missing, Update changes nothing, and this includes the
			// death handling.
			if (this.modelRoot.GetComponent<Animation>()["BoxerPunch_A"] == null || this.modelRoot.GetComponent<Animation>()["BoxerPunch_A_death"] == null || this.modelRoot.GetComponent<Animation>()["BoxerIdle"] == null || this.modelRoot.GetComponent<Animation>()["BoxerJump"] == null)
			{
				return;
			}
			if (this.entity != null && this.entity.IsDead() && !this.deathPlayed)
			{
				// deathPlayed latches here; Stop clears any running clip before the death clip
				// plays, and nothing in this class clears the flag again.
				this.deathPlayed = true;
				this.modelRoot.GetComponent<Animation>().Stop();
				this.modelRoot.GetComponent<Animation>().Play("BoxerPunch_A_death");
			}
			if (!this.deathPlayed)
			{
				// A new locomotion clip is chosen only when none of the tracked clips is enabled;
				// Punch_D is optional and counts only if it exists.
				if (!this.modelRoot.GetComponent<Animation>()["BoxerPunch_A"].enabled && !this.modelRoot.GetComponent<Animation>()["BoxerPunch_A_death"].enabled && (this.modelRoot.GetComponent<Animation>()["Punch_D"] == null || !this.modelRoot.GetComponent<Animation>()["Punch_D"].enabled) && !this.modelRoot.GetComponent<Animation>()["BoxerIdle"].enabled && !this.modelRoot.GetComponent<Animation>()["BoxerJump"].enabled)
				{
					float speedX = 0f;
					float speedZ = 0f;
					float speed = this.lastSpeed;
					if (this.entity != null)
					{
						// Horizontal movement since lastTickPos[0], scaled by 6: a 0.5 step in x
						// with no z change gives speedX 3, so speed becomes 3.
						speedX = Mathf.Abs(this.entity.position.x - this.entity.lastTickPos[0].x) * 6f;
						speedZ = Mathf.Abs(this.entity.position.z - this.entity.lastTickPos[0].z) * 6f;
					}
					if (this.entity != null)
					{
						if (!this.entity.isEntityRemote)
						{
							// For a local entity, speed is recomputed only when a component
							// changed by more than 0.01; otherwise the stored lastSpeed is reused.
							if (Mathf.Abs(speedX - this.lastSpeedX) > 0.01f || Mathf.Abs(speedZ - this.lastSpeedZ) > 0.01f)
							{
								speed = Mathf.Sqrt(speedX * speedX + speedZ * speedZ);
								this.lastSpeedX = speedX;
								this.lastSpeedZ = speedZ;
								this.lastSpeed = speed;
							}
						}
						else if (speedX > this.lastSpeedX || speedZ > this.lastSpeedZ)
						{
							// For a remote entity, speed rises as soon as either component exceeds
							// its stored value, and otherwise decays, which smooths uneven
							// position updates.
							speed = Mathf.Sqrt(speedX * speedX + speedZ * speedZ);
							this.lastSpeedX = speedX;
							this.lastSpeedZ = speedZ;
							this.lastSpeed = speed;
						}
						else
						{
							// The decay applies after the local speed was read, so a lastSpeed of
							// 1 falls to about 0.047 after 29 frames without an increase.
							this.lastSpeedX *= 0.9f;
							this.lastSpeedZ *= 0.9f;
							this.lastSpeed *= 0.9f;
						}
					}
					// At 0.05 or below, with isMoving false, the idle loop is played and the punch
					// clips are left alone.
					if (this.entity != null && !this.isMoving && speed <= 0.05f)
					{
						if (!this.modelRoot.GetComponent<Animation>()["BoxerIdle"].enabled)
						{
							this.modelRoot.GetComponent<Animation>().Play("BoxerIdle");
						}
						return;
					}
					if (this.entity != null)
					{
						// Running or approaching an enemy uses Punch_D at speed × 1.6; otherwise
						// BoxerPunch_A runs at speed × 3, so a speed of 3 gives 4.8 or 9.
						if ((this.entity.MovementRunning || this.entity.ApproachingEnemy) && this.modelRoot.GetComponent<Animation>()["Punch_D"] != null)
						{
							if (!this.modelRoot.GetComponent<Animation>()["Punch_D"].enabled)
							{
								this.modelRoot.GetComponent<Animation>().Play("Punch_D");
							}
							this.modelRoot.GetComponent<Animation>()["Punch_D"].speed = speed * 1.6f;
						}
						else
						{
							if (!this.modelRoot.GetComponent<Animation>()["BoxerPunch_A"].enabled)
							{
								this.modelRoot.GetComponent<Animation>().Play("BoxerPunch_A");
							}
							this.modelRoot.GetComponent<Animation>()["BoxerPunch_A"].speed = speed * 3f;
						}
						if (this.movementTimer <= 0f)
						{
							this.movementTimer = 0.3f;
						}
					}
				}
			}
		}

		public Transform GetActiveModelRoot()
		{
			// This is the transform found in Awake, the one that holds the Animation component.
			return this.modelRoot;
		}

		public void RemoveLimb(EnumBodyPartHit _bodyPart, bool restoreState)
		{
		}

		public void CrippleLimb(EnumBodyPartHit _bodyPart, bool restoreState)
		{
		}

		public void TurnIntoCrawler(bool restoreState)
		{
		}

		public void BeginStun(EnumEntityStunType stun, EnumBodyPartHit _bodyPart, bool _criticalHit, float random)
		{
		}

		public void EndStun()
		{
		}

		public void StartEating()
		{
		}

		public void StopEating()
		{
		}

		public void PlayPlayerFPRevive()
		{
		}

		public void SetArchetypeStance(Archetype.StanceTypes stance)
		{
		}

		private EntityAlive entity;

		private bool isVisible;

		private bool deathPlayed;

		private bool isMoving;

		private Transform modelRoot;

		private Transform armsTransform;

		/// <summary>
		/// The last horizontal speed components, kept between frames for the change and decay
		/// checks in Update.
		/// </summary>
		private float lastSpeedX;

		private float lastSpeedZ;

		/// <summary>
		/// The smoothed speed that Update reuses when no new value is computed.
		/// </summary>
		private float lastSpeed;

		private float movementTimer;

		/// <summary>
		/// Seconds left in the attack window; it becomes positive only through
		/// StartAnimationAttack.
		/// </summary>
		protected float timeAttackAnimationPlaying;
	}
}
