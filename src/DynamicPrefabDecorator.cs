/*
 * The prefabs of a world: the prefab files loaded by name, and the prefab instances placed in
 * the world (one of them active in the editor). Decorating a chunk copies the instances that
 * overlap it; Save writes the instance list next to the world's prefabs.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DynamicPrefabDecorator
{
	public PrefabInstance ActivePrefab;

	private List<PrefabInstance> allPrefabs = new List<PrefabInstance>();

	private Dictionary<string, Prefab> prefabsByName = new Dictionary<string, Prefab>();

	private int nextId = 1;

	/// <summary>
	/// The prefab file of that name, loaded once (null when there is none).
	/// </summary>
	public Prefab GetPrefab(string _name)
	{
		Prefab prefab;
		if (!this.prefabsByName.TryGetValue(_name, out prefab))
		{
			prefab = new Prefab();
			if (!prefab.Load(_name))
			{
				prefab = null;
			}
			this.prefabsByName[_name] = prefab;
		}
		return prefab;
	}

	public PrefabInstance GetPrefab(int _id)
	{
		return this.allPrefabs.Find((PrefabInstance _pi) => _pi.id == _id);
	}

	/// <summary>
	/// Places a new instance of _prefab (an empty one named _name when null) at _pos and makes it
	/// the active one.
	/// </summary>
	public PrefabInstance CreateNewPrefabAndActivate(string _name, Vector3i _pos, Prefab _prefab)
	{
		if (_prefab == null)
		{
			_prefab = new Prefab();
			_prefab.filename = _name;
		}
		this.ActivePrefab = new PrefabInstance(this.nextId++, _prefab, _pos);
		this.allPrefabs.Add(this.ActivePrefab);
		return this.ActivePrefab;
	}

	public void RemoveActivePrefab(World _world)
	{
		if (this.ActivePrefab == null)
		{
			return;
		}
		if (this.ActivePrefab.bPrefabCopiedIntoWorld)
		{
			this.ActivePrefab.CleanFromWorld(_world, true);
		}
		this.allPrefabs.Remove(this.ActivePrefab);
		this.ActivePrefab = null;
	}

	public void ReplaceActivePrefab(World _world, Prefab _prefab)
	{
		if (this.ActivePrefab == null)
		{
			return;
		}
		if (this.ActivePrefab.bPrefabCopiedIntoWorld)
		{
			this.ActivePrefab.CleanFromWorld(_world, true);
		}
		this.ActivePrefab.prefab = _prefab;
		this.ActivePrefab.SetBoundingBoxSize(_world, _prefab.size);
		this.ActivePrefab.CopyIntoWorld(_world, true);
	}

	public virtual void DecorateChunk(World _world, Chunk _chunk, System.Random _random)
	{
		for (int i = 0; i < this.allPrefabs.Count; i++)
		{
			if (this.allPrefabs[i].Overlaps(_chunk))
			{
				this.allPrefabs[i].prefab.CopyBlocksIntoChunk(_world, _chunk, this.allPrefabs[i].boundingBoxPosition, _random, true);
			}
		}
	}

	/// <summary>
	/// The centre of the nearest prefab instance whose name contains _filter ("*" or empty for
	/// any) within _maxSearchDist (any when negative); _distanceOffset is half its larger side.
	/// Without one, (-0.1, -0.1) and -1.
	/// </summary>
	public virtual Vector2 GetClosestPOIToWorldPos(out float _distanceOffset, Vector2 _worldPos, string _filter = "*", int _maxSearchDist = -1)
	{
		Vector2 result = new Vector2(-0.1f, -0.1f);
		_distanceOffset = -1f;
		float best = (_maxSearchDist >= 0) ? ((float)_maxSearchDist * _maxSearchDist) : float.MaxValue;
		for (int i = 0; i < this.allPrefabs.Count; i++)
		{
			PrefabInstance pi = this.allPrefabs[i];
			if (!string.IsNullOrEmpty(_filter) && _filter != "*" && !pi.name.Contains(_filter))
			{
				continue;
			}
			Vector2 center = new Vector2(pi.boundingBoxPosition.x + pi.boundingBoxSize.x / 2f, pi.boundingBoxPosition.z + pi.boundingBoxSize.z / 2f);
			float d = this.distSqr(_worldPos, center);
			if (d < best)
			{
				best = d;
				result = center;
				_distanceOffset = Mathf.Max(pi.boundingBoxSize.x, pi.boundingBoxSize.z) * 0.5f;
			}
		}
		return result;
	}

	protected float distSqr(Vector2 _a, Vector2 _b)
	{
		return (_a - _b).sqrMagnitude;
	}

	/// <summary>
	/// Writes _levelName.xml to _path with every instance's prefab, position and rotation.
	/// </summary>
	public bool Save(string _path, string _levelName)
	{
		Directory.CreateDirectory(_path);
		using (StreamWriter sw = new StreamWriter(_path + "/" + _levelName + ".xml"))
		{
			sw.WriteLine("<prefabs>");
			for (int i = 0; i < this.allPrefabs.Count; i++)
			{
				PrefabInstance pi = this.allPrefabs[i];
				sw.WriteLine("\t<decoration type=\"model\" name=\"" + pi.prefab.filename + "\" position=\"" + pi.boundingBoxPosition + "\" rotation=\"" + pi.rotation + "\" />");
			}
			sw.WriteLine("</prefabs>");
		}
		return true;
	}
}
