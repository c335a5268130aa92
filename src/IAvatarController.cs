/*
 * Controls how an entity's avatar animates. It switches the model between first-person and
 * third-person view, starts actions such as attack, use, reload, fire, jump, eating and hit or
 * death reactions, and sets continuous state such as walking speed, head and arm angles, aiming,
 * crouching, drunkenness and ragdoll. Many actions come as an IsAnimation...Playing check with a
 * matching Start..., so callers can avoid restarting an action that is already running.
 */
using UnityEngine;

public interface IAvatarController
{
	void SwitchModelAndView(string _modelName, bool _bFPV, bool _bMale);

	bool IsAnimationAttackPlaying();

	void StartAnimationAttack();

	bool IsAnimationUsePlaying();

	void StartAnimationUse();

	bool IsAnimationSpecialAttackPlaying();

	void StartAnimationSpecialAttack();

	bool IsAnimationSpecialAttack2Playing();

	void StartAnimationSpecialAttack2();

	bool IsAnimationRagingPlaying();

	void StartAnimationRaging();

	bool IsAnimationHarvestingPlaying();

	void StartAnimationHarvesting();

	Texture2D GetTexture();

	void SetAlive();

	void SetWalkingSpeed(float _f);

	void SetDrunk(float _numBeers);

	/// <summary>
	/// There are two overloads: the bool form turns the suffixed minibike animation on or off, and
	/// the float form sets an amount for it.
	/// </summary>
	void SetMinibikeAnimation(string _animSuffix, bool _isPlaying);

	void SetMinibikeAnimation(string _animSuffix, float _amount);

	void SetHeadAngles(float _nick, float _yaw);

	void SetArmsAngles(float _rightArmAngle, float _leftArmAngle);

	void SetAiming(bool _bEnable);

	void SetCrouching(bool _bEnable);

	void SetVisible(bool _b);

	void SetRagdollEnabled(bool _b);

	void StartAnimationReloading();

	void StartAnimationJumping();

	void StartAnimationFiring();

	/// <summary>
	/// The random value is passed in by the caller rather than rolled here; StartDeathAnimation and
	/// BeginStun take the same kind of argument.
	/// </summary>
	void StartAnimationHit(EnumBodyPartHit _bodyPart, int _dir, int _hitDamage, bool _criticalHit, int _movementState, float random);

	bool IsAnimationHitRunning();

	void StartDeathAnimation(EnumBodyPartHit _bodyPart, int _movementState, float random);

	void SetInRightHand(Transform _transform);

	Transform GetRightHandTransform();

	Transform GetActiveModelRoot();

	void SetLookPosition(Vector3 _pos);

	/// <summary>
	/// restoreState is also taken by CrippleLimb and TurnIntoCrawler, so each of these can be
	/// applied either as a new event or to restore a saved state.
	/// </summary>
	void RemoveLimb(EnumBodyPartHit _bodyPart, bool restoreState);

	void CrippleLimb(EnumBodyPartHit _bodyPart, bool restoreState);

	void TurnIntoCrawler(bool restoreState);

	void BeginStun(EnumEntityStunType stun, EnumBodyPartHit _bodyPart, bool _criticalHit, float random);

	void EndStun();

	void StartEating();

	void StopEating();

	void PlayPlayerFPRevive();

	void SetArchetypeStance(Archetype.StanceTypes stance);
}
