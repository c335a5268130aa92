/*
 * Animates a zombie body through a four-layer Unity Animator. assignBodyParts caches the bone and
 * gore-anchor transforms that RemoveLimb later scales away and decorates with gore prefabs. The
 * per-arm flags set in RemoveLimb decide which attack StartAnimationAttack picks. TurnIntoCrawler
 * records crawlerTime and sets suppressPainLayer, which StartAnimationHit, LateUpdate and
 * setLayerWeights use to hold off hit reactions and mute layer 2 for two seconds. Stun and eating
 * methods only set animator parameters and triggers.
 */
using System;
using UnityEngine;

public class AvatarZombie01Controller : AvatarZombieController
{
	protected bool isCrippled;

	/// <summary>
	/// Set once by TurnIntoCrawler and never cleared here; crawlerTime holds the Time.time of that
	/// change.
	/// </summary>
	protected bool isCrawler;

	protected bool visInit;

	/// <summary>
	/// While true, setLayerWeights gives layer 2 zero weight.
	/// </summary>
	protected bool suppressPainLayer;

	protected float crawlerTime;

	protected bool headDismembered;

	protected bool leftUpperArmDismembered;

	protected bool leftLowerArmDismembered;

	protected bool rightUpperArmDismembered;

	protected bool rightLowerArmDismembered;

	protected bool leftUpperLegDismembered;

	protected bool leftLowerLegDismembered;

	protected bool rightUpperLegDismembered;

	protected bool rightLowerLegDismembered;

	protected Transform neck;

	protected Transform leftUpperArm;

	protected Transform leftLowerArm;

	protected Transform rightLowerArm;

	protected Transform rightUpperArm;

	protected Transform leftUpperLeg;

	protected Transform leftLowerLeg;

	protected Transform rightLowerLeg;

	protected Transform rightUpperLeg;

	protected Transform neckGore;

	protected Transform leftUpperArmGore;

	protected Transform leftLowerArmGore;

	protected Transform rightUpperArmGore;

	protected Transform rightLowerArmGore;

	protected Transform leftUpperLegGore;

	protected Transform leftLowerLegGore;

	protected Transform rightLowerLegGore;

	protected Transform rightUpperLegGore;

	private bool isEating;

	/// <summary>
	/// Losing either segment of an arm counts as losing the whole arm.
	/// </summary>
	private bool isRightArmDismembered
	{
		get
		{
			return rightUpperArmDismembered || rightLowerArmDismembered;
		}
	}

	private bool isLeftArmDismembered
	{
		get
		{
			return leftUpperArmDismembered || leftLowerArmDismembered;
		}
	}

	/// <summary>
	/// Bones are found by name and gore anchors by tag. This must run before RemoveLimb, which
	/// dereferences the bone transforms.
	/// </summary>
	protected override void assignBodyParts()
	{
		head = bipedTransform.FindInChilds(StringCipher.Get(90536));
		neck = bipedTransform.FindInChilds(StringCipher.Get(90527));
		rightHand = bipedTransform.FindInChilds(entityLiving.GetRightHandTransformName());
		leftUpperLeg = bipedTransform.FindInChilds(StringCipher.Get(90611));
		leftLowerLeg = bipedTransform.FindInChilds(StringCipher.Get(90630));
		rightUpperLeg = bipedTransform.FindInChilds(StringCipher.Get(90645));
		rightLowerLeg = bipedTransform.FindInChilds(StringCipher.Get(90666));
		leftUpperArm = bipedTransform.FindInChilds(StringCipher.Get(90683));
		leftLowerArm = bipedTransform.FindInChilds(StringCipher.Get(90698));
		rightUpperArm = bipedTransform.FindInChilds(StringCipher.Get(90721));
		rightLowerArm = bipedTransform.FindInChilds(StringCipher.Get(90738));
		neckGore = bipedTransform.FindTagInChilds(StringCipher.Get(90763));
		leftUpperArmGore = bipedTransform.FindTagInChilds(StringCipher.Get(90784));
		leftLowerArmGore = bipedTransform.FindTagInChilds(StringCipher.Get(90821));
		rightUpperArmGore = bipedTransform.FindTagInChilds(StringCipher.Get(90858));
		rightLowerArmGore = bipedTransform.FindTagInChilds(StringCipher.Get(90897));
		leftUpperLegGore = bipedTransform.FindTagInChilds(StringCipher.Get(90936));
		leftLowerLegGore = bipedTransform.FindTagInChilds(StringCipher.Get(90973));
		rightUpperLegGore = bipedTransform.FindTagInChilds(StringCipher.Get(91010));
		rightLowerLegGore = bipedTransform.FindTagInChilds(StringCipher.Get(91049));
	}

	/// <summary>
	/// Left empty so the zombie never turns its spine.
	/// </summary>
	protected override void updateSpineRotation()
	{
	}

	protected override bool isAllowLookPosition()
	{
		return false;
	}

	/// <summary>
	/// The suppression flag can only turn off: it stays set while layer 2 is in transition or its
	/// current state hash is nonzero. Layer 2 also drops to zero weight during any stun.
	/// </summary>
	protected override void setLayerWeights()
	{
		suppressPainLayer = suppressPainLayer && (anim.IsInTransition(2) || currentFullBodyOverlayLayer.fullPathHash != 0);
		anim.SetLayerWeight(1, 1f);
		anim.SetLayerWeight(2, suppressPainLayer ? 0 : (entityLiving.bodyDamage.CurrentStun == EnumEntityStunType.None) ? 1 : 0);
		anim.SetLayerWeight(3, 1f);
	}

	/// <summary>
	/// Layers 0 to 3 map to base, override, full-body overlay and additive, in that order.
	/// </summary>
	protected override void updateLayerStateInfo()
	{
		currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
		currentOverrideLayer = anim.GetCurrentAnimatorStateInfo(1);
		currentFullBodyOverlayLayer = anim.GetCurrentAnimatorStateInfo(2);
		currentAdditiveLayer = anim.GetCurrentAnimatorStateInfo(3);
	}

	public override void StartAnimationHit(EnumBodyPartHit _bodyPart, int _dir, int _hitDamage, bool _criticalHit, int _movementState, float random)
	{
		// A crawler skips hit reactions for two seconds after crawling starts. With crawlerTime at
		// 10.0, a hit at 11.5 gives 1.5 and is skipped, while a hit at 12.1 plays. Look position
		// is blocked either way.
		if (!isCrawler || Time.time - crawlerTime > 2f)
		{
			InternalStartAnimationHit(_bodyPart.LowerToUpperLimb(), _dir, _hitDamage, _criticalHit, _movementState, random);
		}
		bBlockLookPosition = true;
	}

	public override void StartAnimationAttack()
	{
		// If the biped is inactive, the method returns before any attack state is touched.
		if (!bipedTransform.gameObject.activeInHierarchy)
		{
			return;
		}
		idleTime = 0f;
		weaponFireTicks = 3;
		timeAttackAnimationPlaying = AnimationPlayTime;
		// The branches run in this order: both arms intact, then only the left intact, then only
		// the right intact, then no arms.
		if (!isRightArmDismembered && !isLeftArmDismembered)
		{
			if (entityLiving.IsBreakingDoors)
			{
				anim.SetInteger(StringCipher.Get(91088), 4);
			}
			else
			{
				// The integer overload of Random.Range excludes its upper bound, so this yields 1
				// or 2.
				anim.SetInteger(StringCipher.Get(91088), UnityEngine.Random.Range(1, 3));
			}
		}
		else if (!isLeftArmDismembered)
		{
			// Reached only when the right arm is gone: value 5 for breaking doors, otherwise 1.
			if (entityLiving.IsBreakingDoors)
			{
				anim.SetInteger(StringCipher.Get(91088), 5);
			}
			else
			{
				anim.SetInteger(StringCipher.Get(91088), 1);
			}
		}
		else if (!isRightArmDismembered)
		{
			// Reached only when the left arm is gone: value 4 for breaking doors, otherwise 2.
			if (entityLiving.IsBreakingDoors)
			{
				anim.SetInteger(StringCipher.Get(91088), 4);
			}
			else
			{
				anim.SetInteger(StringCipher.Get(91088), 2);
			}
		}
		else
		{
			// With both arms gone, value 3 is used whether or not doors are being broken.
			anim.SetInteger(StringCipher.Get(91088), 3);
		}
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
		// Ends the pain-layer suppression two seconds after crawling starts, even if the animator
		// is still transitioning.
		if (isCrawler && Time.time - crawlerTime > 2f)
		{
			suppressPainLayer = false;
		}
	}

	public override void SetVisible(bool _b)
	{
		// Runs when visibility changes or while visInit is false. m_bVisible is updated even if no
		// mesh transform is found.
		if (m_bVisible != _b || !visInit)
		{
			m_bVisible = _b;
			Transform meshTransform = GetMeshTransform();
			if (meshTransform != null)
			{
				Renderer[] componentsInChildren = meshTransform.GetComponentsInChildren<Renderer>();
				foreach (Renderer renderer in componentsInChildren)
				{
					renderer.enabled = _b;
				}
			}
		}
	}

	/// <summary>
	/// Does nothing when the anchor is null, for example when no child carries the tag. The gore is
	/// placed at the anchor's origin, takes the anchor's local scale, and receives restoreState if
	/// it has a GorePrefab.
	/// </summary>
	protected void SpawnLimbGore(Transform parent, string path, bool restoreState)
	{
		if (parent != null)
		{
			GameObject prefab = Resources.Load(path) as GameObject;
			GameObject gore = UnityEngine.Object.Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
			gore.transform.parent = parent;
			gore.transform.localPosition = Vector3.zero;
			gore.transform.localRotation = Quaternion.identity;
			gore.transform.localScale = parent.localScale;
			GorePrefab gorePrefab = gore.GetComponent<GorePrefab>();
			if (gorePrefab != null)
			{
				gorePrefab.restoreState = restoreState;
			}
		}
	}

	/// <summary>
	/// Each part is removed at most once, so repeated hits spawn no extra gore. A zero scale on a
	/// bone also hides everything parented under it. Left and right sides share the same prefab
	/// ids, and body parts not listed here are ignored.
	/// </summary>
	public override void RemoveLimb(EnumBodyPartHit _bodyPart, bool restoreState)
	{
		switch (_bodyPart)
		{
		case EnumBodyPartHit.Head:
			if (!headDismembered)
			{
				headDismembered = true;
				neck.localScale = Vector3.zero;
				SpawnLimbGore(neckGore, StringCipher.Get(91113), restoreState);
			}
			break;
		case EnumBodyPartHit.LeftUpperLeg:
			if (!leftUpperLegDismembered)
			{
				leftUpperLegDismembered = true;
				leftUpperLeg.localScale = Vector3.zero;
				SpawnLimbGore(leftUpperLegGore, StringCipher.Get(91146), restoreState);
			}
			break;
		case EnumBodyPartHit.LeftLowerLeg:
			if (!leftLowerLegDismembered)
			{
				leftLowerLegDismembered = true;
				leftLowerLeg.localScale = Vector3.zero;
				SpawnLimbGore(leftLowerLegGore, StringCipher.Get(91187), restoreState);
			}
			break;
		case EnumBodyPartHit.RightUpperLeg:
			if (!rightUpperLegDismembered)
			{
				rightUpperLegDismembered = true;
				rightUpperLeg.localScale = Vector3.zero;
				SpawnLimbGore(rightUpperLegGore, StringCipher.Get(91146), restoreState);
			}
			break;
		case EnumBodyPartHit.RightLowerLeg:
			if (!rightLowerLegDismembered)
			{
				rightLowerLegDismembered = true;
				rightLowerLeg.localScale = Vector3.zero;
				SpawnLimbGore(rightLowerLegGore, StringCipher.Get(91187), restoreState);
			}
			break;
		case EnumBodyPartHit.LeftUpperArm:
			if (!leftUpperArmDismembered)
			{
				leftUpperArmDismembered = true;
				leftUpperArm.localScale = Vector3.zero;
				SpawnLimbGore(leftUpperArmGore, StringCipher.Get(91228), restoreState);
			}
			break;
		case EnumBodyPartHit.LeftLowerArm:
			if (!leftLowerArmDismembered)
			{
				leftLowerArmDismembered = true;
				leftLowerArm.localScale = Vector3.zero;
				SpawnLimbGore(leftLowerArmGore, StringCipher.Get(91269), restoreState);
			}
			break;
		case EnumBodyPartHit.RightUpperArm:
			if (!rightUpperArmDismembered)
			{
				rightUpperArmDismembered = true;
				rightUpperArm.localScale = Vector3.zero;
				SpawnLimbGore(rightUpperArmGore, StringCipher.Get(91228), restoreState);
			}
			break;
		case EnumBodyPartHit.RightLowerArm:
			if (!rightLowerArmDismembered)
			{
				rightLowerArmDismembered = true;
				rightLowerArm.localScale = Vector3.zero;
				SpawnLimbGore(rightLowerArmGore, StringCipher.Get(91269), restoreState);
			}
			break;
		}
	}

	public override void TurnIntoCrawler(bool restoreState)
	{
		// Does nothing if the zombie is already a crawler or its walk type is already 4.
		if (!isCrawler && entityLiving.GetWalkType() != 4)
		{
			isCrawler = true;
			anim.SetInteger(StringCipher.Get(85916), 4);
			anim.SetTrigger(StringCipher.Get(91310));
			// Clears the same body-part and critical-hit parameters that BeginStun sets.
			anim.SetInteger(StringCipher.Get(90284), 0);
			anim.SetBool(StringCipher.Get(90336), false);
			bBlockLookPosition = false;
			crawlerTime = Time.time;
			bBlockLookPosition = false;
			suppressPainLayer = true;
		}
	}

	public override void CrippleLimb(EnumBodyPartHit _bodyPart, bool restoreState)
	{
		// Only legs cripple, and only once. A walk type of 5 or 4 already in place is left alone.
		if (_bodyPart.IsLeg() && !isCrippled && entityLiving.GetWalkType() != 5 && entityLiving.GetWalkType() != 4)
		{
			isCrippled = true;
			anim.SetInteger(StringCipher.Get(85916), 5);
			anim.SetTrigger(StringCipher.Get(91351));
		}
	}

	public override void BeginStun(EnumEntityStunType stun, EnumBodyPartHit _bodyPart, bool _criticalHit, float random)
	{
		// The body part and stun type go to the animator as their enum integer values. EndStun
		// later zeroes these parameters.
		anim.SetInteger(StringCipher.Get(90284), (int)_bodyPart);
		anim.SetBool(StringCipher.Get(90336), _criticalHit);
		anim.SetFloat(StringCipher.Get(90307), random);
		anim.SetInteger(StringCipher.Get(91384), (int)stun);
		anim.SetTrigger(StringCipher.Get(91401));
	}

	public override void EndStun()
	{
		anim.SetInteger(StringCipher.Get(90284), 0);
		anim.SetBool(StringCipher.Get(90336), false);
		anim.SetInteger(StringCipher.Get(91384), 0);
		anim.SetTrigger(StringCipher.Get(91434));
	}

	public override void StartEating()
	{
		if (!isEating)
		{
			// Zeroes the same integer parameter that StartAnimationAttack sets. The isEating guard
			// keeps the trigger from firing twice.
			anim.SetInteger(StringCipher.Get(91088), 0);
			anim.SetTrigger(StringCipher.Get(91463));
			isEating = true;
		}
	}

	public override void StopEating()
	{
		if (isEating)
		{
			// Like StartEating, this fires only on a state change and also zeroes the attack
			// parameter.
			anim.SetInteger(StringCipher.Get(91088), 0);
			anim.SetTrigger(StringCipher.Get(91492));
			isEating = false;
		}
	}
}
