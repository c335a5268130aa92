using System;

/// <summary>
/// How a spawner spawns on a day (from the properties of a day in entityspawners.xml): which
/// entity group, at what time of day, how many per wave and alive at once, how many waves and with
/// which delays, and whether its creatures keep to its area or go for the player at once.
/// EntitySpawnerClass.list holds the spawner classes by name, each with its settings per day.
/// </summary>
public class EntitySpawnerClass
{
	public static DictionarySave<string, EntitySpawnerClassForDay> list = new DictionarySave<string, EntitySpawnerClassForDay>();

	/// <summary>
	/// The class new spawners get in the editor.
	/// </summary>
	public static EntitySpawnerClassForDay DefaultClassName;

	public string name;

	public DynamicProperties Properties = new DynamicProperties();

	public string entityGroupName;

	public EDaytime spawnAtTimeOfDay;

	public bool bTerritorial;

	public int territorialRange = 10;

	public bool bAttackPlayerImmediately;

	/// <summary>
	/// Seconds between two spawns of a wave.
	/// </summary>
	public float delayBetweenSpawns;

	/// <summary>
	/// Creatures of the spawner alive at once at most (0: no limit).
	/// </summary>
	public int totalAlive;

	/// <summary>
	/// Seconds after a wave is dead before the next one.
	/// </summary>
	public float delayToNextWave;

	public int totalPerWaveMin = 1;

	public int totalPerWaveMax = 1;

	/// <summary>
	/// Waves in all (0: no limit).
	/// </summary>
	public int numberOfWaves;

	public void Init()
	{
		DynamicProperties p = Properties;
		entityGroupName = p.GetString("EntityGroupName", null);
		spawnAtTimeOfDay = (EDaytime)Enum.Parse(typeof(EDaytime), p.GetString("Time", "Any"));
		bTerritorial = p.GetBool("Territorial", false);
		territorialRange = p.GetInt("TerritorialRange", territorialRange);
		bAttackPlayerImmediately = p.GetBool("AttackPlayerImmediately", false);
		delayBetweenSpawns = p.GetFloat("DelayBetweenSpawns", 0f);
		totalAlive = p.GetInt("TotalAlive", 0);
		delayToNextWave = p.GetFloat("DelayToNextWave", 0f);
		if (p.Values["TotalPerWave"] != null)
		{
			Utils.ParseMinMaxCount(p.Values["TotalPerWave"], out totalPerWaveMin, out totalPerWaveMax);
		}
		numberOfWaves = p.GetInt("NumberOfWaves", 0);
	}
}
