/*
 * Base behaviour for every living entity: Awake builds the helper objects,
 * CopyPropertiesFromEntityClass turns per-class properties into stats, speeds, sounds and AI task
 * lists, and each tick OnUpdateEntity then OnUpdateLive advance timers, AI, movement and stun
 * recovery. Damage runs from DamageEntity (filtering and network send) into damageEntityLocal
 * (armor, dismember, stun, pain and fatal decision) and then ProcessDamageResponseLocal (per-part
 * tallies, health, animation, death). Kill and ClientKill end life, and OnDeathUpdate counts
 * deathUpdateTime up to timeStayAfterDeath before the corpse block drops. Most property setters
 * raise bPlayerStatsChanged only when the value really changes on a non-remote entity. Further
 * per-tick helpers handle despawn, sight caching, step and landing sounds, and inventory swapping
 * while attached.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public abstract class EntityAlive : Entity
{
	/// <summary>
	/// Strafe speeds at or above this value are treated as zero in SetMovementState, so they never
	/// raise the movement state.
	/// </summary>
	public const float CLIMB_LADDER_SPEED = 1234f;
	public const int kTooSickToRegainStamina = 1;
	private const int cDralemexConditionFlag = 1;
	/// <summary>
	/// Bit tested against the conditions mask in AddDralemex; AwardKill sets it when the killer
	/// holds one specific item.
	/// </summary>
	private const int cDralemexConditionKilledWith44Magnum = 2;

	/// <summary>
	/// When set, the alert sound is suppressed in OnUpdateEntity, but the alert timer is still
	/// reset and the one-off OnEntityTargeted call still happens.
	/// </summary>
	public bool IsScoutZombie;
	/// <summary>
	/// Jump cooldown: set to 30 after a ground jump and lowered by one per OnUpdateLive. While
	/// above zero, DefaultMoveEntity applies input movement in the air even under root motion.
	/// </summary>
	protected int jumpTicks;
	private EntityLookHelper m_lookHelper;
	private EntityMoveHelper m_moveHelper;
	private EntityJumpHelper m_jumpHelper;
	/// <summary>
	/// Ticks without a player within 80 units; CheckDespawn adds to it in batches of 20 and resets
	/// it to zero when a player comes that close.
	/// </summary>
	private int m_ticksNoPlayerAdjacent;
	/// <summary>
	/// Set to GetMaxAttackTime after a pain hit and counted down each tick; IsAttackValid refuses
	/// attacks while it is above zero.
	/// </summary>
	public int hasBeenAttackedTime;
	/// <summary>
	/// Set to 60 by Attack and Use; random and alert sounds only play while it is zero, and when it
	/// counts down to zero the approach flags are cleared.
	/// </summary>
	protected int attackingTime;
	/// <summary>
	/// Counts up after death toward timeStayAfterDeath; reaching it exactly triggers corpse drop in
	/// OnDeathUpdate, and MarkToUnload jumps it straight to the end.
	/// </summary>
	public int deathUpdateTime;
	private int reservedCounter;
	/// <summary>
	/// Last living attacker, kept for 500 ticks by revengeTimer and dropped early when that
	/// attacker dies.
	/// </summary>
	private EntityAlive m_revengeTarget;
	private int revengeTimer;
	private int m_PainSoundTimer;
	/// <summary>
	/// Set by SetAttackTarget; the next time the alert sound plays it triggers OnEntityTargeted
	/// once and is cleared.
	/// </summary>
	private bool SetApproachingEnemyWhenAttackedByOtherEntity;
	/// <summary>
	/// IsAlert stays true while this is above zero; it is lowered by one each tick.
	/// </summary>
	private int m_alertTime;
	private Vector3 m_investigatePos;
	/// <summary>
	/// Above zero means an investigate position is active; when it counts down to zero the despawn
	/// timer is reset.
	/// </summary>
	private int m_investigateTime;
	private Vector3 m_LastTargetPos;
	/// <summary>
	/// Block placed by dropCorpseBlock; air means no corpse block.
	/// </summary>
	private BlockValue corpseBlockValue;
	private float corpseBlockChance;
	private EntityAlive m_damagedTarget;
	public float RunawayTime;
	protected Vector3 accumulatedRootMotion;
	protected int experienceValue;
	/// <summary>
	/// Path follower; updateTasks feeds it paths from the path finder thread.
	/// </summary>
	private Legacy.PathNavigate m_pathNavigation;
	/// <summary>
	/// Action tasks from the class's AITask properties, updated after the target tasks each tick.
	/// </summary>
	private EAITaskList m_TasksAI;
	private EAITaskList m_TargetTasksAI;
	private EntityAlive m_attackTarget;
	/// <summary>
	/// Attack target lifetime, separate from revengeTimer: OnUpdateLive clears m_attackTarget when
	/// it reaches zero, and SetAttackTarget refreshes it.
	/// </summary>
	private int m_revengeTimer;
	private EntitySeeCache EntitySenses;
	private ChunkCoordinates m_homePosition;
	/// <summary>
	/// -1 means no home limit; isWithinHomeDistance then accepts any position.
	/// </summary>
	private int MaximumHomeDistance;
	private int reservedValue;
	/// <summary>
	/// Set whenever the block under the feet is re-sampled; consumed once on the ground to run
	/// OnEntityWalking on the server.
	/// </summary>
	private bool recordedPositionThisFrame;
	/// <summary>
	/// Walked distance at which the next step sound plays; nextSwimStepDistance does the same for
	/// distanceSwam.
	/// </summary>
	private float nextStepDistance;
	private float nextSwimStepDistance;
	public bool isFeral;
	public Texture2D texture;
	public Inventory inventory;
	public Inventory saveInventory;
	public Equipment equipment;
	public Equipment favoriteEquipment;
	public Bag bag;
	protected EntityAlive entityThatKilledMe;
	public bool bPlayerStatsChanged;
	public bool bCopySkinForEachInstance;
	protected bool bShowRedFlashWhenHit;
	protected bool bJetpackWearing;
	protected bool bJetpackActive;
	private bool bParachuteWearing;
	protected bool bApproachingEnemy;
	protected bool bApproachingPlayer;
	private bool bAimingGun;
	protected bool bMovementRunning;
	protected bool bCrouching;
	private bool m_Jumping;
	private bool m_Climbing;
	protected int died;
	protected int dralemex;
	protected int credit;
	protected int killedZombies;
	protected int killedPlayers;
	protected int teamNumber;
	protected int damageLocationBits;
	protected bool bSpawned;
	public bool bReplicatedAlertFlag;
	/// <summary>
	/// Countdown to the next local-player visibility check: 200 ticks after being seen, 20 after
	/// not being seen.
	/// </summary>
	private int seeCacheCounter;
	private bool seeCache;
	/// <summary>
	/// Countdown to the next random or alert sound; reset with some jitter each time a sound plays.
	/// </summary>
	private int m_SoundRandomTicks;
	/// <summary>
	/// Effect countdown armed to 20..39 when sickness or gassiness rises from zero; it stops at 1,
	/// fires once and then stays at 0.
	/// </summary>
	private int m_nextSpecialEffectCounter;
	/// <summary>
	/// Last processed damage; its Fatal flag makes IsDead true even before the base death flag is
	/// set.
	/// </summary>
	private DamageResponse lastDamageResponse;
	public float speedWander;
	public float speedWanderNight;
	public float speedPanic;
	public float speedApproach;
	public float speedApproachNight;
	/// <summary>
	/// Velocity caps chosen by MaxVelocity; configured values are divided by 20, and the fallback 5
	/// is stored as given.
	/// </summary>
	public float maxWanderVelocity;
	public float maxApproachVelocity;
	public float maxNightWanderVelocity;
	public float maxNightApproachVelocity;
	public float maxPanicVelocity;
	private ItemValue hand_item;
	private int m_SoundRandomTime;
	private int m_SoundAlertTime;
	private string soundJump;
	private string soundSprint;
	private string soundLandSoft;
	private string soundLandHard;
	private string soundPlayerLandThump;
	private string soundRandom;
	private string soundHurt;
	private string soundHurtSmall;
	private string soundDrownPain;
	protected string soundDrownDeath;
	protected string soundWaterSurface;
	private string soundDeath;
	private string soundAttack;
	private string soundAlert;
	private string soundSense;
	private string soundStamina;
	private string soundLiving;
	private string soundSpawn;
	private string soundLand;
	private string soundFootstepModifier;
	private string soundGiveUp;
	public int classMaxHealth;
	public int classMaxStamina;
	public int classDefaultSickness;
	public int classMaxSickness;
	public int classDefaultGassiness;
	public int classMaxGassiness;
	public int classDefaultWellness;
	public int classMaxWellness;
	public int classDefaultFood;
	public int classMaxFood;
	public int classDefaultWater;
	public int classMaxWater;
	private float weight;
	private float pushFactor;
	private float maxViewAngle;
	/// <summary>
	/// Death countdown length in ticks; the class value in seconds is multiplied by 20, so 5
	/// seconds gives the default 100.
	/// </summary>
	protected int timeStayAfterDeath;
	private int m_AttackTimeoutDay;
	private int m_AttackTimeoutNight;
	private string particleOnDeath;
	private string particleOnDestroy;
	protected EntityBedrollPositionList spawnPoints;
	protected Vector3i droppedBackpackPosition;
	public int canPathThroughDoorsDecisionTime;
	private Vector3i blockPosUnderneathMe;
	private BlockValue blockValueUnderneathMe;
	public BiomeDefinition biomeStandingOn;
	public bool IsMale;
	private Entity reservedEntity;
	private int reservedIndex;
	/// <summary>
	/// Walk style; ExecuteDismember sets it to 4 when the entity should crawl, and stun and pain
	/// checks treat 4 separately.
	/// </summary>
	private int WalkType;
	private string rightHandTransformName;
	public bool bCanClimbVertical;
	public bool bCanClimbLadders;
	public int pingToServer;
	private bool m_bIsPlayerBreakingBlocks;
	private bool m_bIsPlayerBreakingDoors;
	private bool m_isEating;
	public float CreationTimeSinceLevelLoad;
	private EntityStats m_EntityStats;
	/// <summary>
	/// Per-entity decay rates for knockdown damage, drawn once between the class bounds; the timers
	/// add 0.05 times the rate per tick and each whole unit removes one point of stun damage.
	/// </summary>
	private float KnockdownProneRefillThreshold;
	private float KnockdownKneelRefillThreshold;
	private float m_KnockdownProneTimer;
	private float m_KnockdownKneelTimer;
	/// <summary>
	/// Goes negative as a body already at zero health keeps taking hits; OnDeathUpdate compares it
	/// with DeadBodyHitPoints, and Write/Read persist it.
	/// </summary>
	private int m_deathHealth;
	public BodyDamage bodyDamage;
	private float lastTimeChecked;
	public bool CrouchingLocked;
	/// <summary>
	/// Set when a hit this tick should play a hurt sound; OnUpdateEntity plays it and clears it
	/// together with the wounded fields below.
	/// </summary>
	private bool bShouldPlayHurtSoundLocally;
	protected bool bBeenWounded;
	/// <summary>
	/// Strongest damage taken this tick, with its source, used to pick the hurt sound.
	/// </summary>
	protected int woundedStrength;
	protected DamageSource woundedDamageSource;
	/// <summary>
	/// Calls to CheckDespawn since its last full check; full checks run every 20 calls.
	/// </summary>
	private int m_CheckDespawnTicksSinceLastCall;
	private bool bUsingRangedAttack;
	/// <summary>
	/// Set on landing so the next step sound is forced and also broadcast; cleared after every step
	/// sound attempt.
	/// </summary>
	private bool canPlayStepSoundOnRemoteClients;
	/// <summary>
	/// False until OnAddedToWorld; until then spawn state changes do not start or stop the living
	/// sound.
	/// </summary>
	private bool wasWokenUp;
	private int saveHoldingItemIndex;
	/// <summary>
	/// Fallback for all configured speeds, and the forward input written by
	/// setMoveForwardWithModifier.
	/// </summary>
	private float defaultMoveSpeed = 1f;
	public int net_attackTargetId = -1;
	private float m_JumpMovementFactor = 0.02f;
	protected float landMovementFactor = 0.1f;
	protected float jumpMotionYValue = 0.419f;
	protected float lastSeenByPlayerTime = -1f;
	public Vector3 ChaseReturnLocation = Vector3.zero;
	/// <summary>
	/// Tick of the last accepted hit per damage type, for the 30-tick suppression in DamageEntity.
	/// </summary>
	protected Dictionary<EnumDamageSourceType, ulong> damageSourceTimeouts = new Dictionary<EnumDamageSourceType, ulong>();
	protected string entityName = string.Empty;
	/// <summary>
	/// 0 while the looping living sound plays, -1 otherwise.
	/// </summary>
	private int emitterId = -1;
	protected float speedModifier = 1f;
	public Vector3 moveDirection = Vector3.zero;
	/// <summary>
	/// Refreshed at the start of each OnUpdateEntity.
	/// </summary>
	public float threadSafeRandomNumber = UnityEngine.Random.value;
	protected Vector3 lookAtPosition = Vector3.zero;
	protected List<ItemStack> itemsOnEnterGame = new List<ItemStack>();
	public Utils.EnumHitDirection lastHitDirection = Utils.EnumHitDirection.None;
	/// <summary>
	/// Holds whether the entity was on the ground (or underwater) at the last landing check;
	/// starting true suppresses a landing sound on the first check.
	/// </summary>
	private bool wasInWater = true;

	/// <summary>
	/// Shared by all instances to create AI tasks from class names.
	/// </summary>
	private static EAIFactory aiFactory = new EAIFactory();
	/// <summary>
	/// Counts hurt sounds played by all living entities.
	/// </summary>
	public static int hitCount = 0;

	protected EntityAlive()
	{
	}

	/// <summary>
	/// Result of canEntityBeAttacked.
	/// </summary>
	public enum EnumApproachState : int
	{
		Ok,
		TooFarAway,
		BlockedByWorldMesh,
		BlockedByEntity,
		Unknown
	}

	protected override void Awake()
	{
		base.Awake();
		// Helpers are created here, before any Init, and are read each tick by updateTasks;
		// OnEntityUnload nulls them again.
		m_lookHelper = new EntityLookHelper(this);
		m_moveHelper = new EntityMoveHelper(this);
		m_jumpHelper = new EntityJumpHelper(this);
		entityName = base.transform.name;
		// Path navigation uses a range of 16.
		m_pathNavigation = new Legacy.PathNavigate(this, world, 16f);
		EntitySenses = new EntitySeeCache(this);
		MaximumHomeDistance = -1;
		m_TasksAI = new EAITaskList();
		m_TargetTasksAI = new EAITaskList();
		m_homePosition = new ChunkCoordinates(0, 0, 0);
		equipment = new Equipment(this);
		favoriteEquipment = new Equipment(this);
		inventory = new Inventory(GameManager.Instance, this);
		// The bag is flagged when this is the local player.
		bag = new Bag(this is EntityPlayerLocal);
		stepHeight = 0.5f;
		// First random sound delay is the random interval minus up to just under half of it; with
		// 500 ticks the delay lands between 251 and 500.
		m_SoundRandomTicks = GetSoundRandomTime() - UnityEngine.Random.Range(0, GetSoundRandomTime() / 2);
		// Stats are built from the class maxima held at this point; CopyPropertiesFromEntityClass
		// later overwrites the stat limits, and constructEntityStats lets subclasses add their
		// own.
		m_EntityStats = new EntityStats(this, classMaxHealth, classMaxStamina);
		constructEntityStats();
		spawnPoints = new EntityBedrollPositionList(this);
		CreationTimeSinceLevelLoad = Time.timeSinceLevelLoad;
	}

	//----------------------------------[ Init ]---------------------------------

	public override void Init(int _entityClass)
	{
		// Fresh entities and pooled prefabs (InitFromPrefab) both switch to the third-person
		// model, strip the model for a dedicated server, add a character controller and restart
		// visibility caching.
		base.Init(_entityClass);
		SwitchModelView(EnumEntityModelView.ThirdPerson);
		if (GameManager.IsDedicatedServer)
			ServerHelper.SetupForServer(emodel.GetModelTransform().gameObject);
		AddCharacterController();
		seeCache = false;
		// First local-player visibility check happens after 20 ticks.
		seeCacheCounter = 20;
	}
	
	//-------------------------[ Init From Pool Prefab ]-------------------------

	
	public override void InitFromPrefab(int _entityClass)
	{
		base.InitFromPrefab(_entityClass);
		SwitchModelView(EnumEntityModelView.ThirdPerson);
		AssignEquipmentTransforms();
		if (GameManager.IsDedicatedServer)
			ServerHelper.SetupForServer(emodel.GetModelTransform().gameObject);
		AddCharacterController();
		seeCache = false;
		seeCacheCounter = 20;
	}
	
	public override void PostInit()
	{
		base.PostInit();
		// Runs after all initialisation, so loaded health and body damage are already in place.
		SetSpawnStateByHealth();
	}
	
	void SetSpawnStateByHealth()
	{
		// A remote copy that arrives with no health is killed locally without a death sound.
		if (Health <= 0)
		{
			if (isEntityRemote)
			{
				ClientKill(DamageResponse.New(true));
			}
		}
		
		// Reapplies limb loss, crippling and crawling from the saved body damage, passing true as
		// the restore flag.
		ExecuteDismember(true);
	}

	//--------------------------[ Model View Switch ]----------------------------

	/// <summary>
	/// Switches the model view.
	/// </summary>
	/// <param name="modelView"></param>
	public virtual void SwitchModelView(EnumEntityModelView modelView)
	{
		// Rebuilding the model replaces its transforms, so equipment anchors are reassigned right
		// after.
		emodel.SwitchModelAndView(modelView == EnumEntityModelView.FirstPerson, IsMale);
		AssignEquipmentTransforms();
	}

	/// <summary>
	/// Assigns the equipment transforms.
	/// </summary>
	public virtual void AssignEquipmentTransforms()
	{
		// Same head and eye transforms and head light are assigned for each of indices 1 to 3.
		for (int i = 1; i < 4; i++)
		{
			equipment.SetSlotTransform(XMLData.Item.EnumEquipmentSlot.Head, emodel.GetHeadTransform(), i);
			equipment.SetSlotTransform(XMLData.Item.EnumEquipmentSlot.Eyes, emodel.GetHeadTransform(), i);
			equipment.HackSetHeadLightTransform(emodel.GetHeadLightTransform(), i);
		}
	}
	
    public override void CopyPropertiesFromEntityClass()
    {
		base.CopyPropertiesFromEntityClass();
		// Every value below falls back to a default when its property is missing; int.Parse,
		// bool.Parse and ParseFloat failures propagate as exceptions.
		EntityClass _entityClass = EntityClass.list[entityClass];
		if(_entityClass.Properties.Values.ContainsKey(EntityClass.PropHandItem)) {
			// A configured hand item that resolves to an empty item throws instead of falling back
			// to the default.
			hand_item = ItemClass.GetItem(_entityClass.Properties.Values[EntityClass.PropHandItem]);
			if(hand_item.IsEmpty()) {
				throw new Exception("PropHandItem entity class '" + _entityClass.Properties.Values[EntityClass.PropHandItem] + "' is invalid!");
			}
		} else {
			// Without a configured hand item a fixed default item value is used.
			hand_item = new ItemValue(4166, false);
		}
		inventory.SetBareHandItem(hand_item);

		if(_entityClass.Properties.Values.ContainsKey(EntityClass.PropRightHandJointName)) {
			rightHandTransformName = _entityClass.Properties.Values[EntityClass.PropRightHandJointName];
		} else {
			rightHandTransformName = "Spine2";
		}

		if(_entityClass.Properties.Values.ContainsKey(EntityClass.PropMaxHealth)) {
			classMaxHealth = int.Parse(_entityClass.Properties.Values[EntityClass.PropMaxHealth]);
		} else {
			classMaxHealth = 100;
		}
		
		// Base, current and original values all start at the class maximum, so a new entity spawns
		// at full health.
		this.Stats.Health.BaseMax = this.classMaxHealth;
		this.Stats.Health.Value = this.classMaxHealth;
		this.Stats.Health.OriginalMax = this.classMaxHealth;
		this.Stats.Health.OriginalValue = this.classMaxHealth;

		if(_entityClass.Properties.Values.ContainsKey(EntityClass.PropMaxStamina)) {
			classMaxStamina = int.Parse(_entityClass.Properties.Values[EntityClass.PropMaxStamina]);
		} else {
			classMaxStamina = 100;
		}
		
		this.Stats.Stamina.BaseMax = this.classMaxStamina;
		this.Stats.Stamina.Value = this.classMaxStamina;
		this.Stats.Stamina.OriginalMax = this.classMaxStamina;
		this.Stats.Stamina.OriginalValue = this.classMaxStamina;
		
		//sickness
		if(_entityClass.Properties.Values.ContainsKey(EntityClass.PropSickness)) {
			classDefaultSickness = int.Parse(_entityClass.Properties.Values[EntityClass.PropSickness]);
		} else {
			classDefaultSickness = 0;
		}
		
		if(_entityClass.Properties.Params1.ContainsKey(EntityClass.PropSickness)) {
			classMaxSickness = int.Parse(_entityClass.Properties.Params1[EntityClass.PropSickness]);
		} else {
			classMaxSickness = 100;
		}
		
		this.Stats.Sickness.BaseMax = this.classMaxSickness;
		this.Stats.Sickness.Value = this.classDefaultSickness;
		this.Stats.Sickness.OriginalMax = this.classMaxSickness;
		this.Stats.Sickness.OriginalValue = this.classDefaultSickness;
		
		//gas
		if(_entityClass.Properties.Values.ContainsKey(EntityClass.PropGassiness)) {
			classDefaultGassiness = int.Parse(_entityClass.Properties.Values[EntityClass.PropGassiness]);
		} else {
			classDefaultGassiness = 0;
		}
		
		if(_entityClass.Properties.Params1.ContainsKey(EntityClass.PropGassiness)) {
			classMaxGassiness = int.Parse(_entityClass.Properties.Params1[EntityClass.PropGassiness]);
		} else {
			classMaxGassiness = 100;
		}
		
		this.Stats.Gassiness.BaseMax = this.classMaxGassiness;
		this.Stats.Gassiness.Value = this.classDefaultGassiness;
		this.Stats.Gassiness.OriginalMax = this.classMaxGassiness;
		this.Stats.Gassiness.OriginalValue = this.classDefaultGassiness;
		
		//well
		if(_entityClass.Properties.Values.ContainsKey(EntityClass.PropWellness)) {
			classDefaultWellness = int.Parse(_entityClass.Properties.Values[EntityClass.PropWellness]);
		} else {
			classDefaultWellness = 100;
		}
		
		if(_entityClass.Properties.Params1.ContainsKey(EntityClass.PropWellness)) {
			classMaxWellness = int.Parse(_entityClass.Properties.Params1[EntityClass.PropWellness]);
		} else {
			classMaxWellness = 200;
		}
		
		this.Stats.Wellness.BaseMax = this.classMaxWellness;
		this.Stats.Wellness.Value = this.classDefaultWellness;
		this.Stats.Wellness.OriginalMax = this.classMaxWellness;
		this.Stats.Wellness.OriginalValue = this.classDefaultWellness;
		
		//food
		if(_entityClass.Properties.Values.ContainsKey(EntityClass.PropFood)) {
			classDefaultFood = int.Parse(_entityClass.Properties.Values[EntityClass.PropFood]);
		} else {
			classDefaultFood = 50;
		}
		
		if(_entityClass.Properties.Params1.ContainsKey(EntityClass.PropFood)) {
			classMaxFood = int.Parse(_entityClass.Properties.Params1[EntityClass.PropFood]);
		} else {
			classMaxFood = 100;
		}
		
		this.Stats.Food.BaseMax = this.classMaxFood;
		this.Stats.Food.Value = this.classDefaultFood;
		this.Stats.Food.OriginalMax = this.classMaxFood;
		this.Stats.Food.OriginalValue = this.classDefaultFood;
		
		//water
		if(_entityClass.Properties.Values.ContainsKey(EntityClass.PropWater)) {
			classDefaultWater = int.Parse(_entityClass.Properties.Values[EntityClass.PropWater]);
		} else {
			classDefaultWater = 50;
		}
		
		if(_entityClass.Properties.Params1.ContainsKey(EntityClass.PropWater)) {
			classMaxWater = int.Parse(_entityClass.Properties.Params1[EntityClass.PropWater]);
		} else {
			classMaxWater = 100;
		}
		
		this.Stats.Water.BaseMax = this.classMaxWater;
		this.Stats.Water.Value = this.classDefaultWater;
		this.Stats.Water.OriginalMax = this.classMaxWater;
		this.Stats.Water.OriginalValue = this.classDefaultWater;
		
		if(_entityClass.Properties.Values.ContainsKey(EntityClass.PropMaxViewAngle)) {
			maxViewAngle = Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropMaxViewAngle]);
		} else {
			maxViewAngle = 180f;
		}

		if(_entityClass.Properties.Values.ContainsKey(EntityClass.PropWeight)) {
			// Weight is clamped to at least 0.5; a configured 0.2 becomes 0.5.
			weight = Mathf.Max(Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropWeight]), 0.5f);
		} else {
			weight = 1f;
		}

		if(_entityClass.Properties.Values.ContainsKey(EntityClass.PropPushFactor)) {
			pushFactor = Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropPushFactor]);
		} else {
			pushFactor = 1f;
		}
		
		if(_entityClass.Properties.Values.ContainsKey(EntityClass.PropTimeStayAfterDeath)) {
			// Seconds are converted to ticks by multiplying by 20.
			timeStayAfterDeath = (int)(Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropTimeStayAfterDeath]) * 20f);
		} else {
			timeStayAfterDeath = 100;
		}

		if(_entityClass.Properties.Values.ContainsKey(EntityClass.PropIsMale)) {
			IsMale = bool.Parse(_entityClass.Properties.Values[EntityClass.PropIsMale]);
		} else {
			IsMale = true;
		}
		
		if(_entityClass.Properties.Values.ContainsKey(EntityClass.PropImmunity)) 
		{
			EnumBuffCategoryFlags immunity = MultiBuffAction.ParseCategories(_entityClass.Properties.Values[EntityClass.PropImmunity]);
			Stats.AddImmunity(immunity);
		}

		// AI tasks are numbered from 1 and read until the first missing number, so a gap stops the
		// list; each name gets an "EAI" prefix and an unknown class throws.
		int numberAITasks = 1;
		EAIBase task;
		while (_entityClass.Properties.Values.ContainsKey(EntityClass.PropAITask + numberAITasks))
		{
			task=null;
			string taskClassName = "EAI" + _entityClass.Properties.Values[EntityClass.PropAITask + numberAITasks];
			task = (EAIBase)aiFactory.Instantiate(taskClassName);
			if(task == null)
			{
				throw new Exception("AI Task class '" + taskClassName + "' is invalid.");
			}
			task.SetEntity(this);
			
			// Params1 and Params2 of the same key are optional task parameters.
			if (_entityClass.Properties.Params1.ContainsKey(EntityClass.PropAITask + numberAITasks))
				task.SetPar1(_entityClass.Properties.Params1[EntityClass.PropAITask + numberAITasks]);
			if (_entityClass.Properties.Params2.ContainsKey(EntityClass.PropAITask + numberAITasks))
				task.SetPar2(_entityClass.Properties.Params2[EntityClass.PropAITask + numberAITasks]);
			// The task number is passed with the task, so the configured order is kept.
			m_TasksAI.AddTask(numberAITasks, task);
			numberAITasks++;
		}

		int numberTargetAITasks = 1;
		EAIBase targetTask;
		// Target tasks follow the same numbering and gap rule, in their own list.
		while (_entityClass.Properties.Values.ContainsKey(EntityClass.PropAITargetTask + numberTargetAITasks))
		{
			targetTask=null;
			string taskClassName = "EAI" + _entityClass.Properties.Values[EntityClass.PropAITargetTask + numberTargetAITasks];
			targetTask = (EAIBase)aiFactory.Instantiate(taskClassName);
			if(targetTask == null)
			{
				throw new Exception("AI Task class '" + taskClassName + "' is invalid.");
			}
			targetTask.SetEntity(this);
			
			if (_entityClass.Properties.Params1.ContainsKey(EntityClass.PropAITargetTask + numberTargetAITasks))
				targetTask.SetPar1(_entityClass.Properties.Params1[EntityClass.PropAITargetTask + numberTargetAITasks]);
			if (_entityClass.Properties.Params2.ContainsKey(EntityClass.PropAITargetTask + numberTargetAITasks))
				targetTask.SetPar2(_entityClass.Properties.Params2[EntityClass.PropAITargetTask + numberTargetAITasks]);
			m_TargetTasksAI.AddTask(numberTargetAITasks, targetTask);
			numberTargetAITasks++;
		}

		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSpeedWander)) {
			speedWander = Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropSpeedWander]);
		} else {
			speedWander = defaultMoveSpeed;
		}

		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSpeedApproach)) {
			speedApproach = Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropSpeedApproach]);
		} else {
			speedApproach = defaultMoveSpeed;
		}

		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSpeedWanderNight)) {
			speedWanderNight = Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropSpeedWanderNight]);
		} else {
			// Night speeds fall back to the day speeds already read above, so day values must be
			// read first.
			speedWanderNight = speedWander;
		}

		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSpeedApproachNight)) {
			speedApproachNight = Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropSpeedApproachNight]);
		} else {
			speedApproachNight = speedApproach;
		}

		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSpeedPanic)) {
			speedPanic = Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropSpeedPanic]);
		} else {
			speedPanic = defaultMoveSpeed;
		}

		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropMaxWanderVelocity)) {
			// Configured velocity caps are divided by 20; a value of 100 becomes 5, matching the
			// fallback.
			maxWanderVelocity = Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropMaxWanderVelocity]) / 20f;
		} else {
			maxWanderVelocity = 5f;
		}

		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropMaxApproachVelocity)) {
			maxApproachVelocity = Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropMaxApproachVelocity]) / 20f;
		} else {
			maxApproachVelocity = 5f;
		}

		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropMaxNightWanderVelocity)) {
			maxNightWanderVelocity = Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropMaxNightWanderVelocity]) / 20f;
		} else {
			maxNightWanderVelocity = 5f;
		}

		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropMaxNightApproachVelocity)) {
			maxNightApproachVelocity = Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropMaxNightApproachVelocity]) / 20f;
		} else {
			maxNightApproachVelocity = 5f;
		}

		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropMaxPanicVelocity)) {
			maxPanicVelocity = Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropMaxPanicVelocity]) / 20f;
		} else {
			maxPanicVelocity = 5f;
		}
		
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropWalkType))
			WalkType = int.Parse(_entityClass.Properties.Values[EntityClass.PropWalkType]);
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropCanClimbVertical))
			bCanClimbVertical = bool.Parse(_entityClass.Properties.Values[EntityClass.PropCanClimbVertical]);
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropCanClimbLadders))
			bCanClimbLadders = bool.Parse(_entityClass.Properties.Values[EntityClass.PropCanClimbLadders]);

		// Sound intervals are given in seconds and stored in ticks, defaulting to 500 ticks.
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundRandomTime))
			m_SoundRandomTime = (int)(Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropSoundRandomTime]) * 20f);
		else
			m_SoundRandomTime = 500;
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundAlertTime))
			m_SoundAlertTime = (int)(Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropSoundAlertTime]) * 20f);
		else
			m_SoundAlertTime = 500;
		
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundRandom))
			soundRandom = _entityClass.Properties.Values[EntityClass.PropSoundRandom];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundJump))
			soundJump = _entityClass.Properties.Values[EntityClass.PropSoundJump];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundSprint))
			soundSprint = _entityClass.Properties.Values[EntityClass.PropSoundSprint];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundLandSoft))
			soundLandSoft = _entityClass.Properties.Values[EntityClass.PropSoundLandSoft];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundLandHard))
			soundLandHard = _entityClass.Properties.Values[EntityClass.PropSoundLandHard];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundPlayerLandThump))
			soundPlayerLandThump = _entityClass.Properties.Values[EntityClass.PropSoundPlayerLandThump];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundHurt))
			soundHurt = _entityClass.Properties.Values[EntityClass.PropSoundHurt];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundHurtSmall))
			soundHurtSmall = _entityClass.Properties.Values[EntityClass.PropSoundHurtSmall];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundDrownPain))
			soundDrownPain = _entityClass.Properties.Values[EntityClass.PropSoundDrownPain];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundDrownDeath))
			soundDrownDeath = _entityClass.Properties.Values[EntityClass.PropSoundDrownDeath];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundWaterSurface))
			soundWaterSurface = _entityClass.Properties.Values[EntityClass.PropSoundWaterSurface];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundDeath))
			soundDeath = _entityClass.Properties.Values[EntityClass.PropSoundDeath];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundAttack))
			soundAttack = _entityClass.Properties.Values[EntityClass.PropSoundAttack];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundAlert))
			soundAlert = _entityClass.Properties.Values[EntityClass.PropSoundAlert];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundSense))
			soundSense = _entityClass.Properties.Values[EntityClass.PropSoundSense];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundStamina))
			soundStamina = _entityClass.Properties.Values[EntityClass.PropSoundStamina];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundLiving))
			soundLiving = _entityClass.Properties.Values[EntityClass.PropSoundLiving];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundSpawn))
			soundSpawn = _entityClass.Properties.Values[EntityClass.PropSoundSpawn];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundLand))
			soundLand = _entityClass.Properties.Values[EntityClass.PropSoundLand];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundFootstepModifier))
			soundFootstepModifier = _entityClass.Properties.Values[EntityClass.PropSoundFootstepModifier];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropSoundGiveUp))
			soundGiveUp = _entityClass.Properties.Values[EntityClass.PropSoundGiveUp];
		// Attack timeouts are seconds times 20; without a property they stay 0.
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropAttackTimeoutDay))
			m_AttackTimeoutDay = (int)(Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropAttackTimeoutDay]) * 20);
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropAttackTimeoutNight))
			m_AttackTimeoutNight = (int)(Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropAttackTimeoutNight]) * 20);
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropParticleOnDeath))
			particleOnDeath = _entityClass.Properties.Values[EntityClass.PropParticleOnDeath];
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropParticleOnDestroy))
			particleOnDestroy = _entityClass.Properties.Values[EntityClass.PropParticleOnDestroy];

		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropCorpseBlock))
			corpseBlockValue = Block.GetBlockValue(_entityClass.Properties.Values[EntityClass.PropCorpseBlock]);
		// Without a chance property the corpse block always drops.
		corpseBlockChance = 1f;
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropCorpseBlockChance))
			corpseBlockChance = Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropCorpseBlockChance]);

		experienceValue = 20;
		if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropExperienceGain))
			experienceValue = (int)Utils.ParseFloat(_entityClass.Properties.Values[EntityClass.PropExperienceGain]);

		// Rolled once per entity, so two entities of one class recover from knockdown at different
		// speeds.
		KnockdownProneRefillThreshold = UnityEngine.Random.Range(_entityClass.KnockdownProneRefillRate.x, _entityClass.KnockdownProneRefillRate.y);
		KnockdownKneelRefillThreshold = UnityEngine.Random.Range(_entityClass.KnockdownKneelRefillRate.x, _entityClass.KnockdownKneelRefillRate.y);

		// StartingItems based on gamemode
		GameMode gm = GameMode.GetGameModeForId(GameStats.GetInt(EnumGameStats.GameModeId));
		if (gm != null)
		{
			if (_entityClass.Properties.Values.ContainsKey(EntityClass.PropItemsOnEnterGame + "." + gm.GetType().Name))
			{
				string item = _entityClass.Properties.Values[EntityClass.PropItemsOnEnterGame + "." + gm.GetType().Name];
				string[] ar = item.Split(',');
				foreach (string aritem in ar) 
				{
					ItemStack stack = ItemStack.FromString(aritem.Trim());
					// An entry that parses to an empty item throws.
					if (stack.itemValue.IsEmpty()) 
					{
						throw new Exception("Item '" + aritem + "' in items on start up from entity class '" + EntityClass.list[entityClass].entityClassName);
					}
					itemsOnEnterGame.Add(stack);
				}
            }
        }

	} 

	//----------------------[ Stats ]----------------------

	public EntityStats Stats
	{
		get
		{
			return m_EntityStats;
		}
		// Replacing the stats object reruns the subclass hook so the new object gets the same
		// setup.
		set
		{
			m_EntityStats = value;
			this.constructEntityStats();
		}
	}

	/// <summary>
	/// Subclass hook for extra stat setup; called from Awake and whenever Stats is replaced.
	/// </summary>
	protected virtual void constructEntityStats() { }

	protected virtual ItemValue GetHandItem()
	{
		return hand_item;
	}

	public bool IsHoldingLight()
	{
		return inventory.IsFlashlightOn;
	}

	public void CycleActivatableItems()
	{
		// Only the owning side cycles items.
		if (isEntityRemote)
			return;
		if (inventory != null)
		{
			bool cycled = inventory.CycleActivatableItems();
		}
	}
	
	public override void OnUpdatePosition (float _partialTicks)
	{
		base.OnUpdatePosition (_partialTicks);
		using (ProfilerUsingFactory.Profile("NotRemoteCode"))
        {
			// Shifts prevRotation by whole turns until rotation minus prevRotation is within -180
			// to below 180; with rotation 170 and prev -170 the difference 340 becomes -20 after
			// prev moves to 190.
			while (rotation.y - prevRotation.y < -180f)
			{
				prevRotation.y -= 360f;
			}
			while (rotation.y - prevRotation.y >= 180f)
			{
				prevRotation.y += 360f;
			}
			while (rotation.x - prevRotation.x < -180f)
			{
				prevRotation.x -= 360f;
			}
			while (rotation.x - prevRotation.x >= 180f)
			{
				prevRotation.x += 360f;
			}
			while (rotation.z - prevRotation.z < -180f)
			{
				prevRotation.z -= 360f;
			}
			while (rotation.z - prevRotation.z >= 180f)
			{
				prevRotation.z += 360f;
			}
			prevRotation = rotation;
			
			// Averages recent movement: the loop's differences telescope to the oldest-to-newest
			// history span, and adding position minus the newest entry gives position minus the
			// oldest entry, divided by the history length. Only x and z are summed in the loop, so
			// dist.y is just (position.y - lastTickPos[0].y) / length.
			Vector3 dist = Vector3.zero;
			for (int i = 0; i < lastTickPos.Length - 1; i++) {
				dist.x += lastTickPos [i].x - lastTickPos [i + 1].x;
				dist.z += lastTickPos [i].z - lastTickPos [i + 1].z;
			}
			dist += position - lastTickPos [0];
			dist /= lastTickPos.Length;
			
			// No step sounds while riding another entity.
			if (AttachedToEntity == null)
				updateStepSound(dist.x, dist.z);
			
			// Without root motion, forward and strafe speeds are derived from observed
			// displacement on the owning side.
			if (!RootMotion && !isEntityRemote) {
				updateSpeedForwardAndStrafe(dist, _partialTicks);
				ReplicateSpeeds();
			}
		}
    }

    public virtual void EmitFoulSmell()
	{
	}

	/// <summary>
	/// Records a fall-type wound of strength 1 only when none was recorded yet; OnUpdateEntity
	/// clears these fields at the end of each tick.
	/// </summary>
	public void Pain()
	{
		if (!this.bBeenWounded)
		{
			this.bBeenWounded = true;
			this.woundedDamageSource = DamageSource.fall;
			this.woundedStrength = 1;
		}
	}
	
	/// <summary>
	/// Base on live update
	/// </summary>
	public override void OnUpdateEntity()
	{
		this.threadSafeRandomNumber = UnityEngine.Random.value;
		// Same profiling scope as a using block, written out with try/finally.
		var profilerUsing = ProfilerUsingFactory.Profile("MainThread_263");
		try
		{
			base.OnUpdateEntity();
		}
		finally
		{
			if (profilerUsing != null)
			{
				profilerUsing.Dispose();
				profilerUsing = null;
			}
		}

		using (ProfilerUsingFactory.Profile("MainThread_264"))
		{
			OnUpdateLive();
		}
		canPathThroughDoorsDecisionTime++;
		inventory.OnUpdate();

		// An entity at zero health that is not yet dead takes 1 disease damage per tick on the
		// owning side; that damage reaches ProcessDamageResponseLocal, which calls Kill.
		if (Health <= 0)
		{
			if (!IsDead() && !isEntityRemote)
			{
				if (!IsGodMode.Value)
				{
					int diseaseDamage = this.DamageEntity(DamageSource.disease, 1, false);
				}
			}
		}
		else if (bShouldPlayHurtSoundLocally)
		{
			string soundHurt = this.GetSoundHurt(woundedDamageSource, woundedStrength);
			if (soundHurt != null)
			{
				PlayOneShot(soundHurt);
				hitCount++;
			}
		}
		
		// Wound state lives for a single tick; damage must land again before the next update to
		// play another hurt sound.
		bShouldPlayHurtSoundLocally = false;
		bBeenWounded = false;
		woundedStrength = 0;
		woundedDamageSource = null;
		
		if (!isEntityRemote)
		{
			if (IsInWater())
			{
				// These variables grow by 0.05 per tick in the current medium and the other is
				// reset to zero, so each holds time spent in water or on dry land.
				Stats.IncrementVariable("IsUnderwater", 0.05f);
				Stats.SetVariable("IsDryLand", 0f);
			}
			else
			{
				Stats.IncrementVariable("IsDryLand", 0.05f);
				Stats.SetVariable("IsUnderwater", 0f);
			}
		}

		if (!IsDead() && !isEntityRemote)
		{
			// Standing in a biome with radiation sets the flag and, every 20 world ticks, deals
			// damage equal to the biome's radiation level.
			if (isRadiationSensitive() && biomeStandingOn != null && biomeStandingOn.m_RadiationLevel > 0)
			{
				Stats.SetVariable("IsRadiated", 1f);
                if (!IsGodMode.Value && world.worldTime % 20 == 0)
				{
					int radiationDamage = DamageEntity(DamageSource.radiation, biomeStandingOn.m_RadiationLevel, false);
				}
			}
			else
			{
				Stats.SetVariable("IsRadiated", 0f);
			}

			if (attackingTime <= 0)
			{
				// The countdown keeps decreasing below zero when no matching sound exists, so the
				// check repeats every tick until one can play.
				if (m_SoundRandomTicks-- <= 0)
				{
					if (!ApproachingEnemy && GetSoundRandom() != null)
					{
						m_SoundRandomTicks = GetSoundRandomTime() - UnityEngine.Random.Range(0, GetSoundRandomTime() / 2);
						PlayOneShot(GetSoundRandom());
					}
					else if (ApproachingEnemy)
					{
						if (GetSoundAlert() != null)
						{
							// Alert sounds use the alert interval with the same jitter as random
							// sounds.
							m_SoundRandomTicks = GetSoundAlertTime() - UnityEngine.Random.Range(0, GetSoundAlertTime() / 2);
							if (!IsScoutZombie)
							{
								PlayOneShot(GetSoundAlert());
							}
							if (SetApproachingEnemyWhenAttackedByOtherEntity)
							{
								OnEntityTargeted(m_attackTarget);
								SetApproachingEnemyWhenAttackedByOtherEntity = false;
							}
						}
					}
				}
			}
			
			// Sickness and gassiness fall by one per tick on the owning side.
			if (Sickness > 0)
				Sickness -= 1;
			if (Gassiness > 0)
				Gassiness -= 1;
			if (m_nextSpecialEffectCounter > 1)
				m_nextSpecialEffectCounter--;
			if(Sickness > 0 || Gassiness > 0)
			{
				// The biohazard sound and foul smell fire once per arming, when the countdown has
				// reached 1 while still sick or gassy.
				if (m_nextSpecialEffectCounter == 1)
				{
					PlayOneShot("biohazard_entity");
					EmitFoulSmell();
					m_nextSpecialEffectCounter = 0;
				}
			}
		}

		if (hasBeenAttackedTime > 0)
		{
			hasBeenAttackedTime--;
		}

		if (attackingTime > 0)
		{
			attackingTime--;
			// When the attack timer runs out, the target's position is saved and both approach
			// flags are cleared.
			if (attackingTime == 0)
			{
				if (m_attackTarget != null)
				{
					LastTargetPos = m_attackTarget.GetPosition();
				}
				ApproachingEnemy = false;
				ApproachingPlayer = false;
			}
		}

		if (m_alertTime > 0)
		{
			m_alertTime--;
		}

		if (m_investigateTime>0)
		{
			// Once investigation ends, the despawn counter starts over.
			if (--m_investigateTime == 0)
				ResetDespawnTime();
		}

		if (IsDead())
		{
			OnDeathUpdate();
		}

		if (m_PainSoundTimer > 0)
		{
			m_PainSoundTimer--;
		}

		// Revenge ends when the attacker dies or after revengeTimer runs out, whichever comes
		// first.
		if (m_revengeTarget != null)
		{
			if (!m_revengeTarget.IsAlive())
			{
				SetRevengeTarget(null);
			}
			else if (revengeTimer > 0)
			{
				revengeTimer--;
			}
			else
			{
				SetRevengeTarget(null);
			}
		}

		if (!isEntityRemote)
		{
			// The owning side mirrors IsAlert into bReplicatedAlertFlag, which remote copies read
			// back in IsAlert.
			if (bReplicatedAlertFlag != IsAlert)
			{
				bReplicatedAlertFlag = IsAlert;
				bPlayerStatsChanged = true;
			}
		}
	}

	/// <summary>
	/// Entity kill logic for server & client
	/// </summary>
	public override void KillLootContainer()
	{
		if (!isEntityRemote)
		{
			if (IsDead())
			{
				// With a corpse block, the death countdown is set one short of its end so the next
				// OnDeathUpdate reaches it and drops the corpse.
				if (!corpseBlockValue.Equals(BlockValue.Air))
				{
					if (deathUpdateTime < timeStayAfterDeath)
					{
						deathUpdateTime = timeStayAfterDeath - 1;
					}
				}
			}
		}
		base.KillLootContainer();
	}

	/// <summary>
	/// Logic on entity Kill by Server
	/// </summary>
	public override void Kill(DamageResponse _dmResponse)
	{
		// A second kill only reasserts the dead flag, so death sounds, death handling and model
		// death are not repeated.
		if (IsDead())
		{
			SetDead();
			return;
		}

		if (!isEntityRemote)
		{
			// Detaches from any vehicle before dying.
			if (AttachedToEntity != null)
			{
				AttachedToEntity.DetatchEntity(0, this);
				SetAttachedTo(0, null);
			}

			if (Stats.Health.Value > 0f)
			{
				Stats.Health.Value = 0f;
			}

			// Players lose all buffs when killed.
			if (this is EntityPlayer)
			{
				Stats.RemoveAllBuffs();
			}

			string deathSound = null;
			// The death sound plays only if the death countdown has not started yet.
			if (deathUpdateTime == 0)
			{
				if ((deathSound = GetSoundDeath(_dmResponse.Source)) != null)
					PlayOneShot(deathSound);
			}
		}
		ClientKill(_dmResponse);
		base.Kill(_dmResponse);
	}

	/// <summary>
	/// Logic on entity Kill by Client
	/// </summary>
	protected void ClientKill(DamageResponse _dmResponse)
	{
		// The hit direction is set to Back even when already dead.
		lastHitDirection = Utils.EnumHitDirection.Back;
		if (IsDead())
			return;

		SetDead();
		OnEntityDeath();
		// The model's death is handled against the first chunk cluster.
		emodel.OnDeath(_dmResponse, world.ChunkClusters[0]);
	}

	protected virtual void OnEntityTargeted(EntityAlive target)
	{
	}

	/// <summary>
	/// Used to set the player's currently held item mesh to _transform.
	/// </summary>
	/// <param name="_transform"></param>
	public virtual void SetHoldingItemTransform(Transform _transform)
	{
		this.emodel.SetInRightHand(_transform);
	}

	/// <summary>
	/// Called when in-hand holding item is changed. Triggered from here
	/// since OwnPlayer and RemotePlayer have different sources of truth.
	/// </summary>
	public virtual void OnHoldingItemChanged()
	{
	}

	protected virtual void updateCameraPosition(bool _bLerpPosition) { }
	
	///<summary>
	/// Returns 
	///	0 if head & feet are not submerged
	///	0.~2f depending on the submerging level
	///	2f if head is submerged
	//</summary>
	public float GetWaterLevel()
	{
		// Samples the blocks at the feet, one unit up and two units up.
		Vector3 feetpos = GetPosition();
		Vector3 headpos = feetpos + Vector3.up;
		Vector3 facepos = headpos + Vector3.up;
		BlockValue feetblock = world.GetBlock(World.worldToBlockPos(feetpos));
		BlockValue headblock = world.GetBlock(World.worldToBlockPos(headpos));
		BlockValue faceblock = world.GetBlock(World.worldToBlockPos(facepos));
		bool isSubmergedFeet = Block.list[feetblock.type].blockMaterial == MaterialBlock.water;
		bool isSubmergedHead = Block.list[headblock.type].blockMaterial == MaterialBlock.water;
		bool isSubmergedFace = Block.list[faceblock.type].blockMaterial == MaterialBlock.water;

		if (isSubmergedHead == true)
		{
			if (isSubmergedFace == true)
			{
				return m_characterController.height;
			}

			// Head block is water but the face block is not: water is taken to top out 0.512 above
			// the head block's floor. Feet at y 10.3 give 11.512 - 10.3 = 1.212.
			float yLevel = Utils.Fastfloor(headpos.y) + 0.512f;
			return Mathf.Clamp(yLevel - feetpos.y, 0, m_characterController.height);
		}

		if (isSubmergedFeet == true)
		{
			// Only feet submerged: feet at y 10.3 give 10.512 - 10.3 = 0.212, while feet at 10.7
			// go negative and clamp to 0.
			float yLevel = Utils.Fastfloor(feetpos.y) + 0.512f;
			return Mathf.Clamp(yLevel - feetpos.y, 0, m_characterController.height);
		}

		return 0;

	}

	public virtual bool RightArmAnimationAttack
	{
		get
		{
			if (this.emodel.avatarController != null)
			{
				return this.emodel.avatarController.IsAnimationAttackPlaying();
			}
			return false;
		}
		// Setting true starts the attack animation if it is not already playing; setting false
		// only raises the change flag and does not stop it. The other animation-backed flags below
		// follow the same pattern.
		set
		{
			if (this.emodel.avatarController != null && value != this.emodel.avatarController.IsAnimationAttackPlaying())
			{
				bPlayerStatsChanged |= !isEntityRemote;
				if (this.emodel.avatarController != null)
				{
					if (value)
					{
						this.emodel.avatarController.StartAnimationAttack();
					}
				}
			}
		}
	}

	public virtual bool RightArmAnimationUse
	{
		get
		{
			if (this.emodel.avatarController != null)
			{
				return this.emodel.avatarController.IsAnimationUsePlaying();
			}
			return false;
		}
		set
		{
			if (this.emodel.avatarController != null && value != this.emodel.avatarController.IsAnimationUsePlaying())
			{
				bPlayerStatsChanged |= !isEntityRemote;
				if (this.emodel.avatarController != null)
				{
					if (value)
					{
						this.emodel.avatarController.StartAnimationUse();
					}
				}
			}
		}
	}

	public virtual bool JetpackActive
	{
		get
		{
			return bJetpackActive;
		}
		// Plain replicated flag: stores the value and raises bPlayerStatsChanged on the owning
		// side only when it changes. Several flags below use the same pattern.
		set
		{
			if (value != bJetpackActive)
			{
				bJetpackActive = value;
				bPlayerStatsChanged |= !isEntityRemote;
			}
		}
	}

	public virtual bool JetpackWearing
	{
		get
		{
			return bJetpackWearing;
		}
		set
		{
			if (value != bJetpackWearing)
			{
				bJetpackWearing = value;
				bPlayerStatsChanged |= !isEntityRemote;
			}
		}
	}

	public virtual bool ParachuteWearing
	{
		get
		{
			return bParachuteWearing;
		}
		set
		{
			if (value != bParachuteWearing)
			{
				bParachuteWearing = value;
				bPlayerStatsChanged |= !isEntityRemote;
			}
		}
	}
	
	public virtual bool ApproachingEnemy
	{
		get
		{
			return bApproachingEnemy;
		}
		set
		{
			if (value != bApproachingEnemy)
			{
				bApproachingEnemy = value;
				bPlayerStatsChanged |= !isEntityRemote;
			}
		}
	}

	public virtual bool ApproachingPlayer
	{
		get
		{
			return bApproachingPlayer;
		}
		set
		{
			if (value != bApproachingPlayer)
			{
				bApproachingPlayer = value;
				bPlayerStatsChanged |= !isEntityRemote;
			}
		}
	}

	public virtual bool AimingGun
	{
		get
		{
			return this.bAimingGun;
		}
		set
		{
			// Besides the flag, aiming updates the avatar and repositions the camera.
			if (value != this.bAimingGun)
			{
				this.bAimingGun = value;
				this.bPlayerStatsChanged |= !this.isEntityRemote;
				if (this.emodel.avatarController != null)
				{
					this.emodel.avatarController.SetAiming(value);
				}
				this.updateCameraPosition(true);
			}
		}
	}

	public virtual bool MovementRunning
	{
		get
		{
			return bMovementRunning;
		}
		set
		{
			if (value != bMovementRunning)
			{
				this.bMovementRunning = value;
				this.bPlayerStatsChanged = !this.isEntityRemote;
			}
		}
	}

	public virtual bool Crouching
	{
		get
		{
			return this.bCrouching;
		}
		set
		{
			// Crouching also drives the avatar's crouch state.
			if (value != this.bCrouching)
			{
				this.bCrouching = value;
				if (this.emodel.avatarController != null)
				{
					this.emodel.avatarController.SetCrouching(value);
				}
				this.bPlayerStatsChanged |= !this.isEntityRemote;
			}
		}
	}

	/// <summary>
	/// Specifies if the entity is crouching and thus display a crouched animation.
	/// </summary>
	public bool IsCrouching
	{
		get 
		{
			// Crouched if either crouch input or the crouch lock is active.
			return this.Crouching || this.CrouchingLocked;
		}
	}

	public virtual bool Jumping
	{
		get
		{
			return m_Jumping;
		}
		set
		{
			// Starting a jump starts the jump animation; ending it only changes the flag.
			if (value != m_Jumping)
			{
				m_Jumping = value;
				if (emodel.avatarController != null)
				{
					if (m_Jumping)
					{
						emodel.avatarController.StartAnimationJumping();
					}
				}

				bPlayerStatsChanged |= !isEntityRemote;
			}
		}
	}

	public bool Climbing
	{
		get
		{
			return m_Climbing;
		}
		set
		{
			if (value != m_Climbing)
			{
				m_Climbing = value;
				bPlayerStatsChanged |= !isEntityRemote;
			}
		}
	}

	public virtual bool SpecialAttack
	{
		get
		{
			if (this.emodel.avatarController != null)
			{
				return this.emodel.avatarController.IsAnimationSpecialAttackPlaying();
			}
			return false;
		}
		set
		{
			if (this.emodel.avatarController != null && value != this.emodel.avatarController.IsAnimationSpecialAttackPlaying())
			{
				bPlayerStatsChanged |= !isEntityRemote;
				if (this.emodel.avatarController != null)
				{
					if (value)
					{
						this.emodel.avatarController.StartAnimationSpecialAttack();
					}
				}
			}
		}
	}

	public virtual bool SpecialAttack2
	{
		get
		{
			if (this.emodel.avatarController != null)
			{
				return this.emodel.avatarController.IsAnimationSpecialAttack2Playing();
			}
			return false;
		}
		set
		{
			if (this.emodel.avatarController != null && value != this.emodel.avatarController.IsAnimationSpecialAttack2Playing())
			{
				bPlayerStatsChanged |= !isEntityRemote;
				if (this.emodel.avatarController != null)
				{
					if (value)
					{
						this.emodel.avatarController.StartAnimationSpecialAttack2();
					}
				}
			}
		}
	}

	public virtual bool Raging
	{
		get
		{
			if (this.emodel.avatarController != null)
			{
				return this.emodel.avatarController.IsAnimationRagingPlaying();
			}
			return false;
		}
		set
		{
			if (this.emodel.avatarController != null && value != this.emodel.avatarController.IsAnimationRagingPlaying())
			{
				bPlayerStatsChanged |= !isEntityRemote;
				if (this.emodel.avatarController != null)
				{
					if (value)
					{
						this.emodel.avatarController.StartAnimationRaging();
					}
				}
			}
		}
	}

	public virtual bool HarvestingAnimation
	{
		get
		{
			if (this.emodel.avatarController != null)
			{
				return this.emodel.avatarController.IsAnimationHarvestingPlaying();
			}
			return false;
		}
		set
		{
			if (this.emodel.avatarController != null && value != this.emodel.avatarController.IsAnimationHarvestingPlaying())
			{
				bPlayerStatsChanged |= !isEntityRemote;
				if (this.emodel.avatarController != null)
				{
					if (value)
					{
						this.emodel.avatarController.StartAnimationHarvesting();
					}
				}
			}
		}
	}

	public virtual int Died
	{
		get
		{
			return died;
		}
		set
		{
			// Died, Dralemex, Credit and the kill counters are plain replicated counters;
			// AddDralemex changes them through these setters.
			if (value != died)
			{
				died = value;
				bPlayerStatsChanged |= !isEntityRemote;
			}
		}
	}

	public virtual int Dralemex
	{
		get
		{
			return dralemex;
		}
		set
		{
			if (value != dralemex)
			{
				dralemex = value;
				bPlayerStatsChanged |= !isEntityRemote;
			}
		}
	}

	public virtual int Credit
	{
		get
		{
			return credit;
		}
		set
		{
			if (value != credit)
			{
				credit = value;
				bPlayerStatsChanged |= !isEntityRemote;
			}
		}
	}

	public virtual int KilledZombies
	{
		get
		{
			return killedZombies;
		}
		set
		{
			if (value != killedZombies)
			{
				killedZombies = value;
				bPlayerStatsChanged |= !isEntityRemote;
			}
		}
	}

	public virtual int KilledPlayers
	{
		get
		{
			return killedPlayers;
		}
		set
		{
			if (value != killedPlayers)
			{
				killedPlayers = value;
				bPlayerStatsChanged |= !isEntityRemote;
			}
		}
	}

	public virtual int TeamNumber
	{
		get
		{
			return teamNumber;
		}
		set
		{
			if (value != teamNumber)
			{
				teamNumber = value;
				bPlayerStatsChanged |= !isEntityRemote;

				// The owning side also announces a team change as a game message.
				if (!isEntityRemote)
				{
					GameManager.Instance.GameMessage(EnumGameMessages.ChangedTeam, this, null);
				}
			}
		}
	}

	public virtual string EntityName
	{
		get
		{
			return entityName;
		}
		set
		{
			// Equals is called on the new value, so a null name throws here.
			if (!value.Equals(entityName))
			{
				entityName = value;
				bPlayerStatsChanged |= !isEntityRemote;
			}
		}
	}

	public virtual int Health
	{
		get
		{
			// The stat is a float truncated to int, so a health of 0.5 reads as 0 and every Health
			// <= 0 check treats the entity as out of health.
			return (int)Stats.Health.Value;
		}
		set
		{
			var health = Stats.Health.Value;
			if (value != health)
			{
				Stats.Health.Value = value;
				bPlayerStatsChanged |= !isEntityRemote;
			}
		}
	}

	public virtual int DeathHealth
	{
		get
		{
			return m_deathHealth;
		}
		set
		{
			// Replicated like the other counters.
			if (value != m_deathHealth)
			{
				m_deathHealth = value;
				bPlayerStatsChanged |= !isEntityRemote;
			}
		}
	}

	public virtual bool Spawned
	{
		get
		{
			return bSpawned;
		}
		set
		{
			if (value != bSpawned)
			{
				// The spawn hook runs before the change flag is raised.
				bSpawned = value;
				onSpawnStateChanged();
				bPlayerStatsChanged |= !isEntityRemote;
			}
		}
	}

	public bool IsBreakingBlocks
	{
		get
		{
			return this.m_bIsPlayerBreakingBlocks;
		}
		set
		{
			if (value != this.m_bIsPlayerBreakingBlocks)
			{
				this.m_bIsPlayerBreakingBlocks = value;
				this.bPlayerStatsChanged |= !this.isEntityRemote;
			}
		}
	}

	public bool IsBreakingDoors
	{
		get
		{
			return this.m_bIsPlayerBreakingDoors;
		}
		set
		{
			if (value != this.m_bIsPlayerBreakingDoors)
			{
				this.m_bIsPlayerBreakingDoors = value;
				this.bPlayerStatsChanged |= !this.isEntityRemote;
			}
		}
	}

	public bool IsEating
	{
		get
		{
			return this.m_isEating;
		}
		set
		{
			if (value != this.m_isEating)
			{
				this.m_isEating = value;
				this.bPlayerStatsChanged |= !this.isEntityRemote;
				// Eating starts or stops the avatar's eating animation in step with the flag.
				if (this.emodel != null && this.emodel.avatarController != null)
				{
					if (this.m_isEating)
					{
						this.emodel.avatarController.StartEating();
					}
					else
					{
						this.emodel.avatarController.StopEating();
					}
				}
			}
		}
	}

	public override bool IsSpawned()
	{
		return this.Spawned;
	}

	public virtual EntityBedrollPositionList SpawnPoints
	{
		get
		{
			return spawnPoints;
		}
	}

	public virtual void SetMinibikeAnimation(string _anim, bool _isActive)
	{
		this.emodel.avatarController.SetMinibikeAnimation(_anim, _isActive);
	}

	public virtual void SetMinibikeAnimation(string _anim, float _amount)
	{
		this.emodel.avatarController.SetMinibikeAnimation(_anim, _amount);
	}

	public virtual void SetHandIKTargets(Transform leftHand, Transform rightHand)
	{
		// Either hand target adds an IK controller; both null removes it.
		if (leftHand != null || rightHand != null)
		{
			IKController ikcontroller = emodel.AddIKController();
			if (ikcontroller != null)
			{
				ikcontroller.leftHandTarget = leftHand;
				ikcontroller.rightHandTarget = rightHand;
				ikcontroller.isRemote = isEntityRemote;
			}
		}
		else
		{
			this.emodel.RemoveIKController();
		}
	}
		
	public virtual Vector3i GetDroppedBackpackPosition()
	{
		return droppedBackpackPosition;
	}

	public virtual void SetDroppedBackpackPosition(Vector3i _pos)
	{
		droppedBackpackPosition = _pos;
	}

	public virtual int Stamina
	{
		get
		{
			return (int)Stats.Stamina.Value;
		}
		set
		{
			// Stamina, Sickness and Gassiness write straight to the stats without raising the
			// change flag.
			Stats.Stamina.Value = value;
		}
	}

	public virtual int Sickness
	{
		get
		{
			return (int)Stats.Sickness.Value;
		}
		set
		{
			Stats.Sickness.Value = value;
		}
	}

	public virtual int Gassiness
	{
		get
		{
			return (int)Stats.Gassiness.Value;
		}
		set
		{
			Stats.Gassiness.Value = value;
		}
	}

	public virtual int GetMaxHealth()
	{
		// The float maximum is truncated to int.
		return (int)Stats.Health.Max;
	}

	public virtual int GetMaxStamina()
	{
		return (int)Stats.Stamina.Max;
	}

	public virtual float GetStaminaMultiplier()
	{
		return 1f;
	}

	public EntityLookHelper getLookHelper()
	{
		return m_lookHelper;
	}

	public EntityMoveHelper getMoveHelper()
	{
		return m_moveHelper;
	}

	public EntityJumpHelper getJumpHelper()
	{
		return m_jumpHelper;
	}

	protected override void SetMovementState()
	{
		float strafeSpeed = this.speedStrafe;
		if (strafeSpeed >= CLIMB_LADDER_SPEED)
		{
			strafeSpeed = 0f;
		}
		// Compares squared speed against squared thresholds: 0 when below 0.001, 1 up to wander
		// speed, 2 up to approach speed, 3 above. With wander 1 and approach 1.5, a forward speed
		// of 0.9 gives 0.81 and state 1, and 1.3 gives 1.69 and state 3.
		float speed = this.speedForward * this.speedForward + strafeSpeed * strafeSpeed;
		this.MovementState = ((speed <= this.speedApproach * this.speedApproach) ? ((speed <= this.speedWander * this.speedWander) ? ((speed <= 0.001f) ? 0 : 1) : 2) : 3);
	}

	public virtual void OnUpdateLive()
	{
		using (ProfilerUsingFactory.Profile("NotRemoteCode_23"))
		{
			// Stats advance by 0.05 per tick of world time.
			this.Stats.Tick(0.05f, this.world.worldTime);
		}

		if (jumpTicks > 0)
		{
			jumpTicks--;
		}

		// When the attack target timer runs out the target is dropped directly and the owning side
		// tells tracked players the target is now -1; the approach flags are left as they are.
		if (m_revengeTimer > 0)
		{
			m_revengeTimer--;
			if (m_attackTarget != null && m_revengeTimer == 0)
			{
				m_attackTarget = null;
				if (!isEntityRemote)
				{
					world.entityDistributer.SendPacketToTrackedPlayersAndTrackedEntity(entityId, -1, new NetPackageSetAttackTarget(entityId, -1));
				}
			}
		}

		using (ProfilerUsingFactory.Profile("NotRemoteCode_21"))
		{
			updateCurrentBlockPosAndValue();
		}


		if (AttachedToEntity == null)
		{
			// Remote copies only move here under root motion, which consumes the accumulated
			// animation delta.
			if (isEntityRemote)
			{
				if (RootMotion)
				{
					MoveEntityHeaded(Vector3.zero);
				}

			}
			else
			{
				// An owned entity with no health stops jumping, climbing and moving.
				if (Health <= 0)
				{
					m_Jumping = false;
					m_Climbing = false;
					moveDirection = Vector3.zero;
				}
				else if (!world.IsRemote() && !IsDead() && !IsClientControlled())
				{
					using (ProfilerUsingFactory.Profile("NotRemoteCode_24"))
					{
						updateTasks();
					}
				}

				bool isInWater = IsInWater();
				bool isInLava = IsInLava();

				if (m_Jumping)
				{
					// In water or lava, holding jump swims upward every tick with no cooldown.
					if (isInWater || isInLava)
					{
						SwimJump();
					}
					else if (onGround && jumpTicks == 0)
					{
						jump();
						jumpTicks = 30;
					}
				}
				else
				{
					// Releasing jump clears the cooldown, so the next press on the ground jumps at
					// once.
					jumpTicks = 0;
				}
				using (ProfilerUsingFactory.Profile("NotRemoteCode_27"))
				{
					// The speed modifier scales movement for this call only; restoring the factor
					// keeps it from compounding across ticks.
					var savedLandMovementFactor = landMovementFactor;
					landMovementFactor *= getSpeedModifier();
					MoveEntityHeaded(moveDirection);
					landMovementFactor = savedLandMovementFactor;
				}
			}
		}

		if (bodyDamage.CurrentStun != EnumEntityStunType.None)
		{
			// Stun time drops by 0.05 per tick; an expired stun moves to Getup for 3.3 seconds and
			// ends the avatar's stun, and an expired Getup ends the stun entirely.
			bodyDamage.StunDuration -= 0.05f;
			if (bodyDamage.StunDuration <= 0f)
			{
				if (bodyDamage.CurrentStun != EnumEntityStunType.Getup)
				{
					bodyDamage.CurrentStun = EnumEntityStunType.Getup;
					bodyDamage.StunDuration = 3.3f;
					if (emodel.avatarController != null)
					{
						emodel.avatarController.EndStun();
					}
				}
				else
				{
					bodyDamage.CurrentStun = EnumEntityStunType.None;
				}

                // The physics object's layer is reset when the stun phase ends.
                if (PhysicsTransform != null)
					PhysicsTransform.gameObject.layer = 15;
			}
		}

		// Knockdown damage decays: with a rate of 2 the timer gains 0.1 per tick, so one point of
		// stun damage is removed every 10 ticks, never going below zero.
		m_KnockdownProneTimer += 0.05f * KnockdownProneRefillThreshold;
		while (m_KnockdownProneTimer >= 1f)
		{
			bodyDamage.StunProne = Mathf.Max(0, bodyDamage.StunProne - 1);
			m_KnockdownProneTimer -= 1f;
		}

		m_KnockdownKneelTimer += 0.05f * KnockdownKneelRefillThreshold;
		while (m_KnockdownKneelTimer >= 1f)
		{
			bodyDamage.StunKnee = Mathf.Max(0, bodyDamage.StunKnee - 1);
			m_KnockdownKneelTimer -= 1f;
		}

		EntityPlayer entityPlayer = world.GetLocalPlayer();
		if (entityPlayer != null)
		{
			if (entityPlayer != this)
			{
				// Visibility from the local player is recomputed only when the countdown expires;
				// in between, a cached visible result keeps marking this entity as seen and
				// records the time.
				if (--seeCacheCounter <= 0)
				{
					seeCache = entityPlayer.CanSee(this);
					if (seeCache)
					{
						seeCacheCounter = 200;
					}
					else
					{
						seeCacheCounter = 20;
					}
				}
				else if (seeCache)
				{
					using (ProfilerUsingFactory.Profile("NotRemoteCode_25"))
					{
						entityPlayer.SetCanSee(this);
						this.lastSeenByPlayerTime = Time.time;
					}
				}
			}
		}

		checkForTeleportOutOfTraderArea();
	}

	protected void checkForTeleportOutOfTraderArea()
	{
		// Runs only on the server, outside edit mode and god mode, and at most once every 2
		// seconds of game time.
		if (Steam.Network.IsServer)
		{
			if (!GameManager.Instance.IsEditMode() && !IsGodMode.Value)
			{
				if (Time.time - lastTimeChecked > 2f)
				{
					lastTimeChecked = Time.time;
					if (world.IsWithinTraderArea(GetBlockPosition()))
					{
						TraderArea traderArea = world.GetTraderAreaAt(GetBlockPosition());
						if (traderArea != null)
						{
							bool teleportOutOfTraderArea = false;
							// Only players and zombies are moved out, and only from a closed
							// trader area inside its teleport zone.
							if (this is EntityPlayer || this is EntityZombie)
								teleportOutOfTraderArea = traderArea.IsClosed && traderArea.IsWithinTeleportArea(GetBlockPosition());
							if (teleportOutOfTraderArea)
							{
								// Picks a random horizontal direction and steps 5 units at a time
								// while still inside a trader area, up to 19 extra steps, so at
								// most 100 units from the start.
								Vector3 randomDir = new Vector3(0.5f - UnityEngine.Random.value, 0f, 0.5f - UnityEngine.Random.value).normalized;
								Vector3 newPos = GetPosition() + randomDir * 5;
								int timeout = 20;
								while (world.IsWithinTraderArea(new Vector3i(newPos)) && (--timeout > 0))
								{
									newPos += randomDir * 5;
								}
								// The destination is placed one unit above the terrain height at
								// that column.
								newPos.y = world.GetHeight((int)newPos.x, (int)newPos.z) + 1;
								
								// A remote player is told to teleport itself; a rider moves its
								// vehicle; otherwise the entity is moved here, and players also go
								// through a teleport respawn.
								if (isEntityRemote)
								{
									var clientInfo = SingletonMonoBehaviour<ConnectionManager>.Instance.GetClientInfoForEntityId(entityId);
									clientInfo.SendPackage(new NetPackageTeleportPlayer(newPos));
								}
								else if (this.AttachedToEntity != null)
								{
									this.AttachedToEntity.SetPosition(newPos);
								}
								else
								{
									this.SetPosition(newPos);
									if (this is EntityPlayer)
										((EntityPlayer)this).Respawn(RespawnType.Teleport);
								}
							}
						}
					}
				}
			}
		}
	}

	protected virtual void SwimJump()
	{
		EntityClass _entityClass = EntityClass.list[entityClass];
		Vector3 swimBlockCheckPos = GetPosition();
		// Checks for liquid at the class's swim offset along the body height; liquid there pushes
		// upward by 0.08 per call.
		swimBlockCheckPos.y += boundingBox.size.y * _entityClass.SwimOffset;

        BlockValue bv = world.GetBlock(Mathf.FloorToInt(swimBlockCheckPos.x), Mathf.FloorToInt(swimBlockCheckPos.y), Mathf.FloorToInt(swimBlockCheckPos.z));
		if (Block.list[bv.type].blockMaterial.IsLiquid) {
            motion.y += 0.08f;
		} else {
			swimBlockCheckPos = GetPosition();
			// Otherwise liquid at half that height stops vertical motion, so the entity holds at
			// the surface.
			swimBlockCheckPos.y += boundingBox.size.y * _entityClass.SwimOffset * 0.5f;
			bv = world.GetBlock(Mathf.FloorToInt(swimBlockCheckPos.x), Mathf.FloorToInt(swimBlockCheckPos.y), Mathf.FloorToInt(swimBlockCheckPos.z));
			if (Block.list[bv.type].blockMaterial.IsLiquid) {
                motion.y = 0.0f;
			}
		}
	}

	public virtual void OnDeathUpdate()
	{
        // Counts toward the end of the stay; any OnDeathUpdate call after the end leaves the
        // counter unchanged.
        if (deathUpdateTime < timeStayAfterDeath)
		{
			deathUpdateTime++;
		}

        // A body whose DeathHealth sinks below minus the class's dead-body hit points ends its
        // stay at once; with 50 hit points that happens at -51. A zero or negative value disables
        // this.
        if (DeathHealth < -1 * EntityClass.list[entityClass].DeadBodyHitPoints)
		{
            if (EntityClass.list[entityClass].DeadBodyHitPoints > 0)
                deathUpdateTime = timeStayAfterDeath;
		}

        // Everything below runs only when the countdown sits exactly at its end.
        if (deathUpdateTime != timeStayAfterDeath)
		{
			return;
		}
			
		if (!isEntityRemote)
		{
			if (!markedForUnload) // hack not to call it repeatedly
			{
				Vector3i corpseBlockPos = dropCorpseBlock();

				if (particleOnDestroy != null)
				{
					if (particleOnDestroy.Length > 0)
					{
						float light = world.GetLightBrightness(GetBlockPosition());
						world.GetGameManager().SpawnParticleEffectServer(new ParticleEffect(particleOnDestroy, getHeadPosition(), light, Color.white, null, null, false), entityId);
					}
				}
			}
		}
	}

	/// <summary>
	/// Called when server kills the entity.
	/// </summary>
	/// <returns></returns>
	protected virtual Vector3i dropCorpseBlock()
	{
		// Returns Vector3i.zero when no corpse is placed.
		if (corpseBlockValue.Equals(BlockValue.Air))
		{
			return Vector3i.zero;
		}

		// One roll per death against corpseBlockChance; 0.3 places a corpse about three times in
		// ten.
		if (UnityEngine.Random.value > corpseBlockChance)
		{
			return Vector3i.zero;
		}

		// put to the position allowed to put block as much as possible
		Vector3i pos = World.worldToBlockPos(position);
		// Moves up from the feet block until the corpse can be placed, stopping at y 254 or once 3
		// or more above the entity. From y 10.4 it tries 10 through 13; a spot at 13 is 2.6 above
		// and rejected below, so placement succeeds at most 2 blocks up.
		while (pos.y < 254 && pos.y - position.y < 3 && !Block.list[corpseBlockValue.type].CanPlaceBlockAt(world, 0, pos, corpseBlockValue))
		{
			pos = pos + Vector3i.up;
		}
		if (pos.y >= 254 ||
		    pos.y - position.y >= 2.1f)
		{
			return Vector3i.zero;
		}

		// The block is set through the world's RPC call and its position returned.
		world.SetBlockRPC(pos, corpseBlockValue);
		return pos;
	}

	protected virtual void jump()
	{
        motion.y = jumpMotionYValue;
        bAirBorne = true;
	}
	
	public void NotifyRootMotion(Animator animator)
	{
		// Animator deltas accumulate until MoveEntityHeaded consumes and clears them.
		accumulatedRootMotion += animator.deltaPosition;
	}
	
	public virtual float MaxVelocity
	{
		get
		{
			// Picks a cap by exact float equality of the current speed modifier with each
			// configured speed, in this order; equal speeds resolve to the earlier cap, and any
			// other modifier gets the panic cap.
			float speedModifier = getSpeedModifier();
			if (speedModifier == speedWander)
				return maxWanderVelocity;
			if (speedModifier == speedApproach)
				return maxApproachVelocity;
			if (speedModifier == speedWanderNight)
				return maxNightWanderVelocity;
			if (speedModifier == speedApproachNight)
				return maxNightApproachVelocity;
			return maxPanicVelocity;
		}
	}

	/// <summary>
	/// Logic on entity MoveEntity 
	/// </summary>
	protected void DefaultMoveEntity(Vector3 _direction)
	{
		// Air friction is 0.91 and ground friction 0.546; a player on the ground uses the material
		// under its feet, looking one block lower when that block is air or ground cover.
		float blockFriction = 0.91f;
		if (onGround)
		{
			blockFriction = 0.546f;
			if (!IsDead() && this is EntityPlayer)
			{
				BlockValue blockBelow = world.GetBlock(Utils.Fastfloor(position.x), Utils.Fastfloor(boundingBox.min.y), Utils.Fastfloor(position.z));
				int type = blockBelow.type;
				if (type == 0 || Block.list[type].blockMaterial.IsGroundCover)
				{
					type = world.GetBlock(Utils.Fastfloor(position.x), Utils.Fastfloor(boundingBox.min.y - 1f), Utils.Fastfloor(position.z)).type;
				}

				if (type != 0)
				{
					// Friction here is 1 minus the material's friction, clamped to 0.01..1; a
					// material friction of 0.2 gives 0.8.
					blockFriction = Mathf.Clamp(1f - Block.list[type].blockMaterial.Friction, 0.01f, 1f);
				}
			}
		}

		// Lower friction raises thrust by the cube: at 0.546 the scale is about 1.0, at 0.8 about
		// 0.32.
		float thrustScale = 0.163f / (blockFriction * blockFriction * blockFriction);

		float temp;
		if (onGround)
		{
			temp = landMovementFactor;
			temp *= thrustScale;
		}
		else
		{
			temp = m_JumpMovementFactor;
		}

		// Input movement is applied without root motion, or while airborne during the jump
		// cooldown.
		if (!RootMotion || (!onGround && jumpTicks > 0))
		{
			Move(_direction, temp, MaxVelocity);
		}
		
		// Climbing cancels falling and moves straight up at 0.2 per tick.
		if (Climbing)
		{
			fallDistance = 0.0f;
			motion = new Vector3(0.0f, 0.2f, 0.0f);
            entityCollision(motion);
		}
		else
		{
			// In an elevator, horizontal speed without root motion is capped at 0.15, descent is
			// capped just under 0.15, and step sounds play while moving.
			if (IsInElevator())
			{
				if (!RootMotion)
				{
					float maxElevatorSpeed = 0.15f;
					if (motion.x < -maxElevatorSpeed)
					{
						motion.x = -maxElevatorSpeed;
					}
					if (motion.x > maxElevatorSpeed)
					{
						motion.x = maxElevatorSpeed;
					}
					if (motion.z < -maxElevatorSpeed)
					{
						motion.z = -maxElevatorSpeed;
					}
					if (motion.z > maxElevatorSpeed)
					{
						motion.z = maxElevatorSpeed;
					}
				}
				fallDistance = 0.0f;
				if (motion.y < -0.15f)
				{
					motion.y = -0.1499f;
				}
				if (motion.magnitude > 0.001f)
				{
					internalPlayStepSound();
				}
			}

			entityCollision(motion);

			// Walking forward into a wall inside an elevator with any limbs left lifts the entity
			// at 0.2.
			if ((isCollidedHorizontally && projectedMove < 0.3f) && _direction.z > 0 && IsInElevator())
			{
				if (bodyDamage.HasArmsOrLegs)
				{
					motion.y = 0.2f;
				}
			}
		}
		

		// Gravity and damping are applied after collision, so they shape the next tick's motion.
		motion.y -= ConditionalScalePhysicsAddConstant(world.Gravity);
		motion.y *= ConditionalScalePhysicsMulConstant(0.98f);
		motion.x *= ConditionalScalePhysicsMulConstant(blockFriction);
		motion.z *= ConditionalScalePhysicsMulConstant(blockFriction);
	}

	/// <summary>
	/// Logic on entity MoveEntity
	/// </summary>
	public virtual void MoveEntityHeaded(Vector3 _direction)
	{
		if (AttachedToEntity != null)
		{
			return;
		}

		// Root motion drives movement on the owning side, or on a remote copy that is stunned,
		// dead or playing a hit; the vertical velocity is kept and added to the animation delta.
		if (RootMotion)
		{
			if (!isEntityRemote || bodyDamage.CurrentStun != EnumEntityStunType.None || IsDead() || (emodel != null && emodel.avatarController != null && emodel.avatarController.IsAnimationHitRunning()))
			{
				var savedYMotion = motion.y;
				motion = accumulatedRootMotion;
				accumulatedRootMotion = Vector3.zero;
				motion.y += savedYMotion;
			}
			else
			{
				// Other remote copies drop the accumulated delta and do not move here.
				accumulatedRootMotion = Vector3.zero;
				return;
			}
		} 

		// Fly mode moves at 0.35 of the speed modifier, capped by the modifier itself; with
		// collision off the position is set directly and motion cleared.
		if (IsFlyMode.Value)
		{
			if (!RootMotion)
			{
				Move(_direction, getSpeedModifier() * 0.35f, getSpeedModifier());
			}
			if (!IsNoCollisionMode.Value)
			{
				entityCollision(motion);
                motion *= ConditionalScalePhysicsMulConstant(0.546f);
			}
			else
			{
				SetPosition(position + motion);
				motion = Vector3.zero;
			}
		}
		else if (IsInWater())
		{
			float startY = position.y;
			if (!RootMotion)
			{
				// The move factor works out to about landMovementFactor times 1.0014.
				const float f2 = 0.16277137f;
				Move(_direction,  ((landMovementFactor * 0.163f) / f2), landMovementFactor);
			}
            entityCollision(motion);
            // Water halves horizontal speed, keeps 0.8 of vertical speed and sinks by 0.02 per
            // tick.
            motion.x *= ConditionalScalePhysicsMulConstant(0.5f);
            motion.z *= ConditionalScalePhysicsMulConstant(0.5f);
            motion.y *= ConditionalScalePhysicsMulConstant(0.8f);
            motion.y -= ConditionalScalePhysicsAddConstant(0.02f);
			// Blocked sideways in water with water still present 0.6 higher, the entity hops up at
			// 0.3.
			if (isCollidedHorizontally)
			{
                if (IsInWater(motion.x, motion.y + ConditionalScalePhysicsAddConstant(0.6f) - position.y + startY, motion.z))
                    motion.y = 0.3f;
			}
		}
		else if (IsInLava())
		{
			float startY = position.y;
			if (!RootMotion)
			{
				Move(_direction, 0.21630344f, landMovementFactor);
			}

            entityCollision(motion);
            // Lava halves all motion and sinks by 0.02 per tick.
            motion *= ConditionalScalePhysicsMulConstant(0.5f);
            motion.y -= ConditionalScalePhysicsAddConstant(0.02f);
			if (isCollidedHorizontally)
			{
                if (IsInWater(motion.x, motion.y + ConditionalScalePhysicsAddConstant(0.6f) - position.y + startY, motion.z))
                    motion.y = 0.3f;
			}
		}
		else
		{
			DefaultMoveEntity(_direction);
		}

		if (RootMotion && !isEntityRemote) {
			// Under root motion, owned entities derive reported speeds from input: the factor is
			// about 2.5 times landMovementFactor, so 0.1 with input (0,0,1) gives a forward speed
			// of about 0.25. Magnitudes below 1 are not scaled up.
			float speedFactor = (landMovementFactor * 2.5f * 0.163f) /
				                                       (0.16277133f);
			var magnitude = _direction.magnitude;
			magnitude = Mathf.Max(magnitude, 1f);
			var realSpeedFactor = speedFactor / magnitude;
			speedForward = _direction.z * realSpeedFactor;
			speedStrafe = _direction.x * realSpeedFactor;
			SetMovementState();
			ReplicateSpeeds();
		}

	}

	/// <summary>
	/// Sets the moveForward.
	/// </summary>
	/// <param name="_moveForward"> The new value for entityAI.moveForward</param>
	public void setMoveForward(float _moveForward)
	{
		// Direct forward input also ends climbing.
		moveDirection.z = _moveForward;
		this.Climbing = false;
	}

	/// <summary>
	/// Sets the moveForward.
	/// </summary>
	public void setMoveForwardWithModifier(float _speedModifier, bool _climb)
	{
		// The modifier carries the actual speed and selects the MaxVelocity cap; forward input is
		// always the default speed.
		speedModifier = _speedModifier;
		this.Climbing = _climb;
		moveDirection.z = defaultMoveSpeed;
	}

	public virtual float MinYawTime
	{
		get
		{
			return 0f;
		}
	}

	protected EntityAlive.EnumApproachState canEntityBeAttacked(Entity _other, out float _distanceSqToBlocked)
	{
		_distanceSqToBlocked = float.MaxValue;

		// Measured head to head; beyond the approach distance the result is TooFarAway.
		Vector3 viewPos = getHeadPosition();
		Vector3 otherPos = _other.getHeadPosition();
		Vector3 dir = otherPos - viewPos;

		if ((dir.sqrMagnitude > getApproachDistance() * getApproachDistance()))
			return EnumApproachState.TooFarAway;

		Ray ray = new Ray(viewPos, dir);
		// The ray starts 0.2 along the direction from the head.
		ray.origin += dir.normalized * 0.2f;

		if (Voxel.Raycast(world, ray, getApproachDistance(), false, true))
		{
			// A hit whose tag does not start with "E_" counts as world geometry and reports its
			// hit distance; an entity hit reports the full distance and is Ok only if it is the
			// target.
			if (!Voxel.voxelRayHitInfo.tag.StartsWith("E_") || Voxel.voxelRayHitInfo.tag.Equals("Terrain"))
			{
				_distanceSqToBlocked = Voxel.voxelRayHitInfo.hit.distanceSq;
				return EnumApproachState.BlockedByWorldMesh;
			}
			_distanceSqToBlocked = dir.sqrMagnitude;
			if (_other.transform.Equals(Voxel.voxelRayHitInfo.transform))
				return EnumApproachState.Ok;
			else
				return EnumApproachState.BlockedByEntity;
		}
		// No hit at all gives Unknown with the distance left at float.MaxValue.
		return EnumApproachState.Unknown;
	}

	public bool IsInFrontOfMe(Vector3 _position)
	{
		Vector3 viewPos = getHeadPosition();

		Vector3 toObject = _position - viewPos;
		// Uses the yaw-only forward vector, so pitch does not affect the result; IsInViewCone uses
		// the pitched look vector instead.
		Vector3 lookVec = GetForwardVector();

        float angle = Utils.GetAngleBetween(toObject, lookVec);

		// Half the view angle on each side: a 180-degree view accepts angles within -90..90.
		float maxViewAngle = GetMaxViewAngle() / 2;
		if (angle < -1f * maxViewAngle || angle > maxViewAngle)
			return false;

		return true;
	}

	public bool IsInViewCone(Vector3 _position)
	{
		Vector3 viewPos = getHeadPosition();

		Vector3 toObject = _position - viewPos;
		Vector3 lookVec = GetLookVector();

		float angle = Utils.GetAngleBetween(toObject, lookVec);

		float maxViewAngle = GetMaxViewAngle() / 2;
		if (angle < -1f * maxViewAngle || angle > maxViewAngle)
			return false;

		return true;
	}

	public bool CanSee(Vector3 _pos)
	{
		Vector3 viewPos = getHeadPosition();
		Vector3 dir = _pos - viewPos;
		// Visible only within see distance, inside the view cone, and when the ray hits nothing;
		// any hit, even the target point's own block, counts as blocked.
		if (dir.magnitude > GetSeeDistance())
			return false;
		if (!IsInViewCone(_pos))
			return false;

		Ray ray = new Ray(viewPos, dir);
		ray.origin += dir.normalized * 0.2f;

		// The model is moved to layer 2 for the raycast and restored afterward.
		int orgLayer = GetModelLayer();
		SetModelLayer(2);
		bool canSee = true;
		if (Voxel.Raycast(world, ray, GetSeeDistance(), false, false))
		{
			canSee = false;
		}

		SetModelLayer(orgLayer);
		return canSee;
	}

	public bool CanEntityBeSeen(Entity _other)
	{
		Vector3 viewPos = getHeadPosition();
		Vector3 otherPos = _other.getHeadPosition();
		Vector3 dir = otherPos - viewPos;
		if (dir.magnitude > GetSeeDistance())
			return false;
		if (!IsInViewCone(otherPos))
			return false;

		Ray ray = new Ray(viewPos, dir);
		ray.origin += dir.normalized * 0.2f;

		int orgLayer = GetModelLayer();
		SetModelLayer(2);
		// The ray length is scaled by the other entity's detection scale, and visibility needs the
		// first hit to resolve to that entity.
		bool hitEntity = Voxel.Raycast(world, ray, GetSeeDistance() * _other.GetSightDetectionScale(), false, false);
		bool canSee = false;
		if (hitEntity)
		{
			if (Voxel.voxelRayHitInfo.tag.StartsWith("E_"))
			{
				// Entity part hits are resolved to their root transform; this rewrites the shared
				// hit info.
				Voxel.voxelRayHitInfo.transform = GameUtils.GetHitRootTransform(Voxel.voxelRayHitInfo.tag, Voxel.voxelRayHitInfo.transform);
			}
			if (_other.transform == Voxel.voxelRayHitInfo.transform)
			{
				canSee = true;
			}
		}

		SetModelLayer(orgLayer);
		return canSee;
	}

	public virtual float GetSeeDistance()
	{
		return Constants.cDefaultMonsterSeeDistance;
	}

	protected virtual float getApproachDistance()
	{
		return Constants.cDefaultMonsterApproachDistance;
	}

	public override bool IsAlive()
	{
		return !IsDead();
	}

	public override void SetAlive()
	{
		// Whether the entity was dead is read before the base call clears it.
		var wasDead = IsDead();
		base.SetAlive();
		
		if (!isEntityRemote)
		{
			Stats.ResetStats();
			// Respawning after death lowers wellness by 10 but not below 70: 100 becomes 90, 75
			// becomes 70, and a value of 60 is raised to 70.
			if (wasDead) // If we were dead we take away some wellness when we respawn
			{
				float wellRemoveValue = 10f;
				float wellFloor = 70f;
				float newWellness = Stats.Wellness.Value - wellRemoveValue;
				Stats.Wellness.Value = Mathf.Max(newWellness, wellFloor);
				Log.Out("Wellness was lost due to death. Current Wellness Level is " + Stats.Wellness.Value);
			}
			Stats.UpdatePlayerProgression();
		}
		else
		{
			// Remote copies only clear immunities instead of resetting stats.
			Stats.ClearImmunity();
		}

		// Health, stamina, sickness and gassiness return to fresh values and the death countdown
		// and fatal flag are cleared.
		Health = (int)Stats.Health.Max;
		Stamina = GetMaxStamina();
		Sickness = 0;
		Gassiness = 0;
		deathUpdateTime = 0;
		bDead = false;
		lastDamageResponse.Fatal = false;
		emodel.SetAlive();
	}

	/// <summary>
	/// Calculates the necessary yaw based on the entities current position and
	/// another entityliving, given as parameter
	/// </summary>
	public float YawForTarget(Entity _otherEntity)
	{
		return YawForTarget(_otherEntity.GetPosition());
	}

	public float YawForTarget(Vector3 target)
	{
		float dx = target.x - position.x;
		float dz = target.z - position.z;

		// Yaw 0 faces +z and yaw 90 faces +x: a target due +x gives 90 - 0 = 90.
		double y = -(Math.Atan2(dz, dx) * 180.0 / Math.PI) + 90;
		return (float) y;
	}

	public void RotateTo(Entity _otherEntity, float _dYaw, float _dPitch)
	{
		float dx = _otherEntity.position.x - position.x;
		float dz = _otherEntity.position.z - position.z;
		float dy;
		if (_otherEntity is EntityAlive)
		{
			EntityAlive entityliving = (EntityAlive) _otherEntity;
			// For a living target the height difference uses both eye heights; for others it uses
			// the middle of the target's bounding box.
			dy = (position.y + GetEyeHeight()) -
			     (entityliving.position.y + entityliving.GetEyeHeight());
		}
		else
		{
			Vector3 bb = _otherEntity.boundingBox.min;
			dy = (bb.y + _otherEntity.boundingBox.max.y) / 2.0f - (position.y + GetEyeHeight());
		}

		float dxz = Mathf.Sqrt(dx * dx + dz * dz);
		float yT = -(float) (Math.Atan2(dz, dx) * 180.0 / Math.PI) + 90;
		float pT = (float) (-(Math.Atan2(dy, dxz) * 180.0 / Math.PI));
		rotation.x = clampAngleDelta(rotation.x, pT, _dPitch);
		rotation.y = clampAngleDelta(rotation.y, yT, _dYaw);
	}
	
	public void RotateTo(float _x, float _y, float _z, float _dYaw, float _dPitch)
	{
		float dx = _x - position.x;
		float dz = _z - position.z;
		float dxz = Mathf.Sqrt(dx*dx + dz*dz);
		float yT = -(float)(Math.Atan2(dz, dx) * 180.0 / Math.PI) + 90;
		rotation.y = clampAngleDelta(rotation.y, yT, _dYaw);

		// Pitch is turned only when a positive pitch step is given.
		if (_dPitch > 0)
		{
			float dy = _y - position.y;
			float pT = (float)(-(Math.Atan2(dy, dxz) * 180.0 / Math.PI));
			rotation.x = clampAngleDelta(rotation.x, pT, _dPitch);
		}
	}

	/// <summary>
	/// Moves the current angle towards the target angle by at most the given delta.
	/// </summary>
	private float clampAngleDelta(float _current, float _target, float _maxDelta)
	{
		// Takes the short way around: current 170 and target -170 give -340, wrapped to 20, and a
		// step limit of 10 returns 180.
		float delta = _target - _current;
		while (delta < -180f)
		{
			delta += 360f;
		}
		while (delta >= 180f)
		{
			delta -= 360f;
		}
		if (delta > _maxDelta)
		{
			delta = _maxDelta;
		}
		if (delta < -_maxDelta)
		{
			delta = -_maxDelta;
		}
		return _current + delta;
	}

	/// <summary>
	/// Returns the net height (center) of the alive entity.
	/// </summary>
	/// <returns>The net height (center) of the alive entity 's size.</returns>
	public override float GetEyeHeight()
	{
		// Eyes sit at half height when crouched and at 0.8 of height otherwise.
		return IsCrouching ? height * 0.5f : height * 0.8f;
	}

	/// <summary>
	/// Gets the speed modifier used for movement.
	/// </summary>
	protected virtual float getSpeedModifier()
	{
		return this.speedModifier;
	}

	protected override void falling(float _fallDistance, Vector3 _fallMotion)
	{
		base.falling(_fallDistance, _fallMotion);
		int ceil = (int)Mathf.Ceil(_fallDistance);
		// Only falls longer than 2 units count; damage is (fall speed - 0.85) * 160, so a fall
		// speed of 1.0 deals 24. The landing sound plays even when no damage is dealt.
		if (ceil > 2)
		{
			var fallSpeed = -1f * _fallMotion.y;
			if (fallSpeed > 0.85f)
			{
				this.DamageEntity(DamageSource.fall, (int)((fallSpeed - 0.85f) * 160), false);
			}
			PlayHitGroundSound();
		}
	}

	public void PlayHitGroundSound()
	{
		// An empty or missing land sound falls back to a fixed sound name.
		if (this.soundLand == null || this.soundLand.Length == 0)
			this.PlayOneShot("fall_hurt_ground");
		else
			this.PlayOneShot(this.soundLand);
	}

	public override int DamageEntity(DamageSource _damageSource, int _strength, bool _criticalHit, float _impulseScale = 1f)
    {

		EnumDamageSourceType _damageType = _damageSource.GetName();

		// Repeat damage of the same type within 30 game ticks is ignored, and a rejected hit does
		// not refresh the timestamp: hits at 100 and 120 give one hit, while 100 and 130 give two.
		if (_damageSource.IsIgnoreConsecutiveDamages())
		{
			if (_damageType != EnumDamageSourceType.Undef)
			{
				if (damageSourceTimeouts.ContainsKey(_damageType))
				{
					if (GameTimer.Instance.ticks - damageSourceTimeouts[_damageType] < 30)
					{
						return 0;
					}
				}

				damageSourceTimeouts[_damageType] = GameTimer.Instance.ticks;
			}
		}

		EntityAlive entityAlive = this.world.GetEntity(_damageSource.getEntityId()) as EntityAlive;
		// Player-versus-player rules apply only when not everyone may be killed and the damage is
		// not an explosion.
		if (GameStats.GetInt(EnumGameStats.PlayerKillingMode) != (int)EnumPlayerKillingMode.KillEveryone && _damageSource.GetName() != EnumDamageSourceType.Explosion)
		{
			if (this.world.GetEntity(_damageSource.getEntityId()) != null && entityAlive != null && entityAlive is EntityPlayer && this is EntityPlayer)
			{
				if (GameStats.GetInt(EnumGameStats.PlayerKillingMode) == (int)EnumPlayerKillingMode.NoKilling)
				{
					return 0;
				}

				PersistentPlayerData playerWhoGotAttacked = GameManager.Instance.persistentPlayers.GetPlayerDataFromEntityID(entityId);
				PersistentPlayerData playerThatAttacked = GameManager.Instance.persistentPlayers.GetPlayerDataFromEntityID(entityAlive.entityId);
				if (GameStats.GetInt(EnumGameStats.PlayerKillingMode) == (int)EnumPlayerKillingMode.KillStrangersOnly)
				{
					// Strangers-only mode blocks damage when the attacker's list contains the
					// victim.
					if (playerThatAttacked.ACL != null && playerThatAttacked.ACL.Contains(playerWhoGotAttacked.PlayerId))
					{
						return 0;
					}
				}
				else
				{
					// Allies-only mode blocks damage unless the attacker's list contains the
					// victim.
					if (GameStats.GetInt(EnumGameStats.PlayerKillingMode) == (int)EnumPlayerKillingMode.KillAlliesOnly && (playerWhoGotAttacked.ACL == null || playerThatAttacked.ACL == null|| !playerThatAttacked.ACL.Contains(playerWhoGotAttacked.PlayerId)))
					{
						return 0;
					}
				}
			}
		}

		// Enemies never damage each other.
		if ((entityAlive is EntityEnemy) && (this is EntityEnemy))
		{
			return 0;
		}

		if (IsGodMode.Value)
		{
			return 0;
		}

		// The source's multiplier is applied and truncated to int before local processing, so the
		// local result is computed first and then sent.
		DamageResponse dmResponse = damageEntityLocal(_damageSource, (int)(_strength * _damageSource.DamageMultiplier), _criticalHit, _impulseScale);

		NetPackage package = new NetPackageDamageEntity(this.entityId, dmResponse);
		// A client sends the result to the server; the server sends it to tracked players, passing
		// -1 for explosions and the source entity id otherwise.
		if (this.world.IsRemote())
		{
			GameManager.Instance.SendToServer(package);
		}
		else
		{
			if (_damageSource.GetName() == EnumDamageSourceType.Explosion)
			{
				this.world.entityDistributer.SendPacketToTrackedPlayersAndTrackedEntity(entityId, -1, package);
			}
			else
			{
				this.world.entityDistributer.SendPacketToTrackedPlayersAndTrackedEntity(entityId, _damageSource.getEntityId(), package);
			}
		}

		// Returns the modified strength, which is 0 for remote entities.
		return dmResponse.ModStrength;
    }

	public virtual void SetDamagedTarget(EntityAlive _attackTarget)
	{
		m_damagedTarget = _attackTarget;
	}

	public virtual void ClearDamagedTarget()
	{
		m_damagedTarget = null;
	}

	public EntityAlive GetDamagedTarget()
	{
		return m_damagedTarget;
	}

	public override bool IsDead() {
		// A recorded fatal hit counts as dead even before the base death flag is set.
		return base.IsDead() || lastDamageResponse.Fatal;
	}
	
	protected virtual DamageResponse damageEntityLocal(DamageSource _damageSource, int _strength, bool _criticalHit, float impulseScale)
	{
		var dmResponse = default(DamageResponse);
		dmResponse.Source = _damageSource;
		dmResponse.Strength = _strength;
		dmResponse.Critical = _criticalHit;
		dmResponse.HitDirection = Utils.EnumHitDirection.None;
		dmResponse.MovementState = MovementState;
		dmResponse.Random = UnityEngine.Random.value;
		dmResponse.ImpulseScale = impulseScale;
		
		// Positive damage gets a hit direction; fall damage always uses the value 1, other damage
		// a four-way direction from the source direction against the look vector.
		if (_strength > 0)
		{
			var hitDir = _damageSource.Equals(DamageSource.fall)
				? 1 // bFront
				: (byte) Utils.Get4HitDirectionAsInt(_damageSource.getDirection(), GetLookVector());
			dmResponse.HitDirection = (Utils.EnumHitDirection) hitDir;
		}

		// Calculate part that got hit
		EnumBodyPartHit bodyPart;
		XMLData.Item.EnumEquipmentSlot slot;
		_damageSource.GetEntityDamageBodyPartAndEquipmentSlot(this, out bodyPart, out slot);
		dmResponse.HitBodyPart = bodyPart;

		bool pain = false;
		float armorDamage = 0f;

		// Armor reduces the strength and rounds to the nearest whole number; the armor wear is
		// returned through armorDamage.
		if (EnumDamageSourceExtensions.AffectedByArmor(_damageSource.GetName()))
		{
			_strength = Mathf.FloorToInt(equipment.CalcDamage(_strength, ref slot,
				_damageSource.GetName(), EnumArmorDamageModifier.ItemDegradation, ref armorDamage) + 0.5f);
		}

		// Dismember chance uses the strength from before armor, since dmResponse.Strength is only
		// replaced on the next line.
		dmResponse = ApplyDismemberChance(dmResponse, _damageSource.BaseDismemberChance, _damageSource.DismemberBonus);
		dmResponse.Strength = _strength;
		dmResponse.ArmorSlot = slot;
		dmResponse.ArmorDamage = armorDamage;

		int bodyDamageKneeTotal = this.bodyDamage.StunKnee;
		int bodyDamageProneTotal = this.bodyDamage.StunProne;

		// A dismembered head takes damage equal to current health, so the hit is lethal.
		if (dmResponse.HitBodyPart == EnumBodyPartHit.Head && dmResponse.Dismember)
		{
			_strength = this.Health;
			dmResponse.Strength = _strength;
		}
		else if (_damageSource.CanStun && GetWalkType() != 4 && bodyDamage.CurrentStun == EnumEntityStunType.None)
		{
            if (dmResponse.HitBodyPart.IsArm() || dmResponse.HitBodyPart == EnumBodyPartHit.Head || dmResponse.HitBodyPart == EnumBodyPartHit.Torso)
            {
                bodyDamageProneTotal += _strength;
            }
            else if (dmResponse.HitBodyPart.IsLeg())
            {
                bodyDamageKneeTotal += _strength;
            }
		}
		
		// A leg being dismembered skips knockdown altogether.
		bool dismemberingLeg = dmResponse.HitBodyPart.IsLeg() && dmResponse.Dismember;
		if (!dismemberingLeg)
		{
			if (GetWalkType() != 4)
			{
				EntityClass entityClass = EntityClass.list[this.entityClass];
				// Knockdown compares the total as a fraction of max health with the class
				// threshold: with 100 max health, 30 prior prone damage plus a 25 torso hit gives
				// 0.55, which meets a 0.5 threshold. Prone takes priority over kneel, and a zero
				// threshold disables each.
				if (this.GetHealthFraction(bodyDamageProneTotal) >= entityClass.KnockdownProneDamageThreshold &&
				    entityClass.KnockdownProneDamageThreshold > 0f)
				{
					if (this.bodyDamage.CurrentStun == EnumEntityStunType.None)
					{
						dmResponse.Stun = EnumEntityStunType.Prone;
						dmResponse.StunDuration = UnityEngine.Random.Range(entityClass.KnockdownProneStunDuration.x,
							entityClass.KnockdownProneStunDuration.y);
					}
				}
				else if (this.GetHealthFraction(bodyDamageKneeTotal) >= entityClass.KnockdownKneelDamageThreshold &&
				         entityClass.KnockdownKneelDamageThreshold > 0f &&
				         this.bodyDamage.CurrentStun == EnumEntityStunType.None)
				{
					dmResponse.Stun = EnumEntityStunType.Kneel;
					dmResponse.StunDuration = UnityEngine.Random.Range(entityClass.KnockdownKneelStunDuration.x,
						entityClass.KnockdownKneelStunDuration.y);
				}
			}
		}
		
		// Pain is considered only outside god mode, without a new stun, and when not mid attack
		// animation.
		if (!IsGodMode.Value && dmResponse.Stun == EnumEntityStunType.None && (emodel.avatarController == null || !emodel.avatarController.IsAnimationAttackPlaying()))
		{
			if (CheckDamageMask(slot))
			{
				// With the damage mask applying, only a hit the entity survives can cause pain.
				pain = Health > _strength;
			}
			else
			{
				pain = true;
			}

			pain = pain && !(GetWalkType() != 4 && dmResponse.Dismember && dmResponse.HitBodyPart.IsLeg());
			if (pain)
			{
				if (_damageSource.GetName() == EnumDamageSourceType.Melee)
				{
					EntityAlive target = this.world.GetEntity(_damageSource.getEntityId()) as EntityAlive;
					if (target is EntityPlayer)
					{
						// A player's melee pain chance is (stamina percent + 9 + strength) / 200,
						// clamped to 0..1: half stamina with strength 20 gives 79 / 200 = 0.395.
						float painChance = Mathf.Clamp01((target.Stats.Stamina.Value / target.Stats.Stamina.BaseMax * 100f +
						                           9f + _strength) / 200f);
						if (painChance < 1f && UnityEngine.Random.value > painChance)
						{
							pain = false;
						}
					}
				}
				else
				{
					// Other damage only causes pain when it is an explosion or bullet stronger
					// than 11.
					pain = (_damageSource.GetName() == EnumDamageSourceType.Explosion ||
					        _damageSource.GetName() == EnumDamageSourceType.Bullet) && _strength > 11;
				}
			}
		}


		dmResponse.PainHit = pain;
		// A hit is fatal when the mask applies and strength is at least current health; fatal hits
		// never stun.
		dmResponse.Fatal = dmResponse.Fatal || (CheckDamageMask(slot) && !(_strength < this.Health));
		if (dmResponse.Fatal)
		{
			dmResponse.Stun = EnumEntityStunType.None;
		}

		if (isEntityRemote)
		{
			dmResponse.ModStrength = 0;
		}
		else
		{
			// On the owning side a lethal hit reports only the excess: health 30 and strength 50
			// give 20, while health 80 and strength 50 give 50.
			if (this.Health <= _strength)
			{
				_strength -= this.Health;
			}
			dmResponse.ModStrength = _strength;
		}

		// The response is applied locally right away; DamageEntity then sends it over the network.
		ProcessDamageResponseLocal(dmResponse);
		
        return dmResponse;
	}

	/// <summary>
	/// This entity is immune to damage on it's legs
	/// </summary>
	public virtual bool IsImmuneToLegDamage
	{
		get
		{
			// Crawlers, entities missing a leg, and classes with no positive leg thresholds count
			// as immune.
			var entityClass = EntityClass.list[this.entityClass];
			return this.GetWalkType() == 4 || !bodyDamage.HasLeftLeg || !bodyDamage.HasRightLeg || (entityClass.LowerLegDismemberThreshold <= 0f && entityClass.UpperLegDismemberThreshold <= 0f);
		}
	}

    public override void ProcessDamageResponse(DamageResponse _dmResponse)
    {

        base.ProcessDamageResponse(_dmResponse);
        ProcessDamageResponseLocal(_dmResponse);

        // Only the server rebroadcasts a response it received.
        if (!world.IsRemote()) {
            Entity attacker = this.world.GetEntity(_dmResponse.Source.getEntityId());
            if (attacker != null && !attacker.isEntityRemote && isEntityRemote && this is EntityPlayer) //Always broadcast back to client, cause he applied damage client-side and needs update
            {
                this.world.entityDistributer.SendPacketToTrackedPlayers(this.entityId, this.entityId, new NetPackageDamageEntity(this.entityId, _dmResponse));
            }
            else
            {
                this.world.entityDistributer.SendPacketToTrackedPlayersAndTrackedEntity(entityId, _dmResponse.Source.getEntityId(), new NetPackageDamageEntity(this.entityId, _dmResponse));
            }
        }
    }

    public virtual void ProcessDamageResponseLocal(DamageResponse _dmResponse)
    {
        // The attacker records this entity as its last damaged target.
        EntityAlive entityAlive = this.world.GetEntity(_dmResponse.Source.getEntityId()) as EntityAlive;
        if (entityAlive != null)
        {
            entityAlive.SetDamagedTarget(this);
        }
        bShouldPlayHurtSoundLocally = false;

		// While riding, damage is passed once to the vehicle and the rider takes none, except for
		// the listed local types; marking the source as transferred stops it from bouncing back.
		if (AttachedToEntity != null && !_dmResponse.Source.bIsDamageTransfer)
		{
			//these damagesources should stay local
			if (_dmResponse.Source.GetName() != EnumDamageSourceType.Undef && _dmResponse.Source.GetName() != EnumDamageSourceType.Sickness && _dmResponse.Source.GetName() != EnumDamageSourceType.Starve)
			{
				_dmResponse.Source.bIsDamageTransfer = true;
				AttachedToEntity.DamageEntity(_dmResponse.Source, _dmResponse.Strength, _dmResponse.Critical, _dmResponse.ImpulseScale);
				return;
			}
		}

		// Count stands for no slot chosen yet.
		XMLData.Item.EnumEquipmentSlot slot = XMLData.Item.EnumEquipmentSlot.Count;
        if (_dmResponse.Source.getHitTransformName() != null)
        {
            Transform hitTransform = emodel.GetHitTransform(_dmResponse.Source);
            if (hitTransform != null)
            {
                // The hit transform's tag picks the armor slot and the body part that accumulates
                // damage; head and lower legs keep the armor slot already decided unless it is
                // Count.
                if ("Head".Equals(hitTransform.tag))
                {
                    slot = _dmResponse.ArmorSlot == XMLData.Item.EnumEquipmentSlot.Count ? XMLData.Item.EnumEquipmentSlot.Head : _dmResponse.ArmorSlot;
                    bodyDamage.Head += _dmResponse.Strength;
                }
                else if ("Chest".Equals(hitTransform.tag))
                {
                    slot = XMLData.Item.EnumEquipmentSlot.Chest;
                    bodyDamage.Chest += _dmResponse.Strength;
                }
                else if ("Left_UpperLeg".Equals(hitTransform.tag))
                {
                    slot = XMLData.Item.EnumEquipmentSlot.Legs;
                    bodyDamage.LeftUpperLeg += _dmResponse.Strength;
                }
                else if ("Right_UpperLeg".Equals(hitTransform.tag))
                {
                    slot = XMLData.Item.EnumEquipmentSlot.Legs;
                    bodyDamage.RightUpperLeg += _dmResponse.Strength;
                }
                else if ("Left_UpperArm".Equals(hitTransform.tag))
                {
                    slot = XMLData.Item.EnumEquipmentSlot.Hands;
                    bodyDamage.LeftUpperArm += _dmResponse.Strength;
                }
                else if ("Right_UpperArm".Equals(hitTransform.tag))
                {
                    slot = XMLData.Item.EnumEquipmentSlot.Hands;
                    bodyDamage.RightUpperArm += _dmResponse.Strength;
                }
                else if ("Left_LowerLeg".Equals(hitTransform.tag))
                {
                    slot = _dmResponse.ArmorSlot == XMLData.Item.EnumEquipmentSlot.Count ? XMLData.Item.EnumEquipmentSlot.Legs : _dmResponse.ArmorSlot;
                    bodyDamage.LeftLowerLeg += _dmResponse.Strength;
                }
                else if ("Right_LowerLeg".Equals(hitTransform.tag))
                {
                    slot = _dmResponse.ArmorSlot == XMLData.Item.EnumEquipmentSlot.Count ? XMLData.Item.EnumEquipmentSlot.Legs : _dmResponse.ArmorSlot;
                    bodyDamage.RightLowerLeg += _dmResponse.Strength;
                }
                else if ("Left_LowerArm".Equals(hitTransform.tag))
                {
                    slot = XMLData.Item.EnumEquipmentSlot.Hands;
                    bodyDamage.LeftLowerArm += _dmResponse.Strength;
                }
                else if ("Right_LowerArm".Equals(hitTransform.tag))
                {
                    slot = XMLData.Item.EnumEquipmentSlot.Hands;
                    bodyDamage.RightLowerArm += _dmResponse.Strength;
                }
            }
        }
        else
        {
            // Without a hit transform, a player's fall damage goes to the right lower leg with the
            // feet slot; everything else uses the chest slot.
            if (this is EntityPlayer && _dmResponse.Source.GetName() == EnumDamageSourceType.Fall)
            {
                bodyDamage.RightLowerLeg += _dmResponse.Strength;
                slot = XMLData.Item.EnumEquipmentSlot.Feet;
            }
            else
            {
                slot = XMLData.Item.EnumEquipmentSlot.Chest;
            }
        }

        // Armor wears only for hits with a named transform and damage types affected by armor.
        if (_dmResponse.Source.getHitTransformName() != null && slot != XMLData.Item.EnumEquipmentSlot.Count && equipment != null)
        {
            if (EnumDamageSourceExtensions.AffectedByArmor(_dmResponse.Source.GetName()))
            {
                equipment.UseSlotItem(slot, (int)_dmResponse.ArmorDamage);
            }
        }

		// Dismember results are stored first, then the avatar is updated from all stored flags.
		ApplyDismemberResponse(_dmResponse);
		ExecuteDismember(false);

		bool stunStartLocal = _dmResponse.Stun != EnumEntityStunType.None;
        bool stunInProgress = bodyDamage.CurrentStun != EnumEntityStunType.None;
        if (emodel.avatarController != null && stunStartLocal)
        {
            // A prone stun replaces any other stun and moves the physics object to another layer;
            // a kneel stun only starts from no stun. Both refresh the duration.
            if (_dmResponse.Stun == EnumEntityStunType.Prone)
            {
                if (bodyDamage.CurrentStun != EnumEntityStunType.Prone)
                {
                    bodyDamage.CurrentStun = EnumEntityStunType.Prone;
                    emodel.avatarController.BeginStun(EnumEntityStunType.Prone, _dmResponse.HitBodyPart,
                        _dmResponse.Critical, _dmResponse.Random);
                }
                bodyDamage.StunDuration = _dmResponse.StunDuration;
                if (PhysicsTransform != null)
                    PhysicsTransform.gameObject.layer = 17;
            }
            else if (_dmResponse.Stun == EnumEntityStunType.Kneel)
            {
                if (bodyDamage.CurrentStun == EnumEntityStunType.None)
                {
                    bodyDamage.CurrentStun = EnumEntityStunType.Kneel;

                    emodel.avatarController.BeginStun(EnumEntityStunType.Kneel, _dmResponse.HitBodyPart,
                        _dmResponse.Critical, _dmResponse.Random);
                }
                bodyDamage.StunDuration = _dmResponse.StunDuration;
            }
        } 
        else if(emodel.avatarController != null && _dmResponse.PainHit && !stunInProgress)
        {
            emodel.avatarController.StartAnimationHit(_dmResponse.HitBodyPart, (byte)_dmResponse.HitDirection, (int)(_dmResponse.Strength * 100f / GetMaxHealth()), _dmResponse.Critical, _dmResponse.MovementState, _dmResponse.Random);
        }
        else if(_dmResponse.Fatal && isEntityRemote)
        { 
            ClientKill(_dmResponse);
        }

		// Stun damage accumulates only while not stunned; any active stun clears both totals.
		if(bodyDamage.CurrentStun == EnumEntityStunType.None)
		{
			if (_dmResponse.Source.CanStun)
			{
                if (_dmResponse.HitBodyPart.IsArm() || _dmResponse.HitBodyPart == EnumBodyPartHit.Head || _dmResponse.HitBodyPart == EnumBodyPartHit.Torso)
                {
                    bodyDamage.StunProne += _dmResponse.Strength;
                }
                else if(_dmResponse.HitBodyPart.IsLeg())
                {
                    bodyDamage.StunKnee += _dmResponse.Strength;
                }
			}
		}
		else
		{
			bodyDamage.StunProne = 0;
			bodyDamage.StunKnee = 0;
		}

		bool wasAtZeroHealth = Health <= 0;
		// A body already at zero health banks further damage in DeathHealth for the corpse
		// countdown.
		if (Health <= 0)
		{
			DeathHealth -= _dmResponse.Strength;
		}

		// Remote copies only subtract health and store the response; death handling below runs on
		// the owning side.
		if (isEntityRemote)
        {
            Health -= _dmResponse.Strength;
            lastDamageResponse = _dmResponse;
            return;
        }
        else
        {
            if (!IsGodMode.Value)
            {
                if (CheckDamageMask(slot))
                    Health -= _dmResponse.Strength;
                
                // A fatal hit forces health to zero even when the damage mask kept health from
                // dropping.
                if (_dmResponse.Fatal)
                {
                    if (Health > 0)
                        Health = 0;
                }
				hasBeenAttackedTime = _dmResponse.PainHit ? GetMaxAttackTime() : 0;
            }
        }
		
		// Any positive damage marks the entity hurt this tick, and the strongest hit decides the
		// hurt sound.
		bShouldPlayHurtSoundLocally = bBeenWounded = (_dmResponse.Strength > 0);

		if (bBeenWounded)
		{
			setBeenAttacked();
		}

		if (_dmResponse.Strength > woundedStrength)
		{
			woundedStrength = _dmResponse.Strength;
			woundedDamageSource = _dmResponse.Source;
		}

		lastHitDirection = _dmResponse.HitDirection;
		
		if (Health <= 0)
		{			
			Vector3 forward = _dmResponse.Source.getDirection();

			// Strength is reduced to the damage actually absorbed: health 10 hit for 25 goes to
			// -15, and 25 + (-15) = 10.
			_dmResponse.Strength = _dmResponse.Strength + Health;

			Entity entity = _dmResponse.Source.getEntityId() == -1 ? null : this.world.GetEntity(_dmResponse.Source.getEntityId());
            // The killer is recorded only when health first drops to zero while spawned.
            if (Spawned && !wasAtZeroHealth && entity is EntityAlive)
			{
				entityThatKilledMe = (EntityAlive)entity;
			}

			Kill(_dmResponse);
			// A client-side non-fatal death applies 1 more disease damage.
			if(!_dmResponse.Fatal && world.IsRemote())
				DamageEntity(DamageSource.disease, 1, false);
		}
		
		Entity attackerEntity = _dmResponse.Source.getEntityId() == -1 ? null : this.world.GetEntity(_dmResponse.Source.getEntityId());
		// Any living attacker other than itself becomes the revenge target, and a player attacker
		// starts a 30-tick pain sound timer.
		if (attackerEntity != null)
		{
			if (attackerEntity != this)
			{
				if (attackerEntity is EntityAlive)
				{
					SetRevengeTarget((EntityAlive) attackerEntity);
				}

				if (attackerEntity is EntityPlayer)
				{
					this.m_PainSoundTimer = 30;
				}
			}
		}

		// Stored last, so its Fatal flag makes IsDead true from here on.
		lastDamageResponse = _dmResponse;

	}
    
    protected virtual bool CheckDamageMask(XMLData.Item.EnumEquipmentSlot slot) {
        // Default mask: every slot lets damage through.
        return true;
    }

    public void SetRevengeTarget(EntityAlive _other)
	{
		m_revengeTarget = _other;
		// Revenge lasts 500 ticks; clearing it zeroes the timer.
		revengeTimer = ((m_revengeTarget != null) ? 500 : 0);
	}

	public override bool CanBePushed()
	{
		return !IsDead();
	}

	public override bool CanCollideWith(Entity _other)
	{
		// Dead entities never collide, and living ones ignore item and supply crate entities.
		return !IsDead() && !(_other is EntityItem) && !(_other is EntitySupplyCrate);
	}

	public void AddDralemex(int _diedMySelfTimes, int _zombieKills, int _playerKills, int _otherTeamnumber, int _conditions)
	{
		KilledZombies += _zombieKills;
		KilledPlayers += _playerKills;
		Died += _diedMySelfTimes;

		// Each kind of event is weighted by its game-stat multiplier and the total is floored at
		// zero: a zombie multiplier of 2 and one kill add 2.
		Dralemex += (_zombieKills * GameStats.GetInt(EnumGameStats.DralemexZombieKillMultiplier) + _playerKills * GameStats.GetInt(EnumGameStats.DralemexPlayerKillMultiplier) + _diedMySelfTimes * GameStats.GetInt(EnumGameStats.DralemexDiedMultiplier));
		if (Dralemex < 0)
		{
			Dralemex = 0;
		}

		// Only the local player reports achievement stats and stat events.
		if (this is EntityPlayerLocal)
		{
			EntityPlayerLocal entityPlayerLocal = this as EntityPlayerLocal;
			if (_diedMySelfTimes > 0)
			{
				Platform.AchievementManager.SetAchievementStat(entityPlayerLocal.user, EnumAchievementDataStat.Deaths, _diedMySelfTimes);
			}

			if (_zombieKills > 0)
			{
				Platform.AchievementManager.SetAchievementStat(entityPlayerLocal.user, EnumAchievementDataStat.ZombiesKilled, _zombieKills);
				Platform.AchievementManager.SendStatEvent(entityPlayerLocal.user, EnumStatEvent.ZombieKilled);
			}

			if (_playerKills > 0)
			{
				Platform.AchievementManager.SetAchievementStat(entityPlayerLocal.user, EnumAchievementDataStat.PlayersKilled, _playerKills);
				Platform.AchievementManager.SendStatEvent(entityPlayerLocal.user, EnumStatEvent.PlayerKilled);
			}

			Platform.AchievementManager.SetAchievementStat(entityPlayerLocal.user, EnumAchievementDataStat.LastGameDralemex, Dralemex);
			// The condition bit flags a kill with one specific weapon.
			if ((_conditions & cDralemexConditionKilledWith44Magnum) != 0)
			{
				Platform.AchievementManager.SetAchievementStat(entityPlayerLocal.user, EnumAchievementDataStat.KilledWith44Magnum, 1);
			}
		}
	}

	public void AwardKill(EntityAlive killer)
	{
		if (killer != null && killer != this)
		{
			int zombieKills = 0, playerKills = 0, conditions = 0;
			// The kill counts as a player or zombie kill by the victim's type; other types add
			// neither.
			switch (entityType)
			{
				case EntityType.Player:
					playerKills++;
					break;
				case EntityType.Zombie:
					zombieKills++;
					break;
			}
			// Only player killers are credited; the victim's team number goes along with the
			// award.
			if (killer is EntityPlayer)
			{
				GameManager.Instance.AwardKill(killer, this);

				EntityPlayer ep = killer as EntityPlayer;
				if (ep.inventory.IsHoldingGun())
				{
					// Holding a gun with one fixed item name sets the weapon condition bit.
					if (ep.inventory.holdingItem.Name.Equals("gunHandgunT0Deagle44Mag"))
					{
						conditions = cDralemexConditionKilledWith44Magnum;
					}
				}				
				GameManager.Instance.AddDralemexServer(killer.entityId, zombieKills, playerKills, TeamNumber, conditions);
			}
		}
	}

	public virtual void OnEntityDeath()
	{
		// Every death, on every side, counts one death for this entity.
		AddDralemex(1, 0, 0, -1, 0);

		if (soundLiving != null)
		{
			// The looping living sound is stopped only if it was started.
			if (emitterId >= 0)
			{
				Audio.Manager.Stop(entityId, this.soundLiving);
				emitterId = -1;
			}
		}
		// Rewards, particles, messages, detaching and item drops run only on the owning side.
		if (isEntityRemote) {
			return;
		}

		AwardKill(entityThatKilledMe);

		if (particleOnDeath != null)
		{
			if (particleOnDeath.Length > 0)
			{
				float light = world.GetLightBrightness(GetBlockPosition());
                world.GetGameManager().SpawnParticleEffectServer(new ParticleEffect(particleOnDeath, getHeadPosition(),
                    light, Color.white, null, null, false), entityId);
            }
		}
		
		if (isGameMessageOnDeath())
		{
			GameManager.Instance.GameMessage(EnumGameMessages.EntityWasKilled, this, entityThatKilledMe);
		}
	
		if (AttachedToEntity != null)
		{
			SetAttachedTo(0, null);
		}

		dropItemOnDeath();

		// The killer is forgotten so a later death cannot credit the same entity.
		entityThatKilledMe = null;
	}

	public virtual void PlayGiveUpSound()
	{
		if (soundGiveUp != null)
		{
			PlayOneShot(soundGiveUp);
		}
	}
	
	/// <summary>
	/// Gets forward vector used for driving vehicles.
	/// </summary>
	/// <returns>The forward vector.</returns>
	public Vector3 GetForwardVector()
	{
		// Uses 0.0175 as degrees to radians; with pitch fixed at zero the result is (sin yaw, 0,
		// cos yaw), so yaw 0 points along +z and yaw 90 along +x.
		float vx = Mathf.Cos(this.rotation.y * 0.0175f - Mathf.PI);
		float vz = Mathf.Sin(this.rotation.y * 0.0175f - Mathf.PI);
		float vyl = -Mathf.Cos(0);
		float vy = Mathf.Sin(0);
		return new Vector3(vz * vyl, vy, vx * vyl);
	}


	public virtual Vector3 GetCameraLook(float _t)
	{
		return GetLookVector();
	}

	public virtual Vector3 GetLookVector()
	{
		// Same as the forward vector but scaled by the cosine of pitch, with the sine of pitch as
		// the vertical part, so positive pitch points upward.
		float vx = Mathf.Cos(this.rotation.y * 0.0175f - Mathf.PI);
		float vz = Mathf.Sin(this.rotation.y * 0.0175f - Mathf.PI);
		float vyl = -Mathf.Cos(this.rotation.x * 0.0175f);
		float vy = Mathf.Sin(this.rotation.x * 0.0175f);
		return new Vector3(vz * vyl, vy, vx * vyl);
	}

	public virtual Vector3 GetLookVector(Vector3 _altLookVector)
	{
		return GetLookVector();
	}

	protected virtual int GetSoundRandomTime()
	{
		return m_SoundRandomTime;
	}

	protected virtual int GetSoundAlertTime()
	{
		return m_SoundAlertTime;
	}

	protected virtual string GetSoundRandom()
	{
		return soundRandom;
	}

	protected virtual string GetSoundJump()
	{
		return soundJump;
	}

	protected virtual string GetSoundSprint()
	{
		return soundSprint;
	}

	protected virtual string GetSoundLandSoft()
	{
		return soundLandSoft;
	}

	protected virtual string GetSoundLandHard()
	{
		return soundLandHard;
	}

	protected virtual string GetSoundPlayerLandThump()
	{
		return soundPlayerLandThump;
	}

	protected virtual string GetSoundHurt(DamageSource _damageSource, int _damageStrength)
	{
		return soundHurt;
	}

	protected string GetSoundHurtSmall()
	{
		return soundHurtSmall;
	}
	
	protected string GetSoundHurt()
	{
		return soundHurt;
	}

	protected string GetSoundDrownPain()
	{
		return soundDrownPain;
	}

	protected virtual string GetSoundDeath(DamageSource _damageSource)
	{
		return soundDeath;
	}

	protected virtual string GetSoundAttack()
	{
		return soundAttack;
	}

	public virtual string GetSoundAlert()
	{
		return soundAlert;
	}

	protected virtual string GetSoundStamina()
	{
		return soundStamina;
	}

	protected virtual string GetSoundSense()
	{
		return soundSense;
	}

	public virtual Ray GetLookRay()
	{
		return new Ray(getHeadPosition(), GetLookVector());
	}

	protected virtual void dropItemOnDeath()
	{
		// Droppable items are dropped at the entity's position and their slots emptied; items that
		// cannot drop stay.
		for (int i = 0; i < inventory.GetItemCount(); i++)
		{
			ItemStack itemStack = inventory.GetItem(i);
			ItemClass itemClass = ItemClass.GetForId(itemStack.itemValue.type);
			if (itemClass != null && itemClass.CanDrop())
			{
				world.GetGameManager().ItemDropServer(itemStack, position, new Vector3(0.5f, 0f, 0.5f), -1, Constants.cItemDroppedOnDeathLifetime);
				inventory.SetItem(i, ItemValue.None.Clone(), 0);
			}
		}
		inventory.SetFlashlight(false);
		equipment.DropItems();
	}

	public virtual Vector3 GetDropPosition()
	{
		Vector3 dropPos;

		// Items drop one unit ahead and one unit up, or 0.3 below that forward point while wearing
		// a parachute or jetpack.
		if (!this.ParachuteWearing && !this.JetpackWearing)
		{
			dropPos = this.transform.position + this.transform.forward + Vector3.up;
		}
		else
		{
			dropPos = this.transform.position + this.transform.forward - Vector3.up * 0.3f;
		}

		return dropPos;
		
	}

	public virtual void OnFired()
	{
		if (emodel.avatarController != null)
		{
			emodel.avatarController.StartAnimationFiring();
		}
	}

	public virtual void OnReloadStart()
	{
		if (emodel.avatarController != null)
		{
			emodel.avatarController.StartAnimationReloading();
		}
	}

	public virtual void OnReloadEnd()
	{
	}

	public virtual bool WillForceToFollow(EntityAlive _other)
	{
		return false;
	}

	/// <summary>
	/// Adds health to the entity if it is still alive
	/// </summary>
	public void AddHealth(int _v)
	{
		// Health is only added while above zero.
		if (Health <= 0)
		{
			return;
		}
		Health += _v;
	}

	public bool TooSickToGainStamina
	{
		get
		{
			// Always false, so AddStamina only checks that stamina is above zero.
			return false;
		}
	}

	public void AddStamina(int _v)
	{
		if (Stamina <= 0 || TooSickToGainStamina)
			return;
		Stamina += _v;
	}

	public void AddStamina(float _v)
	{
		if (Stamina <= 0 || TooSickToGainStamina)
			return;
		this.Stats.Stamina.Value += _v;
	}

	public void AddCoreTemp(float v)
	{
		Stats.AddGeneratedCoreTempHeat(v);
	}

	public void AddGassiness(int _v)
	{
		if (Health <= 0)
		{
			return;
		}
		// Gassiness and sickness arm the effect countdown at 20..39 ticks only when rising from
		// zero.
		if (Gassiness == 0)
		{
			if (_v > 0)
				m_nextSpecialEffectCounter = UnityEngine.Random.Range(20, 40);
		}
		Gassiness += (_v);
	}

	public void AddSickness(int _v)
	{
		if (Health <= 0)
		{
			return;
		}
		if (Sickness == 0)
		{
			if (_v > 0)
				m_nextSpecialEffectCounter = UnityEngine.Random.Range(20, 40);
		}
		Sickness += (_v);
	}

	public System.Random GetRandom()
	{
		return rand;
	}

	/// <summary>
	/// This returns the ticks that no other player has been nearby. This is used
	/// to despawn NPCs.
	/// </summary>
	public int GetTicksNoPlayerAdjacent() {
		return m_ticksNoPlayerAdjacent;
	}

	public bool CanSee(EntityAlive _other)
	{
		return EntitySenses.CanSee(_other);
	}

	public void SetCanSee(EntityAlive _other)
	{
		EntitySenses.SetCanSee(_other);
	}

	/// <summary>
	/// Collects the list's tasks of a given type; returns null, not an empty array, when none
	/// match.
	/// </summary>
	private T[] GetTasks<T>(EAITaskList taskList) where T : class
	{
		List<T> result = new List<T>();
		foreach (EAITaskEntry entry in taskList.Tasks)
		{
			if (entry.action is T)
			{
				result.Add(entry.action as T);
			}
		}

		if (result.Count > 0)
		{
			return result.ToArray();
		}
		return null;
	}

	public T[] GetTasks<T>() where T : class
	{
		return this.GetTasks<T>(m_TasksAI);
	}

	public T[] GetTargetTasks<T>() where T : class
	{
		return this.GetTasks<T>(m_TargetTasksAI);   
	}

	protected virtual void updateTasks()
	{
		// A debug setting stops all movement and skips AI.
		if (GamePrefs.GetBool(EnumGamePrefs.DebugStopEnemiesMoving))
		{
			setMoveForwardWithModifier(0f, false);
			return;
		}

		CheckDespawn();

		EntitySenses.ClearIfExpired();

		using (ProfilerUsingFactory.Profile("NotRemoteCode_26"))
		{
			// Target tasks run before action tasks, so the actions see the current target.
			this.m_TargetTasksAI.OnUpdateTasks();
			this.m_TasksAI.OnUpdateTasks();
		}


		using (ProfilerUsingFactory.Profile("NotRemoteCodeNavigator_6"))
		{
			// A finished path from the path finder thread is adopted unless a running task rejects
			// it.
			var pathThreadEntry = Legacy.PathFinderThread.Instance.GetPath(entityId);
			if (pathThreadEntry.path != null)
			{
				bool isBlocked = false;
				foreach (var runningTask in m_TasksAI.GetExecutingTasks())
				{
					if (runningTask.action.IsPathUsageBlocked(pathThreadEntry.path))
					{
						isBlocked = true;
						break;
					}
				}

				if (!isBlocked)
				{
					var _ = getNavigator().SetPath(pathThreadEntry.path, pathThreadEntry.speed);
				}
			}

			m_pathNavigation.onUpdateNavigation();
		}

		// Move, look and jump helpers run last, acting on this tick's tasks and path.
		this.m_moveHelper.onUpdateMoveHelper();
		this.m_lookHelper.onUpdateLook();
		this.m_jumpHelper.doJump();
	}

	public Legacy.PathNavigate getNavigator()
	{
		return this.m_pathNavigation;
	}

	public bool isWithinHomeDistanceCurrentPosition()
	{
		return this.isWithinHomeDistance(Utils.Fastfloor(this.position.x), Utils.Fastfloor(this.position.y), Utils.Fastfloor(this.position.z));
	}

	public bool isWithinHomeDistance(int _x, int _y, int _z)
	{
		if (this.MaximumHomeDistance == -1)
		{
			return true;
		}
		// Strict squared comparison: with a distance of 10, a squared distance of 99 is inside and
		// 100 is outside.
		return this.m_homePosition.getDistanceSquared(_x, _y, _z) < this.MaximumHomeDistance * this.MaximumHomeDistance;
	}

	public void setHomeArea(Vector3i _pos, int _d)
	{
		this.m_homePosition.position = _pos;
		this.MaximumHomeDistance = _d;
	}

	public ChunkCoordinates getHomePosition()
	{
		return this.m_homePosition;
	}

	public int getMaximumHomeDistance()
	{
		return this.MaximumHomeDistance;
	}

	public void detachHome()
	{
		this.MaximumHomeDistance = -1;
	}

	public bool hasHome()
	{
		return !(this.MaximumHomeDistance == -1);
	}

	/// <summary>
	/// Used to determine if the entity can despawn.
	/// </summary>
	/// <returns></returns>
	protected virtual bool canDespawn()
	{
		// Client-controlled entities and entities from static spawners never despawn here.
		if (IsClientControlled() || GetSpawnerSource() == EnumSpawnerSource.StaticSpawner)
			return false;
		return true;
	}

	public void ResetDespawnTime()
	{
		m_ticksNoPlayerAdjacent = 0;
		EntitySenses.SetLastTimePlayerSeen();
	}

	public void CheckDespawn()
	{
		// A chunk observer that cannot update unloads when no player is found, without being
		// flagged as despawned.
		if (!CanUpdateEntity() && bIsChunkObserver)
		{
			if (world.GetClosestPlayer(this, -1f, false) == null)
			{
				this.MarkToUnload();
				return;
			}
		}

		if (!canDespawn())
		{
			return;
		}

		// Full checks run every 20 calls and add all 20 ticks at once.
		m_CheckDespawnTicksSinceLastCall++;

		if (m_CheckDespawnTicksSinceLastCall < 20)
		{
			return;
		}

		m_ticksNoPlayerAdjacent += m_CheckDespawnTicksSinceLastCall;
		m_CheckDespawnTicksSinceLastCall = 0;
		EntityPlayer closestPlayer = world.GetClosestPlayer(this, -1f, false);
		if (closestPlayer == null)
		{
			// Dynamically spawned entities with no player found by either query despawn.
			if (GetSpawnerSource() == EnumSpawnerSource.Dynamic)
			{
				if (world.GetClosestPlayer(this, -1f, true) == null)
				{
					IsDespawned = true;
					MarkToUnload();
				}
			}
			return;
		}

		float distanceSq = (closestPlayer.position - position).sqrMagnitude;
		// A player within 80 units (6400 squared) resets the lonely counter.
		if (distanceSq < 6400f)
		{
			m_ticksNoPlayerAdjacent = 0;
		}

		// Never seen means the long maximum, which always counts as unseen for long enough.
		long secondsSinceLastSeenByPlayer = long.MaxValue;
		if (EntitySenses.GetLastTimePlayerSeen() > 0)
		{
			secondsSinceLastSeenByPlayer = (int)(Time.time - EntitySenses.GetLastTimePlayerSeen());
		}

		switch (GetSpawnerSource())
		{
			case EnumSpawnerSource.Dynamic:
				// Never got into attack range && not seen for a long time -> despawn
				if (distanceSq > 2304f && secondsSinceLastSeenByPlayer > 60)
				{
					if (GetAttackTarget() == null)
					{
						if (!HasInvestigatePosition)
						{
							IsDespawned = true;
							MarkToUnload();
							return;
						}
					}
				}

				// After more than 1800 ticks without a player within 80 units, the entity
				// despawns.
				if (m_ticksNoPlayerAdjacent > 1800)
				{
					IsDespawned = true;
					MarkToUnload();
					return;
				}
				break;

			case EnumSpawnerSource.StaticSpawner:
				// has a parent spawner --> handled by parent spawner! --> ignore here
				break;

			case EnumSpawnerSource.Biome:
				// player nearby: despawn only if beyond close distance && with a long cooldown time
				if (m_ticksNoPlayerAdjacent > 100 && distanceSq > 128 * 128)
				{
					IsDespawned = true;
					MarkToUnload();
					return;
				}

				// player beyond despawn radius and player cannot have generated rads recently that would cover here anymore
				if (m_ticksNoPlayerAdjacent > 1800)
				{
					IsDespawned = true;
					MarkToUnload();
					return;
				}
				break;
		}
	}

	/// <summary>
	/// Public GetTarget just because we have public setter...
	/// Should be 'private set'.
	/// </summary>
	public EntityAlive GetAttackTarget()
	{
		return m_attackTarget;
	}

	public void SetAttackTarget(EntityAlive _attackTarget, int _attackTargetTime)
	{
		// The same target only refreshes the timer, without sounds or packets.
		if (_attackTarget == m_attackTarget)
		{
			m_revengeTimer = _attackTargetTime;
			return;
		}
		if (!ApproachingEnemy)
		{
			if (_attackTarget != null)
			{
				if (m_attackTarget != _attackTarget)
				{
					if (GetSoundAlert() != null)
					{
						// A new target while not already approaching brings the alert sound
						// forward to 5..19 ticks.
						m_SoundRandomTicks = UnityEngine.Random.Range(5, 20);
					}
				}
			}
		}
		ApproachingEnemy = _attackTarget != null;
		ApproachingPlayer = _attackTarget is EntityPlayer;
		SetApproachingEnemyWhenAttackedByOtherEntity = ApproachingEnemy;
		// Getting a target ends any investigation.
		if (ApproachingEnemy)
		{
			m_investigateTime = 0;
		}
		// The owning side tells tracked players about the change, sending -1 when cleared.
		if (m_attackTarget != _attackTarget && !isEntityRemote)
		{
			world.entityDistributer.SendPacketToTrackedPlayersAndTrackedEntity(entityId, -1, new NetPackageSetAttackTarget(entityId, (_attackTarget != null) ? _attackTarget.entityId : -1));
		}
		m_attackTarget = _attackTarget;
		m_revengeTimer = _attackTargetTime;
	}

	public bool HasInvestigatePosition
	{
		get
		{
			return m_investigateTime > 0;
		}
	}

	public Vector3 InvestigatePosition
	{
		get
		{
			return m_investigatePos;
		}
	}

	public void SetInvestigatePosition(Vector3 pos, int time)
	{
		m_investigatePos = pos;
		m_investigateTime = time;

		// A time below 1 also resets the despawn timer.
		if (time < 1)
			ResetDespawnTime();
	}

	public void SetAlertTime(int time)
	{
		m_alertTime = time;
	}

	public bool IsAlert
	{
		get
		{
			// Remote copies report the flag sent by the owning side.
			if (isEntityRemote)
			{
				return bReplicatedAlertFlag;
			}
			bool isDirectorAlert = CurrentDirectorMarker != null && !CurrentDirectorMarker.IsDistraction && CurrentDirectorMarker.Valid;
			// Alert while alive with alert time left, a player target, an investigation, or a
			// valid director marker that is not a distraction.
			return !IsDead() && (m_alertTime > 0 || ApproachingPlayer || HasInvestigatePosition || isDirectorAlert);
		}
	}

	public override void OnDirectorMarkerChanged()
	{
		base.OnDirectorMarkerChanged();
		EntityAlive attackTarget = GetAttackTarget();
		if (attackTarget != null)
		{
			// A marker that interrupts non-player attacks drops a non-player target; with no
			// target, a new marker plays the sense sound.
			if (CurrentDirectorMarker != null && CurrentDirectorMarker.InterruptsNonPlayerAttack && !(attackTarget is EntityPlayer))
			{
				SetAttackTarget(null, 0);
			}
		}

		if (attackTarget == null && CurrentDirectorMarker != null && GetSoundSense() != null)
		{
			PlayOneShot(GetSoundSense());
		}
	}

	public Vector3 LastTargetPos
	{
		get
		{
			return m_LastTargetPos;
		}
		set
		{
			m_LastTargetPos = value;
		}
	}

	public EntitySeeCache GetEntitySenses()
	{
		return EntitySenses;
	}

	public EntityAlive GetRevengeTarget()
	{
		return m_revengeTarget;
	}

	public virtual float GetWanderSpeed()
	{
		// Feral entities use the night wander speed at all times.
		if (isFeral || world.IsDark())
		{
			return speedWanderNight;
		}
		return speedWander;

	}

	public virtual float GetApproachSpeed()
	{
		if (isFeral || world.IsDark())
		{
			// Approach speed is scaled by the stats speed modifier, day or night.
			return speedApproachNight * this.Stats.SpeedModifier.Value;
		}
		return speedApproach * this.Stats.SpeedModifier.Value;
	}

	public float GetPanicSpeed()
	{
		return speedPanic;
	}

	public override float GetWeight()
	{
		return weight;
	}

	public override float GetPushFactor()
	{
		return pushFactor;
	}

	public virtual bool CanEntityJump()
	{
		return true;
	}

	public void SetMaxViewAngle(float _angle)
	{
		this.maxViewAngle = _angle;
	}

	public virtual float GetMaxViewAngle()
	{
		return maxViewAngle;
	}

	public int GetModelLayer()
	{
		return emodel.GetModelTransform().gameObject.layer;
	}
	
	public virtual void SetModelLayer(int _layerId)
	{
		Utils.SetLayerRecursively(emodel.GetModelTransform().gameObject, _layerId);
	}

	public override void SetEntityName(string _name)
	{
		EntityName = _name;
	}

	protected virtual int GetMaxAttackTime()
	{
		return 10;
	}

	public int GetAttackTimeoutTicks()
	{
		// Day and night timeouts come from class properties in ticks.
		if (!world.IsDark())
		{
			return m_AttackTimeoutDay;
		}
		return m_AttackTimeoutNight;
	}

	public override int GetLootList()
	{
		// The death loot list applies only once dead.
		if (lootListOnDeath > 0)
		{
			if (IsDead())
			{
				return lootListOnDeath;
			}
		}
		return base.GetLootList();
	}

	public override void MarkToUnload()
	{
		base.MarkToUnload();
		// The death countdown jumps to its end so IsMarkedForUnload can report true.
		deathUpdateTime = timeStayAfterDeath;
	}

	public override bool IsMarkedForUnload()
	{
		return base.IsMarkedForUnload() && deathUpdateTime >= timeStayAfterDeath;
	}

	public virtual bool IsAttackValid()
	{
		// Attacks need the entity alive, outside the post-hit window, and not playing a hit
		// animation.
		return !IsDead() && hasBeenAttackedTime <= 0 && (emodel.avatarController == null || !emodel.avatarController.IsAnimationHitRunning());
	}

	public bool Attack(bool _bAttackReleased)
	{
		// Releasing an attack is always allowed; starting one needs IsAttackValid.
		if (!_bAttackReleased && !IsAttackValid())
		{
			return false;
		}

		// The attack sound plays when the previous call was a release.
		if (bUsingRangedAttack)
		{
			if (GetSoundAttack() != null)
			{
				PlayOneShot(GetSoundAttack());
			}
		}
		bUsingRangedAttack = _bAttackReleased;

		// Attacking holds the attack timer at 60 ticks, which mutes random sounds and keeps the
		// approach flags.
		attackingTime = 60;

        if (inventory.holdingItem.Actions[0] != null)
            inventory.holdingItem.Actions[0].ExecuteAction(inventory.holdingItemData.actionData[0], _bAttackReleased);

	    return true;
	}

	public bool Use(bool _bUseReleased)
	{
		if (!_bUseReleased && !IsAttackValid())
		{
			return false;
		}

		attackingTime = 60;
		
		// Use runs the held item's second action; Attack runs the first.
		if (inventory.holdingItem.Actions[1] != null)
			inventory.holdingItem.Actions[1].ExecuteAction(inventory.holdingItemData.actionData[1], _bUseReleased);

		return true;
	}

	public Entity GetTargetIfAttackedNow()
	{
		if (!IsAttackValid())
		{
			return null;
		}

		ItemClass item = inventory.holdingItem;
		// Finds what the held item's first action would hit and accepts it only within the
		// action's range, compared squared.
		WorldRayHitInfo hitInfo = item != null && item.Actions[0] != null ? item.Actions[0].GetExecuteActionTarget(inventory.holdingItemData.actionData[0]) : null;
		
		if (hitInfo != null && hitInfo.bHitValid)
		{
			//note this range check is different for different attacks, ranged weapons may be much greater than this
			if (hitInfo.transform != null && hitInfo.hit.distanceSq <= item.Actions[0].Range * item.Actions[0].Range)
			{
				Transform hitTransform = hitInfo.transform;

				if (hitInfo.tag.StartsWith("E_"))
				{
					hitTransform = GameUtils.GetHitRootTransform(Voxel.voxelRayHitInfo.tag, hitInfo.transform);
				}

				return hitTransform.GetComponent<Entity>();
			}
		}
		return null;
	}

	public virtual void PlayStepSound()
	{
		internalPlayStepSound();
	}

	protected void internalPlayStepSound()
	{
		// Standing over air plays nothing.
		if (blockValueUnderneathMe.Equals(BlockValue.Air))
			return;

		// Airborne outside an elevator, or underwater, only plays a fixed sound when underwater or
		// over liquid.
		if ((!onGround && !this.IsInElevator()) || bIsUnderwater)
		{
			if (bIsUnderwater || Block.list[world.GetBlock(blockPosUnderneathMe).type].blockMaterial.IsLiquid)
				Audio.Manager.Play(this, "twang_noQ");

			return;
		}

		// Crouching is silent unless running.
		if (!IsCrouching || this.MovementRunning)
		{
			BlockValue stepBlock = this.blockValueUnderneathMe;
			// Prefers a block with a step sound one level up, checked above first and then at the
			// four side neighbours, over the block underfoot.
			BlockValue blockCheck = world.GetBlock(blockPosUnderneathMe + Vector3i.up);
			if (Block.list[blockCheck.type].blockMaterial.stepSound != null) {
				stepBlock = blockCheck;
			} else if ((blockCheck = world.GetBlock(blockPosUnderneathMe + Vector3i.right + Vector3i.up)).type != 0 && Block.list[blockCheck.type].blockMaterial.stepSound != null) {
				stepBlock = blockCheck;
			} else if ((blockCheck = world.GetBlock(blockPosUnderneathMe - Vector3i.right + Vector3i.up)).type != 0 && Block.list[blockCheck.type].blockMaterial.stepSound != null) {
				stepBlock = blockCheck;
			} else if ((blockCheck = world.GetBlock(blockPosUnderneathMe + Vector3i.forward + Vector3i.up)).type != 0 && Block.list[blockCheck.type].blockMaterial.stepSound != null) {
				stepBlock = blockCheck;
			} else if ((blockCheck = world.GetBlock(blockPosUnderneathMe - Vector3i.forward + Vector3i.up)).type != 0 && Block.list[blockCheck.type].blockMaterial.stepSound != null) {
				stepBlock = blockCheck;
			}

			var blockBeneath = Block.list[stepBlock.type];
			if (stepBlock.type != 0) {
				MaterialBlock material = blockBeneath.GetMaterialForSide(stepBlock, BlockFace.Top);
				if (material != null && material.stepSound != null) {
	                string stepSound = material.stepSound.name;

					int stepSoundLen = stepSound.Length;
	                if (stepSoundLen > 0)
					{
	                    // Snow above 0.25 in light brighter than 0.75 switches to a fixed step
	                    // sound.
	                    if (WeatherManager.GetCurrentSnowValue() > 0.25f)
							if (GetLightBrightness() > 0.75f)
								stepSound = "steps_sharp";

	                    playStepSound("blockstep_"+stepSound);
	                    // After a landing the step is also broadcast three times.
	                    if (canPlayStepSoundOnRemoteClients)
	                    {
	                        Audio.Manager.BroadcastPlay(this, "blockstep_" + stepSound);
	                        Audio.Manager.BroadcastPlay(this, "blockstep_" + stepSound);
	                        Audio.Manager.BroadcastPlay(this, "blockstep_" + stepSound);
	                    }
	                }
	            }
	        }
		}

		canPlayStepSoundOnRemoteClients = false;
	}
	
	protected virtual void updateStepSound(float _distX, float _distZ)
	{
		if (blockValueUnderneathMe.Equals(BlockValue.Air))
			return;

		if (!onGround || bIsUnderwater)
		{
			// Airborne or underwater, horizontal travel counts as swimming with a step every 1
			// unit.
			distanceSwam += Mathf.Sqrt(_distX * _distX + _distZ * _distZ);
			if (distanceSwam > nextSwimStepDistance)
			{
				nextSwimStepDistance += 1.0f;
				if (nextSwimStepDistance < distanceSwam || nextSwimStepDistance > distanceSwam + 1.0f)
				{
					nextSwimStepDistance = distanceSwam + 1.0f;
				}
				internalPlayStepSound();
			}
		}
		else
		{
			distanceWalked += Mathf.Sqrt(_distX * _distX + _distZ * _distZ);
			if (distanceWalked > nextStepDistance || canPlayStepSoundOnRemoteClients)
			{
				// The next step moves on by one step distance; if that falls outside the next
				// window it restarts there. With a 1.5 step, walked 3.2 and next 3.0 gives 4.5,
				// but a jump to 6.0 gives 7.5.
				nextStepDistance += getNextStepSoundDistance();
				if (nextStepDistance < distanceWalked || nextStepDistance > distanceWalked + getNextStepSoundDistance())
				{
					nextStepDistance = distanceWalked + getNextStepSoundDistance();
				}

				//this is the place where movement sound is played
				internalPlayStepSound();
			}
		}
	}

	protected void updateLandSound(float _distY)
	{
		if (blockValueUnderneathMe.Equals(BlockValue.Air))
			return;

		// Being underwater counts like being on the ground, so no landing sound plays on leaving
		// water.
		if (bIsUnderwater)
		{
			wasInWater = true;
			return;
		}

		// A landing sound plays only on the tick ground contact begins.
		if (onGround && !wasInWater)
		{
			//this calc generally gets the underneath BlockValue
			BlockValue stepBlock = this.blockValueUnderneathMe;
			BlockValue blockCheck = world.GetBlock(blockPosUnderneathMe + Vector3i.up);
			if (Block.list[blockCheck.type].blockMaterial.stepSound != null)
			{
				stepBlock = blockCheck;
			}
			else if ((blockCheck = world.GetBlock(blockPosUnderneathMe + Vector3i.right + Vector3i.up)).type != 0 && Block.list[blockCheck.type].blockMaterial.stepSound != null)
			{
				stepBlock = blockCheck;
			}
			else if ((blockCheck = world.GetBlock(blockPosUnderneathMe - Vector3i.right + Vector3i.up)).type != 0 && Block.list[blockCheck.type].blockMaterial.stepSound != null)
			{
				stepBlock = blockCheck;
			}
			else if ((blockCheck = world.GetBlock(blockPosUnderneathMe + Vector3i.forward + Vector3i.up)).type != 0 && Block.list[blockCheck.type].blockMaterial.stepSound != null)
			{
				stepBlock = blockCheck;
			}
			else if ((blockCheck = world.GetBlock(blockPosUnderneathMe - Vector3i.forward + Vector3i.up)).type != 0 && Block.list[blockCheck.type].blockMaterial.stepSound != null)
			{
				stepBlock = blockCheck;
			}

			var blockBeneath = Block.list[stepBlock.type];
			MaterialBlock material;
			if (stepBlock.type != 0 && (material = blockBeneath.GetMaterialForSide(stepBlock, BlockFace.Top)) != null)
			{
				// Falls of more than 1 unit or hard ground use the hard landing sound.
				if (_distY > 1f || Block.list[stepBlock.type].blockMaterial.Hardness.Value > 0.5f)
				{
					Audio.Manager.BroadcastPlay(this, this.GetSoundLandHard());
				}
                else
				{
					Audio.Manager.BroadcastPlay(this, this.GetSoundLandSoft());
				}
			}

			//this plays a player thump independent of of the ground beneath him
			if (this is EntityPlayer && soundPlayerLandThump != null)
			{
				if (!StringParsers.StringIsEmpty(soundPlayerLandThump))
				{
					PlayOneShot(soundPlayerLandThump);
				}
			}

			canPlayStepSoundOnRemoteClients = true;
			PlayStepSound();
		}

		// Keeps this tick's ground state for the next landing check.
		wasInWater = onGround;
	}

	protected void updateCurrentBlockPosAndValue()
	{
		Vector3i feetBlockPos = GetBlockPosition();
		// Re-samples on a block change and while landing; an air block at the feet is replaced by
		// the block below.
		if (!blockPosUnderneathMe.Equals(feetBlockPos) || (onGround && !wasInWater))
        {
            blockPosUnderneathMe = feetBlockPos;
            recordedPositionThisFrame = true;
            blockValueUnderneathMe = world.GetBlock(blockPosUnderneathMe);
            if (blockValueUnderneathMe.Equals(BlockValue.Air))
            {
                blockPosUnderneathMe = blockPosUnderneathMe - Vector3i.up;
                blockValueUnderneathMe = world.GetBlock(blockPosUnderneathMe);
            }

            var biome = world.GetBiome(blockPosUnderneathMe.x, blockPosUnderneathMe.z);
            if (biomeStandingOn != biome)
            {
                // Changing biome by id calls onNewBiomeEntered.
                if (biomeStandingOn == null || biome == null || biomeStandingOn.m_Id != biome.m_Id)
                {
                    biomeStandingOn = biome;
                    onNewBiomeEntered(biomeStandingOn);
                }
            }
            int blockY = Utils.Fastfloor(this.boundingBox.min.y);
            int blockType = world.GetBlock(blockPosUnderneathMe.x, blockY, blockPosUnderneathMe.z).type;
            // The elevator check uses the block at the bounding box bottom.
            bInElevator = Block.list[blockType].IsElevator();
        }
        else if (bInElevator) {
            int lowerBoundingBoxPosition = Utils.Fastfloor(boundingBox.min.y);
            bInElevator = Block.list[world.GetBlock(blockPosUnderneathMe.x, lowerBoundingBoxPosition, blockPosUnderneathMe.z).type].IsElevator();
        }

        Block block = Block.list[blockValueUnderneathMe.type];
        // A block movement factor other than 1 and above 0 scales motion.
        if (block.MovementFactor != 1f && block.MovementFactor > 0f)
        {
            SetMotionMultiplier(block.MovementFactor);
        }
        if (block.BuffsWhenWalkedOn != null) {
            bool buffStandingOn = true;
            // Campfires and forges only buff while lit; buffs already active are not added again.
            if(block is BlockCampfire)
            {
                buffStandingOn = BlockCampfire.IsCampfireLit(world.GetBlock(blockPosUnderneathMe));
            }
            else if(block is BlockForge)
            {
                buffStandingOn = BlockForge.IsForgeLit(world.GetBlock(blockPosUnderneathMe));
            }
            if (buffStandingOn)
            {
                for (int k = 0; k < block.BuffsWhenWalkedOn.Length; k++) 
                {
                    string buff = block.BuffsWhenWalkedOn[k];
                    if (!Stats.FindBuff(buff))
                    {
                        MultiBuffClassAction action = MultiBuffClassAction.NewAction(buff);
                        action.Execute(-1, this, false, EnumBodyPartHit.None, null);
                    }
                }
            }
            
        }
        if (onGround) {
            // On the server, each fresh sample while on the ground and not flying runs the block's
            // walking hook once.
            if (!world.IsRemote() && recordedPositionThisFrame && !IsFlyMode.Value) {
                recordedPositionThisFrame = false;
                if (blockValueUnderneathMe.type > 0) {
                    Block.list[blockValueUnderneathMe.type].OnEntityWalking(world, blockPosUnderneathMe.x, blockPosUnderneathMe.y, blockPosUnderneathMe.z, blockValueUnderneathMe, this);

                    if (!world.IsRemote() && GameManager.bPhysicsActive) {
                        // An unsupported, non-child, non-liquid block under the entity starts
                        // falling when it can.
                        if (!blockValueUnderneathMe.ischild && !Block.list[blockValueUnderneathMe.type].blockMaterial.IsLiquid) {
                            byte stability = world.GetStability(blockPosUnderneathMe);
                            if (stability == 0)
                            {
                                if (Block.CanFallBelow(world, blockPosUnderneathMe.x, blockPosUnderneathMe.y, blockPosUnderneathMe.z))
                                {
                                    world.AddFallingBlocks(new List<Vector3i> { blockPosUnderneathMe });
                                }
							}
						}
					}
				}

                // The block at head level above the ground also gets the walking hook.
                var blockHeadPos = world.GetBlock(blockPosUnderneathMe + Vector3i.up);
                if (!blockHeadPos.Equals(BlockValue.Air)) {
                    Block.list[blockHeadPos.type].OnEntityWalking(world, blockPosUnderneathMe.x, blockPosUnderneathMe.y + 1, blockPosUnderneathMe.z, blockHeadPos, this);
                }
			}
        }
    }



	protected virtual float getNextStepSoundDistance()
	{
		return 1.5f;
	}

	protected virtual void onNewBiomeEntered(BiomeDefinition _biome)
	{
	}

	/// <summary>
	/// Logic on entity UpdateSpeedRelated
	/// </summary>
	protected virtual void updateSpeedForwardAndStrafe(Vector3 _dist, float _partialTicks)
	{
		if (isEntityRemote)
		{
			// Remote displacement is divided by partial ticks above 1.
			if (_partialTicks > 1f)
			{
				_dist /= _partialTicks;
			}
		}

		// Speeds halve each call, then gain this tick's displacement in body space: at yaw 0
		// forward is dz and strafe dx; at yaw 90 forward is dx and strafe -dz.
		speedForward *= 0.5f;
		speedStrafe *= 0.5f;
		speedVertical *= 0.5f;

		if (Mathf.Abs(_dist.x) > 0.001f || Mathf.Abs(_dist.z) > 0.001f)
		{
			float s1 = Mathf.Sin(-this.rotation.y * Mathf.PI / 180f);
            float c1 = Mathf.Cos(-this.rotation.y * Mathf.PI / 180f);

            speedForward += c1 * _dist.z - s1 * _dist.x;
            speedStrafe += c1 * _dist.x + s1 * _dist.z;
		}

		if (Mathf.Abs(_dist.y) > 0.001f)
		{
			speedVertical += _dist.y;
		}

		SetMovementState();
	}

	protected virtual void playStepSound(string stepSound)
	{
		// The local player broadcasts step sounds; others play them only here.
		if(this is EntityPlayerLocal)
		{
			Audio.Manager.BroadcastPlay(this, stepSound);
			if (soundFootstepModifier != null)
			{
				Audio.Manager.BroadcastPlay(this, soundFootstepModifier);
			}
		}
		else
		{
			Audio.Manager.Play(this, stepSound);
			if (soundFootstepModifier != null)
			{
				Audio.Manager.Play(this, soundFootstepModifier);
			}
		}
        
	}

	public virtual void SetLookPosition(Vector3 _lookPos)
	{

		// Look changes under about 0.032 units are ignored.
		if ((lookAtPosition - _lookPos).sqrMagnitude < 0.001)
			return;
		
		lookAtPosition = _lookPos;

		// Sent to tracked players with the local player's id, or -1 when there is none.
		if (world.entityDistributer != null)
			world.entityDistributer.SendPacketToTrackedPlayers(entityId, (world.GetLocalPlayer()!=null ? world.GetLocalPlayer().entityId : -1),
			new NetPackageEntityLookAt(entityId, _lookPos));

		if (emodel.avatarController != null)
		{
			emodel.avatarController.SetLookPosition(_lookPos);
		}
	}
	
	protected virtual bool isRadiationSensitive()
	{
		return true;
	}

	public virtual bool IsAimingGunPossible()
	{
		return true;
	}

	public float GetJumpMovementFactor()
	{
		return m_JumpMovementFactor;
	}

	public void SetJumpMovementFactor(float _v)
	{
		m_JumpMovementFactor = _v;
	}

	public float GetLandMovementFactor()
	{
		return this.landMovementFactor;
	}

	public void SetLandMovementFactor(float _v)
	{
		this.landMovementFactor = _v;
	}

	public int GetDeathTime()
	{
		return this.deathUpdateTime;
	}

	public void SetDeathTime(int _deathTime)
	{
		this.deathUpdateTime = _deathTime;
	}

	public int GetTimeStayAfterDeath()
	{
		return this.timeStayAfterDeath;
	}

	public override void OnAddedToWorld()
	{
		// Once in the world, spawn state changes start and stop the living sound.
		wasWokenUp = true;
		SetSpawnStateBySpawned();
	}

	public override void OnEntityUnload()
	{
		// The path is cleared before unloading; afterwards the helpers and navigator are null.
		bool bJustStoppingNavigator = this.getNavigator().SetPath(null, 0f);
		base.OnEntityUnload();
		this.m_pathNavigation = null;
		this.m_lookHelper = null;
		this.m_moveHelper = null;
		this.m_jumpHelper=null;
		this.EntitySenses = null;
	}

    /// <summary>
    /// Returns the damage as a fraction of the maximum health.
    /// </summary>
    /// <param name="damage"></param>
    private float GetHealthFraction(float damage)
    {
        // Damage as a fraction of max health: 30 of 100 is 0.3.
        return damage / GetMaxHealth();
    }

    private float GetHealthFractionAboveThreshold(float damage, float threshold)
    {
        return Mathf.Max(0f, GetHealthFraction(damage) - threshold);
    }

    /// <summary>
    /// The overkill argument receives the hit strength, and torso hits never dismember.
    /// </summary>
    private float GetDismemberChance(EnumBodyPartHit bodyPart, int overkill, float baseDismemberChance, float dismemberBonus)
    {
        EntityClass entityClass = EntityClass.list[this.entityClass];
        float chance = 0f;
        bool thresholdReached = false;
        switch (bodyPart)
        {
            case EnumBodyPartHit.Torso:
                break;
            case EnumBodyPartHit.Head:
                if (entityClass.HeadDismemberThreshold > 0f && GetHealthFraction(bodyDamage.Head + overkill) >= entityClass.HeadDismemberThreshold)
                {
                    chance = entityClass.HeadDismemberBaseChance + GetHealthFractionAboveThreshold(bodyDamage.Head + overkill, entityClass.HeadDismemberThreshold) * entityClass.HeadDismemberBonusChance;
                    thresholdReached = true;
                }
                break;
            case EnumBodyPartHit.LeftUpperArm:
                if (entityClass.UpperArmDismemberThreshold > 0f && GetHealthFraction(bodyDamage.LeftUpperArm + overkill) >= entityClass.UpperArmDismemberThreshold)
                {
                    chance = entityClass.UpperArmDismemberBaseChance + GetHealthFractionAboveThreshold(bodyDamage.LeftUpperArm + overkill, entityClass.UpperArmDismemberThreshold) * entityClass.UpperArmDismemberBonusChance;
                    thresholdReached = true;
                }
                break;
            case EnumBodyPartHit.LeftLowerArm:
                if (entityClass.LowerArmDismemberThreshold > 0f && GetHealthFraction(bodyDamage.LeftLowerArm + overkill) >= entityClass.LowerArmDismemberThreshold)
                {
                    chance = entityClass.LowerArmDismemberBaseChance + GetHealthFractionAboveThreshold(bodyDamage.LeftLowerArm + overkill, entityClass.LowerArmDismemberThreshold) * entityClass.LowerArmDismemberBonusChance;
                    thresholdReached = true;
                }
                break;
            case EnumBodyPartHit.RightUpperArm:
                if (entityClass.UpperArmDismemberThreshold > 0f && GetHealthFraction(bodyDamage.RightUpperArm + overkill) >= entityClass.UpperArmDismemberThreshold)
                {
                    chance = entityClass.UpperArmDismemberBaseChance + GetHealthFractionAboveThreshold(bodyDamage.RightUpperArm + overkill, entityClass.UpperArmDismemberThreshold) * entityClass.UpperArmDismemberBonusChance;
                    thresholdReached = true;
                }
                break;
            case EnumBodyPartHit.RightLowerArm:
                if (entityClass.LowerArmDismemberThreshold > 0f && GetHealthFraction(bodyDamage.RightLowerArm + overkill) >= entityClass.LowerArmDismemberThreshold)
                {
                    chance = entityClass.LowerArmDismemberBaseChance + GetHealthFractionAboveThreshold(bodyDamage.RightLowerArm + overkill, entityClass.LowerArmDismemberThreshold) * entityClass.LowerArmDismemberBonusChance;
                    thresholdReached = true;
                }
                break;
            case EnumBodyPartHit.LeftUpperLeg:
                if (entityClass.UpperLegDismemberThreshold > 0f && GetHealthFraction(bodyDamage.LeftUpperLeg + overkill) >= entityClass.UpperLegDismemberThreshold)
                {
                    chance = entityClass.UpperLegDismemberBaseChance + GetHealthFractionAboveThreshold(bodyDamage.LeftUpperLeg + overkill, entityClass.UpperLegDismemberThreshold) * entityClass.UpperLegDismemberBonusChance;
                    thresholdReached = true;
                }
                break;
            case EnumBodyPartHit.LeftLowerLeg:
                if (entityClass.LowerLegDismemberThreshold > 0f && GetHealthFraction(bodyDamage.LeftLowerLeg + overkill) >= entityClass.LowerLegDismemberThreshold)
                {
                    chance = entityClass.LowerLegDismemberBaseChance + GetHealthFractionAboveThreshold(bodyDamage.LeftLowerLeg + overkill, entityClass.LowerLegDismemberThreshold) * entityClass.LowerLegDismemberBonusChance;
                    thresholdReached = true;
                }
                break;
            case EnumBodyPartHit.RightUpperLeg:
                if (entityClass.UpperLegDismemberThreshold > 0f && GetHealthFraction(bodyDamage.RightUpperLeg + overkill) >= entityClass.UpperLegDismemberThreshold)
                {
                    chance = entityClass.UpperLegDismemberBaseChance + GetHealthFractionAboveThreshold(bodyDamage.RightUpperLeg + overkill, entityClass.UpperLegDismemberThreshold) * entityClass.UpperLegDismemberBonusChance;
                    thresholdReached = true;
                }
                break;
            case EnumBodyPartHit.RightLowerLeg:
                if (entityClass.LowerLegDismemberThreshold > 0f && GetHealthFraction(bodyDamage.RightLowerLeg + overkill) >= entityClass.LowerLegDismemberThreshold)
                {
                    chance = entityClass.LowerLegDismemberBaseChance + GetHealthFractionAboveThreshold(bodyDamage.RightLowerLeg + overkill, entityClass.LowerLegDismemberThreshold) * entityClass.LowerLegDismemberBonusChance;
                    thresholdReached = true;
                }
                break;
        }
        // Once the part's threshold is met the chance is the class base plus the excess fraction
        // times the class bonus, plus the source's base and strength times the source bonus. With
        // 100 health, 40 prior head damage, a 30 hit, threshold 0.5, base 0.1, bonus 1, source
        // base 0.05 and source bonus 0.001, that gives 0.3 + 0.05 + 0.03 = 0.38.
        chance = (thresholdReached ? (chance + baseDismemberChance + overkill * dismemberBonus) : 0f);
        return chance;
    }

    private DamageResponse ApplyDismemberChance(DamageResponse dmResponse, float baseDismemberChance, float dismemberBonus)
    {
        EntityClass entityClass = EntityClass.list[this.entityClass];
        // Legs cannot be dismembered while a stun is running, and parts already removed are
        // skipped.
        if (dmResponse.HitBodyPart.IsLeg() && this.bodyDamage.StunDuration > 0f)
        {
            return dmResponse;
        }
        switch (dmResponse.HitBodyPart)
        {
            case EnumBodyPartHit.Head:
                if (this.bodyDamage.DismemberedHead)
                {
                    return dmResponse;
                }
                break;
            case EnumBodyPartHit.LeftUpperLeg:
                if (this.bodyDamage.DismemberedLeftUpperLeg)
                {
                    return dmResponse;
                }
                break;
            case EnumBodyPartHit.LeftLowerLeg:
                if (this.bodyDamage.DismemberedLeftLowerLeg)
                {
                    return dmResponse;
                }
                break;
            case EnumBodyPartHit.RightUpperLeg:
                if (this.bodyDamage.DismemberedRightUpperLeg)
                {
                    return dmResponse;
                }
                break;
            case EnumBodyPartHit.RightLowerLeg:
                if (this.bodyDamage.DismemberedRightLowerLeg)
                {
                    return dmResponse;
                }
                break;
            case EnumBodyPartHit.LeftUpperArm:
                if (this.bodyDamage.DismemberedLeftUpperArm)
                {
                    return dmResponse;
                }
                break;
            case EnumBodyPartHit.LeftLowerArm:
                if (this.bodyDamage.DismemberedLeftLowerArm)
                {
                    return dmResponse;
                }
                break;
            case EnumBodyPartHit.RightUpperArm:
                if (this.bodyDamage.DismemberedRightUpperArm)
                {
                    return dmResponse;
                }
                break;
            case EnumBodyPartHit.RightLowerArm:
                if (this.bodyDamage.DismemberedRightLowerArm)
                {
                    return dmResponse;
                }
                break;
        }
        float dismemberChance = this.GetDismemberChance(dmResponse.HitBodyPart, dmResponse.Strength, baseDismemberChance, dismemberBonus);
        // A chance of 1 or more always dismembers; leg dismemberment also turns the entity into a
        // crawler.
        if (dismemberChance > 0f && (dismemberChance >= 1f || UnityEngine.Random.value <= dismemberChance))
        {
            switch (dmResponse.HitBodyPart)
            {
                case EnumBodyPartHit.LeftUpperLeg:
                    dmResponse.TurnIntoCrawler = true;
                    break;
                case EnumBodyPartHit.LeftLowerLeg:
                    dmResponse.TurnIntoCrawler = true;
                    break;
                case EnumBodyPartHit.RightUpperLeg:
                    dmResponse.TurnIntoCrawler = true;
                    break;
                case EnumBodyPartHit.RightLowerLeg:
                    dmResponse.TurnIntoCrawler = true;
                    break;
            }
            dmResponse.Dismember = true;
            return dmResponse;
        }

        if (dmResponse.HitBodyPart.IsLeg())
        {
            // Without dismemberment, total leg damage plus this hit reaching the class threshold
            // still makes a crawler.
            dmResponse.TurnIntoCrawler = (dmResponse.TurnIntoCrawler || (entityClass.LegCrawlerThreshold > 0f && this.GetHealthFraction(this.bodyDamage.TotalLegs + dmResponse.Strength) >= entityClass.LegCrawlerThreshold));
        }
        bool isCrawler = this.bodyDamage.ShouldBeCrawler || dmResponse.TurnIntoCrawler;
        // Non-crawlers cripple a leg once that side's earlier damage reaches the threshold; this
        // hit's strength is not included.
        if (dmResponse.HitBodyPart.IsLeg() && !isCrawler && entityClass.LegCrippleThreshold > 0f)
        {
            if (!this.bodyDamage.CrippledLeftLeg && dmResponse.HitBodyPart.IsLeftLeg() && this.GetHealthFraction(this.bodyDamage.TotalLeftLeg) >= entityClass.LegCrippleThreshold)
            {
                dmResponse.CrippleLegs = true;
            }
            else if (!this.bodyDamage.CrippledRightLeg && dmResponse.HitBodyPart.IsRightLeg() && this.GetHealthFraction(this.bodyDamage.TotalRightLeg) >= entityClass.LegCrippleThreshold)
            {
                dmResponse.CrippleLegs = true;
            }
        }
        return dmResponse;
    }

    private void ApplyDismemberResponse(DamageResponse dmResponse)
    {
        // Dismemberment flags stay set; lost legs also make the body a crawler.
        if (dmResponse.Dismember)
        {
            switch (dmResponse.HitBodyPart)
            {
                case EnumBodyPartHit.Head:
                    this.bodyDamage.DismemberedHead = true;
                    break;
                case EnumBodyPartHit.LeftUpperLeg:
                    this.bodyDamage.DismemberedLeftUpperLeg = true;
                    this.bodyDamage.ShouldBeCrawler = true;
                    break;
                case EnumBodyPartHit.LeftLowerLeg:
                    this.bodyDamage.DismemberedLeftLowerLeg = true;
                    this.bodyDamage.ShouldBeCrawler = true;
                    break;
                case EnumBodyPartHit.RightUpperLeg:
                    this.bodyDamage.DismemberedRightUpperLeg = true;
                    this.bodyDamage.ShouldBeCrawler = true;
                    break;
                case EnumBodyPartHit.RightLowerLeg:
                    this.bodyDamage.DismemberedRightLowerLeg = true;
                    this.bodyDamage.ShouldBeCrawler = true;
                    break;
                case EnumBodyPartHit.LeftUpperArm:
                    this.bodyDamage.DismemberedLeftUpperArm = true;
                    break;
                case EnumBodyPartHit.LeftLowerArm:
                    this.bodyDamage.DismemberedLeftLowerArm = true;
                    break;
                case EnumBodyPartHit.RightUpperArm:
                    this.bodyDamage.DismemberedRightUpperArm = true;
                    break;
                case EnumBodyPartHit.RightLowerArm:
                    this.bodyDamage.DismemberedRightLowerArm = true;
                    break;
            }
        }
        this.bodyDamage.ShouldBeCrawler = (this.bodyDamage.ShouldBeCrawler || dmResponse.TurnIntoCrawler);
        if (dmResponse.CrippleLegs)
        {
            // Only the hit side is crippled.
            if (dmResponse.HitBodyPart.IsLeftLeg())
            {
                this.bodyDamage.CrippledLeftLeg = true;
                return;
            }
            if (dmResponse.HitBodyPart.IsRightLeg())
            {
                this.bodyDamage.CrippledRightLeg = true;
            }
        }
    }

    /// <summary>
    /// Applies every recorded limb flag on each call, not just the latest hit.
    /// </summary>
    protected void ExecuteDismember(bool restoreState)
    {
        if (emodel == null || emodel.avatarController == null)
            return;

        if (bodyDamage.DismemberedHead)
            emodel.avatarController.RemoveLimb(EnumBodyPartHit.Head, restoreState);

        if (bodyDamage.DismemberedLeftUpperArm)
            emodel.avatarController.RemoveLimb(EnumBodyPartHit.LeftUpperArm, restoreState);

        if (bodyDamage.DismemberedLeftLowerArm)
            emodel.avatarController.RemoveLimb(EnumBodyPartHit.LeftLowerArm, restoreState);

        if (bodyDamage.DismemberedRightUpperArm)
            emodel.avatarController.RemoveLimb(EnumBodyPartHit.RightUpperArm, restoreState);

        if (bodyDamage.DismemberedRightLowerArm)
            emodel.avatarController.RemoveLimb(EnumBodyPartHit.RightLowerArm, restoreState);

        if (bodyDamage.DismemberedLeftUpperLeg)
            emodel.avatarController.RemoveLimb(EnumBodyPartHit.LeftUpperLeg, restoreState);

        if (bodyDamage.DismemberedLeftLowerLeg)
            emodel.avatarController.RemoveLimb(EnumBodyPartHit.LeftLowerLeg, restoreState);

        if (bodyDamage.CrippledLeftLeg)
            emodel.avatarController.CrippleLimb(EnumBodyPartHit.LeftUpperLeg, restoreState);

        if (bodyDamage.DismemberedRightUpperLeg)
            emodel.avatarController.RemoveLimb(EnumBodyPartHit.RightUpperLeg, restoreState);

        if (bodyDamage.DismemberedRightLowerLeg)
            emodel.avatarController.RemoveLimb(EnumBodyPartHit.RightLowerLeg, restoreState);

        if (bodyDamage.CrippledRightLeg)
            emodel.avatarController.CrippleLimb(EnumBodyPartHit.RightUpperLeg, restoreState);

        // Crawling changes the animation and bare-hand item only while alive, but WalkType becomes
        // 4 either way.
        if (bodyDamage.ShouldBeCrawler)
        {
            if (!IsDead())
            {
                emodel.avatarController.TurnIntoCrawler(restoreState);
                inventory.SetBareHandItem(ItemClass.GetItem("meleeHandCrawler"));
			}
            WalkType = 4;
        }
    }

	protected virtual void onSpawnStateChanged()
	{
		// Before the entity is in the world, spawn changes are ignored.
		if (!wasWokenUp)
		{
			return;
		}
		SetSpawnStateBySpawned();
	}

	private void SetSpawnStateBySpawned()
	{
		if (soundLiving != null)
		{
			if (Spawned)
			{
				// The living sound starts only for a living entity; emitterId 0 marks it as
				// playing.
				if (!IsDead() && Health > 0)
				{
					Audio.Manager.Play(this, soundLiving);
					emitterId = 0;
				}
			}

			else if (emitterId >= 0)
			{
				Audio.Manager.Stop(entityId, soundLiving);
				emitterId = -1;
			}
		}

		if (Spawned)
		{
			if (soundSpawn != null)
			{
				PlayOneShot(soundSpawn);
			}
		}
	}

	public int GetWalkType()
	{
		return WalkType;
	}

	public string GetRightHandTransformName()
	{
		return rightHandTransformName;
	}

	protected virtual bool isGameMessageOnDeath()
	{
		return true;
	}

	public override float GetLightBrightness()
	{
		// Uses the brighter of the feet block and the block at rounded height plus one half: a
		// height of 1.8 checks 2 blocks up.
		float ambient = Utils.FastMax(world.GetLightBrightness(GetBlockPosition()), world.GetLightBrightness(GetBlockPosition() + new Vector3i(0, Mathf.RoundToInt(this.height + 0.5f), 0)));
		if (this.equipment.IsItemActive())
		{
			// An active equipment item keeps brightness at least 0.3.
			ambient = Utils.FastMax(0.3f, ambient);
		}
		return ambient;
	}

	public override void SetAttachedTo(int _slotIdx, Entity _other)
	{
		if (_other != null)
		{
			saveInventory = null;

			if (_other is EntityAlive)
			{
				// Slots that replace the inventory swap in the vehicle's inventory and save our
				// own, after setting its holding index to 8.
				if (_other.GetAttachedToInfo(_slotIdx).bReplaceLocalInventory)
				{
					saveInventory = inventory;
					saveHoldingItemIndex = inventory.holdingItemIdx;
					inventory.SetHoldingItemIdxNoHolsterTime(8);
					inventory = ((EntityAlive) _other).inventory;
				}
			}

			base.SetAttachedTo(_slotIdx, _other);
		}
		else
		{
			if (AttachedToEntity != null && AttachedToEntity is EntityAlive)
			{
				// Detaching restores the saved inventory and its holding index only when the
				// detach call's slot replaces the inventory.
				if (AttachedToEntity.GetAttachedToInfo(_slotIdx).bReplaceLocalInventory)
				{
					inventory = saveInventory;
                    inventory.SetHoldingItemIdxNoHolsterTime(saveHoldingItemIndex);
                }
			}

			saveInventory = null;
			base.SetAttachedTo(_slotIdx, _other);
		}

		bPlayerStatsChanged |= !isEntityRemote;
	}

    public override void Write(BinaryWriter _bw)
    {
        base.Write(_bw);
        // DeathHealth is written after the base data.
        _bw.Write(m_deathHealth);
    }

    public override void Read(byte _version, BinaryReader _br)
    {
        base.Read(_version, _br);
        // Saves from version 24 or older keep the current value.
        if (_version > 24)
            m_deathHealth = _br.ReadInt32();
    }

    public override string ToString()
    {
        // Formats as type name, bracketed name and entity id, for example
        // "EntityZombie[name]{entityid=5}".
        return string.Format("{0}[{1}]{{entityid={2}}}", new object[]
        {
            GetType().Name,
            GameUtils.SafeStringFormat(EntityName),
            entityId
        });
    }
}
