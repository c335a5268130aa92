/*
 * Keeps the level's entity spawners in memory grouped by chunk key and acts as the editor's
 * selection-box callback for the "spawners" and "spawnertriggers" categories. Each spawner's box
 * is named after its position string, and FromName parses that name back to find the spawner in
 * its chunk group, so boxes are renamed whenever a spawner moves. DecorateChunk and
 * CopyAllSpawnersIntoWorld copy groups into the chunks' own spawner lists, and the move and delete
 * handlers update both the groups and those chunk lists. Save writes every group to a per-level
 * XML file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;


public class StaticEntitySpawnerDecorator : ISelectionBoxCallback, IDynamicDecorator
{
	private World world;
	/// <summary>
	/// Key is the chunk key built from the spawner's x and z world coordinates; each list holds the
	/// spawners inside that chunk column.
	/// </summary>
	private Dictionary<long, EntitySpawnerList> spawnerGroups = new Dictionary<long, EntitySpawnerList>();

	public StaticEntitySpawnerDecorator(World _world)
	{
		this.world = _world;
		Log.Out("Staticspawnerdecorator: " + SelectionBoxManager.Instance);
		if (SelectionBoxManager.Instance != null)
		{
			SelectionBoxManager.Instance.SetCategoryCallback("spawners", this);
			// Spawner boxes are shown only in the editor; trigger boxes are created on demand when
			// a spawner box is activated.
			SelectionBoxManager.Instance.SetVisible("spawners", _world.IsEditor());
			SelectionBoxManager.Instance.SetCategoryCallback("spawnertriggers", this);
		}
	}

	public void Cleanup()
	{
		SelectionBoxManager.Instance.ClearCategory("spawners");
		SelectionBoxManager.Instance.ClearCategory("spawnertriggers");
	}

	/// <summary>
	/// Writes "&lt;levelName&gt;.spawners.xml" under _path with one spawner element per registered
	/// spawner, position and size in their string form. Any exception is logged and reported as
	/// false.
	/// </summary>
	public bool Save(string _path, string _levelName)
	{
		EntitySpawnerList entitySpawnerList = new EntitySpawnerList();
		foreach (EntitySpawnerList group in spawnerGroups.Values)
		{
			entitySpawnerList.AddRange(group);
		}
		StreamWriter streamWriter;
		try
		{
			streamWriter = new StreamWriter(_path + "/" + _levelName + ".spawners.xml");
			streamWriter.WriteLine("<spawners>");
			streamWriter.WriteLine("\t<spawners>");
			foreach (EntitySpawner item in entitySpawnerList)
			{
				streamWriter.WriteLine("\t\t<spawner class=\"" + item.entitySpawnerClassName + "\" position=\"" + item.position + "\" size=\"" + item.size + "\" triggerDiameter=\"" + item.triggerDiameter + "\" />");
			}
			streamWriter.WriteLine("\t</spawners>");
			streamWriter.WriteLine("</spawners>");
			streamWriter.Close();
			return true;
		}
		catch (Exception ex)
		{
			Log.Error(ex.ToString());
			return false;
		}
	}

	/// <summary>
	/// Appends the chunk's group to the chunk's list without checking what is already there, so a
	/// second call for the same chunk adds the same spawners again.
	/// </summary>
	public void DecorateChunk(World _world, Chunk _chunk, System.Random _random)
	{
		long key = _chunk.Key;
		EntitySpawnerList entitySpawnerList = null;
		if (spawnerGroups.TryGetValue(key, out entitySpawnerList))
		{
			for (int i = 0; i < entitySpawnerList.Count; i++)
			{
				_chunk.GetEntitySpawners().Add(entitySpawnerList[i]);
			}
		}
	}

	/// <summary>
	/// Always registers the spawner in its chunk group. Only when asked, and only if the chunk is
	/// loaded, is it also added to the chunk and given a box; the box name is returned, otherwise
	/// null.
	/// </summary>
	public string Add(EntitySpawner _es, bool _bAddToChunkAndAddBoundingBox)
	{
		long key = WorldChunkCache.MakeChunkKey(World.toChunkXZ(_es.position.x), World.toChunkXZ(_es.position.z));
		EntitySpawnerList entitySpawnerList = null;
		if (!spawnerGroups.TryGetValue(key, out entitySpawnerList))
		{
			entitySpawnerList = new EntitySpawnerList();
			spawnerGroups.Add(key, entitySpawnerList);
		}
		entitySpawnerList.Add(_es);
		if (_bAddToChunkAndAddBoundingBox)
		{
			Chunk chunk = (Chunk)world.GetChunkFromWorldPos(_es.position);
			if (chunk != null)
			{
				chunk.GetEntitySpawners().Add(_es);
				string boxName = string.Empty + _es.position;
				// Box origin is position minus half the size, so the box is centred on the
				// spawner.
				Transform selectionBox = SelectionBoxManager.Instance.AddSelectionBox("spawners", boxName, _es.position - _es.size * 0.5f, _es.size, false);
				return boxName;
			}
		}
		return null;
	}

	/// <summary>
	/// Used together with CopyAllSpawnersIntoWorld to rebuild each loaded chunk's spawner list from
	/// the groups; the copy skips chunks that are not loaded.
	/// </summary>
	public void CleanAllSpawnersFromWorld(World _world)
	{
		foreach (Chunk item in _world.ChunkCache.GetChunkArrayCopySync())
		{
			item.GetEntitySpawners().Clear();
		}
	}

	public void CopyAllSpawnersIntoWorld(World _world)
	{
		foreach (long key in spawnerGroups.Keys)
		{
			Chunk chunk = _world.ChunkCache.GetChunkSync(key);
			if (chunk != null)
			{
				chunk.GetEntitySpawners().AddRange(spawnerGroups[key]);
			}
		}
	}

	/// <summary>
	/// On activation draws a trigger box centred on the spawner, triggerDiameter wide on x and z
	/// and two taller than the spawner: size.y 5 and diameter 10 give 10 by 7 by 10. Unknown names
	/// are ignored but still return true.
	/// </summary>
	public bool OnSelectionBoxActivated(string _category, string _name, bool _bActivated)
	{
		EntitySpawner entitySpawner = FromName(_name);
		if (entitySpawner == null)
		{
			return true;
		}
		if (_bActivated)
		{
			Vector3i _size = new Vector3i(entitySpawner.triggerDiameter, entitySpawner.size.y + 2, entitySpawner.triggerDiameter);
			Transform triggerBox = SelectionBoxManager.Instance.AddSelectionBox("spawnertriggers", string.Empty + _name, entitySpawner.position - _size * 0.5f, _size, false);
		}
		else
		{
			SelectionBoxManager.Instance.Remove("spawnertriggers", string.Empty + _name);
		}
		return true;
	}

	public EntitySpawner Get(string _name)
	{
		return FromName(_name);
	}

	/// <summary>
	/// The name must parse as a Vector3i; the first spawner in that position's chunk group at
	/// exactly that position is returned, or null.
	/// </summary>
	private EntitySpawner FromName(string name)
	{
		Vector3i vector3i = Vector3i.Parse(name);
		long key = WorldChunkCache.MakeChunkKey(World.toChunkXZ(vector3i.x), World.toChunkXZ(vector3i.z));
		EntitySpawnerList entitySpawnerList = null;
		if (spawnerGroups.TryGetValue(key, out entitySpawnerList))
		{
			for (int i = 0; i < entitySpawnerList.Count; i++)
			{
				if (entitySpawnerList[i].position.Equals(vector3i))
				{
					return entitySpawnerList[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Moves the spawner by the vector converted to integers, then repositions and renames both its
	/// spawner and trigger boxes to the new position string, which FromName needs to find it later.
	/// </summary>
	public void OnSelectionBoxMoved(string _category, string _name, Vector3 _moveVector)
	{
		EntitySpawner entitySpawner = FromName(_name);
		if (entitySpawner == null)
		{
			return;
		}
		Vector3i oldPosition = entitySpawner.position;
		entitySpawner.position += new Vector3i(_moveVector);
		SelectionBoxManager.Instance.SetPositionAndScale(_category, _name, entitySpawner.position - entitySpawner.size * 0.5f, entitySpawner.size);
		SelectionBoxManager.Instance.Rename(_category, _name, string.Empty + entitySpawner.position);
		Vector3i triggerSize = new Vector3i(entitySpawner.triggerDiameter, entitySpawner.size.y + 2, entitySpawner.triggerDiameter);
		SelectionBoxManager.Instance.SetPositionAndScale("spawnertriggers", _name, entitySpawner.position - triggerSize * 0.5f, triggerSize);
		SelectionBoxManager.Instance.Rename("spawnertriggers", _name, string.Empty + entitySpawner.position);
		long oldChunkKey = WorldChunkCache.MakeChunkKey(World.toChunkXZ(oldPosition.x), World.toChunkXZ(oldPosition.z));
		long newChunkKey = WorldChunkCache.MakeChunkKey(World.toChunkXZ(entitySpawner.position.x), World.toChunkXZ(entitySpawner.position.z));
		// Crossing into another chunk moves the spawner between the two chunks' lists and into the
		// new chunk's group.
		if (newChunkKey != oldChunkKey)
		{
			Chunk oldChunk = (Chunk)world.GetChunkFromWorldPos(oldPosition);
			bool removed = oldChunk.GetEntitySpawners().Remove(entitySpawner);
			Chunk newChunk = (Chunk)world.GetChunkFromWorldPos(entitySpawner.position);
			newChunk.GetEntitySpawners().Add(entitySpawner);
			EntitySpawnerList entitySpawnerList = null;
			if (spawnerGroups.TryGetValue(oldChunkKey, out entitySpawnerList))
			{
				for (int i = 0; i < entitySpawnerList.Count; i++)
				{
					if (entitySpawnerList[i].position.Equals(entitySpawner.position))
					{
						entitySpawnerList.RemoveAt(i);
						if (entitySpawnerList.Count == 0)
						{
							spawnerGroups.Remove(oldChunkKey);
						}
						break;
					}
				}
			}
			// Registers the spawner under the new chunk key without a new box, since the existing
			// boxes were already moved.
			string boxName = Add(entitySpawner, false);
		}
	}

	/// <summary>
	/// Only the east, top and north deltas are used, each worth 4 blocks: _dTop of 1 grows size.y
	/// by 4. Each axis is then held at 3 or more and the box is recentred.
	/// </summary>
	public void OnSelectionBoxSized(string _category, string _name, int _dTop, int _dBottom, int _dNorth, int _dSouth, int _dEast, int _dWest)
	{
		EntitySpawner entitySpawner = FromName(_name);
		if (entitySpawner != null)
		{
			entitySpawner.size += new Vector3i(_dEast * 4, _dTop * 4, _dNorth * 4);
			if (entitySpawner.size.x < 3)
			{
				entitySpawner.size.x = 3;
			}
			if (entitySpawner.size.y < 3)
			{
				entitySpawner.size.y = 3;
			}
			if (entitySpawner.size.z < 3)
			{
				entitySpawner.size.z = 3;
			}
			SelectionBoxManager.Instance.SetPositionAndScale(_category, _name, entitySpawner.position - entitySpawner.size * 0.5f, entitySpawner.size);
		}
	}

	/// <summary>
	/// Unknown names return false. Otherwise the spawner leaves its chunk's list and its group, and
	/// an emptied group is dropped from the dictionary.
	/// </summary>
	public bool OnSelectionBoxDelete(string _category, string _name)
	{
		EntitySpawner entitySpawner = FromName(_name);
		if (entitySpawner == null)
		{
			return false;
		}
		Chunk chunk = (Chunk)world.GetChunkFromWorldPos(entitySpawner.position);
		bool removed = chunk.GetEntitySpawners().Remove(entitySpawner);
		long key = WorldChunkCache.MakeChunkKey(World.toChunkXZ(entitySpawner.position.x), World.toChunkXZ(entitySpawner.position.z));
		EntitySpawnerList entitySpawnerList = null;
		if (spawnerGroups.TryGetValue(key, out entitySpawnerList))
		{
			for (int i = 0; i < entitySpawnerList.Count; i++)
			{
				if (entitySpawnerList[i].position.Equals(entitySpawner.position))
				{
					entitySpawnerList.RemoveAt(i);
					if (entitySpawnerList.Count == 0)
					{
						bool groupRemoved = spawnerGroups.Remove(key);
					}
					break;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Spawner boxes may be hidden and may show properties; every other capability is refused.
	/// </summary>
	public bool OnSelectionBoxIsAvailable(string _category, EnumSelectionBoxAvailabilities _criteria)
	{
		return _criteria == EnumSelectionBoxAvailabilities.CanSetInvisible || _criteria == EnumSelectionBoxAvailabilities.CanShowProperties;
	}

	public void OnSelectionBoxShowProperties(bool _bVisible, GUIWindowManager _windowManager)
	{
		string _groupName;
		string _name;
		// Acts only when the selected box belongs to the "spawners" category.
		if (SelectionBoxManager.Instance.GetSelected(out _groupName, out _name) && _groupName.Equals("spawners"))
		{
			_windowManager.SwitchVisible(GUIWindowWOPropsEntitySpawner.ID, false);
		}
	}

	/// <summary>
	/// Returns a new flat list, so adding to or removing from it leaves the groups unchanged.
	/// </summary>
	public List<EntitySpawner> GetSpawners()
	{
		List<EntitySpawner> spawners = new List<EntitySpawner>();
		foreach (EntitySpawnerList value in spawnerGroups.Values)
		{
			spawners.AddRange(value);
		}
		return spawners;
	}
}
