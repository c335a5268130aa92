/*
 * An entity's model: it builds the model from the entity class under the entity's "Model" child,
 * adds the class's avatar controller, switches between first- and third-person view, finds the
 * head, hand and hit transforms, shows or hides the model, and on death plays the death animation
 * or turns the ragdoll on. The entity class names the avatar controller in its "AvatarController"
 * property.
 */
using System;
using UnityEngine;

public class EModelBase : MonoBehaviour
{
	private const string PropAvatarController = "AvatarController";

	protected const string PelvisName = "Bip001Pelvis";

	protected const string HeadName = "Bip001Head";

	public IAvatarController avatarController;

	public Transform bipedPelvisTransform;

	protected Entity entity;

	protected Transform modelTransformParent;

	protected string modelName;

	protected float ragdollChance;

	protected bool bHasRagdoll;

	protected bool visible = true;

	protected bool didRagdoll;

	protected PhysicsBodyInstance physicsBody;

	public bool IsFPV { get; protected set; }

	public virtual void Init(World _world, Entity _entity)
	{
		entity = _entity;
		EntityClass ec = EntityClass.list[entity.entityClass];
		ragdollChance = ec.RagdollOnDeathChance;
		bHasRagdoll = ec.HasRagdoll;
		modelTransformParent = base.transform.Find("Model");
		createModel(_world, ec);
		createAvatarController(ec);
		if (modelTransformParent != null)
		{
			SwitchModelAndView(false, ec.bIsMale);
		}
	}

	/// <summary>
	/// Puts a copy of the class's mesh under the model parent. A class whose mesh prefab is not
	/// loaded gets an empty model of the class's name with its animator.
	/// </summary>
	protected virtual void createModel(World _world, EntityClass _ec)
	{
		if (modelTransformParent == null)
		{
			return;
		}
		Transform model = (_ec.mesh != null) ? UnityEngine.Object.Instantiate(_ec.mesh) : new GameObject(_ec.entityClassName, typeof(Animator)).transform;
		model.parent = modelTransformParent;
		model.localPosition = Vector3.zero;
		model.localEulerAngles = Vector3.zero;
		model.gameObject.SetActive(true);
		modelName = model.name;
	}

	protected void createAvatarController(EntityClass _ec)
	{
		string typeName = _ec.Properties.Values[PropAvatarController];
		if (typeName == null)
		{
			return;
		}
		Type type = Type.GetType(typeName);
		if (type == null)
		{
			throw new Exception("Entity class '" + _ec.entityClassName + "': unknown avatar controller " + typeName);
		}
		avatarController = base.transform.gameObject.AddComponent(type) as IAvatarController;
	}

	protected virtual void Update()
	{
	}

	public void SwitchModelAndView(bool _bFPV, bool _bMale)
	{
		IsFPV = _bFPV;
		Transform model = GetModelTransform();
		bipedPelvisTransform = (model != null) ? model.FindInChilds(PelvisName) : null;
		if (avatarController != null)
		{
			avatarController.SwitchModelAndView(modelName, _bFPV, _bMale);
		}
	}

	public virtual void SetSkinTexture(string _textureName)
	{
	}

	public virtual Transform GetModelTransform()
	{
		return (modelTransformParent != null) ? modelTransformParent.Find(modelName) : null;
	}

	public Transform GetHeadTransform()
	{
		Transform model = GetModelTransform();
		return (model != null) ? model.FindInChilds(HeadName) : null;
	}

	public Transform GetHeadLightTransform()
	{
		return GetHeadTransform();
	}

	/// <summary>
	/// The model's transform of the hit's name.
	/// </summary>
	public virtual Transform GetHitTransform(DamageSource _damageSource)
	{
		Transform model = GetModelTransform();
		if (model == null || _damageSource == null || _damageSource.getHitTransformName() == null)
		{
			return null;
		}
		return model.FindInChilds(_damageSource.getHitTransformName());
	}

	/// <summary>
	/// The model's transform tagged as the body part, with the tags that DamageSource reads back.
	/// </summary>
	public Transform GetHitTransform(EnumBodyPartHit _bodyPart)
	{
		Transform model = GetModelTransform();
		if (model == null)
		{
			return null;
		}
		switch (_bodyPart)
		{
		case EnumBodyPartHit.Head:
			return model.FindTagInChilds("Head");
		case EnumBodyPartHit.Torso:
			return model.FindTagInChilds("Chest");
		case EnumBodyPartHit.LeftUpperArm:
			return model.FindTagInChilds("Left_UpperArm");
		case EnumBodyPartHit.RightUpperArm:
			return model.FindTagInChilds("Right_UpperArm");
		case EnumBodyPartHit.LeftLowerArm:
			return model.FindTagInChilds("Left_LowerArm");
		case EnumBodyPartHit.RightLowerArm:
			return model.FindTagInChilds("Right_LowerArm");
		case EnumBodyPartHit.LeftUpperLeg:
			return model.FindTagInChilds("Left_UpperLeg");
		case EnumBodyPartHit.RightUpperLeg:
			return model.FindTagInChilds("Right_UpperLeg");
		case EnumBodyPartHit.LeftLowerLeg:
			return model.FindTagInChilds("Left_LowerLeg");
		case EnumBodyPartHit.RightLowerLeg:
			return model.FindTagInChilds("Right_LowerLeg");
		}
		return null;
	}

	public void SetInRightHand(Transform _transform)
	{
		if (avatarController != null)
		{
			avatarController.SetInRightHand(_transform);
		}
	}

	public virtual void SetVisible(bool _bVisible)
	{
		SetVisible(_bVisible, true);
	}

	/// <summary>
	/// Shows or hides the model's renderers; without _isForce nothing is done when the visibility
	/// does not change.
	/// </summary>
	public void SetVisible(bool _bVisible, bool _isForce)
	{
		if (!_isForce && visible == _bVisible)
		{
			return;
		}
		visible = _bVisible;
		Transform model = GetModelTransform();
		if (model != null)
		{
			foreach (Renderer renderer in model.GetComponentsInChildren<Renderer>())
			{
				renderer.enabled = _bVisible;
			}
		}
		if (avatarController != null)
		{
			avatarController.SetVisible(_bVisible);
		}
	}

	/// <summary>
	/// The IK controller on the model's animator, added when it has none.
	/// </summary>
	public IKController AddIKController()
	{
		Transform model = GetModelTransform();
		Animator animator = (model != null) ? model.GetComponentInChildren<Animator>() : null;
		if (animator == null)
		{
			return null;
		}
		IKController ik = animator.GetComponent<IKController>();
		if (ik == null)
		{
			ik = animator.gameObject.AddComponent<IKController>();
		}
		return ik;
	}

	public void RemoveIKController()
	{
		Transform model = GetModelTransform();
		IKController ik = (model != null) ? model.GetComponentInChildren<IKController>() : null;
		if (ik != null)
		{
			UnityEngine.Object.Destroy(ik);
		}
	}

	/// <summary>
	/// A model with a ragdoll falls as one by the class's chance; otherwise it plays its death.
	/// </summary>
	public void OnDeath(DamageResponse _dmResponse, ChunkCluster _cc)
	{
		if (bHasRagdoll && UnityEngine.Random.value < ragdollChance)
		{
			DoRagdoll(_dmResponse);
		}
		else if (avatarController != null)
		{
			avatarController.StartDeathAnimation(_dmResponse.HitBodyPart, _dmResponse.MovementState, _dmResponse.Random);
		}
	}

	/// <summary>
	/// Hands the model from the animator to its physics bodies, pushed along the hit by the
	/// response's impulse; once until the entity is alive again.
	/// </summary>
	public void DoRagdoll(DamageResponse _dmResponse)
	{
		if (didRagdoll)
		{
			return;
		}
		didRagdoll = true;
		if (avatarController != null)
		{
			avatarController.SetRagdollEnabled(true);
		}
		Transform model = GetModelTransform();
		if (model == null)
		{
			return;
		}
		if (physicsBody == null)
		{
			physicsBody = new PhysicsBodyInstance(model);
		}
		physicsBody.BindColliders();
		physicsBody.ColliderMode = EnumColliderMode.Radgdoll;
		if (_dmResponse.Source != null)
		{
			physicsBody.AddImpulse(_dmResponse.Source.getDirection() * _dmResponse.ImpulseScale);
		}
	}

	public void SetAlive()
	{
		if (didRagdoll)
		{
			didRagdoll = false;
			if (physicsBody != null)
			{
				restoreTPose(physicsBody);
			}
		}
		if (avatarController != null)
		{
			avatarController.SetRagdollEnabled(false);
			avatarController.SetAlive();
		}
	}

	/// <summary>
	/// Puts the bodies back under the animator's control.
	/// </summary>
	protected virtual void restoreTPose(PhysicsBodyInstance _physicsBody)
	{
		_physicsBody.ColliderMode = EnumColliderMode.Collision;
	}
}
