using UnityEngine;

/// <summary>
/// A player's entity, the local one or one a client controls: its level, experience and skill
/// points, skills, journal and quests, waypoints, food and drink, how long it has been alive, its
/// blood moon party, and its friends (through its persistent data).
/// </summary>
public class EntityPlayer : EntityAlive
{
	private static readonly Color[] teamColors = new Color[] { Color.white, Color.red, Color.blue, Color.green, Color.yellow };

	public int Level = 1;

	/// <summary>
	/// Experience still needed for the next level.
	/// </summary>
	public int ExpToNextLevel;

	/// <summary>
	/// Points to spend on skills; each level up gives one.
	/// </summary>
	public int SkillPoints;

	public Skills Skills = new Skills();

	public PlayerJournal PlayerJournal = new PlayerJournal();

	public QuestJournal QuestJournal;

	public WaypointCollection Waypoints = new WaypointCollection();

	public ChunkManager.ChunkObserver ChunkObserver;

	public PlayerProfile playerProfile;

	public AIDirectorBloodMoonParty bloodMoonParty;

	/// <summary>
	/// Minutes alive in this life and the longest life so far.
	/// </summary>
	public float currentLife;

	public float longestLife;

	public uint totalItemsCrafted;

	public Vector3i markerPosition = Vector3i.zero;

	public long selectedSpawnPointKey = -1L;

	protected override void Awake()
	{
		base.Awake();
		entityType = EntityType.Player;
		Skills.playerEntity = this;
		QuestJournal = new QuestJournal(this);
		ExpToNextLevel = GetExpForNextLevel();
	}

	public override void PostInit()
	{
		base.PostInit();
		belongsPlayerId = entityId;
	}

	public Stat foodStat
	{
		get
		{
			return Stats.Food;
		}
	}

	public Stat drinkStat
	{
		get
		{
			return Stats.Water;
		}
	}

	/// <summary>
	/// How strong the player's enemies should be: its level.
	/// </summary>
	public int gameStage
	{
		get
		{
			return Level;
		}
	}

	public int GetLevel()
	{
		return Level;
	}

	/// <summary>
	/// Experience the current level takes in all: 1000, and 10% more each level.
	/// </summary>
	public int GetExpForNextLevel()
	{
		return (int)(1000f * Mathf.Pow(1.1f, Level - 1));
	}

	public float GetLevelProgressPercentage()
	{
		return 1f - (float)ExpToNextLevel / GetExpForNextLevel();
	}

	public void AddExp(int _exp)
	{
		ExpToNextLevel -= _exp;
		while (ExpToNextLevel <= 0 && Level < Progression.MaxLevel)
		{
			Level++;
			SkillPoints++;
			ExpToNextLevel += GetExpForNextLevel();
		}
		ExpToNextLevel = Mathf.Max(ExpToNextLevel, 0);
		bPlayerStatsChanged |= !isEntityRemote;
	}

	public Color GetTeamColor()
	{
		return teamColors[Mathf.Abs(TeamNumber) % teamColors.Length];
	}

	/// <summary>
	/// Whether the other player is on this player's friends list.
	/// </summary>
	public bool IsFriendsWith(EntityPlayer _other)
	{
		PersistentPlayerList players = GameManager.Instance.persistentPlayers;
		PersistentPlayerData me = players != null ? players.GetPlayerDataFromEntityID(entityId) : null;
		PersistentPlayerData other = players != null && _other != null ? players.GetPlayerDataFromEntityID(_other.entityId) : null;
		return me != null && other != null && me.ACL != null && me.ACL.Contains(other.PlayerId);
	}

	/// <summary>
	/// The player was put at a new place (teleported): it starts there at rest.
	/// </summary>
	public void Respawn(RespawnType _reason)
	{
		motion = Vector3.zero;
		fallDistance = 0f;
		for (int i = 0; i < lastTickPos.Length; i++)
		{
			lastTickPos[i] = position;
		}
		bPlayerStatsChanged |= !isEntityRemote;
	}

	public override bool IsClientControlled()
	{
		return true;
	}

	public override void OnUpdateLive()
	{
		base.OnUpdateLive();
		if (!IsDead())
		{
			currentLife += 0.05f / 60f;
			longestLife = Mathf.Max(longestLife, currentLife);
		}
	}

	public override void OnEntityDeath()
	{
		base.OnEntityDeath();
		currentLife = 0f;
	}
}
