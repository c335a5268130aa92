/*
 * Animates a two-legged model through its Animator. SwitchModelAndView takes the entity's model
 * and its animator, then lets the subclass cache its states and bones. Every frame the
 * entity's movement goes to the animator (speeds, moving, on ground, walk type, idle time);
 * attacks, uses, hits, stuns, eating and death set their parameters when they start. An attack or
 * use is reported as playing while its timer runs, which the subclass counts down; a hit while its
 * parameter is set.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SwitchModelAndView must run before the first Update or LateUpdate, because both read
/// bipedTransform and anim without a null check. Subclasses supply assignStates and
/// setLayerWeights.
/// </summary>
public abstract class AvatarBipedController : MonoBehaviour, IAvatarController
{
	/// <summary>
	/// Seconds an attack or use is reported as playing. This class only sets the timers, so a
	/// subclass's Update has to count them down or they never end.
	/// </summary>
	protected const float AnimationPlayTime = 0.3f;

	protected Animator anim;

	protected Transform bipedTransform;

	protected EntityAlive entityLiving;

	/// <summary>
	/// Seconds without movement, attack, use, hit, harvest, jump or fire. It is reset to zero by
	/// each of these and sent to the animator as IdleTime every frame.
	/// </summary>
	protected float idleTime;

	protected AnimatorStateInfo currentBaseState;

	protected float timeAttackAnimationPlaying;

	protected float timeUseAnimationPlaying;

	/// <summary>
	/// Frames left before LateUpdate clears the matching animator parameter; each start sets it to
	/// 3.
	/// </summary>
	protected int weaponFireTicks;

	protected int useTicks;

	protected int hitTicks;

	/// <summary>
	/// The state hashes of the death animations; subclasses fill it in assignStates.
	/// </summary>
	protected HashSet<int> deathStates = new HashSet<int>();

	protected bool m_bVisible = true;

	protected bool bRagdoll;

	protected Transform head;

	protected Transform rightHand;

	/// <summary>
	/// Pitch and yaw of the head in degrees, applied in every LateUpdate by updateSpineRotation.
	/// </summary>
	protected float headNick;

	protected float headYaw;

	protected virtual void Awake()
	{
		// Needs an EntityAlive on the same object, since assignBodyParts and Update read
		// entityLiving.
		entityLiving = base.GetComponent<EntityAlive>();
	}

	/// <summary>
	/// The order matters. anim is found on the new model first, then states and bones are cached
	/// from it and layer weights set. Finally the stored visibility is reapplied so the new model's
	/// renderers match the last SetVisible.
	/// </summary>
	public virtual void SwitchModelAndView(string _modelName, bool _bFPV, bool _bMale)
	{
		bipedTransform = base.GetComponent<EModelBase>().GetModelTransform();
		anim = bipedTransform.GetComponentInChildren<Animator>();
		anim.SetBool("IsMale", _bMale);
		assignStates();
		assignBodyParts();
		setLayerWeights();
		SetVisible(m_bVisible);
	}

	protected virtual void assignStates()
	{
	}

	protected virtual void assignBodyParts()
	{
		// The head bone is looked up by a fixed name, the hand bone by a name the entity supplies;
		// updateSpineRotation checks head for null before using it.
		head = bipedTransform.FindInChilds("Bip001Head");
		rightHand = bipedTransform.FindInChilds(entityLiving.GetRightHandTransformName());
	}

	protected virtual void setLayerWeights()
	{
	}

	protected virtual void updateLayerStateInfo()
	{
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
	}

	/// <summary>
	/// Turns the head to the angles last given.
	/// </summary>
	protected virtual void updateSpineRotation()
	{
		if (head != null)
		{
			head.localRotation = Quaternion.Euler(headNick, headYaw, 0f);
		}
	}

	protected virtual void Update()
	{
		// An inactive model or a disabled animator, as with a ragdoll, gets no parameters this
		// frame, and idleTime stops growing.
		if (!bipedTransform.gameObject.activeInHierarchy || !anim.enabled)
		{
			return;
		}
		updateLayerStateInfo();
		setLayerWeights();
		float forward = entityLiving.speedForward;
		float strafe = entityLiving.speedStrafe;
		// Compares squared speed, so movement counts once the combined speed exceeds 0.01. For
		// example, forward 0.008 and strafe 0.005 give 0.000089, which is not moving.
		bool moving = forward * forward + strafe * strafe > 0.0001f;
		anim.SetFloat("Forward", forward);
		anim.SetFloat("Strafe", strafe);
		anim.SetBool("IsMoving", moving);
		anim.SetBool("IsOnGround", entityLiving.onGround);
		anim.SetInteger("WalkType", entityLiving.GetWalkType());
		// Restarts at zero whenever moving and otherwise grows by frame time, so two seconds after
		// stopping IdleTime is about 2.
		idleTime = moving ? 0f : idleTime + Time.deltaTime;
		anim.SetFloat("IdleTime", idleTime);
	}

	/// <summary>
	/// An attack, use or hit parameter stays set for three frames so the animator sees it.
	/// </summary>
	protected virtual void LateUpdate()
	{
		// Pre-decrement: a hit started before this LateUpdate has hitTicks 3, which reads 2, then
		// 1, then 0, so Hit is cleared in the third LateUpdate. Attack and Use follow the same
		// count.
		if (anim.GetInteger("Hit") != 0 && --hitTicks <= 0)
		{
			anim.SetInteger("Hit", 0);
		}
		if (anim.GetBool("Attack") && --weaponFireTicks <= 0)
		{
			anim.SetBool("Attack", false);
		}
		if (anim.GetBool("Use") && --useTicks <= 0)
		{
			anim.SetBool("Use", false);
		}
		// LateUpdate runs after the animator has posed the bones for the frame, so the head angles
		// set here override the animated head rotation.
		updateSpineRotation();
	}

	public Transform GetMeshTransform()
	{
		return bipedTransform;
	}

	public virtual bool IsAnimationAttackPlaying()
	{
		return timeAttackAnimationPlaying > 0f;
	}

	public virtual void StartAnimationAttack()
	{
		// Starting an attack while one plays resets the timer and frame count rather than queueing
		// a second one.
		idleTime = 0f;
		weaponFireTicks = 3;
		timeAttackAnimationPlaying = AnimationPlayTime;
		anim.SetBool("Attack", true);
	}

	public virtual bool IsAnimationUsePlaying()
	{
		return timeUseAnimationPlaying > 0f;
	}

	public virtual void StartAnimationUse()
	{
		idleTime = 0f;
		useTicks = 3;
		timeUseAnimationPlaying = AnimationPlayTime;
		anim.SetBool("Use", true);
	}

	public virtual bool IsAnimationSpecialAttackPlaying()
	{
		return false;
	}

	public virtual void StartAnimationSpecialAttack()
	{
	}

	public virtual bool IsAnimationSpecialAttack2Playing()
	{
		return false;
	}

	public virtual void StartAnimationSpecialAttack2()
	{
	}

	public virtual bool IsAnimationRagingPlaying()
	{
		return false;
	}

	public virtual void StartAnimationRaging()
	{
	}

	public virtual bool IsAnimationHarvestingPlaying()
	{
		return false;
	}

	public virtual void StartAnimationHarvesting()
	{
		idleTime = 0f;
		// A trigger is consumed by the animator itself, so IsAnimationHarvestingPlaying stays
		// false in this class.
		anim.SetTrigger("Harvest");
	}

	/// <summary>
	/// The main texture of the model's first renderer.
	/// </summary>
	public Texture2D GetTexture()
	{
		Renderer renderer = bipedTransform.GetComponentInChildren<Renderer>();
		// Null when there is no renderer, no shared material, or the main texture is not a
		// Texture2D.
		return (renderer != null && renderer.sharedMaterial != null) ? renderer.sharedMaterial.mainTexture as Texture2D : null;
	}

	public virtual void SetAlive()
	{
		// Undoes both SetRagdollEnabled(true), which disabled the animator, and
		// StartDeathAnimation, which set IsDead.
		anim.enabled = true;
		anim.SetBool("IsDead", false);
	}

	public void SetWalkingSpeed(float _f)
	{
		anim.SetFloat("WalkingSpeed", _f);
	}

	public void SetDrunk(float _numBeers)
	{
		anim.SetFloat("Drunk", _numBeers);
	}

	public void SetMinibikeAnimation(string _animSuffix, bool _isPlaying)
	{
		// The suffix is appended to "Minibike", so a suffix "Steer" drives the parameter
		// "MinibikeSteer".
		anim.SetBool("Minibike" + _animSuffix, _isPlaying);
	}

	public void SetMinibikeAnimation(string _animSuffix, float _amount)
	{
		anim.SetFloat("Minibike" + _animSuffix, _amount);
	}

	public void SetHeadAngles(float _nick, float _yaw)
	{
		headNick = _nick;
		headYaw = _yaw;
	}

	public void SetArmsAngles(float _rightArmAngle, float _leftArmAngle)
	{
		anim.SetFloat("RightArmAngle", _rightArmAngle);
		anim.SetFloat("LeftArmAngle", _leftArmAngle);
	}

	public void SetAiming(bool _bEnable)
	{
		anim.SetBool("IsAiming", _bEnable);
	}

	public void SetCrouching(bool _bEnable)
	{
		anim.SetBool("IsCrouching", _bEnable);
	}

	public virtual void SetVisible(bool _b)
	{
		m_bVisible = _b;
		// GetComponentsInChildren without arguments skips renderers under inactive objects, so
		// those keep their previous enabled state.
		foreach (Renderer renderer in bipedTransform.GetComponentsInChildren<Renderer>())
		{
			renderer.enabled = _b;
		}
	}

	/// <summary>
	/// A ragdoll is moved by physics, so the animator stops.
	/// </summary>
	public void SetRagdollEnabled(bool _b)
	{
		bRagdoll = _b;
		anim.enabled = !_b;
	}

	public virtual void StartAnimationReloading()
	{
		anim.SetTrigger("Reload");
	}

	public virtual void StartAnimationJumping()
	{
		idleTime = 0f;
		anim.SetTrigger("Jump");
	}

	public virtual void StartAnimationFiring()
	{
		idleTime = 0f;
		anim.SetTrigger("Fire");
	}

	public virtual void StartAnimationHit(EnumBodyPartHit _bodyPart, int _dir, int _hitDamage, bool _criticalHit, int _movementState, float random)
	{
		InternalStartAnimationHit(_bodyPart, _dir, _hitDamage, _criticalHit, _movementState, random);
	}

	/// <summary>
	/// Kept apart from the virtual StartAnimationHit so a subclass override can still set the
	/// shared hit parameters.
	/// </summary>
	protected void InternalStartAnimationHit(EnumBodyPartHit _bodyPart, int _dir, int _hitDamage, bool _criticalHit, int _movementState, float random)
	{
		idleTime = 0f;
		anim.SetInteger("HitBodyPart", (int)_bodyPart);
		anim.SetInteger("HitDirection", _dir);
		anim.SetInteger("HitDamage", _hitDamage);
		anim.SetBool("CriticalHit", _criticalHit);
		anim.SetInteger("MovementState", _movementState);
		anim.SetFloat("HitRandom", random);
		// From here IsAnimationHitRunning reports true until LateUpdate clears Hit three frames
		// later.
		anim.SetInteger("Hit", 1);
		hitTicks = 3;
	}

	public virtual bool IsAnimationHitRunning()
	{
		return anim.GetInteger("Hit") != 0;
	}

	public void StartDeathAnimation(EnumBodyPartHit _bodyPart, int _movementState, float random)
	{
		// Death sets no Hit, HitDirection or HitDamage, and IsDead stays set until SetAlive.
		anim.SetInteger("HitBodyPart", (int)_bodyPart);
		anim.SetInteger("MovementState", _movementState);
		anim.SetFloat("HitRandom", random);
		anim.SetBool("IsDead", true);
	}

	/// <summary>
	/// Parents the held item to the right hand bone.
	/// </summary>
	public void SetInRightHand(Transform _transform)
	{
		if (_transform == null || rightHand == null)
		{
			return;
		}
		// The item now follows the hand bone with zero local offset and rotation.
		_transform.parent = rightHand;
		_transform.localPosition = Vector3.zero;
		_transform.localRotation = Quaternion.identity;
	}

	public Transform GetRightHandTransform()
	{
		return rightHand;
	}

	public Transform GetActiveModelRoot()
	{
		return bipedTransform;
	}

	public virtual void SetLookPosition(Vector3 _pos)
	{
	}

	public virtual void RemoveLimb(EnumBodyPartHit _bodyPart, bool restoreState)
	{
	}

	public virtual void CrippleLimb(EnumBodyPartHit _bodyPart, bool restoreState)
	{
	}

	public virtual void TurnIntoCrawler(bool restoreState)
	{
	}

	public virtual void BeginStun(EnumEntityStunType stun, EnumBodyPartHit _bodyPart, bool _criticalHit, float random)
	{
		anim.SetInteger("HitBodyPart", (int)_bodyPart);
		anim.SetBool("CriticalHit", _criticalHit);
		anim.SetFloat("HitRandom", random);
		// EndStun writes 0 to StunType, while this writes the stun's enum value.
		anim.SetInteger("StunType", (int)stun);
	}

	public virtual void EndStun()
	{
		anim.SetInteger("StunType", 0);
	}

	public virtual void StartEating()
	{
		anim.SetBool("IsEating", true);
	}

	public virtual void StopEating()
	{
		anim.SetBool("IsEating", false);
	}

	public void PlayPlayerFPRevive()
	{
		anim.SetTrigger("Revive");
	}

	public void SetArchetypeStance(Archetype.StanceTypes stance)
	{
		anim.SetInteger("Stance", (int)stance);
	}
}
