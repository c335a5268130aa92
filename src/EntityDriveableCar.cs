/*
 * Defines a player-driven car. Activating its single enter command attaches a local player who
 * rides nothing, or detaches one who already rides something. While a player is attached,
 * MoveByAttachedEntity turns movement input into forward drive and speed-scaled steering. Awake
 * sets the collision extent, a step height of 0.2 and a speed modifier of 3, and fills a stored
 * seat description. GetAttachedToInfo instead returns a new description that holds only an exit
 * two units to the car's left.
 */
using UnityEngine;

public class EntityDriveableCar : EntityCar
{
	private bool isDriving;

	private int stateCounter;

	private int tickCounter;

	private bool isBoosting;

	private int frameCounter;

	private AttachedToEntitySlotInfo slotInfo;

	/// <summary>
	/// Built once per instance, so GetActivationCommands always returns the same one-entry array,
	/// and index 0 is the only index OnEntityActivated acts on.
	/// </summary>
	private EntityActivationCommand[] activationCommands = new EntityActivationCommand[ ] { new EntityActivationCommand(Localization.Get("vehicleEnter", false), "drive", true) } ;

	public EntityDriveableCar()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		this.stepHeight = 0.2f;
		Vector3 halfExtent = new Vector3(1f, 1f, 1f);
		halfExtent.x = Mathf.Abs(halfExtent.x);
		halfExtent.y = Mathf.Abs(halfExtent.y);
		halfExtent.z = Mathf.Abs(halfExtent.z);
		// Unit half-extents are scaled per axis, so a localScale of (2,1,3) gives an extent of
		// (2,1,3).
		this.scaledExtent = new Vector3(halfExtent.x * this.transform.localScale.x, halfExtent.y * this.transform.localScale.y, halfExtent.z * this.transform.localScale.z);
		this.SetPosition( base.position);
		this.slotInfo = new AttachedToEntitySlotInfo();
		this.slotInfo.bKeep3rdPersonModelVisible = false;
		this.slotInfo.enterParentTransform = this.transform;
		this.slotInfo.enterPosition = new Vector3(-0.35f, -0.3f, 0f);
		this.slotInfo.enterRotation = Vector3.zero;
		this.slotInfo.pitchRestriction = new Vector2(-30f, 30f);
		this.slotInfo.yawRestriction = new Vector2(-90f, 90f);
		this.speedModifier = 3f;
	}

	public override void OnUpdateLive()
	{
		base.OnUpdateLive();
	}

	public override EntityActivationCommand[] GetActivationCommands(Vector3i _tePos, EntityAlive _entityFocusing)
	{
		return this.activationCommands;
	}

	public override AttachedToEntitySlotInfo GetAttachedToInfo(int _slotIdx)
	{
		AttachedToEntitySlotExitPosition attachedToEntitySlotExitPosition = new AttachedToEntitySlotExitPosition();
		attachedToEntitySlotExitPosition.exitPosition = this.GetPosition() + -2f * this.transform.right;
		attachedToEntitySlotExitPosition.exitRotation = new Vector3(this.rotation.y - 90f, 0f, 0f);
		AttachedToEntitySlotInfo attachedToEntitySlotInfo = new AttachedToEntitySlotInfo();
		attachedToEntitySlotInfo.exitPositions.Add(attachedToEntitySlotExitPosition);
		return attachedToEntitySlotInfo;
	}

	public override bool OnEntityActivated(int _indexInBlockActivationCommands, Vector3i _tePos, EntityAlive _entityFocusing)
	{
		// Only a local player triggers anything, and it acts as a toggle. A player riding nothing
		// is attached to this car; a player riding anything, even another vehicle, is detached.
		if (_indexInBlockActivationCommands == 0 && _entityFocusing is EntityPlayerLocal)
		{
			if (_entityFocusing.AttachedToEntity == null)
			{
				_entityFocusing.SetAttachedTo(0, this);
			}
			else
			{
				_entityFocusing.SetAttachedTo(0, null);
			}
		}
		// Always returns false, whatever the command did.
		return false;
	}

	public override void MoveByAttachedEntity(MovementInput _movementInput)
	{
		// Forward input drives z directly, and zero input zeroes it, so forward drive stops as
		// soon as the input is released.
		if (_movementInput.moveForward != 0f)
		{
			this.moveDirection.z = _movementInput.moveForward;
		}
		else
		{
			this.moveDirection.z = 0f;
		}
		// Turning scales with motion.sqrMagnitude, so a stopped car does not turn. For example,
		// strafe 1 with a motion magnitude of 0.5 changes yaw by 1*0.25*20 = 5 degrees per call.
		// The sign flips whenever forward input is not positive, so reversing steers the other
		// way.
		if (Utils.FastAbs(_movementInput.moveStrafe) > 0.001f)
		{
			if (_movementInput.moveForward > 0f)
			{
				this.rotation.y = this.rotation.y + _movementInput.moveStrafe * this.motion.sqrMagnitude * 20f;
			}
			else
			{
				this.rotation.y = this.rotation.y - _movementInput.moveStrafe * this.motion.sqrMagnitude * 20f;
			}
		}
		// Moves along the car's heading using the direction just updated.
		this.MoveEntityHeaded(this.moveDirection, false);
	}
}
