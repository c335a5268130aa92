/*
 * An entity class from entityclasses.xml: the entity's C# class, its model, whether it is male,
 * an enemy, what a player may spawn, and the properties EntityAlive and the AI read through the
 * Prop* names (health, speeds, sounds, AI tasks, ...), plus the thresholds for dismemberment,
 * crippling and knockdowns. EntityClass.list holds the classes by id, the hash of their name.
 */
using System;
using UnityEngine;

/// <summary>
/// Properties must be filled before Init is called; until then every typed field below keeps its C#
/// default (false, 0, zero vectors, null).
/// </summary>
public class EntityClass
{
	/// <summary>
	/// Static, so the classes stay across worlds until Cleanup empties them; the key is the value
	/// FromString gives for the class name.
	/// </summary>
	public static DictionarySave<int, EntityClass> list = new DictionarySave<int, EntityClass>();

	/// <summary>
	/// These are key names into Properties; of them, only PropIsMale is read in this file, by Init.
	/// </summary>
	public static string PropAITargetTask = "AITargetTask";

	public static string PropAITask = "AITask";

	public static string PropAttackTimeoutDay = "AttackTimeoutDay";

	public static string PropAttackTimeoutNight = "AttackTimeoutNight";

	public static string PropCanClimbLadders = "CanClimbLadders";

	public static string PropCanClimbVertical = "CanClimbVertical";

	public static string PropCorpseBlock = "CorpseBlock";

	public static string PropCorpseBlockChance = "CorpseBlockChance";

	public static string PropExperienceGain = "ExperienceGain";

	public static string PropFood = "Food";

	public static string PropGassiness = "Gassiness";

	public static string PropHandItem = "HandItem";

	public static string PropImmunity = "Immunity";

	public static string PropIsMale = "IsMale";

	public static string PropItemsOnEnterGame = "ItemsOnEnterGame";

	public static string PropMaxApproachVelocity = "MaxApproachVelocity";

	public static string PropMaxHealth = "MaxHealth";

	public static string PropMaxNightApproachVelocity = "MaxNightApproachVelocity";

	public static string PropMaxNightWanderVelocity = "MaxNightWanderVelocity";

	public static string PropMaxPanicVelocity = "MaxPanicVelocity";

	public static string PropMaxStamina = "MaxStamina";

	public static string PropMaxViewAngle = "MaxViewAngle";

	public static string PropMaxWanderVelocity = "MaxWanderVelocity";

	public static string PropParticleOnDeath = "ParticleOnDeath";

	public static string PropParticleOnDestroy = "ParticleOnDestroy";

	public static string PropPushFactor = "PushFactor";

	public static string PropRightHandJointName = "RightHandJointName";

	public static string PropSickness = "Sickness";

	public static string PropSoundAlert = "SoundAlert";

	public static string PropSoundAlertTime = "SoundAlertTime";

	public static string PropSoundAttack = "SoundAttack";

	public static string PropSoundDeath = "SoundDeath";

	public static string PropSoundDrownDeath = "SoundDrownDeath";

	public static string PropSoundDrownPain = "SoundDrownPain";

	public static string PropSoundFootstepModifier = "SoundFootstepModifier";

	public static string PropSoundGiveUp = "SoundGiveUp";

	public static string PropSoundHurt = "SoundHurt";

	public static string PropSoundHurtSmall = "SoundHurtSmall";

	public static string PropSoundJump = "SoundJump";

	public static string PropSoundLand = "SoundLand";

	public static string PropSoundLandHard = "SoundLandHard";

	public static string PropSoundLandSoft = "SoundLandSoft";

	public static string PropSoundLiving = "SoundLiving";

	public static string PropSoundPlayerLandThump = "SoundPlayerLandThump";

	public static string PropSoundRandom = "SoundRandom";

	public static string PropSoundRandomTime = "SoundRandomTime";

	public static string PropSoundSense = "SoundSense";

	public static string PropSoundSpawn = "SoundSpawn";

	public static string PropSoundSprint = "SoundSprint";

	public static string PropSoundStamina = "SoundStamina";

	public static string PropSoundWaterSurface = "SoundWaterSurface";

	public static string PropSpeedApproach = "SpeedApproach";

	public static string PropSpeedApproachNight = "SpeedApproachNight";

	public static string PropSpeedPanic = "SpeedPanic";

	public static string PropSpeedWander = "SpeedWander";

	public static string PropSpeedWanderNight = "SpeedWanderNight";

	public static string PropTimeStayAfterDeath = "TimeStayAfterDeath";

	public static string PropWalkType = "WalkType";

	public static string PropWater = "Water";

	public static string PropWeight = "Weight";

	public static string PropWellness = "Wellness";

	/// <summary>
	/// Used here only in the message Init throws for an unknown class.
	/// </summary>
	public string entityClassName;

	/// <summary>
	/// Resolved by Init from the "Class" property; once Init returns normally, it is never null.
	/// </summary>
	public Type classname;

	public DynamicProperties Properties = new DynamicProperties();

	/// <summary>
	/// Null when the Mesh resource is missing or is not a GameObject; left untouched when the class
	/// has no Mesh property at all.
	/// </summary>
	public Transform mesh;

	/// <summary>
	/// Copied raw, with no default, unlike the GetBool, GetInt and GetFloat reads below.
	/// </summary>
	public string ArchetypeName;

	public bool bIsMale;

	public bool bIsEnemyEntity;

	public bool bIsAnimalEntity;

	/// <summary>
	/// Filled from the "UserSpawnType" property, not from a key of the same name as the field.
	/// </summary>
	public bool bAllowUserInstantiate;

	public bool HasRagdoll;

	/// <summary>
	/// This and the thresholds, chances and offsets below are 0 when their property is absent.
	/// </summary>
	public int DeadBodyHitPoints;

	public float HeadDismemberThreshold;

	public float HeadDismemberBaseChance;

	public float HeadDismemberBonusChance;

	public float UpperArmDismemberThreshold;

	public float UpperArmDismemberBaseChance;

	public float UpperArmDismemberBonusChance;

	public float LowerArmDismemberThreshold;

	public float LowerArmDismemberBaseChance;

	public float LowerArmDismemberBonusChance;

	public float UpperLegDismemberThreshold;

	public float UpperLegDismemberBaseChance;

	public float UpperLegDismemberBonusChance;

	public float LowerLegDismemberThreshold;

	public float LowerLegDismemberBaseChance;

	public float LowerLegDismemberBonusChance;

	public float LegCrippleThreshold;

	public float LegCrawlerThreshold;

	public float KnockdownProneDamageThreshold;

	public float KnockdownKneelDamageThreshold;

	public float RagdollOnDeathChance;

	public float SwimOffset;

	/// <summary>
	/// Each range holds the minimum in x and the maximum in y, and is (0, 0) when its property is
	/// absent.
	/// </summary>
	public Vector2 KnockdownProneRefillRate;

	public Vector2 KnockdownKneelRefillRate;

	public Vector2 KnockdownProneStunDuration;

	public Vector2 KnockdownKneelStunDuration;

	/// <summary>
	/// The id of the named class (whether or not it is defined): a hash of the name that is the
	/// same in every run, as ids are saved and sent.
	/// </summary>
	public static int FromString(string _name)
	{
		// A polynomial hash with factor 31 over the UTF-16 chars. For example, "ab" gives 0*31+97
		// = 97, then 97*31+98 = 3105. The empty name gives 0, and a null name throws in the
		// foreach.
		int hash = 0;
		foreach (char c in _name)
		{
			// Long names overflow int. In the default unchecked context this wraps rather than
			// throws, and two different names can still get the same id.
			hash = hash * 31 + c;
		}
		return hash;
	}

	public static void Cleanup()
	{
		// After this, every class must be read and set up again before any lookup by id can find
		// it.
		EntityClass.list.Clear();
	}

	/// <summary>
	/// Reads the class from its properties, after those of the class it extends.
	/// </summary>
	public void Init()
	{
		DynamicProperties p = this.Properties;
		// With no "Class" property, the class falls back to EntityAlive.
		string className = p.GetString("Class", "EntityAlive");
		// Without an assembly-qualified name, Type.GetType searches only the calling assembly and
		// mscorlib, so the value must name a type found there.
		this.classname = Type.GetType(className);
		if (this.classname == null)
		{
			// The throw comes before any other field is set, so a class with a bad Class value
			// keeps its earlier mesh, flags and thresholds.
			throw new Exception("Entity class '" + this.entityClassName + "': unknown class " + className);
		}
		// The null check on the raw value keeps a mesh from an earlier Init when this class has no
		// Mesh. Only a Mesh that is present but cannot be loaded sets it to null.
		if (p.Values["Mesh"] != null)
		{
			// Resources.Load returns null for a missing path, and the as cast gives null for an
			// asset that is not a GameObject.
			GameObject prefab = Resources.Load(p.Values["Mesh"]) as GameObject;
			this.mesh = (prefab != null) ? prefab.transform : null;
		}
		this.ArchetypeName = p.Values["Archetype"];
		// The flags default to false, so a class must set them on purpose to count as male, an
		// enemy, an animal or spawnable by players.
		this.bIsMale = p.GetBool(EntityClass.PropIsMale, false);
		this.bIsEnemyEntity = p.GetBool("IsEnemyEntity", false);
		this.bIsAnimalEntity = p.GetBool("IsAnimalEntity", false);
		this.bAllowUserInstantiate = p.GetBool("UserSpawnType", false);
		this.HasRagdoll = p.GetBool("HasRagdoll", false);
		this.DeadBodyHitPoints = p.GetInt("DeadBodyHitPoints", 0);
		this.HeadDismemberThreshold = p.GetFloat("HeadDismemberThreshold", 0f);
		this.HeadDismemberBaseChance = p.GetFloat("HeadDismemberBaseChance", 0f);
		this.HeadDismemberBonusChance = p.GetFloat("HeadDismemberBonusChance", 0f);
		this.UpperArmDismemberThreshold = p.GetFloat("UpperArmDismemberThreshold", 0f);
		this.UpperArmDismemberBaseChance = p.GetFloat("UpperArmDismemberBaseChance", 0f);
		this.UpperArmDismemberBonusChance = p.GetFloat("UpperArmDismemberBonusChance", 0f);
		this.LowerArmDismemberThreshold = p.GetFloat("LowerArmDismemberThreshold", 0f);
		this.LowerArmDismemberBaseChance = p.GetFloat("LowerArmDismemberBaseChance", 0f);
		this.LowerArmDismemberBonusChance = p.GetFloat("LowerArmDismemberBonusChance", 0f);
		this.UpperLegDismemberThreshold = p.GetFloat("UpperLegDismemberThreshold", 0f);
		this.UpperLegDismemberBaseChance = p.GetFloat("UpperLegDismemberBaseChance", 0f);
		this.UpperLegDismemberBonusChance = p.GetFloat("UpperLegDismemberBonusChance", 0f);
		this.LowerLegDismemberThreshold = p.GetFloat("LowerLegDismemberThreshold", 0f);
		this.LowerLegDismemberBaseChance = p.GetFloat("LowerLegDismemberBaseChance", 0f);
		this.LowerLegDismemberBonusChance = p.GetFloat("LowerLegDismemberBonusChance", 0f);
		this.LegCrippleThreshold = p.GetFloat("LegCrippleThreshold", 0f);
		this.LegCrawlerThreshold = p.GetFloat("LegCrawlerThreshold", 0f);
		this.KnockdownProneDamageThreshold = p.GetFloat("KnockdownProneDamageThreshold", 0f);
		this.KnockdownKneelDamageThreshold = p.GetFloat("KnockdownKneelDamageThreshold", 0f);
		this.RagdollOnDeathChance = p.GetFloat("RagdollOnDeathChance", 0f);
		this.SwimOffset = p.GetFloat("SwimOffset", 0f);
		// The refill rates and stun durations are min/max pairs, read through readRange rather
		// than as single floats.
		this.KnockdownProneRefillRate = EntityClass.readRange(p, "KnockdownProneRefillRate");
		this.KnockdownKneelRefillRate = EntityClass.readRange(p, "KnockdownKneelRefillRate");
		this.KnockdownProneStunDuration = EntityClass.readRange(p, "KnockdownProneStunDuration");
		this.KnockdownKneelStunDuration = EntityClass.readRange(p, "KnockdownKneelStunDuration");
	}

	private static Vector2 readRange(DynamicProperties _p, string _name)
	{
		// An absent property gives (0, 0) and never reaches the parser.
		if (_p.Values[_name] == null)
		{
			return Vector2.zero;
		}
		float min, max;
		// The parsed minimum goes to x and the maximum to y of the returned vector.
		Utils.ParseMinMaxCount(_p.Values[_name], out min, out max);
		return new Vector2(min, max);
	}
}
