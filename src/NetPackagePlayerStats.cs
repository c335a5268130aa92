/*
 * Captures a living entity's animation flags, counters, health, held item, equipment, spawn points
 * and attachment, and for players also level, skills and life statistics. It sends them as one
 * binary message and applies them to the matching entity on the receiving side. The sending
 * constructor fills the fields and write emits them in a fixed order. On the receiver, read
 * consumes them in that same order and ProcessPackage copies them onto the entity found by
 * ownerId. Skills travel as an opaque byte block kept in m_stream: the constructor writes them
 * into it, write and read pass it through with a length prefix, and ProcessPackage parses it back.
 */
using System;
using System.IO;
using UnityEngine;

public class NetPackagePlayerStats : NetPackage
{
	/// <summary>
	/// Entity id of the sender; ProcessPackage uses it to find the entity to update.
	/// </summary>
	private int ownerId;

	private bool RightArmAnimationAttack;

	private bool RightArmAnimationUse;

	private bool HarvestingAnimation;

	private bool JetpackActive;

	private bool JetpackWearing;

	private bool ParachuteWearing;

	private bool ApproachingEnemy;

	private bool ApproachingPlayer;

	private bool AimingGun;

	private bool MovementRunning;

	private bool Crouching;

	private bool CrouchingLocked;

	private bool Spawned;

	private bool Jumping;

	private bool Climbing;

	private bool Raging;

	private bool SpecialAttack;

	private bool SpecialAttack2;

	private bool IsBreakingBlocks;

	private bool IsBreakingDoors;

	private bool IsEating;

	private bool IsAlert;

	private int ExpToNextLvl;

	private int Level;

	private int Died;

	private int Dralemex;

	private int Credit;

	private int KilledZombies;

	private int KilledPlayers;

	private ItemStack holdingItemStack;

	private byte holdingItemIdx;

	private int HealthAmount;

	private int DeathHealth;

	private int TeamNumber;

	/// <summary>
	/// Spawn point copy; null and an empty array both travel as a zero count, and read turns a zero
	/// count back into null.
	/// </summary>
	private Vector3i[] points;

	private Equipment inventorySlots;

	private Equipment favoritInventorySlots;

	private bool FlashlightOn;

	/// <summary>
	/// Id of the entity this one is attached to, or -1 when it is attached to nothing.
	/// </summary>
	private int attachedToEntityId;

	private string entityName;

	private float distanceWalked;

	private uint totalItemsCrafted;

	private float longestLife;

	private float currentLife;

	private float speedForward;

	private float speedStrafe;

	/// <summary>
	/// Holds the serialized skills; it stays empty for non-player entities, so a zero length goes
	/// on the wire for them.
	/// </summary>
	private MemoryStream m_stream = new MemoryStream(0);

	/// <summary>
	/// Used on the receiving side, where read fills every field.
	/// </summary>
	public NetPackagePlayerStats()
	{
	}

	/// <summary>
	/// Snapshots the entity at construction time, so changes made to the entity afterwards are not
	/// part of this message.
	/// </summary>
	public NetPackagePlayerStats(EntityAlive _entity)
	{
		this.ownerId = _entity.entityId;
		this.RightArmAnimationAttack = _entity.RightArmAnimationAttack;
		this.RightArmAnimationUse = _entity.RightArmAnimationUse;
		this.HarvestingAnimation = _entity.HarvestingAnimation;
		this.JetpackActive = _entity.JetpackActive;
		this.JetpackWearing = _entity.JetpackWearing;
		this.ParachuteWearing = _entity.ParachuteWearing;
		this.ApproachingEnemy = _entity.ApproachingEnemy;
		this.ApproachingPlayer = _entity.ApproachingPlayer;
		this.AimingGun = _entity.AimingGun;
		this.MovementRunning = _entity.MovementRunning;
		this.Crouching = _entity.Crouching;
		this.CrouchingLocked = _entity.CrouchingLocked;
		this.Spawned = _entity.Spawned;
		this.Jumping = _entity.Jumping;
		this.Climbing = _entity.Climbing;
		this.SpecialAttack = _entity.SpecialAttack;
		this.SpecialAttack2 = _entity.SpecialAttack2;
		this.IsBreakingBlocks = _entity.IsBreakingBlocks;
		this.IsBreakingDoors = _entity.IsBreakingDoors;
		this.IsEating = _entity.IsEating;
		this.Raging = _entity.Raging;
		this.IsAlert = _entity.IsAlert;
		this.Died = _entity.Died;
		this.Dralemex = _entity.Dralemex;
		this.Credit = _entity.Credit;
		this.KilledPlayers = _entity.KilledPlayers;
		this.KilledZombies = _entity.KilledZombies;
		this.holdingItemStack = _entity.inventory.holdingItemStack;
		this.holdingItemIdx = (byte)_entity.inventory.holdingItemIdx;
		this.HealthAmount = _entity.Health;
		this.DeathHealth = _entity.DeathHealth;
		this.TeamNumber = _entity.TeamNumber;
		this.inventorySlots = _entity.equipment.CloneForSerialize();
		// The flashlight state is read before the flares are turned off below, so the message
		// carries the state as it was before that call.
		this.FlashlightOn = _entity.inventory.IsFlashlightOn;
		// Only when the entity is the local player are its light flares turned off while the
		// message is built.
		if (GameManager.Instance.World.GetLocalPlayer() == _entity)
		{
			_entity.inventory.TurnOffLightFlares();
		}
		this.favoritInventorySlots = _entity.favoriteEquipment.CloneForSerialize();
		this.points = _entity.SpawnPoints.GetCopy();
		if (_entity.AttachedToEntity != null)
		{
			this.attachedToEntityId = _entity.AttachedToEntity.entityId;
		}
		else
		{
			this.attachedToEntityId = -1;
		}
		this.entityName = _entity.EntityName;
		this.speedForward = _entity.speedForward;
		this.speedStrafe = _entity.speedStrafe;
		// Players add experience, level, skills and life statistics; the skills are written
		// through a BinaryWriter into m_stream.
		if (_entity is EntityPlayer)
		{
			EntityPlayer entityPlayer = _entity as EntityPlayer;
			this.ExpToNextLvl = entityPlayer.ExpToNextLevel;
			this.Level = entityPlayer.Level;
			entityPlayer.Skills.Write(new BinaryWriter(this.m_stream));
			this.distanceWalked = entityPlayer.distanceWalked;
			this.totalItemsCrafted = entityPlayer.totalItemsCrafted;
			this.longestLife = entityPlayer.longestLife;
			this.currentLife = entityPlayer.currentLife;
			// Returning here skips the defaults below, which only non-players get.
			return;
		}
		// Non-player entities send level 1 and zeroed statistics, and their skills block stays
		// empty.
		this.ExpToNextLvl = 0;
		this.Level = 1;
		this.distanceWalked = 0f;
		this.totalItemsCrafted = 0u;
		this.longestLife = 0f;
		this.currentLife = 0f;
	}

	public override NetPackageType GetPackageId()
	{
		return NetPackageType.PlayerStats;
	}

	/// <summary>
	/// Must consume fields in exactly the order write emits them; a single mismatch shifts every
	/// later field.
	/// </summary>
	public override void read(BinaryReader _reader)
	{
		this.ownerId = _reader.ReadInt32();
		this.RightArmAnimationAttack = _reader.ReadBoolean();
		this.RightArmAnimationUse = _reader.ReadBoolean();
		this.HarvestingAnimation = _reader.ReadBoolean();
		this.JetpackActive = _reader.ReadBoolean();
		this.JetpackWearing = _reader.ReadBoolean();
		this.ParachuteWearing = _reader.ReadBoolean();
		this.ApproachingEnemy = _reader.ReadBoolean();
		this.ApproachingPlayer = _reader.ReadBoolean();
		this.AimingGun = _reader.ReadBoolean();
		this.MovementRunning = _reader.ReadBoolean();
		this.Crouching = _reader.ReadBoolean();
		this.CrouchingLocked = _reader.ReadBoolean();
		this.Spawned = _reader.ReadBoolean();
		this.Jumping = _reader.ReadBoolean();
		this.Climbing = _reader.ReadBoolean();
		this.SpecialAttack = _reader.ReadBoolean();
		this.SpecialAttack2 = _reader.ReadBoolean();
		this.IsBreakingBlocks = _reader.ReadBoolean();
		this.IsBreakingDoors = _reader.ReadBoolean();
		this.IsEating = _reader.ReadBoolean();
		this.Raging = _reader.ReadBoolean();
		this.IsAlert = _reader.ReadBoolean();
		this.Died = _reader.ReadInt32();
		this.Dralemex = _reader.ReadInt32();
		this.Credit = _reader.ReadInt32();
		this.KilledZombies = _reader.ReadInt32();
		this.KilledPlayers = _reader.ReadInt32();
		this.holdingItemStack = new ItemStack();
		this.holdingItemStack.Read(_reader);
		this.holdingItemIdx = _reader.ReadByte();
		this.HealthAmount = _reader.ReadInt32();
		this.DeathHealth = _reader.ReadInt32();
		// TeamNumber travels as one byte, so only 0 to 255 survive the round trip.
		this.TeamNumber = (int)_reader.ReadByte();
		this.FlashlightOn = _reader.ReadBoolean();
		this.inventorySlots = Equipment.Read(_reader);
		this.favoritInventorySlots = Equipment.Read(_reader);
		// A zero count leaves points null rather than an empty array.
		byte pointCount = _reader.ReadByte();
		if (pointCount > 0)
		{
			this.points = new Vector3i[(int)pointCount];
			for (int i = 0; i < (int)pointCount; i++)
			{
				// Each point is three Int32 values in x, y, z order, matching write.
				this.points[i] = new Vector3i(_reader.ReadInt32(), _reader.ReadInt32(), _reader.ReadInt32());
			}
		}
		else
		{
			this.points = null;
		}
		this.attachedToEntityId = _reader.ReadInt32();
		this.entityName = _reader.ReadString();
		this.ExpToNextLvl = _reader.ReadInt32();
		this.Level = _reader.ReadInt32();
		// Length prefix of the skills block; the bytes stay unparsed in m_stream until
		// ProcessPackage reads them.
		int count = (int)_reader.ReadUInt32();
		this.m_stream = new MemoryStream(_reader.ReadBytes(count));
		this.totalItemsCrafted = _reader.ReadUInt32();
		this.distanceWalked = _reader.ReadSingle();
		this.longestLife = _reader.ReadSingle();
		this.currentLife = _reader.ReadSingle();
		this.speedForward = _reader.ReadSingle();
		this.speedStrafe = _reader.ReadSingle();
	}

	public override void write(BinaryWriter _writer)
	{
		// The base class writes first; the fields below follow in the order read expects.
		base.write(_writer);
		_writer.Write(this.ownerId);
		_writer.Write(this.RightArmAnimationAttack);
		_writer.Write(this.RightArmAnimationUse);
		_writer.Write(this.HarvestingAnimation);
		_writer.Write(this.JetpackActive);
		_writer.Write(this.JetpackWearing);
		_writer.Write(this.ParachuteWearing);
		_writer.Write(this.ApproachingEnemy);
		_writer.Write(this.ApproachingPlayer);
		_writer.Write(this.AimingGun);
		_writer.Write(this.MovementRunning);
		_writer.Write(this.Crouching);
		_writer.Write(this.CrouchingLocked);
		_writer.Write(this.Spawned);
		_writer.Write(this.Jumping);
		_writer.Write(this.Climbing);
		_writer.Write(this.SpecialAttack);
		_writer.Write(this.SpecialAttack2);
		_writer.Write(this.IsBreakingBlocks);
		_writer.Write(this.IsBreakingDoors);
		_writer.Write(this.IsEating);
		_writer.Write(this.Raging);
		_writer.Write(this.IsAlert);
		_writer.Write(this.Died);
		_writer.Write(this.Dralemex);
		_writer.Write(this.Credit);
		_writer.Write(this.KilledZombies);
		_writer.Write(this.KilledPlayers);
		this.holdingItemStack.Write(_writer);
		_writer.Write(this.holdingItemIdx);
		_writer.Write(this.HealthAmount);
		_writer.Write(this.DeathHealth);
		_writer.Write((byte)this.TeamNumber);
		_writer.Write(this.FlashlightOn);
		this.inventorySlots.Write(_writer);
		this.favoritInventorySlots.Write(_writer);
		// Zero is written both for null and for an empty array.
		_writer.Write((byte)((this.points != null) ? this.points.Length : 0));
		if (this.points != null)
		{
			for (int i = 0; i < this.points.Length; i++)
			{
				Vector3i vector3i = this.points[i];
				_writer.Write(vector3i.x);
				_writer.Write(vector3i.y);
				_writer.Write(vector3i.z);
			}
		}
		_writer.Write(this.attachedToEntityId);
		_writer.Write(this.entityName);
		_writer.Write(this.ExpToNextLvl);
		_writer.Write(this.Level);
		// MemoryStream.ToArray returns the whole content regardless of position, so the block
		// written by Skills in the constructor is sent complete.
		byte[] buffer = this.m_stream.ToArray();
		_writer.Write((uint)buffer.Length);
		_writer.Write(buffer);
		_writer.Write(this.totalItemsCrafted);
		_writer.Write(this.distanceWalked);
		_writer.Write(this.longestLife);
		_writer.Write(this.currentLife);
		_writer.Write(this.speedForward);
		_writer.Write(this.speedStrafe);
	}

	/// <summary>
	/// Applies the snapshot to the entity with ownerId; it does nothing without a world and only
	/// logs when that id is not a living entity.
	/// </summary>
	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		Entity entity = _world.GetEntity(this.ownerId);
		if (entity != null && entity is EntityAlive)
		{
			EntityAlive entityAlive = (EntityAlive)entity;
			entityAlive.RightArmAnimationAttack = this.RightArmAnimationAttack;
			entityAlive.RightArmAnimationUse = this.RightArmAnimationUse;
			entityAlive.HarvestingAnimation = this.HarvestingAnimation;
			entityAlive.JetpackActive = this.JetpackActive;
			entityAlive.JetpackWearing = this.JetpackWearing;
			entityAlive.ParachuteWearing = this.ParachuteWearing;
			entityAlive.ApproachingEnemy = this.ApproachingEnemy;
			entityAlive.ApproachingPlayer = this.ApproachingPlayer;
			entityAlive.AimingGun = this.AimingGun;
			entityAlive.MovementRunning = this.MovementRunning;
			entityAlive.Crouching = this.Crouching;
			entityAlive.CrouchingLocked = this.CrouchingLocked;
			entityAlive.Spawned = this.Spawned;
			entityAlive.Jumping = this.Jumping;
			entityAlive.Climbing = this.Climbing;
			entityAlive.SpecialAttack = this.SpecialAttack;
			entityAlive.SpecialAttack2 = this.SpecialAttack2;
			entityAlive.IsBreakingBlocks = this.IsBreakingBlocks;
			entityAlive.IsBreakingDoors = this.IsBreakingDoors;
			entityAlive.IsEating = this.IsEating;
			entityAlive.Raging = this.Raging;
			entityAlive.Died = this.Died;
			entityAlive.Dralemex = this.Dralemex;
			entityAlive.Credit = this.Credit;
			entityAlive.KilledZombies = this.KilledZombies;
			entityAlive.KilledPlayers = this.KilledPlayers;
			entityAlive.Health = this.HealthAmount;
			entityAlive.DeathHealth = this.DeathHealth;
			entityAlive.TeamNumber = this.TeamNumber;
			entityAlive.speedForward = this.speedForward;
			entityAlive.speedStrafe = this.speedStrafe;
			// The alert flag is copied only for entities marked remote, and it goes into
			// bReplicatedAlertFlag rather than IsAlert.
			if (entityAlive.isEntityRemote)
			{
				entityAlive.bReplicatedAlertFlag = this.IsAlert;
			}
			// A dead player is revived when the message reports more than 50 health: 51 revives,
			// 50 leaves the player dead. Non-player entities are not revived here.
			if (entityAlive.IsDead() && this.HealthAmount > 50 && entityAlive is EntityPlayer)
			{
				entityAlive.SetAlive();
			}
			Entity entityToAttachTo = null;
			// Attaches only when the message names an attachment, that attachment differs from the
			// current one and the target exists in this world; if the target is not found, the
			// current attachment stays.
			if (this.attachedToEntityId != -1 && (entityAlive.AttachedToEntity == null || entityAlive.AttachedToEntity.entityId != this.attachedToEntityId) && (entityToAttachTo = _world.GetEntity(this.attachedToEntityId)) != null)
			{
				entityAlive.SetAttachedTo(0, entityToAttachTo);
			}
			// -1 means detached, so any current attachment is removed.
			if (this.attachedToEntityId == -1 && entityAlive.AttachedToEntity != null)
			{
				entityAlive.SetAttachedTo(0, null);
			}
			// Writes the held item into its slot only when it differs, and then switches the held
			// slot only when the index differs.
			if (!entityAlive.inventory.GetItem((int)this.holdingItemIdx).Equals(this.holdingItemStack))
			{
				entityAlive.inventory.SetItem((int)this.holdingItemIdx, this.holdingItemStack);
			}
			if (entityAlive.inventory.holdingItemIdx != (int)this.holdingItemIdx)
			{
				entityAlive.inventory.SetHoldingItemIdxNoHolsterTime((int)this.holdingItemIdx);
			}
			entityAlive.equipment.Apply(this.inventorySlots, false);
			entityAlive.favoriteEquipment.Apply(this.favoritInventorySlots, true);
			bool flashlightOn = entityAlive.inventory.SetFlashlight(this.FlashlightOn);
			// When the message carried no points, null is passed on here.
			entityAlive.SpawnPoints.Set(this.points);
			// Only on the server, bPlayerStatsChanged is set after each applied message.
			if (Steam.Network.IsServer)
			{
				entityAlive.bPlayerStatsChanged = true;
			}
			entityAlive.EntityName = this.entityName;
			if (entityAlive is EntityPlayer)
			{
				EntityPlayer entityPlayer = entityAlive as EntityPlayer;
				entityPlayer.ExpToNextLevel = this.ExpToNextLvl;
				entityPlayer.Level = this.Level;
				// Parses the skills block received by read; m_stream starts at position zero
				// because it was built from the received bytes.
				entityPlayer.Skills.Read(new BinaryReader(this.m_stream), 255u);
				entityPlayer.totalItemsCrafted = this.totalItemsCrafted;
				entityPlayer.distanceWalked = this.distanceWalked;
				entityPlayer.longestLife = this.longestLife;
				entityPlayer.currentLife = this.currentLife;
			}
		}
		else
		{
			// Reached when no entity has ownerId or that entity is not an EntityAlive; the message
			// is then dropped with only a log line.
			Log.Out(string.Concat(new object[]
			{
				"EntityPlayerStats",
				base.GetType().Name,
				" - Entity not found: ",
				this.ownerId
			}));
		}
	}

	/// <summary>
	/// Returns a constant 60 whatever the item stacks, name and skills block hold.
	/// </summary>
	public override int GetLength()
	{
		return 60;
	}
}
