/*
 * Runs a night-time spawner around players and replaces it at the start of each new world day,
 * passing on the entity ids recorded by the previous spawner. Update does nothing by day or when
 * there are no players. Write and Read save and restore the current day and spawner, so both must
 * keep the same field order.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class SpawnManagerDynamic : SpawnManagerAbstract
{
	private EntitySpawner m_EntitySpawner;
	private int m_CurrentSpawnDay;

	private const byte binVersion = 1;

	public const int cMinRunRange = 80;
	public const int cMaxRunRange = 112;
	public const int cMinWalkRange = 40;
	public const int cMaxWalkRange = 64;


	public SpawnManagerDynamic (World _world, XmlDocument _spawnXml) : base (_world)
	{
		m_CurrentSpawnDay = -1;
	}

	/// <summary>
	/// The layout is a version byte, then a flag for whether a spawner exists, then the spawn day
	/// and the spawner's data only when the flag is set.
	/// </summary>
	public void Write (BinaryWriter _bw)
	{
		_bw.Write (binVersion);

		bool doSave = m_EntitySpawner != null;
		_bw.Write (doSave);

		if (doSave)
		{
			_bw.Write (m_CurrentSpawnDay);
			m_EntitySpawner.Write (_bw);
		}
	}

	public void Read (BinaryReader _br)
	{
		byte version = _br.ReadByte ();

		bool read = _br.ReadBoolean ();

		if (read)
		{
			m_EntitySpawner = new EntitySpawner ();
			m_CurrentSpawnDay = _br.ReadInt32 ();

			m_EntitySpawner.Read (_br);
		}
	}

	public override void Update (string _spawnerName, bool _bSpawnEnemyEntities, object _userData)
	{
		if (world.IsDaytime ())
		{
			return;
		}

		if (world.Players.list.Count == 0)
		{
			return;
		}

		int world_day = GameUtils.WorldTimeToDays (world.worldTime);
		// A new spawner is built on the first night pass or when the day changes. The old
		// spawner's entity ids are handed over so those entities stay tracked.
		if (world_day != m_CurrentSpawnDay || m_EntitySpawner == null)
		{
			m_CurrentSpawnDay = world_day;

			EntitySpawner es = m_EntitySpawner;

			Log.Out (Localization.Get ("spawning_spawnOk") + _spawnerName + Localization.Get ("spawning_on") + world_day);

			m_EntitySpawner = new EntitySpawner (_spawnerName, Vector3i.zero, Vector3i.zero, 0, es == null ? null : es.GetEntityIdsSpaned ());
		}

		if (m_EntitySpawner != null)
		{
			// The player delegate always succeeds and gives no player, so GetSpawnPosition chooses
			// where to spawn.
			m_EntitySpawner.SpawnManually (world,
										   world_day,
										   _bSpawnEnemyEntities,
										   delegate (EntitySpawner _e, out EntityPlayer _player) {
											   _player = null;
											   return true;
										   },
										   GetSpawnPosition,
										   null,
										   null);
		}
	}

	private bool GetSpawnPosition (EntitySpawner _e, EntityPlayer _player, out EntityPlayer _p, out Vector3 _pos)
	{
		// When ZombiesRun is 1, the spawn point is 40–64 from a random player; otherwise it is
		// 80–112.
		if (GamePrefs.GetInt (EnumGamePrefs.ZombiesRun) == 1)
		{
			return world.GetRandomSpawnPositionMinMaxToRandomPlayer (SpawnManagerDynamic.cMinWalkRange, SpawnManagerDynamic.cMaxWalkRange, true, out _p, out _pos);
		}

		return world.GetRandomSpawnPositionMinMaxToRandomPlayer (SpawnManagerDynamic.cMinRunRange, SpawnManagerDynamic.cMaxRunRange, true, out _p, out _pos);
	}
}
