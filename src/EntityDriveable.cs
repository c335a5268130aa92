/*
 * Defines a small rideable vehicle entity. Awake sets its collision extent from its transform
 * scale, and Init builds a stored seat description and turns the native collider on. AttachEntity
 * then switches that collider and the physics layer as riders come and go. GetAttachedToInfo
 * builds a new seat description on every call, with one exit point a unit to the vehicle's left.
 */
using UnityEngine;

public class EntityDriveable : EntityVehicle
{
	private bool driveFlag;

	private AttachedToEntitySlotInfo slotInfo;

	private EntityAlive attachedEntity;

	public EntityDriveable()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		this.stepHeight = 0.5f;
		// These are half-extents before scaling, and each axis is multiplied by localScale; for
		// example, a scale of (2,1,1) gives (0.3,0.5,0.5).
		Vector3 halfExtent = new Vector3(0.15f, 0.5f, 0.5f);
		halfExtent.x = Mathf.Abs(halfExtent.x);
		halfExtent.y = Mathf.Abs(halfExtent.y);
		halfExtent.z = Mathf.Abs(halfExtent.z);
		this.scaledExtent = new Vector3(halfExtent.x * this.transform.localScale.x, halfExtent.y * this.transform.localScale.y, halfExtent.z * this.transform.localScale.z);
		this.SetPosition( base.position);
	}

	public override void AttachEntity(int _slotIdx, Entity _other)
	{
		// A non-living entity becomes null here. The base call runs only when _other is living or
		// null (a detach), so a non-living entity never reaches the base, and the collider stays
		// enabled because attachedEntity is null.
		this.attachedEntity =  _other as EntityAlive;
		if (this.attachedEntity != null || _other == null)
		{
			base.AttachEntity(_slotIdx, _other);
		}
		if (this.nativeCollider != null)
		{
			this.nativeCollider.enabled = (this.attachedEntity == null);
		}
		// The physics object goes on layer 20 only for the local player; any other rider, or a
		// detach, puts it on layer 15.
		if (_other is EntityPlayerLocal)
		{
			this.PhysicsTransform.gameObject.layer = 20;
			return;
		}
		this.PhysicsTransform.gameObject.layer = 15;
	}

	public override void Init(int _entityClass)
	{
		base.Init(_entityClass);
		this.setupEntitySlotInfo();
		if (this.nativeCollider != null)
		{
			this.nativeCollider.enabled = true;
		}
	}

	public override AttachedToEntitySlotInfo GetAttachedToInfo(int _slotIdx)
	{
		AttachedToEntitySlotExitPosition attachedToEntitySlotExitPosition = new AttachedToEntitySlotExitPosition();
		// Scaling transform.right by -1 puts the exit one unit to the vehicle's left, and the
		// rotation's first component is the vehicle yaw turned by -90 degrees.
		attachedToEntitySlotExitPosition.exitPosition = this.GetPosition() + -1f * this.transform.right;
		attachedToEntitySlotExitPosition.exitRotation = new Vector3(this.rotation.y - 90f, 0f, 0f);
		AttachedToEntitySlotInfo attachedToEntitySlotInfo = new AttachedToEntitySlotInfo();
		attachedToEntitySlotInfo.exitPositions.Add(attachedToEntitySlotExitPosition);
		attachedToEntitySlotInfo.enterParentTransform = this.transform;
		attachedToEntitySlotInfo.enterPosition = new Vector3(0.0174f, 0f, -0.35f);
		attachedToEntitySlotInfo.enterRotation = Vector3.zero;
		attachedToEntitySlotInfo.pitchRestriction = new Vector2(-30f, 30f);
		attachedToEntitySlotInfo.yawRestriction = new Vector2(-90f, 90f);
		return attachedToEntitySlotInfo;
	}

	public override void OnUpdateLive()
	{
		base.OnUpdateLive();
	}

	protected void setupEntitySlotInfo()
	{
		// Stores the seat layout in slotInfo. Unlike the result of GetAttachedToInfo, it keeps the
		// third-person model visible, replaces the local inventory and has no exit positions.
		this.slotInfo = new AttachedToEntitySlotInfo();
		this.slotInfo.bKeep3rdPersonModelVisible = true;
		this.slotInfo.enterParentTransform = this.transform;
		this.slotInfo.enterPosition = new Vector3(0.0174f, 0f, -0.35f);
		this.slotInfo.enterRotation = Vector3.zero;
		this.slotInfo.pitchRestriction = new Vector2(-30f, 30f);
		this.slotInfo.yawRestriction = new Vector2(-90f, 90f);
		this.slotInfo.bReplaceLocalInventory = true;
	}
}
