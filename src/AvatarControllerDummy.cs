/*
 * The avatar controller of a model that is not drawn (a dedicated server): it animates nothing,
 * and only keeps attacks and uses reported as playing for as long as they would play.
 */
using UnityEngine;

/// <summary>
/// Keeps no animator. Apart from the attack and use timers and GetActiveModelRoot, every query
/// returns false or null and every other call does nothing.
/// </summary>
public class AvatarControllerDummy : MonoBehaviour, IAvatarController
{
	/// <summary>
	/// Same 0.3 seconds as AvatarBipedController, so timing checks behave alike with or without a
	/// drawn model.
	/// </summary>
	private const float AnimationPlayTime = 0.3f;

	private float timeAttackAnimationPlaying;

	private float timeUseAnimationPlaying;

	private Transform modelRoot;

	private void Update()
	{
		// Counts down every frame with no floor, so idle timers go negative; only the sign
		// matters, since the checks test for more than zero. Started at 0.3, at 60 frames per
		// second about 18 frames report playing.
		timeAttackAnimationPlaying -= Time.deltaTime;
		timeUseAnimationPlaying -= Time.deltaTime;
	}

	public void SwitchModelAndView(string _modelName, bool _bFPV, bool _bMale)
	{
		// Only the model root is kept, for GetActiveModelRoot; the model name, view and sex are
		// ignored.
		modelRoot = base.GetComponent<EModelBase>().GetModelTransform();
	}

	public bool IsAnimationAttackPlaying()
	{
		return timeAttackAnimationPlaying > 0f;
	}

	public void StartAnimationAttack()
	{
		timeAttackAnimationPlaying = AnimationPlayTime;
	}

	public bool IsAnimationUsePlaying()
	{
		return timeUseAnimationPlaying > 0f;
	}

	public void StartAnimationUse()
	{
		timeUseAnimationPlaying = AnimationPlayTime;
	}

	public bool IsAnimationSpecialAttackPlaying()
	{
		return false;
	}

	public void StartAnimationSpecialAttack()
	{
	}

	public bool IsAnimationSpecialAttack2Playing()
	{
		return false;
	}

	public void StartAnimationSpecialAttack2()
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

	public Texture2D GetTexture()
	{
		return null;
	}

	public void SetAlive()
	{
	}

	public void SetWalkingSpeed(float _f)
	{
	}

	public void SetDrunk(float _numBeers)
	{
	}

	public void SetMinibikeAnimation(string _animSuffix, bool _isPlaying)
	{
	}

	public void SetMinibikeAnimation(string _animSuffix, float _amount)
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

	public void SetVisible(bool _b)
	{
	}

	public void SetRagdollEnabled(bool _b)
	{
	}

	public void StartAnimationReloading()
	{
	}

	public void StartAnimationJumping()
	{
	}

	public void StartAnimationFiring()
	{
	}

	public void StartAnimationHit(EnumBodyPartHit _bodyPart, int _dir, int _hitDamage, bool _criticalHit, int _movementState, float random)
	{
	}

	public bool IsAnimationHitRunning()
	{
		// A hit is never reported as running, so anything waiting on it goes on at once.
		return false;
	}

	public void StartDeathAnimation(EnumBodyPartHit _bodyPart, int _movementState, float random)
	{
	}

	public void SetInRightHand(Transform _transform)
	{
	}

	public Transform GetRightHandTransform()
	{
		// Callers get no hand bone, and SetInRightHand leaves any item where it is.
		return null;
	}

	public Transform GetActiveModelRoot()
	{
		return modelRoot;
	}

	public void SetLookPosition(Vector3 _pos)
	{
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
}
