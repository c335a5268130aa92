/*
 * Base of everything that lives in the world and is ticked by it: id, class, position, rotation
 * and motion, its bounding box and the block collision that moves it, attachment to other
 * entities (seats), its spawner source and director marker, and the dead and unload flags. The
 * world calls OnUpdateEntity 20 times a second; Update moves the transform every frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public abstract class Entity : MonoBehaviour
{
	public const byte cSaveVersion = 25;

	public static int InstanceCount;

	public World world;

	public int entityId = -1;

	public int entityClass;

	/// <summary>
	/// The player an entity belongs to (the player itself, the dropper of an item), or -1.
	/// </summary>
	public int belongsPlayerId = -1;

	public EntityType entityType;

	public EModelBase emodel;

	public bool isEntityRemote;

	public Vector3 position;

	public Vector3 rotation;

	public Vector3 prevRotation;

	public Vector3 motion;

	/// <summary>
	/// Positions at the start of the last ticks, newest first.
	/// </summary>
	public Vector3[] lastTickPos = new Vector3[5];

	public Bounds boundingBox;

	/// <summary>
	/// Half size of the bounding box, which stands on position.
	/// </summary>
	public Vector3 scaledExtent = new Vector3(0.3f, 0.9f, 0.3f);

	public float height = 1.8f;

	public float stepHeight;

	public bool onGround;

	public bool isCollidedHorizontally;

	/// <summary>
	/// Part of the last wanted horizontal move that was made (1 when nothing was in the way).
	/// </summary>
	public float projectedMove = 1f;

	/// <summary>
	/// The wall last run into; its normal is zero while nothing is in the way.
	/// </summary>
	public ControllerColliderHit wallSurface = new ControllerColliderHit();

	public float fallDistance;

	public float distanceWalked;

	public float distanceSwam;

	public bool bIsUnderwater;

	public bool bInElevator;

	public bool bAirBorne;

	public bool bDead;

	public bool bIsChunkObserver;

	public bool markedForUnload;

	public bool IsDespawned;

	public int lootListOnDeath;

	public float speedForward;

	public float speedStrafe;

	public float speedVertical;

	public int MovementState;

	/// <summary>
	/// Seconds left to live; float.MaxValue for entities that stay.
	/// </summary>
	public float lifetime = float.MaxValue;

	public bool RootMotion;

	public System.Random rand;

	public Entity AttachedToEntity;

	public Transform PhysicsTransform;

	public CharacterController m_characterController;

	public DataItem<bool> IsGodMode = new DataItem<bool>(false);

	public DataItem<bool> IsFlyMode = new DataItem<bool>(false);

	public DataItem<bool> IsNoCollisionMode = new DataItem<bool>(false);

	/// <summary>
	/// Riders by seat.
	/// </summary>
	protected Entity[] attachedEntities = new Entity[1];

	private IAIDirectorMarker currentDirectorMarker;

	private EnumSpawnerSource spawnerSource;

	private long spawnerSourceChunkKey;

	private string spawnerSourceEntityGroupName;

	private float motionMultiplier = 1f;

	private float replicatedSpeedForward;

	private float replicatedSpeedStrafe;

	private static readonly List<Bounds> collisionBoxes = new List<Bounds>();

	protected virtual void Awake()
	{
		InstanceCount++;
		rand = new System.Random(Guid.NewGuid().GetHashCode());
	}

	protected virtual void OnDestroy()
	{
		InstanceCount--;
	}

	protected virtual void Update()
	{
		OnUpdatePosition(1f);
	}

	public virtual void Init(int _entityClass)
	{
		entityClass = _entityClass;
		EntityClass ec = EntityClass.list[_entityClass];
		emodel = GetComponent<EModelBase>();
		if (emodel == null)
		{
			emodel = (EModelBase)gameObject.AddComponent(Type.GetType(ec.Properties.GetString("ModelType", "EModelStandard")));
		}
		emodel.Init(world, this);
		CopyPropertiesFromEntityClass();
		SetPosition(position);
		for (int i = 0; i < lastTickPos.Length; i++)
		{
			lastTickPos[i] = position;
		}
		prevRotation = rotation;
	}

	/// <summary>
	/// Set up from a pooled prefab: the same as Init here, where no pool is kept.
	/// </summary>
	public virtual void InitFromPrefab(int _entityClass)
	{
		Init(_entityClass);
	}

	public virtual void PostInit()
	{
	}

	public virtual void CopyPropertiesFromEntityClass()
	{
		lootListOnDeath = EntityClass.list[entityClass].Properties.GetInt("LootListOnDeath", 0);
	}

	public virtual void OnUpdatePosition(float _partialTicks)
	{
		transform.position = position;
		transform.rotation = Quaternion.Euler(0f, rotation.y, 0f);
	}

	public virtual void OnUpdateEntity()
	{
		for (int i = lastTickPos.Length - 1; i > 0; i--)
		{
			lastTickPos[i] = lastTickPos[i - 1];
		}
		lastTickPos[0] = position;
		if (AttachedToEntity != null)
		{
			SetPosition(AttachedToEntity.GetPosition());
		}
		bIsUnderwater = isLiquidAt(getHeadPosition(), true);
		// A dead creature goes once its body has stayed its time (and dropped its corpse block).
		EntityAlive alive = this as EntityAlive;
		if (alive != null && IsDead() && alive.GetDeathTime() >= alive.GetTimeStayAfterDeath())
		{
			markedForUnload = true;
		}
	}

	public virtual void KillLootContainer()
	{
	}

	public virtual void Kill(DamageResponse _dmResponse)
	{
		SetDead();
	}

	public void SetDead()
	{
		bDead = true;
	}

	public virtual bool IsDead()
	{
		return bDead;
	}

	public virtual bool IsAlive()
	{
		return !IsDead();
	}

	public virtual void SetAlive()
	{
		bDead = false;
		markedForUnload = false;
	}

	public virtual bool IsSpawned()
	{
		return true;
	}

	public virtual int DamageEntity(DamageSource _damageSource, int _strength, bool _criticalHit, float _impulseScale = 1f)
	{
		return 0;
	}

	public virtual void ProcessDamageResponse(DamageResponse _dmResponse)
	{
	}

	protected void setBeenAttacked()
	{
		// The hit changes what clients show of the entity.
		EntityAlive alive = this as EntityAlive;
		if (alive != null)
		{
			alive.bPlayerStatsChanged = true;
		}
	}

	protected virtual void falling(float _fallDistance, Vector3 _fallMotion)
	{
		fallDistance = 0f;
	}

	public virtual float GetEyeHeight()
	{
		return height * 0.8f;
	}

	public Vector3 getHeadPosition()
	{
		return position + new Vector3(0f, GetEyeHeight(), 0f);
	}

	public Vector3 GetPosition()
	{
		return position;
	}

	public virtual void SetPosition(Vector3 _pos)
	{
		position = _pos;
		boundingBox = new Bounds(_pos + new Vector3(0f, scaledExtent.y, 0f), scaledExtent * 2f);
	}

	public void SetRotation(Vector3 _rot)
	{
		rotation = _rot;
	}

	public Vector3i GetBlockPosition()
	{
		return World.worldToBlockPos(position);
	}

	public float GetDistance(Entity _other)
	{
		return Mathf.Sqrt(GetDistanceSq(_other));
	}

	public float GetDistanceSq(Entity _other)
	{
		return (position - _other.position).sqrMagnitude;
	}

	public float GetDistanceSq(Vector3 _pos)
	{
		return (position - _pos).sqrMagnitude;
	}

	/// <summary>
	/// Turns the yaw toward _yaw so that the turn takes about _yawTime seconds of ticks.
	/// </summary>
	public void SeekYaw(float _yaw, float _yawTime, bool _bSnap)
	{
		float delta = (_yaw - rotation.y) % 360f;
		if (delta > 180f)
		{
			delta -= 360f;
		}
		else if (delta < -180f)
		{
			delta += 360f;
		}
		rotation.y += (_bSnap || _yawTime <= 0.05f) ? delta : delta * 0.05f / _yawTime;
	}

	public virtual float GetWeight()
	{
		return 1f;
	}

	public virtual float GetPushFactor()
	{
		return 1f;
	}

	public virtual float GetSightDetectionScale()
	{
		return 1f;
	}

	public virtual bool CanBePushed()
	{
		return false;
	}

	public virtual bool CanCollideWith(Entity _other)
	{
		return true;
	}

	public virtual void SetEntityName(string _name)
	{
	}

	public virtual float GetLightBrightness()
	{
		return world.GetLightBrightness(GetBlockPosition());
	}

	public virtual int GetLootList()
	{
		return 0;
	}

	public virtual bool IsSavedToFile()
	{
		return true;
	}

	public virtual bool IsDrawMapIcon()
	{
		return false;
	}

	public virtual Vector3 GetMapIconScale()
	{
		return Vector3.one;
	}

	public virtual void VisiblityCheck(float _distanceSqr, bool _masterIsZooming)
	{
	}

	protected virtual bool isDetailedHeadBodyColliders()
	{
		return false;
	}

	protected virtual void SetMovementState()
	{
	}

	public virtual bool IsClientControlled()
	{
		return false;
	}

	/// <summary>
	/// True while the chunk the entity stands in is loaded.
	/// </summary>
	public bool CanUpdateEntity()
	{
		return world.GetChunkFromWorldPos(GetBlockPosition()) != null;
	}

	public virtual void MarkToUnload()
	{
		markedForUnload = true;
	}

	public virtual bool IsMarkedForUnload()
	{
		return markedForUnload;
	}

	public virtual void OnAddedToWorld()
	{
	}

	public virtual void OnEntityUnload()
	{
		SetDirectorMarker(null);
		if (AttachedToEntity != null)
		{
			AttachedToEntity.DetatchEntity(0, this);
			AttachedToEntity = null;
		}
	}

	public void PlayOneShot(string _clipName)
	{
		Audio.Manager.BroadcastPlay(this, _clipName);
	}

	/// <summary>
	/// Speeds reach the clients with the entity's stats; a noticeable change marks them for sending.
	/// </summary>
	public void ReplicateSpeeds()
	{
		if (Mathf.Abs(speedForward - replicatedSpeedForward) < 0.05f && Mathf.Abs(speedStrafe - replicatedSpeedStrafe) < 0.05f)
		{
			return;
		}
		replicatedSpeedForward = speedForward;
		replicatedSpeedStrafe = speedStrafe;
		EntityAlive alive = this as EntityAlive;
		if (alive != null)
		{
			alive.bPlayerStatsChanged = true;
		}
	}

	public void AddCharacterController()
	{
		m_characterController = gameObject.GetComponent<CharacterController>();
		if (m_characterController == null)
		{
			m_characterController = gameObject.AddComponent<CharacterController>();
		}
		m_characterController.height = height;
		m_characterController.radius = scaledExtent.x;
		m_characterController.center = new Vector3(0f, height * 0.5f, 0f);
		m_characterController.stepOffset = stepHeight;
		PhysicsTransform = transform;
	}

	public void OnControllerColliderHit(ControllerColliderHit _hit)
	{
		wallSurface = _hit;
	}

	//------------------------------[ Movement ]------------------------------

	/// <summary>
	/// Slows the next move, e.g. by the block underfoot.
	/// </summary>
	public void SetMotionMultiplier(float _v)
	{
		motionMultiplier = _v;
	}

	/// <summary>
	/// Physics constants are per tick; entities tick at the fixed rate, so they apply as they are.
	/// </summary>
	protected float ConditionalScalePhysicsMulConstant(float _v)
	{
		return _v;
	}

	protected float ConditionalScalePhysicsAddConstant(float _v)
	{
		return _v;
	}

	/// <summary>
	/// Accelerates by _speed along the direction (x strafe, z forward) relative to the yaw, keeping
	/// the horizontal speed at most _maxVelocity.
	/// </summary>
	protected void Move(Vector3 _direction, float _speed, float _maxVelocity)
	{
		float len = Mathf.Sqrt(_direction.x * _direction.x + _direction.z * _direction.z);
		if (len < 0.01f)
		{
			return;
		}
		float f = _speed / Mathf.Max(len, 1f);
		float sin = Mathf.Sin(rotation.y * Mathf.Deg2Rad);
		float cos = Mathf.Cos(rotation.y * Mathf.Deg2Rad);
		motion.x += (_direction.x * cos + _direction.z * sin) * f;
		motion.z += (_direction.z * cos - _direction.x * sin) * f;
		float h = Mathf.Sqrt(motion.x * motion.x + motion.z * motion.z);
		if (h > _maxVelocity)
		{
			motion.x *= _maxVelocity / h;
			motion.z *= _maxVelocity / h;
		}
	}

	/// <summary>
	/// Moves the bounding box by _motion through the blocks that block movement, stepping up to
	/// stepHeight, and sets onGround, the collision flags, the fall distance and the position.
	/// </summary>
	protected void entityCollision(Vector3 _motion)
	{
		_motion.x *= motionMultiplier;
		_motion.z *= motionMultiplier;
		motionMultiplier = 1f;
		if (IsNoCollisionMode.Value)
		{
			SetPosition(position + _motion);
			return;
		}
		Bounds box = boundingBox;
		Vector3 min = Vector3.Min(box.min, box.min + _motion) - Vector3.one;
		Vector3 max = Vector3.Max(box.max, box.max + _motion) + new Vector3(1f, 1f + stepHeight, 1f);
		collectBlockBoxes(min, max);
		collectEntityBoxes(new Bounds((min + max) * 0.5f, max - min));
		Vector3 moved = moveBox(ref box, _motion);
		if (stepHeight > 0f && (onGround || _motion.y < 0f) && (moved.x != _motion.x || moved.z != _motion.z))
		{
			Bounds stepBox = boundingBox;
			float up = moveBox(ref stepBox, new Vector3(0f, stepHeight, 0f)).y;
			Vector3 side = moveBox(ref stepBox, new Vector3(_motion.x, 0f, _motion.z));
			float down = moveBox(ref stepBox, new Vector3(0f, -up + Mathf.Min(_motion.y, 0f), 0f)).y;
			if (side.x * side.x + side.z * side.z > moved.x * moved.x + moved.z * moved.z)
			{
				box = stepBox;
				moved = new Vector3(side.x, up + down, side.z);
			}
		}
		isCollidedHorizontally = moved.x != _motion.x || moved.z != _motion.z;
		bool collidedVertically = moved.y != _motion.y;
		float wanted = Mathf.Sqrt(_motion.x * _motion.x + _motion.z * _motion.z);
		projectedMove = wanted > 0.0001f ? Mathf.Sqrt(moved.x * moved.x + moved.z * moved.z) / wanted : 1f;
		Vector3 normal = Vector3.zero;
		if (moved.x != _motion.x)
		{
			normal.x = -Mathf.Sign(_motion.x);
			motion.x = 0f;
		}
		if (moved.z != _motion.z)
		{
			normal.z = -Mathf.Sign(_motion.z);
			motion.z = 0f;
		}
		wallSurface = new ControllerColliderHit();
		wallSurface.normal = normal;
		wallSurface.point = box.center;
		Vector3 fallMotion = motion;
		if (collidedVertically)
		{
			motion.y = 0f;
		}
		onGround = collidedVertically && _motion.y < 0f;
		if (onGround)
		{
			bAirBorne = false;
			if (fallDistance > 0f)
			{
				falling(fallDistance, fallMotion);
			}
			fallDistance = 0f;
		}
		else if (moved.y < 0f)
		{
			fallDistance -= moved.y;
		}
		SetPosition(new Vector3(box.center.x, box.min.y, box.center.z));
	}

	private void collectBlockBoxes(Vector3 _min, Vector3 _max)
	{
		collisionBoxes.Clear();
		Vector3i from = World.worldToBlockPos(_min);
		Vector3i to = World.worldToBlockPos(_max);
		for (int x = from.x; x <= to.x; x++)
		{
			for (int y = Math.Max(from.y, 0); y <= Math.Min(to.y, 255); y++)
			{
				for (int z = from.z; z <= to.z; z++)
				{
					BlockValue bv = world.GetBlock(x, y, z);
					if (bv.type != 0 && Block.list[bv.type] != null && Block.list[bv.type].IsMovementBlocked(world, new Vector3i(x, y, z), bv, BlockFace.None))
					{
						collisionBoxes.Add(new Bounds(new Vector3(x + 0.5f, y + 0.5f, z + 0.5f), Vector3.one));
					}
				}
			}
		}
	}

	// The other living entities block as the engine's character controllers block each other.
	private void collectEntityBoxes(Bounds _area)
	{
		List<Entity> entities = world.Entities.list;
		for (int i = 0; i < entities.Count; i++)
		{
			Entity e = entities[i];
			if (e != this && e is EntityAlive && !e.IsDead() && e.AttachedToEntity == null && AttachedToEntity == null && e.boundingBox.Intersects(_area))
			{
				collisionBoxes.Add(e.boundingBox);
			}
		}
	}

	/// <summary>
	/// Moves the box by _move, y first, then x, then z, each as far as the collected boxes allow,
	/// and returns what it moved.
	/// </summary>
	private static Vector3 moveBox(ref Bounds _box, Vector3 _move)
	{
		for (int axis = 1; axis < 4; axis++)
		{
			int a = axis % 3;
			float m = _move[a];
			for (int i = 0; i < collisionBoxes.Count && m != 0f; i++)
			{
				m = clipAxis(_box, collisionBoxes[i], a, m);
			}
			_move[a] = m;
			Vector3 shift = Vector3.zero;
			shift[a] = m;
			_box.center += shift;
		}
		return _move;
	}

	private static float clipAxis(Bounds _box, Bounds _other, int _axis, float _move)
	{
		for (int a = 0; a < 3; a++)
		{
			if (a != _axis && (_other.max[a] <= _box.min[a] + 0.0001f || _other.min[a] >= _box.max[a] - 0.0001f))
			{
				return _move;
			}
		}
		if (_move > 0f && _other.min[_axis] >= _box.max[_axis] - 0.0001f)
		{
			return Mathf.Min(_move, _other.min[_axis] - _box.max[_axis]);
		}
		if (_move < 0f && _other.max[_axis] <= _box.min[_axis] + 0.0001f)
		{
			return Mathf.Max(_move, _other.max[_axis] - _box.min[_axis]);
		}
		return _move;
	}

	public bool IsInWater()
	{
		return isLiquidAt(position + new Vector3(0f, 0.2f, 0f), true);
	}

	/// <summary>
	/// Whether the entity would be in water moved by the offset.
	/// </summary>
	public bool IsInWater(float _x, float _y, float _z)
	{
		return isLiquidAt(position + new Vector3(_x, _y + 0.2f, _z), true);
	}

	public bool IsInLava()
	{
		return isLiquidAt(position + new Vector3(0f, 0.2f, 0f), false);
	}

	public bool IsInElevator()
	{
		return bInElevator;
	}

	private bool isLiquidAt(Vector3 _pos, bool _water)
	{
		if (world == null)
		{
			return false;
		}
		Block block = Block.list[world.GetBlock(World.worldToBlockPos(_pos)).type];
		return block != null && block.blockMaterial != null && block.blockMaterial.IsLiquid && (block.blockMaterial == MaterialBlock.water) == _water;
	}

	//---------------------------[ Attaching (seats) ]---------------------------

	public virtual AttachedToEntitySlotInfo GetAttachedToInfo(int _slotIdx)
	{
		return new AttachedToEntitySlotInfo();
	}

	/// <summary>
	/// Seats _other (null empties the seat).
	/// </summary>
	public virtual void AttachEntity(int _slotIdx, Entity _other)
	{
		attachedEntities[_slotIdx] = _other;
	}

	public virtual void DetatchEntity(int _slotIdx, Entity _other)
	{
		if (attachedEntities[_slotIdx] == _other)
		{
			AttachEntity(_slotIdx, null);
		}
	}

	public Entity GetAttached(int _slotIdx)
	{
		return attachedEntities[_slotIdx];
	}

	/// <summary>
	/// Sits on _other's seat, or (null) leaves the seat at its first exit position.
	/// </summary>
	public virtual void SetAttachedTo(int _slotIdx, Entity _other)
	{
		if (_other != null)
		{
			_other.AttachEntity(_slotIdx, this);
			AttachedToEntity = _other;
			SetPosition(_other.GetPosition());
			return;
		}
		Entity seat = AttachedToEntity;
		AttachedToEntity = null;
		if (seat != null)
		{
			AttachedToEntitySlotInfo info = seat.GetAttachedToInfo(_slotIdx);
			seat.DetatchEntity(_slotIdx, this);
			if (info.exitPositions.Count > 0)
			{
				SetPosition(info.exitPositions[0].exitPosition);
				rotation.y = info.exitPositions[0].exitRotation.x;
			}
		}
	}

	public virtual void MoveByAttachedEntity(MovementInput _movementInput)
	{
	}

	public virtual EntityActivationCommand[] GetActivationCommands(Vector3i _tePos, EntityAlive _entityFocusing)
	{
		return new EntityActivationCommand[0];
	}

	public virtual bool OnEntityActivated(int _indexInBlockActivationCommands, Vector3i _tePos, EntityAlive _entityFocusing)
	{
		return false;
	}

	//---------------------------[ Spawner and director ]---------------------------

	public void SetSpawnerSource(EnumSpawnerSource _source)
	{
		SetSpawnerSource(_source, 0L, null);
	}

	public void SetSpawnerSource(EnumSpawnerSource _source, long _chunkKey, string _entityGroupName)
	{
		spawnerSource = _source;
		spawnerSourceChunkKey = _chunkKey;
		spawnerSourceEntityGroupName = _entityGroupName;
	}

	public EnumSpawnerSource GetSpawnerSource()
	{
		return spawnerSource;
	}

	public long GetSpawnerSourceChunkKey()
	{
		return spawnerSourceChunkKey;
	}

	public string GetSpawnerSourceEntityGroupName()
	{
		return spawnerSourceEntityGroupName;
	}

	public IAIDirectorMarker CurrentDirectorMarker
	{
		get
		{
			return currentDirectorMarker;
		}
	}

	/// <summary>
	/// Holds a reference on the marker while it is current.
	/// </summary>
	public void SetDirectorMarker(IAIDirectorMarker _marker)
	{
		if (_marker == currentDirectorMarker)
		{
			return;
		}
		if (currentDirectorMarker != null)
		{
			currentDirectorMarker.Release();
		}
		currentDirectorMarker = _marker;
		if (_marker != null)
		{
			_marker.Reference();
		}
		OnDirectorMarkerChanged();
	}

	public virtual void OnDirectorMarkerChanged()
	{
	}

	public virtual void DirectorCommandInvestigateMarker(IAIDirectorMarker _marker)
	{
		SetDirectorMarker(_marker);
	}

	//------------------------------[ Saving ]------------------------------

	public virtual void Write(BinaryWriter _bw)
	{
		NetworkUtils.Write(_bw, position);
		NetworkUtils.Write(_bw, rotation);
		_bw.Write(lifetime);
		_bw.Write((byte)spawnerSource);
		_bw.Write(spawnerSourceChunkKey);
		_bw.Write(spawnerSourceEntityGroupName ?? string.Empty);
	}

	public virtual void Read(byte _version, BinaryReader _br)
	{
		SetPosition(NetworkUtils.ReadVector3(_br));
		rotation = NetworkUtils.ReadVector3(_br);
		lifetime = _br.ReadSingle();
		spawnerSource = (EnumSpawnerSource)_br.ReadByte();
		spawnerSourceChunkKey = _br.ReadInt64();
		spawnerSourceEntityGroupName = _br.ReadString();
	}
}
